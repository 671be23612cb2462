/*
 * Measured and Z variants of the multipoint shape. Each constructor lets the base read the box,
 * count and points, then reads its extra ranges and per-point arrays sized by NumPoints. SaveTo
 * writes the base data first and the extras in the same order, so reading and writing stay
 * symmetric. The Z variant handles the Z range and values before the M range and values.
 */
namespace A {
	using System.IO;
	using IxvoTran.Mapping;

	internal class MultiPointMShape : MultiPointShape {
		public double MMin;
		public double MMax;
		public double[] MValues;

		public MultiPointMShape(int index, BinaryReader reader)
			: base(index, reader)
		{
			MMin = reader.ReadDouble();
			MMax = reader.ReadDouble();
			// The M array has one value per point, so its length depends on NumPoints already
			// being read by the base.
			MValues = BinaryArrayIO.J(NumPoints, reader);
		}

		public override void SaveTo(BinaryWriter writer) {
			base.SaveTo(writer);
			writer.Write(MMin);
			writer.Write(MMax);
			BinaryArrayIO.O(MValues, writer);
		}

		public override ShapeType Type => ShapeType.MultiPointM;
	}

	internal class MultiPointZShape : MultiPointShape {
		public double ZMin;
		public double ZMax;
		public double[] ZValues;
		public double MMin;
		public double MMax;
		public double[] MValues;

		public MultiPointZShape(int index, BinaryReader reader)
			: base(index, reader)
		{
			ZMin = reader.ReadDouble();
			ZMax = reader.ReadDouble();
			// The Z block must precede the M block here and in SaveTo.
			ZValues = BinaryArrayIO.J(NumPoints, reader);
			MMin = reader.ReadDouble();
			MMax = reader.ReadDouble();
			MValues = BinaryArrayIO.J(NumPoints, reader);
		}

		public override void SaveTo(BinaryWriter writer) {
			base.SaveTo(writer);
			writer.Write(ZMin);
			writer.Write(ZMax);
			BinaryArrayIO.O(ZValues, writer);
			writer.Write(MMin);
			writer.Write(MMax);
			BinaryArrayIO.O(MValues, writer);
		}

		public override ShapeType Type => ShapeType.MultiPointZ;
	}
}
