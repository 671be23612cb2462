/*
 * Reads a byte table from an embedded resource once, in the static constructor, through CDS.CC. V
 * then decodes length-prefixed UTF-16 strings at byte offsets into that table.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace A
{
	/// <summary>
	/// Класът съдържа постоянните низове.
	/// </summary>
	internal class SDS
	{
		internal static readonly byte[] Const;

		/// <summary>
		/// Инициализира масива.
		/// </summary>
		static SDS()
		{
			if (Const == null)
			{
				const string ResName = "TWluZEZ1c2lvbi5Wc3gk";
				byte[] cipheredName = System.Convert.FromBase64String(ResName);
				string plainName = System.Text.Encoding.UTF8.GetString(cipheredName, 0, cipheredName.Length);
				// The resource name is Base64-decoded to UTF-8 text before the stream is opened.
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(plainName);

				Const = CDS.CC(97L, stream);
			}
		}

		/// <summary>
		/// Връща низ по даден индекс.
		/// </summary>
		/// <param name="index">Индекс в масива с низове.</param>
		/// <returns>Заредения низ.</returns>
		internal static string V(int index)
		{
			// The prefix is 1 byte if the top bit is clear, 2 bytes if the top bits are 10, and 4
			// bytes otherwise, with the marker bits masked. For example, 0x81 0x02 gives 258. The
			// count is in bytes, two per character.
			int charCount = 0;
			if ((Const[index] & 0x80) == 0)
			{
				charCount = Const[index];
				index += 1;
			}
			else if ((Const[index] & 0x40) == 0)
			{
				charCount = ((Const[index] & ~0x80) << 8);
				charCount |= Const[index + 1];
				index += 2;
			}
			else
			{
				charCount = ((Const[index] & ~0xC0) << 24);
				charCount |= (Const[index + 1] << 16);
				charCount |= (Const[index + 2] << 8);
				charCount |= (Const[index + 3]);
				index += 4;
			}

			if (charCount < 1)
				return string.Empty;

			string result = Encoding.Unicode.GetString(Const, index, charCount);
			// Interning makes repeated calls for one index share one instance.
			return string.Intern(result);
		}
	}
}
