/*
 * Extends the line shape into filled polygons. Each ring is classified by the sign of its shoelace
 * area: rings with negative area are filled outer rings, and the rest are holes. The reading
 * constructor also finds the largest outer ring and places a label anchor inside it by slicing
 * that ring vertically. The street constructor only classifies rings and takes a brush. Draw fills
 * outer rings with the holes clipped out, then outlines every ring. HitTest accepts a point only
 * if it lies in some outer ring and in no hole. The M and Z subclasses read per-point arrays after
 * the base record.
 */
using System;
using System.IO;
using System.Collections.Generic;
using IxvoTran.Mapping;

internal class PolygonShape : PolyLineShape
{
	/// <summary>
	/// Cached knockouts, recalculated after each redraw.
	/// </summary>
	private List<IList<IxvoTran.Mapping.Point>> knockouts;

	/// <summary>
	/// Array of booleans where every element is TRUE for external ring and FALSE for lakes (internal rings).
	/// </summary>
	bool[] pointsAreClockwise;

	/// <summary>
	/// Brush key for this polygon - StreetShapes
	/// </summary>
	private IxvoTran.Mapping.MapFeature brushKey;

	/// <summary>
	/// Index of the negative-area ring with the largest absolute area, or -1 if there is none.
	/// labelAnchor and labelAnchorClip are derived from it only in the reading constructor.
	/// </summary>
	int largestRing = -1;
	IxvoTran.Mapping.Point labelAnchor;
	IxvoTran.Mapping.Rect labelAnchorClip;

	public PolygonShape(int id, BinaryReader reader)
		: base(id, reader)
	{
		// Starts at 0, so only a ring with nonzero negative area can become largestRing. If there
		// is none, labelAnchor is the origin and labelAnchorClip stays null.
		double allRingsMaxArea = 0.0;
		this.pointsAreClockwise = new bool[PartCount];

		for (int i = 0; i < PartCount; i++)
		{
			double currentRingArea = SignedArea(i);
			bool isClockwise = IsNegativeArea(currentRingArea);
			this.pointsAreClockwise[i] = isClockwise;

			if (isClockwise && Math.Abs(currentRingArea) > Math.Abs(allRingsMaxArea))
			{
				this.largestRing = i;
				allRingsMaxArea = currentRingArea;
			}
		}

		// FindLabelAnchor can itself return null when its slice crosses the ring fewer than two
		// times.
		this.labelAnchor = this.largestRing > -1 ? FindLabelAnchor(this.largestRing) : new IxvoTran.Mapping.Point(0, 0);
		if (this.largestRing > -1)
		{
			this.labelAnchorClip = GeometryHelper.BoundingRect(this.Rings[this.largestRing]);
		}
	}


	/// <summary>
	/// Classifies rings the same way as the reading constructor but computes no label anchor; the
	/// street branch of DrawLabel does not use one.
	/// </summary>
	public PolygonShape(int id, StreetShape shape)
		: base(id, shape)
	{
		double allRingsMaxArea = 0.0;
		this.pointsAreClockwise = new bool[PartCount];

		for (int i = 0; i < PartCount; i++)
		{
			double currentRingArea = SignedArea(i);
			var isClockwise = IsNegativeArea(currentRingArea);
			this.pointsAreClockwise[i] = isClockwise;

			if (isClockwise && Math.Abs(currentRingArea) > Math.Abs(allRingsMaxArea))
			{
				this.largestRing = i;
				allRingsMaxArea = currentRingArea;
			}
		}

		this.ZIndex = 0;
		this.Label.WordWrap = true;
		// BrushKey is read only by the street branch of Draw.
		this.BrushKey = shape.BrushKey;
	}

	protected internal override void Draw(ICanvas canvas)
	{
		if (this.IsStreetShape)
		{
			canvas.SetBrush(this.BrushKey);
			// Street polygons fill all of Points as a single polygon and ignore the ring
			// classification.
			canvas.FillPolygon(Points);
		}
		else
		{
			canvas.SetFillColor(this.Color);
			canvas.SetLineColor();
			var rings = this.GetRings(canvas);
			var knockouts = this.GetClipRings(canvas);
			// Holes are excluded from the clip before the fill loop. The clip is reset before the
			// outline loop, so every ring, holes included, is outlined without that exclusion.
			canvas.ClipExclude(knockouts);

			// Fill
			for (int i = 0; i < PartCount; i++)
			{
				if (this.pointsAreClockwise[i])
					canvas.FillPolygon(rings[i]);
			}

			canvas.ResetClip();

			// Draw outline
			for (int i = 0; i < PartCount; i++)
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
			canvas.SetPen(new IxvoTran.Mapping.MapFeature("nula", null), false);
			canvas.DrawLabel(this.Label);
		}
		else
		{
			canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
			canvas.DrawString(this.Label.Text, this.labelAnchor, this.BoundingRect, this.Label.FontName, this.Label.FontSize);
		}
	}

