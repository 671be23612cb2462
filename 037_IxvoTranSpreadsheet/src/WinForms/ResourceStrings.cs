/*
 * Reads length-prefixed strings from an embedded resource once, on first use, and returns each by
 * an integer key derived from its offset in the stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace IxvoTran.Spreadsheet.WinForms
{
	internal sealed class ResourceStrings
	{
		public static string GetString(int a)
		{
			return ResourceStrings.StringTable.Instance.Get(a);
		}

		public static string DecodeResourceName(int a)
		{
			char[] array = ">\0:,".ToCharArray();
			int num = array.Length;
			while (--num >= 0)
			{
				// Each char is XOR-ed with both 121 and the argument.
				array[num] = (char)(array[num] ^ 121 ^ a);
			}
			return new string(array);
		}

		private sealed class StringTable
		{
			/// <summary>
			/// Declared before Instance, so it is already set when the constructor runs during
			/// static initialization.
			/// </summary>
			private static readonly ResourceStrings.NameDecoder nameDecoder = new ResourceStrings.NameDecoder(ResourceStrings.DecodeResourceName);

			public static readonly ResourceStrings.StringTable Instance = new ResourceStrings.StringTable();

			private Dictionary<int, string> strings;

			private StringTable()
			{
				Stream stream = ix.fnw(Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceStrings.StringTable.nameDecoder(0)));
				long length = stream.Length;
				BinaryReader binaryReader = new BinaryReader(stream);

				this.strings = new Dictionary<int, string>();
				while (stream.Position < length)
				{
					// The key is computed before ReadString advances Position, so a string at
					// offset 0 gets (0+97)^31711 = 31678.
					this.strings.Add(((int)stream.Position + 97) ^ 31711, binaryReader.ReadString());
				}
			}

			public string Get(int a)
			{
				// An unknown key throws KeyNotFoundException.
				return this.strings[a];
			}
		}

		private delegate string NameDecoder(int p0);
	}
}
