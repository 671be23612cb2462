using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using IxvoTran.Vsx;
using IxvoTran.Diagramming;
#if MAUI
using Geometry2DConvert = GdiGeometry2D;
#else
using Geometry2DConvert = IxvoTran.Geometry.Geometry2D.Convert;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Builds one GraphicsPath from outline commands given in inches, converting each coordinate to
	/// the diagram's measure unit before adding it.
	/// </summary>
	internal class GraphicsPathBuilder : GeometryVisitor
	{
		GraphicsPath path;
		Diagram diagram;
		/// <summary>
		/// Current pen position in diagram units; every drawing command starts here and leaves it
		/// at its own end point.
		/// </summary>
		double posX;
		double posY;
		/// <summary>
		/// Start of the current figure, null until the first MoveTo.
		/// </summary>
		double? figPosX;
		double? figPosY;

		public GraphicsPathBuilder(Diagram diagram)
		{
			this.diagram = diagram;
			Path = new GraphicsPath();
		}

		/// <summary>
		/// Closes the current figure only when the last path point lies within 0.001 of the
		/// figure's start, so an outline that returns to its start is drawn closed.
		/// </summary>
		public bool CloseFigureIfAtStart()
		{
			if (figPosX.HasValue)
			{
				if (figPosY.HasValue && Path.PointCount > 0)
				{
					PointF pound = Path.PathPoints[Path.PointCount - 1];
					if (System.Math.Abs(figPosX.Value - pound.X) < 0.001
						&& System.Math.Abs(figPosY.Value - pound.Y) < 0.001)
					{
						Path.CloseFigure();
						return true;
					}
				}
			}

			return false;
		}

		public override void MoveTo(double x, double y)
		{
			// A new figure is started either way; closing first keeps the previous outline closed.
			if (!CloseFigureIfAtStart())
				Path.StartFigure();

			posX = MeasureUnit.Inch.Convert(x, diagram.MeasureUnit, null);
			posY = MeasureUnit.Inch.Convert(y, diagram.MeasureUnit, null);

			figPosX = posX;
			figPosY = posY;
		}

		public override void LineTo(double x, double y)
		{
			double endX = MeasureUnit.Inch.Convert(x, diagram.MeasureUnit, null);
			double endY = MeasureUnit.Inch.Convert(y, diagram.MeasureUnit, null);

			Path.AddLine(
				(float)posX, (float)posY,
				(float)endX, (float)endY);

			posX = endX;
			posY = endY;
		}

		public override void EllipticalArcTo(
			double x, double y, double x1, double y1, double phi, double ratio)
		{
			double exPosX = MeasureUnit.Inch.Convert(x, diagram.MeasureUnit, null);
			double exPosY = MeasureUnit.Inch.Convert(y, diagram.MeasureUnit, null);
			double x1Mast = MeasureUnit.Inch.Convert(x1, diagram.MeasureUnit, null);
			double y1Mast = MeasureUnit.Inch.Convert(y1, diagram.MeasureUnit, null);

			double rotation = InternalUtils.hoo(phi);

			EllipticalArc arc = new EllipticalArc(
				new List<Vsx.Point>()
				{
					new IxvoTran.Vsx.Point(posX, posY),
					new IxvoTran.Vsx.Point(exPosX, exPosY),
					new IxvoTran.Vsx.Point(x1Mast, y1Mast)
				},
				rotation, ratio);

			GraphicsPath arcPath = new GraphicsPath();
			// AddArc draws an axis-aligned arc, so a rotated ellipse needs the extra transform
			// below.
			arcPath.AddArc(Rect(arc.Bounds), (float)arc.Start, (float)arc.Sweep);
			if (rotation != 0)
			{
				double cx = arc.Center.X;
				double cy = arc.Center.Y;

				// Translate, rotate, translate back: rotates the arc about its own center rather
				// than the origin.
				Matrix m = new Matrix();
				m.Translate((float)cx, (float)cy);
				m.Rotate((float)rotation);
				m.Translate((float)-cx, (float)-cy);

				arcPath.Transform(m);
				m.Dispose();
			}

			// Connecting joins the arc to the current figure instead of opening a new one.
			Path.AddPath(arcPath, true);
			arcPath.Dispose();

			posX = x1Mast;
			posY = y1Mast;
		}

		public override void Ellipse(
			double cx, double cy, double rx, double ry, double a1, double a2)
		{
			double _cx = MeasureUnit.Inch.Convert(cx, diagram.MeasureUnit, null);
			double _cy = MeasureUnit.Inch.Convert(cy, diagram.MeasureUnit, null);
			double _rx = MeasureUnit.Inch.Convert(rx, diagram.MeasureUnit, null);
			double _ry = MeasureUnit.Inch.Convert(ry, diagram.MeasureUnit, null);
			double _a1 = MeasureUnit.Inch.Convert(a1, diagram.MeasureUnit, null);
			double _a2 = MeasureUnit.Inch.Convert(a2, diagram.MeasureUnit, null);

			Vsx.Ellipse el = new IxvoTran.Vsx.Ellipse(
				new Vsx.Point(_cx, _cy), new Vsx.Point(_rx, _ry),
				new Vsx.Point(_a1, _a2));

			if (el.Bounds != null)
				Path.AddEllipse(Rect(el.Bounds));
		}

		public override void ArcTo(double x, double y, double bulge)
		{
			double destX = MeasureUnit.Inch.Convert(x, diagram.MeasureUnit, null);
			double destY = MeasureUnit.Inch.Convert(y, diagram.MeasureUnit, null);
			double h = MeasureUnit.Inch.Convert(bulge, diagram.MeasureUnit, null);

			// A zero bulge means a straight segment; it also keeps the radius formula below from
			// dividing by zero.
			if (h == 0)
			{
				Path.AddLine((float)posX, (float)posY, (float)destX, (float)destY);
				posX = destX;
				posY = destY;
				return;
			}

			PointF start = new PointF((float)posX, (float)posY);
			PointF end = new PointF((float)destX, (float)destY);

			double c = (posX - destX);
			double d = (posY - destY);

			double g = h;
			double l = System.Math.Sqrt(c * c + d * d);
			// Radius from chord length l and sagitta g: s = (g² + (l/2)²) / 2|g|; for l = 2, g =
			// 1, s = 1.
			double s = (4 * g * g + l * l) / (8 * System.Math.Abs(g));
			PointF middle = new PointF((float)(posX + destX) / 2.0f,
				(float)(posY + destY) / 2.0f);

			Vector arcNormal = new Vector(start, end);
			arcNormal.Normalize();

			// The sign of g picks which side of the chord the center lies on.
			PointF center = (g > 0) ?
				middle + IxvoTran.Diagramming.Vector.Right(arcNormal) * (s - g) :
				middle + IxvoTran.Diagramming.Vector.Left(arcNormal) * (s + g);

			float startA = 0, polarR = 0, endA = 0;

			Geometry2DConvert.CartesianToPolar(
				center, start, ref startA, ref polarR);

			Geometry2DConvert.CartesianToPolar(
				center, end, ref endA, ref polarR);

			// Polar angles are negated to match the y-down angle direction AddArc uses.
			startA = -startA;
			endA = -endA;

			// Shifts one angle by 360 so the sweep runs clockwise for negative bulge and
			// counterclockwise for positive.
			if (g < 0)
			{
				if (endA > startA)
					startA += 360.0f;
			}
			else if (endA < startA)
			{
				endA += 360.0f;
			}

			Path.AddArc(
				(float)(center.X - s), (float)(center.Y - s), (float)s * 2, (float)s * 2,
				startA, endA - startA);

			posX = destX;
			posY = destY;
		}

		public override void PolylineTo(double exPosX, double exPosY, double[] pts)
		{
			// Points closer than two pixels (Manhattan distance) to the last kept point are
			// dropped.
			float threshold = Constants.GetPixel(diagram.MeasureUnit) * 2;
			MeasureUnit mu = diagram.MeasureUnit;

			List<PointF> list = new List<PointF>(pts.Length / 2 + 1);
			PointF? last = null;
			for (int i = 0; i < pts.Length / 2; i++)
			{
				PointF pt = new PointF(
					(float)MeasureUnit.Inch.Convert(pts[i * 2], mu, null),
					(float)MeasureUnit.Inch.Convert(pts[i * 2 + 1], mu, null));

				if (last != null)
				{
					double distance = System.Math.Abs(pt.X - last.Value.X)
						+ System.Math.Abs(pt.Y - last.Value.Y);

					if (distance <= threshold)
						continue;
				}

				list.Add(pt);
				last = pt;
			}

			PointF ex = new PointF(
				(float)MeasureUnit.Inch.Convert(exPosX, mu, null),
				(float)MeasureUnit.Inch.Convert(exPosY, mu, null));

			// The end point is always added, even when it lies within the threshold.
			list.Add(ex);

			Path.AddLines(list.ToArray());

			posX = MeasureUnit.Inch.Convert(exPosX, mu, null);
			posY = MeasureUnit.Inch.Convert(exPosY, mu, null);
		}

		private RectangleF Rect(IxvoTran.Vsx.Rect r)
		{
			return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
		}

		public GraphicsPath Path
		{
			get { return path; }
			set { path = value; }
		}
	}
}