	protected internal override void Highlight(ICanvas canvas)
	{
		canvas.SetHighlightColor();

		List<IList<IxvoTran.Mapping.Point>> rings = this.GetRings(canvas);
		for (int i = 0; i < PartCount; i++)
		{
			// Unlike Draw, no hole clip is set here, and only outer rings are filled.
			if (this.pointsAreClockwise[i])
				canvas.FillPolygon(rings[i]);
		}
	}

	protected internal override bool HitTest(IxvoTran.Mapping.Point point, ITransform transform)
	{
		// Street polygons are first tested in device units. Missing the box returns false, but
		// missing the polygon falls through to the world-space ring test below.
		if (this.IsStreetShape)
		{
			var pt = transform.WorldToDevice(point);
			var p = transform.WorldToDevice(this.BoundingRect);
			if (!p.ContainsPoint(pt, Shape.HitTestDistance))
				return false;

			var pp = transform.WorldToDevice(Points);
			if (GeometryHelper.IsPointInPolygon(pp, p, pt))
				return true;
		}

		// This box test has no tolerance, unlike the one the line shape uses.
		if (!this.BoundingRect.ContainsPoint(point))
			return false;

		bool hadClockwise = false;

		// A point inside any hole ring returns false at once, whatever the ring order. Otherwise
		// the point must lie in at least one outer ring. Example: a point inside outer ring 0 and
		// hole ring 1 gives false.
		for (int i = 0; i < PartCount; i++)
		{
			IList<IxvoTran.Mapping.Point> ringPoly = this.Rings[i];
			bool isClockwise = this.pointsAreClockwise[i];

			if (!GeometryHelper.IsPointInPolygon(ringPoly, BoundingRect, point))
				continue;

			if (isClockwise)
				hadClockwise = true;
			else
				return false;
		}

		return hadClockwise;
	}

	public bool IsHoleRing(int ringIndex)
	{
		// Recomputes the area each call. A zero-area ring counts as a hole, just as it does in the
		// constructors.
		return !this.IsNegativeArea(this.SignedArea(ringIndex));
	}

	public bool IsNegativeArea(double ringArea)
	{
		return ringArea < 0;
	}

	public double SignedArea(int ringIndex)
	{
		// Shoelace sum over each edge, with the last point paired with the first. Example: (0,0),
		// (0,1), (1,1), (1,0) sums to -2, giving an area of -1, so the ring is classed clockwise.
		// A ring that repeats its first point at the end adds a zero term, so closed and open
		// rings give the same area.
		IList<IxvoTran.Mapping.Point> tmpList = Rings[ringIndex];
		double total = 0;

		//https://en.wikipedia.org/wiki/Polygon#Area_and_centroid
		for (int i = 0; i < tmpList.Count; i++)
		{
			IxvoTran.Mapping.Point pt1 = tmpList[i];
			IxvoTran.Mapping.Point pt2 = tmpList[(i + 1) % tmpList.Count]; // The last point evaluates with the first point, giving full ring

			total += (pt1.X * pt2.Y) - (pt2.X * pt1.Y);
		}

		return total / 2d;
	}

	/// <summary>
	/// Computes the centroid with the standard polygon formula. area must be the signed area of the
	/// same ring so its sign matches the sums; an area of zero gives non-finite coordinates.
	/// </summary>
	private IxvoTran.Mapping.Point FindCenterOfMass(int ringIndex, double area)
	{
		IList<IxvoTran.Mapping.Point> tmpList = Rings[ringIndex];

		double areaCoordsX = 0;
		double areaCoordsY = 0;

		for (int i = 0; i < tmpList.Count; i++)
		{
			IxvoTran.Mapping.Point pt1 = tmpList[i];
			IxvoTran.Mapping.Point pt2 = tmpList[(i + 1) % tmpList.Count];

			areaCoordsX += (pt1.X + pt2.X) * ((pt1.X * pt2.Y) - (pt2.X * pt1.Y));
			areaCoordsY += (pt1.Y + pt2.Y) * ((pt1.X * pt2.Y) - (pt2.X * pt1.Y));
		}

		areaCoordsX = areaCoordsX / (6 * area);
		areaCoordsY = areaCoordsY / (6 * area);

		return new IxvoTran.Mapping.Point(areaCoordsX, areaCoordsY);
	}

