/*
 * Point shapes carrying M or Z-and-M values, plus the polygon shape built on PolyLineShape. The
 * point classes append their extra doubles after the base point data when reading and saving, and
 * count as equal when the base Point is equal and each extra value matches exactly. PolygonShape
 * classifies each part at construction by the sign of its shoelace area, with negative meaning
 * exterior, and places the label inside the exterior of largest absolute area. Drawing fills
 * exteriors with the holes clipped out, hit testing rejects points in any hole, and ClearCache
 * drops the cached holes so GetHoles rebuilds them.
 */
namespace A {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using IxvoTran.Mapping;

	internal class PointMShape : Point {
		public double MValue;

		public PointMShape(int index, BinaryReader reader)
			: base (index, reader)
		{
			MValue = reader.ReadDouble();
		}

		private PointMShape(double x, double y, double m)
			: base(x, y) {
			MValue = m;
		}

		public override void SaveTo(BinaryWriter writer) {
			base.SaveTo(writer);
			writer.Write(MValue);
		}

		public PointMShape Copy() {
			return new PointMShape(X, Y, MValue);
		}

		public override string ToString() {
			// The text between the values comes from StringTable.
			return X.ToString() + StringTable.Get(339) + Y.ToString() +
				StringTable.Get(344) + MValue.ToString();
		}

		public bool IsSameAs(PointMShape other) {
			if (other == null) {
				return false;
			}

			if (ReferenceEquals(this, other)) {
				return true;
			}

			return Equals((Point)other) && other.MValue == MValue;
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}

			if (ReferenceEquals(this, obj)) {
				return true;
			}

			return IsSameAs(obj as PointMShape);
		}

		public override int GetHashCode() {
			// Multiplication binds before XOR, so this is (base hash × 397) ^ M hash, combining
			// the same fields that Equals compares.
			return base.GetHashCode() * 397 ^ MValue.GetHashCode();
		}

