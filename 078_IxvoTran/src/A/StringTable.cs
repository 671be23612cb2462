/*
 * Loads a byte table once from a manifest resource of the executing assembly, whose name is stored
 * Base64-encoded, passing the stream through WUQ.QQ, and serves strings out of it by offset. Get
 * reads a length prefix of one, two or four bytes at the offset, decodes that many following bytes
 * as UTF-16, and interns the result.
 */
namespace A {
	using System;
	using System.Reflection;
	using System.Security;
	using System.IO;

	[SecuritySafeCritical]
	internal class StringTable {
		internal static readonly byte[] Data;

		static StringTable() {
			if (Data == null) {
				string stringResName = "TWluZEZ1c2lvbi5NYXBwaW5nJA==";
				byte[] b64Bytes = Convert.FromBase64String(stringResName);
				stringResName = System.Text.Encoding.UTF8.GetString(
					b64Bytes, 0, b64Bytes.Length);

				Assembly local = Assembly.GetExecutingAssembly();
				Stream s = local.GetManifestResourceStream(stringResName);
				Data = WUQ.QQ(97L, s);
			}
		}

		internal static string Get(int offset) {
			int strTerm = 0;
			// With the top bit clear, the prefix is one byte (0–127). Top bits 10 give a two-byte,
			// 14-bit big-endian length, and 11 gives four bytes. For example, 0x81 0x02 gives 258
			// bytes, which is 129 characters.
			if ((StringTable.Data[offset] & 128) == 0) {
				strTerm = StringTable.Data[offset];
				offset++;
			} else if ((StringTable.Data[offset] & 64) == 0) {
				strTerm = (StringTable.Data[offset] & ~128) << 8;
				strTerm |= StringTable.Data[offset + 1];
				offset += 2;
			} else {
				strTerm = (StringTable.Data[offset] & ~192) << 24;
				strTerm |= (StringTable.Data[offset + 1] << 16);
				strTerm |= (StringTable.Data[offset + 2] << 8);
				strTerm |= StringTable.Data[offset + 3];
				offset += 4;
			}

			// A zero length returns the empty string.
			if (strTerm < 1) {
				return string.Empty;
			}

			string s = System.Text.Encoding.Unicode.GetString(StringTable.Data,
				offset, strTerm);
			// Interning makes repeated lookups share one instance.
			return string.Intern(s);
		}
	}
}
