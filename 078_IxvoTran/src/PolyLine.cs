/*
 * Reads, writes, draws and hit-tests multi-part line shapes. A record holds a bounding rectangle,
 * the part and point counts, each part's start index and the points. The reading constructor then
 * splits the points into Rings, one list per part. The M and Z subclasses read per-point measure
 * and Z arrays after these base fields. Shapes built from a street shape have a single part and
 * draw Points directly with the street pen. Other shapes draw through GetRings, which can return
 * thinned rings that stay cached until ClearCache drops them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Mapping;
using InvalidDataException = IxvoTran.Mapping.InvalidDataException;

internal class PolyLineShape : Shape
{
	/// <summary>
	/// Holds one point list per part. When there is a single part, this list is the Points array
	/// itself.
	/// </summary>
	protected List<IList<IxvoTran.Mapping.Point>> Rings;
	/// <summary>
	/// Thinned copy of Rings, built on first use by GetRings and set back to null by ClearCache.
	/// </summary>
	private List<IList<IxvoTran.Mapping.Point>> ringsCache;

	public IxvoTran.Mapping.Rect BoundingRect;
	public int PartCount;
	public int PointCount;
	public int[] PartStarts;
	public IxvoTran.Mapping.Point[] Points;

	public PolyLineShape(int id, BinaryReader reader)
			: base(id)
	{
		this.BoundingRect = new IxvoTran.Mapping.Rect(reader);
		this.PartCount = ReadCount(reader, sizeof(int));
		// Each point is two doubles, so the length check counts 16 bytes per point.
		this.PointCount = ReadCount(reader, 2 * sizeof(double));
		this.PartStarts = BinaryArrayIO.ReadInt32s(this.PartCount, reader);
		this.Points = BinaryArrayIO.ReadPoints(this.PointCount, reader);
		UpdateRings();
	}

	/// <summary>
	/// A street shape always forms one part. PartStarts is left unset and Rings is filled directly,
	/// so UpdateRings does not run.
	/// </summary>
	public PolyLineShape(int id, IxvoTran.Mapping.StreetShape shape)
			: base(id)
	{
		this.PartCount = 1;
		this.PointCount = shape.Points.Length;
		this.Points = shape.Points;
		this.Rings = new List<IList<IxvoTran.Mapping.Point>>();
		this.Rings.Add(shape.Points);

		// Enumerable.Min and Max throw on an empty sequence, so the street shape needs at least
		// one point.
		var minx = this.Points.Min(x => x.X);
		var miny = this.Points.Min(x => x.Y);
		var maxx = this.Points.Max(x => x.X);
		var maxy = this.Points.Max(x => x.Y);
		this.BoundingRect = new IxvoTran.Mapping.Rect(minx, miny, maxx, maxy);

		this.Label = new IxvoTran.Mapping.Label(shape.Label);
		this.Label.Rotate = shape.LabelRotate;
		this.Label.WordWrap = false;
		this.PenKey = shape.PenKey;
		this.ZIndex = 1;
		this.IsStreetShape = true;
	}

	public override void SaveTo(BinaryWriter writer)
	{
		this.BoundingRect.SaveTo(writer);
		writer.Write(this.PartCount);
		writer.Write(this.PointCount);
		BinaryArrayIO.WriteInt32s(this.PartStarts, writer);
		BinaryArrayIO.WritePoints(this.Points, writer);
	}

	protected internal override void Draw(ICanvas canvas)
	{
		if (this.IsStreetShape)
		{
			canvas.SetPen(this.PenKey, false);
			canvas.DrawPolyline(this.Points);
		}
		else
		{
			canvas.SetLineColor();
			var rings = this.GetRings(canvas);
			for (int i = 0; i < this.PartCount; i++)
			{
				canvas.DrawPolyline(rings[i]);
			}
		}
	}

	/// <summary>
	/// Works the same as Draw, except that the street branch passes true to SetPen.
	/// </summary>
	protected internal void DrawOutline(ICanvas canvas)
	{
		if (this.IsStreetShape)
		{
			canvas.SetPen(this.PenKey, true);
			canvas.DrawPolyline(this.Points);
		}
		else
		{
			canvas.SetLineColor();
			var rings = this.GetRings(canvas);
			for (int i = 0; i < this.PartCount; i++)
			{
				canvas.DrawPolyline(rings[i]);
			}
		}
	}

	protected internal override void DrawLabel(ICanvas canvas)
	{
		if (this.IsStreetShape)
		{
			canvas.SetTextAlignment(TextAlignment.Near, TextAlignment.Near);
			// The street label uses a pen built from a feature named "nula" with a null second
			// argument, not the shape's own PenKey.
			canvas.SetPen(new IxvoTran.Mapping.MapFeature("nula", null), false);
			canvas.DrawLabel(this.Label);
		}
		else
		{
			canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
			canvas.DrawString(this.Label.Text, this.BoundingRect.GetLocation(), this.BoundingRect, this.Label.FontName, this.Label.FontSize);
		}
	}

	protected internal override void Highlight(ICanvas canvas)
	{
		canvas.SetHighlightColor();
		var rings = this.GetRings(canvas);
		for (int i = 0; i < this.PartCount; i++)
			canvas.DrawPolyline(rings[i]);
	}

	protected internal override bool HitTest(IxvoTran.Mapping.Point point, ITransform transform)
	{
		// Street lines are tested in device units. The transformed bounding box with its tolerance
		// is checked first, then the distance to all of Points treated as one line.
		if(this.IsStreetShape)
		{
			var pt = transform.WorldToDevice(point);
			var p = transform.WorldToDevice(this.BoundingRect);
			if (!p.ContainsPoint(pt, Shape.HitTestDistance))
				return false;

			var pp = transform.WorldToDevice(this.Points);
			return GeometryHelper.DistanceToPolyline(pt, pp) <= Shape.HitTestDistance;
		}
		else
		{
			// Non-street lines work in world units and count as a hit if any ring comes within
			// HitTestDistance.
			if (!this.BoundingRect.ContainsPoint(point, Shape.HitTestDistance))
				return false;
			foreach (var ring in Rings)
				if (GeometryHelper.DistanceToPolyline(point, ring) <= Shape.HitTestDistance)
					return true;
			return false;
		}
	}

	public override IxvoTran.Mapping.Point GetCenter()
	{
		return this.BoundingRect.GetCenter();
	}

	public override IxvoTran.Mapping.Rect GetBoundingBox()
	{
		return this.BoundingRect;
	}

	public override List<IxvoTran.Mapping.Point> GetPoints( )
	{
		return this.Points.ToList();
	}

	/// <summary>
	/// Rejects negative counts. On seekable streams it also rejects counts whose items would need
	/// more bytes than remain in the stream. The product is computed as a long so it cannot
	/// overflow int: 200,000,000 points at 16 bytes is 3.2 billion. Streams that cannot seek skip
	/// the size check.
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
	/// Each part runs from its start index to the next part's start, or to PointCount for the last
	/// part. Example: PartStarts {0, 3} with PointCount 5 gives rings of points 0-2 and 3-4. Bad
	/// indexes are reported as InvalidDataException before GetRange is reached. A PartCount of 0
	/// leaves Rings empty.
	/// </summary>
	private void UpdateRings()
	{
		Rings = new List<IList<IxvoTran.Mapping.Point>>();
		if (PartCount == 1)
		{
			// A single part skips the PartStarts check and uses Points unchanged.
			Rings.Add(Points);
			return;
		}

		List<IxvoTran.Mapping.Point> points = new List<IxvoTran.Mapping.Point>(Points);
		for (int i = 0; i < PartCount; i++)
		{
			int start = PartStarts[i];
			int end = i == PartCount - 1 ? PointCount : PartStarts[i + 1];
			if (start < 0 || end < start || end > points.Count)
				throw new InvalidDataException("Invalid part start in shape record.");
			List<IxvoTran.Mapping.Point> ring = points.GetRange(start, end - start);
			Rings.Add(ring);
		}
	}

	/// <summary>
	/// Drops points closer than one pixel to the last kept point. The first point is always kept.
	/// </summary>
	protected List<IList<IxvoTran.Mapping.Point>> GetRings(ICanvas canvas)
	{
		// When caching is off, the unthinned Rings are returned and nothing is stored.
		if (!RuntimePolicy.UseCaching)
			return Rings;

		if (this.ringsCache == null)
		{
			this.ringsCache = new List<IList<IxvoTran.Mapping.Point>>();
			// The pixel size is read only when the cache is built. That thinning is kept until
			// ClearCache, even if the scale changes.
			double pixelSize = canvas.GetPixelSize();

			for (int r = 0; r < PartCount; r++)
			{
				IList<IxvoTran.Mapping.Point> ring = Rings[r];
				List<IxvoTran.Mapping.Point> cache = new List<IxvoTran.Mapping.Point>();
				foreach (var point in ring)
				{
					// Example with pixelSize 1: the points (0,0), (0.5,0) and (2,0) keep only
					// (0,0) and (2,0). Padding then adds (0,0) again to reach three points.
					if (cache.Count == 0 || cache[cache.Count - 1].Distance(point) > pixelSize)
						cache.Add(point);
				}

				// Pads short rings by repeating the first point so every cached ring has at least
				// three points. A ring with no points is left empty.
				while (cache.Count > 0 && cache.Count < 3)
					cache.Add(cache[0]);

				ringsCache.Add(cache);
			}
		}

		return this.ringsCache;
	}

	protected internal override void ClearCache()
	{
		// Clearing the cache is the only way GetRings rebuilds it for a new pixel size.
		this.ringsCache = null;
		if (this.Label != null)
			this.Label.Invalidate();
	}

	public override ShapeType Type => ShapeType.PolyLine;
}

internal class PolyLineMShape : PolyLineShape
{
	public double MinMeasure;
	public double MaxMeasure;
	public double[] Measures;

	public PolyLineMShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		this.MinMeasure = reader.ReadDouble();
		this.MaxMeasure = reader.ReadDouble();
		// One measure per point follows the whole base record and the measure range; SaveTo writes
		// them in the same place.
		this.Measures = BinaryArrayIO.ReadDoubles(this.PointCount, reader);
	}

	public override void SaveTo(BinaryWriter writer)
	{
		base.SaveTo(writer);
		writer.Write(this.MinMeasure);
		writer.Write(this.MaxMeasure);
		BinaryArrayIO.WriteDoubles(this.Measures, writer);
	}

	public override ShapeType Type => ShapeType.PolyLineM;
}

internal class PolyLineZShape : PolyLineShape
{
	public double MinZ;
	public double MaxZ;
	public double[] ZValues;
	public double MinMeasure;
	public double MaxMeasure;
	public double[] Measures;

	public PolyLineZShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		this.MinZ = reader.ReadDouble();
		this.MaxZ = reader.ReadDouble();
		// After the base record the layout is: Z range, one Z per point, measure range, one
		// measure per point. SaveTo writes the same order.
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

	public override ShapeType Type => ShapeType.PolyLineZ;
}
