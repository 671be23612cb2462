/*
 * DSX and NSX are geometry operators. Each copies itself for a new evaluator through AO and SO,
 * takes its name from the string table, writes a one-byte tag and passes its fields to a
 * GeometryVisitor. OJX loads a byte table once from a manifest resource and reads length-prefixed
 * UTF-16 strings at given offsets.
 */
using System.Text;
using System.IO;
using System.Reflection;

namespace A
{
    using IxvoTran.Vsx;

    class DSX : GeometryOperator
    {
        internal DSX(KSX evaluator) : base(evaluator) { }

        internal override GeometryStorage AO(KSX evaluator)
        {
            DSX result = new DSX(evaluator);
            result.SO(this);
            return result;
        }

        internal override string QO()
        {
            return OJX.GetString(1214);
        }

        internal override void EO(BinaryWriter writer)
        {
            // Tag byte 3 marks this operator in the binary output; NSX writes 1.
            writer.Write((byte)3);
        }

        internal override void CO(GeometryVisitor visitor)
        {
            visitor.EllipticalArcTo(this.A, B, X, Y, C, D);
        }
    }

    class OJX
    {
        static internal readonly byte[] Data;
        /// <summary>
        /// The resource name is stored as Base64 and decoded as UTF-8 before the lookup. The
        /// resource stream is then passed to BJX.OO to produce the table.
        /// </summary>
        static OJX()
        {
            if (Data == null)
            {
                string encodedResource = "TWluZEZ1c2lvbi5Wc3gk";
                byte[] bytes = System.Convert.FromBase64String(encodedResource);
                encodedResource = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream packedDataResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(encodedResource);
                Data = BJX.OO(97L, packedDataResource);
            }
        }

        /// <summary>
        /// The prefix at the offset gives the string's length in bytes. A clear high bit means a
        /// one-byte length of 0–127. A 10 bit pattern means a 15-bit length over two bytes. A 11
        /// pattern means a 30-bit length over four bytes. For example, prefix 0x06 means 6 bytes,
        /// or 3 UTF-16 characters, starting right after it. Interning makes repeated calls return
        /// the same instance.
        /// </summary>
        static internal string GetString(int index)
        {
            int bytes = 0;
            if ((Data[index] & 0x80) == 0)
            {
                bytes = Data[index];
                index++;
            }
            else if ((Data[index] & 0x40) == 0)
            {
                bytes = (Data[index] & 0x7F) << 8;
                bytes |= Data[index + 1];
                index += 2;
            }
            else
            {
                bytes = (Data[index] & 0x3F) << 24;
                bytes |= Data[index + 1] << 16;
                bytes |= Data[index + 2] << 8;
                bytes |= Data[index + 3];
                index += 4;
            }

            if (bytes < 1)
            {
                return string.Empty;
            }

            string result = Encoding.Unicode.GetString(Data, index, bytes);
            return string.Intern(result);
        }
    }

    class NSX : GeometryOperator
    {
        internal NSX(KSX evaluator) : base(evaluator) { }

        internal override GeometryStorage AO(KSX evaluator)
        {
            NSX result = new NSX(evaluator);
            result.SO(this);
            return result;
        }

        internal override string QO()
        {
            return OJX.GetString(1245);
        }

        internal override void EO(BinaryWriter writer)
        {
            writer.Write((byte)1);
        }

        internal override void CO(GeometryVisitor visitor)
        {
            visitor.ArcTo(X, Y, this.A);
        }
    }
}
