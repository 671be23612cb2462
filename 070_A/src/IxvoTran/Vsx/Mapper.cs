/*
 * Holds a byte table read once, through ResourceReader, from a manifest resource whose name is
 * stored base64-encoded, and hands out strings from it by byte offset. Each entry in the table is
 * a length prefix followed by that many bytes of UTF-16 text. GetString interns what it returns,
 * so repeated lookups of the same text share one instance.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace IxvoTran.Vsx {
    internal class Mapper {
        internal static readonly byte[] data;

        static Mapper() {
            if (data == null) {
                string res_path = "TWluZEZ1c2lvbi5Wc3gk";
                byte[] raw = Convert.FromBase64String(res_path);
                res_path = Encoding.UTF8.GetString(raw, 0, raw.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(res_path);
                data = ResourceReader.ReadAsByteArray(97L, stream);
            }
        }

        internal static string GetString(int idx) {
            int length = 0;
            // The top bits choose the prefix size. A leading 0 means one byte, so 0x06 gives 6
            // bytes, or three characters. A leading 10 means two bytes holding 14 bits, so 0x81
            // 0x00 gives 256. A leading 11 means four bytes holding 30 bits.
            if ((data[idx] & 0x80) == 0) {
                length = data[idx];
                ++idx;
            }
            else if ((data[idx] & 0x40) == 0) {
                length = (data[idx] & ~0x80) << 8;
                length |= data[idx + 1];
                idx += 2;
            }
            else {
                length = (data[idx] & ~0xc0) << 24;
                length |= data[idx + 1] << 16;
                length |= data[idx + 2] << 8;
                length |= data[idx + 3];
                idx += 4;
            }

            if (length < 1)
                return string.Empty;

            string value = Encoding.Unicode.GetString(data, idx, length);
            return string.Intern(value);
        }
    }
}
