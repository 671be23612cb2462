/*
 * Reads a manifest resource once in the static constructor, passes it through NTH.EE into Data,
 * and returns length-prefixed UTF-16 strings stored at given byte offsets.
 */
using System;
namespace IxvoTran.Spreadsheet.Wpf.StandardForms {
	internal class StringTable
	{
		internal static readonly byte[] Data;
		static StringTable() {
			if (StringTable.Data == null) {
				string text = "TWluZEZ1c2lvbi5TcHJlYWRzaGVldC5XcGYuU3RhbmRhcmRGb3JtcyQ=";
				byte[] bytes = System.Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				StringTable.Data = NTH.EE(97L, stream);
			}
		}
		public StringTable() {
		}
		/// <summary>
		/// The first byte sets the size of the prefix. If the top bit is clear, it is the length
		/// itself (0x05 gives 5). With bits 10 it joins the next byte (0x81 0x02 gives 258).
		/// Otherwise four bytes with the top two bits cleared hold the length. The length counts
		/// bytes, a zero length returns empty, and results are interned.
		/// </summary>
		internal static string Get(int index) {
			int length = 0;
			if ((StringTable.Data[index] & 128) == 0) {
				length = StringTable.Data[index];
				index++;
			}
			else if ((StringTable.Data[index] & 64) == 0) {
				length = ((int) StringTable.Data[index] & -129) << 8;
				length |= (int) StringTable.Data[index + 1];
				index += 2;
			}
			else {
				length = ((int) StringTable.Data[index] & -193) << 24;
				length |= (int) StringTable.Data[index + 1] << 16;
				length |= (int) StringTable.Data[index + 2] << 8;
				length |= (int) StringTable.Data[index + 3];
				index += 4;
			}
			if (length < 1) {
				return string.Empty;
			}
			var value = System.Text.Encoding.Unicode.GetString(StringTable.Data, index, length);
			return string.Intern(value);
		}
	}
}