	/// <summary>
	/// Draws a vertical line through the middle of the ring's box, reaching 1 unit past the box at
	/// each end. It collects the line's crossings with the ring's edges, sorts them by Y and pairs
	/// them in order, and the midpoint of the tallest pair becomes the anchor. Example: crossings
	/// at Y 0, 2, 5 and 9 give pairs 0-2 and 5-9, so the anchor is at Y 7. An odd last crossing is
	/// ignored.
	/// </summary>
	private IxvoTran.Mapping.Point FindLabelAnchor(int ringIndex)
	{
		IList<IxvoTran.Mapping.Point> ring = Rings[ringIndex];
		IxvoTran.Mapping.Rect bbox = GeometryHelper.BoundingRect(ring);
		double midx = (bbox.XMin + bbox.XMax) / 2;
		IxvoTran.Mapping.Point slice0 = new IxvoTran.Mapping.Point(midx, bbox.YMin - 1);
		IxvoTran.Mapping.Point slice1 = new IxvoTran.Mapping.Point(midx, bbox.YMax + 1);
		List<IxvoTran.Mapping.Point> sliceYs = new List<IxvoTran.Mapping.Point>();

		for (int i = 0; i < ring.Count; i++)
		{
			IxvoTran.Mapping.Point rp0 = ring[i % ring.Count];
			IxvoTran.Mapping.Point rp1 = ring[(i + 1) % ring.Count];

			// Edges that start exactly at the lower end of the slice are skipped.
			if (!rp0.Equals(slice0) && GeometryHelper.SegmentsIntersect(
				slice0, slice1, rp0, rp1))
			{
				sliceYs.Add(GeometryHelper.LineIntersection(
					slice0, slice1, rp0, rp1));
			}
		}

		sliceYs.Sort((a, b) => a.Y.CompareTo(b.Y));

		IxvoTran.Mapping.Point labelAnchor = null;
		// Starting at MinValue guarantees the first pair is taken.
		double sliceHeight = double.MinValue;
		for (int i = 0; i < sliceYs.Count; i += 2)
		{
			if (i >= sliceYs.Count - 1)
				break;

			IxvoTran.Mapping.Point a = sliceYs[i];
			IxvoTran.Mapping.Point b = sliceYs[i + 1];
			double height = b.Y - a.Y;

			if (height > sliceHeight)
			{
				sliceHeight = height;
				labelAnchor = new IxvoTran.Mapping.Point(midx, (a.Y + b.Y) / 2);
			}
		}

		return labelAnchor;
	}

	protected internal override void ClearCache()
	{
		// Knockouts are built from the cached rings, so they are dropped together with them.
		base.ClearCache();
		this.knockouts = null;
		if (this.Label != null)
			this.Label.Invalidate();	
	}

	/// <summary>
	/// Collects the rings not classed clockwise from GetRings, so they share its thinning, and
	/// keeps them until ClearCache.
	/// </summary>
	protected List<IList<IxvoTran.Mapping.Point>> GetClipRings(ICanvas canvas)
	{
		if (this.knockouts == null)
		{
			this.knockouts = new List<IList<IxvoTran.Mapping.Point>>();
			List<IList<IxvoTran.Mapping.Point>> containers = this.GetRings(canvas);
			for (int i = 0; i < PartCount; i++)
			{
				IList<IxvoTran.Mapping.Point> ring = containers[i];
				if (!this.pointsAreClockwise[i])
					this.knockouts.Add(ring);
			}
		}

		return this.knockouts;
	}

	public override ShapeType Type => ShapeType.Polygon;

	/// <summary>
	/// Specifies the size of the shape, as the area of its bounding rectangle.
	/// </summary>
	public override float Size => (float)(this.BoundingRect.Width * this.BoundingRect.Height);

	/// <summary>
	/// Brush for filling this polygon - StreetShapes.
	/// </summary>
	public IxvoTran.Mapping.MapFeature BrushKey
	{
		get { return this.brushKey; }
		set { this.brushKey = value; }
	}
}

internal class PolygonMShape : PolygonShape
{
	public double MinMeasure;
	public double MaxMeasure;
	public double[] Measures;

	public PolygonMShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		// The polygon constructor has already classified the rings before the measures are read.
		// The layout after the base record matches PolyLineMShape.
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

	public override ShapeType Type => ShapeType.PolygonM;
}

internal class PolygonZShape : PolygonShape
{
	public double MinZ;
	public double MaxZ;
	public double[] ZValues;
	public double MinMeasure;
	public double MaxMeasure;
	public double[] Measures;

	public PolygonZShape(int id, BinaryReader reader)
			: base(id, reader)
	{
		// Follows the PolyLineZShape layout after the polygon's base record, which is written by
		// the inherited SaveTo.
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

	public override ShapeType Type => ShapeType.PolygonZ;
}
