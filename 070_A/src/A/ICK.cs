/*
 * Keeps a string table: the static constructor loads an embedded resource into K once, and P reads
 * interned strings from it by byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

using IxvoTran.Scripting;

namespace A {
internal class ICK {
  internal static readonly byte[] K;
  static ICK() {
    if (K == null) {
      string bin = "TWluZEZ1c2lvbi5Wc3gk";
      byte[] b = Convert.FromBase64String(bin);
      bin = Encoding.UTF8.GetString(b, 0, b.Length);
      Stream astr = Assembly.GetExecutingAssembly().GetManifestResourceStream(bin);
      K = JCK.BB(97L, astr); // 'a'
    }
  }
  internal static string P(int K) {
    int size = 0;
    // The length prefix is big-endian: top bit clear means one byte (0x05 gives 5), bits 10 mean
    // two bytes (0x81 0x02 gives 258), otherwise four bytes with the top two bits dropped; size
    // counts UTF-16 bytes, not characters.
    if ((ICK.K[K] & 128) == 0) {
      size = ICK.K[K];
      K += 1;
    }
    else if ((ICK.K[K] & 64) == 0) {
      size = (ICK.K[K] & ~128) << 8;
      size |= ICK.K[K+1];
      K += 2;
    }
    else {
      size = (ICK.K[K] & ~192) << 24;
      size |= ICK.K[K+1] << 16;
      size |= ICK.K[K+2] << 8;
      size |= ICK.K[K+3];
      K += 4;
    }
    if (size < 1)
      return string.Empty;
    string data = Encoding.Unicode.GetString(ICK.K, K, size);
    return string.Intern(data);
  }
}
}
