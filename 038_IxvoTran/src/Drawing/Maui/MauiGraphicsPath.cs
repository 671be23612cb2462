using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// An <see cref="IGraphicsPath"/> over a MAUI <see cref="PathF"/>, drawn and filled by
	/// <see cref="MauiGraphics"/>. Consecutive lines, curves and arcs join into one figure until
	/// <see cref="StartFigure"/> or <see cref="CloseFigure"/> is called, as in GDI+ paths.
	/// </summary>
#if XAMARIN
	// The Xamarin.Forms flavour of the diagram model computes with this path and draws it through the
	// platform's IGraphicsPath (099's Xamarin/GdiNames.cs copies it there), so it implements none.
	public class MauiGraphicsPath : IDisposable
#else
	public class MauiGraphicsPath : IGraphicsPath, IDisposable
#endif
	{
		private PathF path = new PathF();
		private bool figureOpen;

		public MauiGraphicsPath()
			: this(FillMode.Alternate)
		{
		}

		public MauiGraphicsPath(FillMode fillMode)
		{
			FillMode = fillMode;
		}

		public PathF MauiPath
		{
			get { return path; }
		}

		public FillMode FillMode { get; set; }

		private static PointF ToPointF(double x, double y)
		{
			return new PointF((float)x, (float)y);
		}

		/// <summary>
		/// Starts the next segment at the given point: joined to the open figure by a line, or as
		/// a new figure.
		/// </summary>
		private void ContinueAt(double x, double y)
		{
			if (figureOpen)
				path.LineTo(ToPointF(x, y));
			else
				path.MoveTo(ToPointF(x, y));
			figureOpen = true;
		}

#if XAMARIN
		public void Transform(MauiMatrix matrix)
#else
		public void Transform(IMatrix matrix)
#endif
		{
			if (matrix is MauiMatrix mauiMatrix)
			{
				path.Transform(mauiMatrix.GetMatrix3x2());
				return;
			}

			// Another matrix maps the points one by one.
			for (int i = 0; i < path.Count; i++)
			{
				Point p = matrix.TransformPoint(path[i]);
				path.SetPoint(i, (float)p.X, (float)p.Y);
			}
		}

		public void Flatten()
		{
			Flatten(0.25);
		}

		public void Flatten(double flatness)
		{
			path = path.GetFlattenedPath((float)flatness, true);
		}

		/// <summary>
		/// Transforms the path by the matrix, then turns its curves into lines.
		/// </summary>
#if XAMARIN
		public void Flatten(MauiMatrix matrix, double flatness)
#else
		public void Flatten(IMatrix matrix, double flatness)
#endif
		{
			Transform(matrix);
			Flatten(flatness);
		}

		public Point? GetLastPoint()
		{
			if (path.Count == 0)
				return null;
			return path.LastPoint;
		}

		public Rect GetBounds()
		{
			if (path.Count == 0)
				return Rect.Zero;
			return path.GetBoundsByFlattening(0.5f);
		}

		private List<PointF[]> Polygons()
		{
			return path.GetFlattenedPath(0.5f, true).Separate()
				.Select(p => p.Points.ToArray())
				.Where(p => p.Length > 0)
				.ToList();
		}

#if XAMARIN
		public bool IntersectsWith(MauiGraphicsPath other)
#else
		public bool IntersectsWith(IGraphicsPath other)
#endif
		{
			if (!GetBounds().IntersectsWith(other.GetBounds()))
				return false;

			MauiGraphicsPath otherPath = other as MauiGraphicsPath;
			if (otherPath == null)
				return true;

			List<PointF[]> mine = Polygons();
			List<PointF[]> theirs = otherPath.Polygons();
			if (mine.Any(p => otherPath.IsVisible(p[0])) || theirs.Any(p => IsVisible(p[0])))
				return true;

			foreach (PointF[] a in mine)
				foreach (PointF[] b in theirs)
					for (int i = 0; i < a.Length; i++)
						for (int j = 0; j < b.Length; j++)
						{
							PointF a1 = a[i], a2 = a[(i + 1) % a.Length];
							PointF b1 = b[j], b2 = b[(j + 1) % b.Length];
							if (GeometryUtil.IsLineIntersectingLine(a1.X, a1.Y, a2.X, a2.Y, b1.X, b1.Y, b2.X, b2.Y))
								return true;
						}
			return false;
		}

		/// <summary>
		/// Tells whether the point lies inside the filled path, by the even-odd rule for
		/// <see cref="FillMode.Alternate"/> and the non-zero winding rule otherwise.
		/// </summary>
		public bool IsVisible(Point point)
		{
			int winding = 0, crossings = 0;
			foreach (PointF[] polygon in Polygons())
			{
				for (int i = 0; i < polygon.Length; i++)
				{
					PointF a = polygon[i], b = polygon[(i + 1) % polygon.Length];
					if ((a.Y <= point.Y) == (b.Y <= point.Y))
						continue;
					double x = a.X + (point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
					if (x > point.X)
					{
						crossings++;
						winding += b.Y > a.Y ? 1 : -1;
					}
				}
			}
			return FillMode == FillMode.Alternate ? crossings % 2 == 1 : winding != 0;
		}

		public void StartFigure()
		{
			figureOpen = false;
		}

		public void CloseFigure()
		{
			if (figureOpen)
				path.Close();
			figureOpen = false;
		}

		public void AddRectangle(double x, double y, double width, double height)
		{
			path.AppendRectangle((float)x, (float)y, (float)width, (float)height, false);
			figureOpen = false;
		}

		public void AddRectangle(Rect rect)
		{
			AddRectangle(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Adds an elliptic arc; angles are in degrees, clockwise from the x axis as in GDI+.
		/// </summary>
		public void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double a = startAngle * Math.PI / 180, rx = width / 2, ry = height / 2;
			ContinueAt(x + rx + rx * Math.Cos(a), y + ry + ry * Math.Sin(a));
			// PathF angles run counterclockwise, so the GDI+ angles are negated.
			path.AddArc((float)x, (float)y, (float)(x + width), (float)(y + height),
				-(float)startAngle, -(float)(startAngle + sweepAngle), sweepAngle > 0);
		}

		public void AddArc(Rect rect, double startAngle, double sweepAngle)
		{
			AddArc(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
		}

		public void AddEllipse(double x, double y, double width, double height)
		{
			path.AppendEllipse((float)x, (float)y, (float)width, (float)height);
			figureOpen = false;
		}

		public void AddEllipse(Rect rect)
		{
			AddEllipse(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public void AddLine(double x1, double y1, double x2, double y2)
		{
			ContinueAt(x1, y1);
			path.LineTo(ToPointF(x2, y2));
		}

		public void AddLine(Point p1, Point p2)
		{
			AddLine(p1.X, p1.Y, p2.X, p2.Y);
		}

		public void AddLines(IList<Point> points)
		{
			if (points.Count == 0)
				return;
			ContinueAt(points[0].X, points[0].Y);
			for (int i = 1; i < points.Count; i++)
				path.LineTo(ToPointF(points[i].X, points[i].Y));
		}

		public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			ContinueAt(x1, y1);
			path.CurveTo(ToPointF(x2, y2), ToPointF(x3, y3), ToPointF(x4, y4));
		}

		public void AddBezier(Point p1, Point p2, Point p3, Point p4)
		{
			AddBezier(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y);
		}

		/// <summary>
		/// Adds connected Bezier curves: a start point, then three points per curve.
		/// </summary>
		public void AddBeziers(IList<Point> points)
		{
			if (points.Count == 0)
				return;
			ContinueAt(points[0].X, points[0].Y);
			for (int i = 1; i + 2 < points.Count; i += 3)
				path.CurveTo(ToPointF(points[i].X, points[i].Y), ToPointF(points[i + 1].X, points[i + 1].Y), ToPointF(points[i + 2].X, points[i + 2].Y));
		}

		public MauiGraphicsPath Clone()
		{
			return new MauiGraphicsPath(FillMode) { path = new PathF(path), figureOpen = figureOpen };
		}

		/// <summary>
		/// Appends the figures of another path; with connect, its first figure continues the
		/// open figure of this one by a line.
		/// </summary>
		public void AddPath(MauiGraphicsPath other, bool connect)
		{
			PathF source = other.path;
			int point = 0, arc = 0;
			bool first = true;
			foreach (PathOperation operation in source.SegmentTypes)
			{
				switch (operation)
				{
					case PathOperation.Move:
						if (first && connect && figureOpen)
							path.LineTo(source[point++]);
						else
							path.MoveTo(source[point++]);
						break;
					case PathOperation.Line:
						path.LineTo(source[point++]);
						break;
					case PathOperation.Quad:
						path.QuadTo(source[point], source[point + 1]);
						point += 2;
						break;
					case PathOperation.Cubic:
						path.CurveTo(source[point], source[point + 1], source[point + 2]);
						point += 3;
						break;
					case PathOperation.Arc:
						path.AddArc(source[point], source[point + 1], source.GetArcAngle(arc * 2),
							source.GetArcAngle(arc * 2 + 1), source.GetArcClockwise(arc));
						point += 2;
						arc++;
						break;
					case PathOperation.Close:
						path.Close();
						break;
				}
				first = false;
			}
			figureOpen = other.figureOpen;
		}

		/// <summary>
		/// Adds a cardinal spline through the points.
		/// </summary>
		public void AddCurve(IList<Point> points)
		{
#if XAMARIN
			// The Xamarin.Forms flavour's spline, on its own points.
			var spline = new CardinalSpline(points.Select(p => new Xamarin.Forms.Point(p.X, p.Y)).ToList());
			AddBeziers(spline.GetPoints().Select(p => new Point(p.X, p.Y)).ToList());
#else
			new CardinalSpline(new List<Point>(points)).AddToPath(this);
#endif
		}

		public void AddRoundRect(double x, double y, double width, double height, double radius)
		{
			path.AppendRoundedRectangle((float)x, (float)y, (float)width, (float)height, (float)radius, false);
			figureOpen = false;
		}

		public void AddPolygon(IList<Point> points)
		{
			StartFigure();
			AddLines(points);
			CloseFigure();
		}

		public List<Point> PathPoints
		{
			get { return path.Points.Select(p => (Point)p).ToList(); }
		}

		public int PointCount
		{
			get { return path.Count; }
		}

		// The MAUI.Graphics objects hold nothing to release; the diagram model, shared with the GDI+
		// flavour, disposes of them in using blocks.
		public void Dispose()
		{
		}
	}
}
