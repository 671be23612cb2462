/*
 * Skips a three-byte header in a seekable stream and returns the rest, bitwise-inverted when bit
 * 32 of the inverted first byte is set.
 */
using System.IO;
namespace App.Licensing {
    internal class PayloadDecoder {
        public PayloadDecoder() {
        }
        internal static byte[] ReadPayload(long length, System.IO.Stream stream) {
            byte flags = (byte)stream.ReadByte();
            flags = (byte)~flags;
            int index;
            for (index = 1; index < 3; index++) {
                stream.ReadByte();
            }
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
            // For example, a first byte of 0xDF inverts to 0x20, so the data is inverted.
            if ((flags & 32) != 0) {
                for (int i = 0; i < data.Length; i++) {
                    data[i] = (byte)~data[i];
                }
            }
            return data;
        }
    }
}
