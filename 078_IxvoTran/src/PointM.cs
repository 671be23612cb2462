/*
 * Defines point shapes that carry extra values. PointMShape adds a measure, and PointZShape adds a
 * Z value and a measure. Each one lets the Point reader constructor consume X and Y, then reads
 * its own doubles. SaveTo writes fields in that same order, so a record read here can be written
 * back unchanged. Equality and hashing add the extra fields to the Point checks.
 */
using System;
using System.IO;

internal class PointMShape : IxvoTran.Mapping.Point
{
	public double Measure;

	public PointMShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		// Read only after the base constructor has taken X and Y, which matches the X, Y, M order
		// that SaveTo writes.
		this.Measure = reader.ReadDouble();
	}

	private PointMShape(double x, double y, double m)
			: base(x, y)
	{
		this.Measure = m;
	}

	public override void SaveTo(BinaryWriter writer)
	{
		base.SaveTo(writer);
		writer.Write(this.Measure);
	}

	public PointMShape CopyMeasured()
	{
		// Carries over only coordinates and measure; the copy gets id 0 and none of this shape's
		// label, pen or street settings.
		return new PointMShape(this.X, this.Y, this.Measure);
	}

	public override string ToString()
	{
		return this.X.ToString() + " " + this.Y.ToString() + " " + this.Measure.ToString();
	}

	public bool IsEqualTo(PointMShape other)
	{
		if (other == null)
			return false;
		if (this == other)
			return true;
		// base.Equals(other) binds to Point.Equals(Point), so X and Y are compared without the
		// exact type test in Point.Equals(object).
		return base.Equals(other) && other.Measure == this.Measure;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		if (this == obj)
			return true;
		// The as cast yields null for anything that is not a PointMShape, and IsEqualTo reports
		// null as unequal.
		return IsEqualTo(obj as PointMShape);
	}

	public override int GetHashCode()
	{
		unchecked // Overflow is fine, just wrap
		{
			return (base.GetHashCode() * 397) ^ this.Measure.GetHashCode();
		}
	}

	public override IxvoTran.Mapping.ShapeType Type => IxvoTran.Mapping.ShapeType.PointM;
}

internal class PointZShape : IxvoTran.Mapping.Point
{
	public double Z;
	public double Measure;

	public PointZShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		// Z comes before the measure in the stream, the same order SaveTo writes.
		this.Z = reader.ReadDouble();
		this.Measure = reader.ReadDouble();
	}

	private PointZShape(double x, double y, double z, double m)
			: base(x, y)
	{
		this.Z = z;
		this.Measure = m;
	}

	public override void SaveTo(BinaryWriter writer)
	{
		base.SaveTo(writer);
		writer.Write(this.Z);
		writer.Write(this.Measure);
	}

	public PointZShape CopyZMeasured()
	{
		return new PointZShape(this.X, this.Y, this.Z, this.Measure);
	}

	public override string ToString()
	{
		// Uses slashes between values, where PointMShape uses spaces.
		return this.X.ToString() + "/" +
			this.Y.ToString() + "/" +
			this.Z.ToString() + "/" +
			this.Measure.ToString();
	}

	public bool IsEqualTo(PointZShape other)
	{
		if (other == null)
			return false;
		if (this == other)
			return true;
		return base.Equals(other) && other.Z == this.Z && other.Measure == this.Measure;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		if (this == obj)
			return true;
		return IsEqualTo(obj as PointZShape);
	}

	public override int GetHashCode()
	{
		unchecked // Overflow is fine, just wrap
		{
			return (((base.GetHashCode() * 397) ^ this.Z.GetHashCode()) * 397) ^ this.Measure.GetHashCode();
		}
	}

	public override IxvoTran.Mapping.ShapeType Type => IxvoTran.Mapping.ShapeType.PointZ;
}
