// Stand-in for Android.Graphics.Path and PathMeasure: each contour is kept flattened to a
// polyline (a cubic curve becomes 16 segments), with its control points for ComputeBounds.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
	public class Path : Java.Lang.Object
	{
		public enum FillType { Winding, EvenOdd, InverseWinding, InverseEvenOdd }

		public enum Direction { Cw, Ccw }

		internal sealed class Contour
		{
			public readonly List<float> Points = new List<float>();
			public readonly List<float> ControlPoints = new List<float>();
			public bool Closed;
		}

		readonly List<Contour> contours = new List<Contour>();
		FillType fillType = FillType.Winding;

		public Path()
		{
		}

		public Path(Path src)
		{
			if (src != null)
				Set(src);
		}

		internal IReadOnlyList<Contour> Contours => contours;

		/// <summary>The flattened contours: x, y pairs in path coordinates.</summary>
		public IEnumerable<float[]> GetContours()
		{
			foreach (var contour in contours)
				yield return contour.Points.ToArray();
		}

		public bool IsEmpty => contours.Count == 0;

		public FillType GetFillType() => fillType;

		public void SetFillType(FillType ft) => fillType = ft;

		public void Set(Path src)
		{
			Reset();
			fillType = src.fillType;
			foreach (var c in src.contours)
			{
				var copy = new Contour { Closed = c.Closed };
				copy.Points.AddRange(c.Points);
				copy.ControlPoints.AddRange(c.ControlPoints);
				contours.Add(copy);
			}
		}

		public void Reset() => contours.Clear();

		Contour Current
		{
			get
			{
				if (contours.Count == 0 || contours[contours.Count - 1].Closed)
				{
					float x = 0, y = 0;
					if (contours.Count > 0)
					{
						var last = contours[contours.Count - 1].Points;
						x = last[0]; y = last[1];
					}
					MoveTo(x, y);
				}
				return contours[contours.Count - 1];
			}
		}

		public void MoveTo(float x, float y)
		{
			var contour = new Contour();
			contour.Points.Add(x); contour.Points.Add(y);
			contour.ControlPoints.Add(x); contour.ControlPoints.Add(y);
			if (contours.Count > 0 && !contours[contours.Count - 1].Closed && contours[contours.Count - 1].Points.Count == 2)
				contours[contours.Count - 1] = contour;
			else
				contours.Add(contour);
		}

		public void LineTo(float x, float y)
		{
			var c = Current;
			c.Points.Add(x); c.Points.Add(y);
			c.ControlPoints.Add(x); c.ControlPoints.Add(y);
		}

		public void QuadTo(float x1, float y1, float x2, float y2)
		{
			var p = Current.Points;
			float x0 = p[p.Count - 2], y0 = p[p.Count - 1];
			CubicTo(x0 + 2f / 3 * (x1 - x0), y0 + 2f / 3 * (y1 - y0), x2 + 2f / 3 * (x1 - x2), y2 + 2f / 3 * (y1 - y2), x2, y2);
		}

		public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			var c = Current;
			float x0 = c.Points[c.Points.Count - 2], y0 = c.Points[c.Points.Count - 1];
			for (int i = 1; i <= 16; i++)
			{
				float t = i / 16f, u = 1 - t;
				c.Points.Add(u * u * u * x0 + 3 * u * u * t * x1 + 3 * u * t * t * x2 + t * t * t * x3);
				c.Points.Add(u * u * u * y0 + 3 * u * u * t * y1 + 3 * u * t * t * y2 + t * t * t * y3);
			}
			c.ControlPoints.AddRange(new[] { x1, y1, x2, y2, x3, y3 });
		}

		public void Close()
		{
			if (contours.Count > 0)
				contours[contours.Count - 1].Closed = true;
		}

		public void AddRect(float left, float top, float right, float bottom, Direction dir)
		{
			MoveTo(left, top);
			if (dir == Direction.Cw)
			{
				LineTo(right, top); LineTo(right, bottom); LineTo(left, bottom);
			}
			else
			{
				LineTo(left, bottom); LineTo(right, bottom); LineTo(right, top);
			}
			Close();
		}

		public void AddRect(RectF rect, Direction dir) => AddRect(rect.Left, rect.Top, rect.Right, rect.Bottom, dir);

		public void AddOval(RectF oval, Direction dir) => AddRoundRect(oval, oval.Width() / 2, oval.Height() / 2, dir);

		public void AddCircle(float x, float y, float radius, Direction dir) =>
			AddOval(new RectF(x - radius, y - radius, x + radius, y + radius), dir);

		/// <summary>A rectangle with elliptic corners (each a quarter cubic arc) drawn clockwise
		/// from the end of the top-left corner.</summary>
		public void AddRoundRect(RectF rect, float rx, float ry, Direction dir)
		{
			rx = Math.Min(Math.Abs(rx), rect.Width() / 2);
			ry = Math.Min(Math.Abs(ry), rect.Height() / 2);
			const float k = 0.5522848f;
			float l = rect.Left, t = rect.Top, r = rect.Right, b = rect.Bottom;
			MoveTo(l + rx, t);
			LineTo(r - rx, t);
			CubicTo(r - rx + k * rx, t, r, t + ry - k * ry, r, t + ry);
			LineTo(r, b - ry);
			CubicTo(r, b - ry + k * ry, r - rx + k * rx, b, r - rx, b);
			LineTo(l + rx, b);
			CubicTo(l + rx - k * rx, b, l, b - ry + k * ry, l, b - ry);
			LineTo(l, t + ry);
			CubicTo(l, t + ry - k * ry, l + rx - k * rx, t, l + rx, t);
			Close();
			if (dir == Direction.Ccw)
			{
				var points = contours[contours.Count - 1].Points;
				for (int i = 0, j = points.Count - 2; i < j; i += 2, j -= 2)
				{
					(points[i], points[j]) = (points[j], points[i]);
					(points[i + 1], points[j + 1]) = (points[j + 1], points[i + 1]);
				}
			}
		}

		public void AddArc(RectF oval, float startAngle, float sweepAngle)
		{
			float cx = (oval.Left + oval.Right) / 2, cy = (oval.Top + oval.Bottom) / 2;
			float rx = oval.Width() / 2, ry = oval.Height() / 2;
			int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweepAngle) / 5));
			for (int i = 0; i <= steps; i++)
			{
				double a = (startAngle + sweepAngle * i / steps) * Math.PI / 180;
				float x = cx + rx * (float)Math.Cos(a), y = cy + ry * (float)Math.Sin(a);
				if (i == 0)
					MoveTo(x, y);
				else
					LineTo(x, y);
			}
		}

		public void AddPath(Path src)
		{
			foreach (var c in src.contours)
			{
				var copy = new Contour { Closed = c.Closed };
				copy.Points.AddRange(c.Points);
				copy.ControlPoints.AddRange(c.ControlPoints);
				contours.Add(copy);
			}
		}

		public void Transform(Matrix matrix)
		{
			foreach (var c in contours)
			{
				var points = c.Points.ToArray();
				var controls = c.ControlPoints.ToArray();
				matrix.MapPoints(points);
				matrix.MapPoints(controls);
				c.Points.Clear(); c.Points.AddRange(points);
				c.ControlPoints.Clear(); c.ControlPoints.AddRange(controls);
			}
		}

		/// <summary>The bounds of the control points (not of the curve).</summary>
		public void ComputeBounds(RectF bounds, bool exact)
		{
			float l = float.MaxValue, t = float.MaxValue, r = float.MinValue, b = float.MinValue;
			foreach (var c in contours)
				for (int i = 0; i + 1 < c.ControlPoints.Count; i += 2)
				{
					l = Math.Min(l, c.ControlPoints[i]); r = Math.Max(r, c.ControlPoints[i]);
					t = Math.Min(t, c.ControlPoints[i + 1]); b = Math.Max(b, c.ControlPoints[i + 1]);
				}
			if (l > r)
				bounds.Set(0, 0, 0, 0);
			else
				bounds.Set(l, t, r, b);
		}
	}

	/// <summary>Measures the flattened contours of a path one at a time.</summary>
	public class PathMeasure : Java.Lang.Object
	{
		readonly List<float[]> contours = new List<float[]>();
		readonly List<bool> closed = new List<bool>();
		int index;

		public PathMeasure(Path path, bool forceClosed)
		{
			foreach (var c in path.Contours)
			{
				var points = new List<float>(c.Points);
				if ((c.Closed || forceClosed) && points.Count >= 4)
				{
					points.Add(points[0]); points.Add(points[1]);
				}
				contours.Add(points.ToArray());
				closed.Add(c.Closed || forceClosed);
			}
		}

		public bool IsClosed => index < closed.Count && closed[index];

		float[] Points => index < contours.Count ? contours[index] : new float[0];

		public float Length
		{
			get
			{
				var p = Points;
				float length = 0;
				for (int i = 2; i + 1 < p.Length; i += 2)
					length += (float)Math.Sqrt((p[i] - p[i - 2]) * (p[i] - p[i - 2]) + (p[i + 1] - p[i - 1]) * (p[i + 1] - p[i - 1]));
				return length;
			}
		}

		/// <summary>The point (and unit tangent) at a distance along the current contour,
		/// clamped to its ends.</summary>
		public bool GetPosTan(float distance, float[] pos, float[] tan)
		{
			var p = Points;
			if (p.Length < 2)
				return false;
			distance = Math.Max(0, distance);
			for (int i = 2; i + 1 < p.Length; i += 2)
			{
				float dx = p[i] - p[i - 2], dy = p[i + 1] - p[i - 1];
				float seg = (float)Math.Sqrt(dx * dx + dy * dy);
				if (distance <= seg || i + 2 >= p.Length)
				{
					float t = seg > 0 ? Math.Min(1, distance / seg) : 0;
					if (pos != null)
					{
						pos[0] = p[i - 2] + dx * t;
						pos[1] = p[i - 1] + dy * t;
					}
					if (tan != null && seg > 0)
					{
						tan[0] = dx / seg;
						tan[1] = dy / seg;
					}
					return true;
				}
				distance -= seg;
			}
			if (pos != null)
			{
				pos[0] = p[0];
				pos[1] = p[1];
			}
			return true;
		}

		/// <summary>Appends the part of the current contour between two distances (clamped to
		/// its length) to dst.</summary>
		public bool GetSegment(float startD, float stopD, Path dst, bool startWithMoveTo)
		{
			var p = Points;
			startD = Math.Max(0, startD);
			stopD = Math.Min(Length, stopD);
			if (p.Length < 2 || startD > stopD)
				return false;
			float[] pos = new float[2];
			GetPosTan(startD, pos, null);
			if (startWithMoveTo)
				dst.MoveTo(pos[0], pos[1]);
			else
				dst.LineTo(pos[0], pos[1]);
			float distance = 0;
			for (int i = 2; i + 1 < p.Length; i += 2)
			{
				distance += (float)Math.Sqrt((p[i] - p[i - 2]) * (p[i] - p[i - 2]) + (p[i + 1] - p[i - 1]) * (p[i + 1] - p[i - 1]));
				if (distance > startD && distance < stopD)
					dst.LineTo(p[i], p[i + 1]);
			}
			GetPosTan(stopD, pos, null);
			dst.LineTo(pos[0], pos[1]);
			return true;
		}

		public bool NextContour()
		{
			if (index + 1 >= contours.Count)
				return false;
			index++;
			return true;
		}
	}
}
