/*
 * Reads every string from one manifest resource of the running assembly, once, and looks each up
 * by a key derived from its byte offset. The resource name is rebuilt by XOR at run time.
 */
using System.Collections.Generic;
using System.IO;
namespace IxvoTran.Spreadsheet.Wpf
{
	/// <exclude />
	internal sealed class ResourceStrings
	{
		private delegate string NameDecoder(int a);
		private sealed class Table
		{
			/// <summary>
			/// Static initializers run in text order, so this must stay above Instance, whose
			/// constructor calls it.
			/// </summary>
			private static readonly NameDecoder nameDecoder = DecodeName;
			public static readonly Table Instance = new Table();
			private Dictionary<int, string> strings;
			private Table()
			{
				System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				Stream stream = executingAssembly.GetManifestResourceStream(nameDecoder(0));
				stream = aca.epn(stream);
				long num = stream.Length;
				BinaryReader binaryReader = new BinaryReader(stream);
				strings = new Dictionary<int, string>();
				while (stream.Position < num)
				{
					// Key is the pre-read offset plus 36, XORed with 7681; offset 0 gives key
					// 7717.
					strings.Add(((int)stream.Position + 36) ^ 7681, binaryReader.ReadString());
				}
			}
			public string Lookup(int a)
			{
				// Throws KeyNotFoundException for a key that matches no string offset.
				return strings[a];
			}
		}
		public static string Get(int a)
		{
			return Table.Instance.Lookup(a);
		}
		public static string DecodeName(int a)
		{
			char[] array = "8>\u001B\u001A\u000F".ToCharArray();
			int num = array.Length;
			while ((num = num - 1) >= 0)
			{
				array[num] = (char)(array[num] ^ 110 ^ a);
			}
			return new string(array);
		}
	}
}
