/*
 * Reads and writes arrays of points, 32-bit integers and doubles for the shape classes. The caller
 * supplies the element count, which is not stored with the array. Each reader calls CheckCount
 * first, so a bad count fails before the array is allocated. The writers emit only the elements,
 * so callers must write the counts themselves and keep the same field order on both sides.
 */
using System.IO;

namespace A
{
    using IxvoTran.Mapping;

    internal class BinaryArrayIO
    {
        public static Point[] ReadPoints(int count, BinaryReader reader)
        {
            // The length check assumes 16 bytes, two doubles, per point.
            CheckCount(count, 2 * sizeof(double), reader);
            Point[] result = new Point[count];
            for (int i = 0; i < count; i++)
                result[i] = new Point(0, reader);
            return result;
        }

        public static int[] ReadInts(int count, BinaryReader reader)
        {
            CheckCount(count, sizeof(int), reader);
            int[] result = new int[count];
            for (int i = 0; i < count; i++)
                result[i] = reader.ReadInt32();
            return result;
        }

        public static double[] ReadDoubles(int count, BinaryReader reader)
        {
            CheckCount(count, sizeof(double), reader);
            double[] result = new double[count];
            for (int i = 0; i < count; i++)
                result[i] = reader.ReadDouble();
            return result;
        }

        private static void CheckCount(int count, int itemSize, BinaryReader reader)
        {
            if (count < 0)
                throw new InvalidDataException("Negative element count in shape data.");
            Stream stream = reader.BaseStream;
            // The product is computed as long so large counts cannot overflow: 300,000,000 doubles
            // need 2,400,000,000 bytes, which is beyond int range. Streams that cannot seek skip
            // this check, and a short read then fails inside the reader.
            if (stream.CanSeek && (long)count * itemSize > stream.Length - stream.Position)
                throw new InvalidDataException("Element count exceeds the available shape data.");
        }

        public static void WritePoints(Point[] values, BinaryWriter writer)
        {
            for (int i = 0; i < values.Length; i++)
                values[i].SaveTo(writer);
        }

        public static void WriteInts(int[] values, BinaryWriter writer)
        {
            for (int i = 0; i < values.Length; i++)
                writer.Write(values[i]);
        }

        public static void WriteDoubles(double[] values, BinaryWriter writer)
        {
            for (int i = 0; i < values.Length; i++)
                writer.Write(values[i]);
        }
    }
}
