/*
 * Point record carrying a measure, which is read and written right after the base coordinates and
 * is included in equality, hashing, cloning and text output.
 */
using System;

namespace IxvoTran.Mapping
{
	using System.IO;

	internal class PointM : Point
	{
		public double Measure;

		public PointM(int id, BinaryReader reader) : base(id, reader)
		{
			Measure = reader.ReadDouble();
		}

		private PointM(double x, double y, double m) : base(x, y)
		{
			Measure = m;
		}

		public override void SaveTo(BinaryWriter writer)
		{
			base.SaveTo(writer);
			writer.Write(Measure);
		}

		public PointM Clone()
		{
			return new PointM(X, Y, Measure);
		}

		public override string ToString()
		{
			return X + ", " + Y + ": " + Measure;
		}

		public bool Equals(PointM other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return base.Equals(other) && other.Measure == Measure;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// A plain Point or any other type casts to null here and so compares unequal.
			return Equals(obj as PointM);
		}

		public override int GetHashCode()
		{
			// Multiplying the base hash by 397 before the XOR mixes the coordinates with Measure;
			// equal points still hash equal.
			return base.GetHashCode() * 397 ^ Measure.GetHashCode();
		}

		public override ShapeType Type
		{
			get { return ShapeType.PointM; }
		}
	}
}
