/*
 * Reads and writes flat arrays of points, 32-bit integers and doubles. Each reader checks the
 * requested count before allocating, so a bad count throws InvalidDataException. Writers emit only
 * the elements, with no count, so the count must be stored separately.
 */
using System.IO;

namespace IxvoTran.Mapping
{
	internal class BinaryArrayIO
	{
		public static Point[] ReadPoints(int numPoints, BinaryReader reader)
		{
			CheckCount(numPoints, 2 * sizeof(double), reader);
			var points = new Point[numPoints];
			for (int k = 0; k < numPoints; k++)
				points[k] = new Point(0, reader);

			return points;
		}

		public static int[] ReadInt32s(int numValues, BinaryReader reader)
		{
			CheckCount(numValues, sizeof(int), reader);
			var values = new int[numValues];
			for (int k = 0; k < numValues; k++)
				values[k] = reader.ReadInt32();

			return values;
		}

		public static double[] ReadDoubles(int numValues, BinaryReader reader)
		{
			CheckCount(numValues, sizeof(double), reader);
			var values = new double[numValues];
			for (int k = 0; k < numValues; k++)
				values[k] = reader.ReadDouble();

			return values;
		}

		/// <summary>
		/// Rejects negative counts and, on seekable streams, any byte size larger than what
		/// remains; 1000 points need 16000 bytes. The long cast keeps the product from overflowing.
		/// Non-seekable streams skip the size check.
		/// </summary>
		private static void CheckCount(int count, int itemSize, BinaryReader reader)
		{
			if (count < 0)
				throw new InvalidDataException("Negative element count.");

			Stream stream = reader.BaseStream;
			if (stream.CanSeek && (long)count * itemSize > stream.Length - stream.Position)
				throw new InvalidDataException("Element count exceeds the available data.");
		}

		public static void WritePoints(Point[] points, BinaryWriter writer)
		{
			for (int k = 0; k < points.Length; k++)
				points[k].SaveTo(writer);
		}

		public static void WriteInt32s(int[] values, BinaryWriter writer)
		{
			for (int k = 0; k < values.Length; k++)
				writer.Write(values[k]);
		}

		public static void WriteDoubles(double[] values, BinaryWriter writer)
		{
			for (int k = 0; k < values.Length; k++)
				writer.Write(values[k]);
		}
	}
}