		public override ShapeType Type => ShapeType.PointM;
	}

	internal class PointZShape : Point {
		public double ZValue;
		public double MValue;

		public PointZShape(int index, BinaryReader reader)
			: base(index, reader)
		{
			ZValue = reader.ReadDouble();
			MValue = reader.ReadDouble();
		}

		private PointZShape(double x, double y, double z, double m)
			 : base(x, y) {
			ZValue = z;
			MValue = m;
		}

		public override void SaveTo(BinaryWriter writer) {
			base.SaveTo(writer);
			writer.Write(ZValue);
			writer.Write(MValue);
		}

		public PointZShape Copy() {
			return new PointZShape(X, Y, ZValue, MValue);
		}

		public override string ToString() {
			return X.ToString() + StringTable.Get(339) + Y.ToString() +
				StringTable.Get(339) + ZValue.ToString() +
				StringTable.Get(344) + MValue.ToString();
		}

		public bool IsSameAs(PointZShape other) {
			if (other == null) {
				return false;
			}

			if (ReferenceEquals(this, other)) {
				return true;
			}

			return Equals((Point)other) && other.ZValue == ZValue && other.MValue == MValue;
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}

			if (ReferenceEquals(this, obj)) {
				return true;
			}

			return IsSameAs(obj as PointZShape);
		}

		public override int GetHashCode() {
			// The 397-and-XOR step is chained once per extra field.
			int hash = base.GetHashCode() * 397 ^ ZValue.GetHashCode();
			return hash * 397 ^ MValue.GetHashCode();
		}

		public override ShapeType Type => ShapeType.PointZ;
	}

	internal class PolygonShape : PolyLineShape {
		private bool[] exteriorParts;
		private List<IList<Point>> holes;
		private Point labelPoint;
		private Rect labelPartBounds;
		/// <summary>
		/// This stays -1 when no part is exterior.
		/// </summary>
		private int largestExterior = -1;

		public PolygonShape(int index, BinaryReader reader)
			: base(index, reader)
		{
			// t holds the signed area of the largest exterior found so far, compared by absolute
			// value; for exterior areas -4 and -10, the part with -10 wins.
			double t = 0;
			exteriorParts = new bool[MQ];

			for (int i = 0; i < MQ; ++i) {
				double area = GetSignedArea(i);

				bool isExterior = IsExterior(area);
				exteriorParts[i] = isExterior;

				if (isExterior) {
					if (Math.Abs(area) > Math.Abs(t)) {
						largestExterior = i;
						t = area;
					}
				}
			}

			// Without an exterior part, the label goes to (0,0) and labelPartBounds stays null.
			labelPoint = largestExterior > -1 ? GetLabelPoint(largestExterior) : new Point(0, 0);
			if (largestExterior > -1) {
				labelPartBounds = GeometryUtils.GetBoundingBox(BQ[largestExterior]);
			}
		}

		protected internal override void
			Draw(IxvoTran.Mapping.ICanvas canvas)
		{
			canvas.SetFillColor(Color);
			canvas.SetLineColor();

			// The holes are clipped out before exteriors are filled so they stay unfilled. The
			// clip is then reset so every part's outline, holes included, is drawn.
			List<IList<Point>> parts = JV(canvas);
			List<IList<Point>> holes = GetHoles(canvas);
			canvas.ClipExclude(holes);

			for (int i = 0; i < MQ; ++i) {
				if (exteriorParts[i]) {
					canvas.FillPolygon(parts[i]);
				}
			}

			canvas.ResetClip();

			for (int i = 0; i < MQ; ++i) {
				canvas.DrawPolyline(parts[i]);
			}
		}

		protected internal override void
			DrawLabel(IxvoTran.Mapping.ICanvas canvas)
		{
			canvas.SetTextAlignment(TextAlignment.Center,
				TextAlignment.Center);
			canvas.DrawString(Label.Text, labelPoint, W,
				Label.FontName,
				Label.FontSize);
		}

		protected internal override void
			Highlight(IxvoTran.Mapping.ICanvas canvas)
		{
			canvas.SetHighlightColor();

			List<IList<Point>> parts = JV(canvas);
			for (int i = 0; i < MQ; ++i) {
				if (exteriorParts[i]) {
					canvas.FillPolygon(parts[i]);
				}
			}
		}

		protected internal override bool
			HitTest(Point point,
			IxvoTran.Mapping.ITransform transform)
		{
			if (!W.ContainsPoint(point)) {
				return false;
			}

			bool overHole = false;

			// An exterior hit sets overHole, while any hole containing the point returns false at
			// once, even after an exterior hit.
			for (int i = 0; i < MQ; ++i) {
				IList<Point> part = BQ[i];
				bool isExterior = exteriorParts[i];
				bool inside = GeometryUtils.IsPointInPolygon(part, W, point);

				if (inside) {
					if (isExterior) {
						overHole = true;
					} else {
						return false;
					}
				}
			}

			return overHole;
		}

		public bool IsExterior(int part) {
			return GetSignedArea(part) < 0;
		}

		public bool IsExterior(double area) {
			return area < 0;
		}

		/// <summary>
		/// This is the shoelace formula, wrapping from the last point to the first. For
		/// (0,0),(0,1),(1,1),(1,0), the terms are 0, -1, -1 and 0, so the area is -1 and the part
		/// is exterior.
		/// </summary>
		public double GetSignedArea(int part) {
			IList<Point> pts = BQ[part];
			double area = 0;

			for (int i = 0; i < pts.Count; ++i) {
				Point start = pts[i];
				Point end = pts[(i + 1) % pts.Count];

				area += start.X * end.Y - end.X * start.Y;
			}

			return area / 2;
		}

		/// <summary>
		/// Uses the standard polygon centroid formula; area must be the signed area of the same
		/// part, and an area of zero divides by zero.
		/// </summary>
		private Point GetCentroid(int part, double area) {
			IList<Point> pts = BQ[part];
			double cx = 0;
			double cy = 0;

			for (int i = 0; i < pts.Count; ++i) {
				Point pb = pts[i];
				Point pe = pts[(i + 1) % pts.Count];

				cx += (pb.X + pe.X) * (pb.X * pe.Y - pe.X * pb.Y);
				cy += (pb.Y + pe.Y) * (pb.X * pe.Y - pe.X * pb.Y);
			}

			cx /= (6 * area);
			cy /= (6 * area);

			return new Point(cx, cy);
		}

		/// <summary>
		/// Casts a vertical line through the box's middle X, one unit past each end, and collects
		/// its crossings with the edges. After sorting by Y, consecutive pairs are treated as
		/// inside spans, and the midpoint of the longest span is returned. For a rectangle with x
		/// 0..4 and y 0..2, the result is (2,1).
		/// </summary>
		private Point GetLabelPoint(int part) {
			IList<Point> pts = BQ[part];
			Rect bbox = GeometryUtils.GetBoundingBox(pts);
			double midX = (bbox.XMin + bbox.XMax) / 2.0;

			Point start = new Point(midX, bbox.YMin - 1);
			Point end = new Point(midX, bbox.YMax + 1);
			List<Point>	inters = new List<Point>();

			for (int i = 0; i < pts.Count; ++i) {
				Point myPt = pts[i];
				Point next = pts[(i + 1) % pts.Count];

				if (myPt.Equals(start)) {
					continue;
				}

				if (!GeometryUtils.SegmentsIntersect(start, end, myPt, next)) {
					continue;
				}

				inters.Add(GeometryUtils.LineIntersection(start, end, myPt, next));
			}

			inters.Sort((p1, p2) => p1.Y.CompareTo(p2.Y));

			// Find the biggest interval
			Point res = null;
			double dist = double.MinValue;
			for (int i = 0; i < inters.Count; i += 2) {
				// An unpaired final crossing is ignored; with fewer than two crossings, res stays
				// null.
				if (i >= inters.Count - 1) {
					break;
				}

				Point near = inters[i];
				Point far = inters[i + 1];
				double d = far.Y - near.Y;

				if (d > dist) {
					dist = d;
					res = new Point(midX, (near.Y + far.Y) / 2.0);
				}
			}

			return res;
		}

		protected internal override void ClearCache() {
			base.ClearCache();
			// The holes come from JV's canvas-dependent parts, so they are dropped with the rest
			// of the cache.
			holes = null;

			if (Label != null) {
				Label.Invalidate();
			}
		}

		protected List<IList<Point>> GetHoles(IxvoTran.Mapping.ICanvas canvas)
		{
			// The list is built lazily on first use and reused until ClearCache.
			if (holes == null) {
				holes = new List<IList<Point>>();
				List<IList<Point>> form = JV(canvas);

				for (int i = 0; i < MQ; ++i) {
					IList<Point> part = form[i];

					if (!exteriorParts[i]) {
						holes.Add(part);
					}
				}
			}

			return holes;
		}

		public override ShapeType Type => ShapeType.Polygon;
		/// <summary>
		/// Size is the area of the W rectangle.
		/// </summary>
		public override float Size => (float)(W.Width * W.Height);
	}

	internal class PolygonMShape : PolygonShape {
		public double MMin;
		public double MMax;
		public double[] MValues;

		public PolygonMShape(int index, BinaryReader reader)
			: base(index, reader)
		{
			MMin = reader.ReadDouble();
			MMax = reader.ReadDouble();
			// The M array length is taken from U.
			MValues = BinaryArrayIO.J(U, reader);
		}

		public override void SaveTo(BinaryWriter writer) {
			base.SaveTo(writer);
			writer.Write(MMin);
			writer.Write(MMax);
			BinaryArrayIO.O(MValues, writer);
		}

		public override ShapeType Type => ShapeType.PolygonM;
	}
}
