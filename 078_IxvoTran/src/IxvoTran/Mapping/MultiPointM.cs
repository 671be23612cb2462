/*
 * Multipoint record with a measure range and one measure per point. These are read after the base
 * multipoint data and written back in the same order: MMin, MMax, then NumPoints measures.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace IxvoTran.Mapping
{
	internal class MultiPointM : MultiPoint
	{
		public double MMin;
		public double MMax;
		public double[] Measures;

		public MultiPointM(int id, BinaryReader reader) : base(id, reader)
		{
			MMin = reader.ReadDouble();
			MMax = reader.ReadDouble();
			Measures = SerializationHelper.ReadDoubleArray(NumPoints, reader);
		}

		public override void SaveTo(BinaryWriter writer)
		{
			base.SaveTo(writer);
			writer.Write(MMin);
			writer.Write(MMax);
			SerializationHelper.WriteDoubleArray(Measures, writer);
		}

		public override ShapeType Type
		{
			get { return ShapeType.MultiPointM; }
		}
	}
}
