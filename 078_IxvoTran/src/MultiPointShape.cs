using System;
using System.IO;
using IxvoTran.Mapping;
using InvalidDataException = IxvoTran.Mapping.InvalidDataException;

/// <summary>
/// A set of points read from one binary record, with a shared bounding rectangle used for label
/// placement and a quick hit-test rejection.
/// </summary>
internal class MultiPointShape : Shape
{
	public Rect BoundingRect;
	public int PointCount;
	public Point[] Points;

	public MultiPointShape(int id, BinaryReader reader)
		: base(id)
	{
		this.BoundingRect = new Rect(reader);
		// Each point takes two doubles, so the count is checked against the bytes left before any
		// array is allocated.
		this.PointCount = ReadCount(reader, 2 * sizeof(double));
		this.Points = BinaryArrayIO.ReadPoints(this.PointCount, reader);
	}

	/// <summary>
	/// Rejects negative counts and, on seekable streams, counts whose data could not fit in the
	/// rest of the stream. For example, 1000 points need 16000 bytes. The long cast keeps count *
	/// itemSize from overflowing int.
	/// </summary>
	private static int ReadCount(BinaryReader reader, int itemSize)
	{
		int count = reader.ReadInt32();
		if (count < 0)
			throw new InvalidDataException("Invalid element count in shape record.");
		Stream stream = reader.BaseStream;
		if (stream.CanSeek && (long)count * itemSize > stream.Length - stream.Position)
			throw new InvalidDataException("Element count exceeds the shape record data.");
		return count;
	}

	/// <summary>
	/// Writes fields in the same order the constructor reads them, so a saved record can be read
	/// back by this class.
	/// </summary>
	public override void SaveTo(BinaryWriter writer)
	{
		this.BoundingRect.SaveTo(writer);
		writer.Write(this.PointCount);
		BinaryArrayIO.WritePoints(this.Points, writer);
	}

	protected internal override void Draw(ICanvas canvas)
	{
		foreach (var point in Points)
			point.Draw(canvas);
	}

	protected internal override void DrawLabel(ICanvas canvas)
	{
		canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
		canvas.DrawString(Label.Text, BoundingRect.GetLocation(), BoundingRect, Label.FontName, Label.FontSize);
	}

	protected internal override void Highlight(ICanvas canvas)
	{
		foreach (var point in Points)
			point.Highlight(canvas);
	}

	/// <summary>
	/// The bounding rectangle is grown by the hit distance first, so clicks just outside the
	/// outermost points still reach the per-point test.
	/// </summary>
	protected internal override bool HitTest(Point point, ITransform transform)
	{
		if (!BoundingRect.ContainsPoint(point, Shape.HitTestDistance))
			return false;

		foreach (var coordPoint in Points)
			if (coordPoint.HitTest(point, transform))
				return true;

		return false;
	}

	public override Point GetCenter()
	{
		return BoundingRect.GetCenter();
	}

	public override Rect GetBoundingBox()
	{
		return BoundingRect;
	}

	public override ShapeType Type => ShapeType.MultiPoint;
}

internal class MultiPointMShape : MultiPointShape
{
	public double MinMeasure;
	public double MaxMeasure;
	public double[] Measures;

	/// <summary>
	/// Measure data follows the base record, so the base constructor must finish reading points
	/// before the measure range and values are read.
	/// </summary>
	public MultiPointMShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		this.MinMeasure = reader.ReadDouble();
		this.MaxMeasure = reader.ReadDouble();
		this.Measures = BinaryArrayIO.ReadDoubles(this.PointCount, reader);
	}

	public override void SaveTo(BinaryWriter writer)
	{
		base.SaveTo(writer);
		writer.Write(this.MinMeasure);
		writer.Write(this.MaxMeasure);
		BinaryArrayIO.WriteDoubles(this.Measures, writer);
	}

	public override ShapeType Type => ShapeType.MultiPointM;
}

internal class MultiPointZShape : MultiPointShape
{
	public double MinZ;
	public double MaxZ;
	public double[] ZValues;
	public double MinMeasure;
	public double MaxMeasure;
	public double[] Measures;

	/// <summary>
	/// Read order is Z range, Z values, measure range, measures. SaveTo must keep the same order.
	/// </summary>
	public MultiPointZShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		this.MinZ = reader.ReadDouble();
		this.MaxZ = reader.ReadDouble();
		this.ZValues = BinaryArrayIO.ReadDoubles(this.PointCount, reader);
		this.MinMeasure = reader.ReadDouble();
		this.MaxMeasure = reader.ReadDouble();
		this.Measures = BinaryArrayIO.ReadDoubles(this.PointCount, reader);
	}

	public override void SaveTo(BinaryWriter writer)
	{
		base.SaveTo(writer);
		writer.Write(this.MinZ);
		writer.Write(this.MaxZ);
		BinaryArrayIO.WriteDoubles(this.ZValues, writer);
		writer.Write(this.MinMeasure);
		writer.Write(this.MaxMeasure);
		BinaryArrayIO.WriteDoubles(this.Measures, writer);
	}

	public override ShapeType Type => ShapeType.MultiPointZ;
}

namespace IxvoTran.Mapping
{
	/// <summary>
	/// Placeholder for an empty record. It has no geometry, is never hit, and its center is null.
	/// </summary>
	public class NullShape : Shape
	{
		public NullShape(int id)
			: base(id)
		{
		}

		public override void SaveTo(BinaryWriter writer)
		{
			// Nothing to save
		}

		protected internal override void Draw(ICanvas canvas)
		{
			// Nothing to draw
		}

		protected internal override bool HitTest(Point point, ITransform transform)
		{
			return false;
		}

		public override Point GetCenter()
		{
			return null;
		}

		public override Rect GetBoundingBox()
		{
			return new Rect(0, 0, 0, 0);
		}

		public override ShapeType Type => ShapeType.NullShape;
	}
}
