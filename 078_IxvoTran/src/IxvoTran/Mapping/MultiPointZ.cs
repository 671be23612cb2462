/*
 * Multipoint record with Z values and measures. After the base data come ZMin, ZMax, NumPoints Z
 * values, MMin, MMax and NumPoints measures. SaveTo writes the same sequence, so reading and
 * writing must keep this order for a record to round-trip.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace IxvoTran.Mapping
{
	internal class MultiPointZ : MultiPoint
	{
		public double ZMin;
		public double ZMax;
		public double[] ZArray;
		public double MMin;
		public double MMax;
		public double[] Measures;

		public MultiPointZ(int id, BinaryReader reader) : base(id, reader)
		{
			ZMin = reader.ReadDouble();
			ZMax = reader.ReadDouble();
			ZArray = SerializationHelper.ReadDoubleArray(NumPoints, reader);
			MMin = reader.ReadDouble();
			MMax = reader.ReadDouble();
			Measures = SerializationHelper.ReadDoubleArray(NumPoints, reader);
		}

		public override void SaveTo(BinaryWriter writer)
		{
			base.SaveTo(writer);
			writer.Write(ZMin);
			writer.Write(ZMax);
			SerializationHelper.WriteDoubleArray(ZArray, writer);
			writer.Write(MMin);
			writer.Write(MMax);
			SerializationHelper.WriteDoubleArray(Measures, writer);
		}

		public override ShapeType Type
		{
			get { return ShapeType.MultiPointZ; }
		}
	}
}
