/*
 * Point record with Z and measure, which follow the base coordinates on read and write in the
 * order Z, then measure. Both take part in equality, hashing, Clone and ToString.
 */
namespace IxvoTran.Mapping
{
	using System.IO;

	internal class PointZ : Point
	{
		public double Z;
		public double Measure;

		public PointZ(int id, BinaryReader reader) : base(id, reader)
		{
			Z = reader.ReadDouble();
			Measure = reader.ReadDouble();
		}

		/// <summary>
		/// Lets Clone build a copy without a reader.
		/// </summary>
		private PointZ(double x, double y, double z, double m) : base(x, y)
		{
			Z = z;
			Measure = m;
		}

		public override void SaveTo(BinaryWriter writer)
		{
			base.SaveTo(writer);
			writer.Write(Z);
			writer.Write(Measure);
		}

		public PointZ Clone()
		{
			return new PointZ(X, Y, Z, Measure);
		}

		public override string ToString()
		{
			return X + ", " + Y + ", " + Z + ": " + Measure;
		}

		public bool Equals(PointZ other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return base.Equals(other) && other.Z == Z && other.Measure == Measure;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Anything that is not a PointZ, including a PointM or a plain Point, casts to null
			// and compares unequal.
			return Equals(obj as PointZ);
		}

		public override int GetHashCode()
		{
			// Each field is folded in by multiplying by 397 and XOR-ing, so equal X, Y, Z and
			// measure give equal hashes.
			int result = base.GetHashCode();
			result = result * 397 ^ Z.GetHashCode();
			result = result * 397 ^ Measure.GetHashCode();
			return result;
		}

		public override ShapeType Type
		{
			get { return ShapeType.PointZ; }
		}
	}
}
