/*
 * Builds a WPF Path for one pie or doughnut slice from internal fields set by code in this
 * assembly, and exposes those fields read-only. CreateShape draws a full turn as ellipses, and any
 * smaller sweep as a closed figure of inner arc, radial line and outer arc, shifted outward when
 * the detach amount is positive. The Path copies the piece's fill and stroke, is tagged with the
 * piece and is stored in Shape.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xaml;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents a single slice in a pie graph.
	/// </summary>
	public class PiePiece : ChartElement, ICopyable
	{
		/// <summary>
		/// Horizontal and vertical radii of the outer edge; unequal values give an elliptical pie.
		/// </summary>
		internal double radiusX = 0;
		internal double radiusY = 0;
		/// <summary>
		/// Inner radius as a fraction of the outer radii: 0 gives a solid slice, 0.5 a hole half
		/// the outer size.
		/// </summary>
		internal double innerRadiusRatio = 0;
		/// <summary>
		/// Distance the slice is pushed away from the center; only values above 0 take effect.
		/// </summary>
		internal double detached = 0;
		/// <summary>
		/// Angles are in degrees, as the 360 and 180 comparisons in CreateShape show.
		/// </summary>
		internal double startAngle = 0;
		internal double sweepAngle = 0;


		/// <summary>
		/// Kept only for the read-only properties below; CreateShape does not use them.
		/// </summary>
		internal double pieceValue = 0;
		internal double percent = 0;

		internal Point center = new Point(0, 0);
		/// <summary>
		/// Both indices stay -1 until code in this assembly assigns them.
		/// </summary>
		internal int seriesIndex = -1;
		internal int pieceIndex = -1;

		internal PiePiece()
		{ }


		/// <summary>
		/// Creates the graphical representation of the slice.
		/// </summary>
		public override Shape CreateShape()
		{
			// A full turn is detected when the sweep equals 360 within 0.0001,
			// and is drawn as ellipses instead of an arc figure.
			if (Math.Abs(this.sweepAngle - 360) <= 0.0001)
			{
				Path path = new Path();
				GeometryGroup group = new GeometryGroup();

				TranslateTransform offset;

				// The inner ellipse goes in first; under the GeometryGroup's default even-odd fill
				// rule, its overlap with the outer ellipse stays unfilled, which makes a ring. At
				// ratio 0 it has zero size.
				if (this.innerRadiusRatio < 1)
				{
				double detachedOffsetX;
				double detachedOffsetY;
				// The shift keeps the radii's proportion: detached 10, radiusX 100 and radiusY 50
				// give an offset of (10, 5).
				if (this.detached > 0)
				{
					detachedOffsetX = this.detached;
					detachedOffsetY = this.detached * (this.radiusY / this.radiusX);
					offset = new TranslateTransform();
					offset.X = detachedOffsetX;
					offset.Y = detachedOffsetY;
					group.Children.Add(new EllipseGeometry(
						center,
						this.radiusX * this.innerRadiusRatio,
						this.radiusY * this.innerRadiusRatio, offset));
				}
				else
				{
					group.Children.Add(new EllipseGeometry(
						center,
						this.radiusX * this.innerRadiusRatio,
						this.radiusY * this.innerRadiusRatio));
				}
				}

				double offsetX;
				double offsetY;

				// The outer ellipse gets the same translation, so the ring moves as one piece.
				if (this.detached > 0)
				{
					offsetX = this.detached;
					offsetY = this.detached * (this.radiusY / this.radiusX);
					offset = new TranslateTransform();
					offset.X = offsetX;
					offset.Y = offsetY;
					group.Children.Add(new EllipseGeometry(
						center,
						this.radiusX,
						this.radiusY, offset));
				}
				else
				{
					group.Children.Add(new EllipseGeometry(
						center,
						this.radiusX,
						this.radiusY));
				}
				path.Data = group;
				path.Fill = this.Fill;
				path.Stroke = this.Stroke;
				path.StrokeThickness = this.StrokeThickness;
				path.StrokeThickness = this.StrokeThickness;
				path.StrokeDashArray = this.StrokeDashArray;
				path.StrokeDashCap = this.StrokeDashCap;
				path.StrokeDashOffset = this.StrokeDashOffset;
				path.StrokeEndLineCap = this.StrokeEndLineCap;
				path.StrokeLineJoin = this.StrokeLineJoin;
				path.StrokeMiterLimit = this.StrokeMiterLimit;
				path.StrokeStartLineCap = this.StrokeStartLineCap;
				// Tag points back to this piece, so code that holds only the Path can reach its
				// data.
				path.Tag = this;
				path.Effect = this.Effect;
				this.Shape = path;
				return path;
			}

			// Four corner points: the start and end of the inner arc at the scaled radii, and of
			// the outer edge at full radii, each moved to the center.
			Point arcStart = Utilities.ComputeCartesianCoordinate(
				this.startAngle, this.innerRadiusRatio * this.radiusX, this.innerRadiusRatio * this.radiusY);
			arcStart.Offset(this.center.X, this.center.Y);

			Point arcEnd = Utilities.ComputeCartesianCoordinate(
				this.startAngle + this.sweepAngle, this.radiusX * this.innerRadiusRatio, this.radiusY * this.innerRadiusRatio);
			arcEnd.Offset(this.center.X, this.center.Y);

			Point pieceStart = Utilities.ComputeCartesianCoordinate(
				this.startAngle, this.radiusX, this.radiusY);
			pieceStart.Offset(this.center.X, this.center.Y);

			Point pieceEnd = Utilities.ComputeCartesianCoordinate(
				this.startAngle + this.sweepAngle, this.radiusX, this.radiusY);
			pieceEnd.Offset(this.center.X, this.center.Y);

			// ArcSegment needs this flag to pick the longer of the two possible arcs; a 270-degree
			// slice sets it, a 90-degree one does not.
			bool isLargeArc = (this.sweepAngle > 180);
			if (this.detached > 0)
			{
				double offsetX = 0;
				double offsetY = 0;

				// The detach distance applies along the larger radius and is scaled on the other
				// axis: radiusX 80, radiusY 40 and detached 6 give offsets of 6 and 3.
				if (this.radiusX > this.radiusY)
				{
					offsetX = this.detached;
					offsetY = this.detached * (this.radiusY / this.radiusX);
				}
				else
				{
					offsetX = this.detached * (this.radiusX / this.radiusY);
					offsetY = this.detached;
				}

				// The shift is computed at the slice's middle angle with those offsets, and all
				// four points move by it, so the whole slice moves together.
				Point mid = Utilities.ComputeCartesianCoordinate(
					   this.startAngle + this.sweepAngle / 2, offsetX, offsetY);
				arcEnd.Offset(mid.X, mid.Y);
				arcStart.Offset(mid.X, mid.Y);
				pieceStart.Offset(mid.X, mid.Y);
				pieceEnd.Offset(mid.X, mid.Y);
			}

			Path slice = new Path();
			PathGeometry geometry = new PathGeometry();
			PathFigureCollection figs = new PathFigureCollection();
			PathFigure fig = new PathFigure();
			PathSegmentCollection segments = new PathSegmentCollection();

			// The outline runs from the inner arc's end counterclockwise back to its start, out
			// along a line to the outer start, then clockwise to the outer end, and IsClosed adds
			// the edge back inward. At ratio 0 the inner arc shrinks to the center point.
			fig.StartPoint = arcEnd;
			ArcSegment innerArc = new ArcSegment(
				arcStart,
				new Size(Math.Max(this.radiusX, 0)*this.innerRadiusRatio, Math.Max(this.radiusY, 0)*this.innerRadiusRatio), 
				0, isLargeArc, SweepDirection.Counterclockwise, true);
			segments.Add(innerArc);

			LineSegment line = new LineSegment(pieceStart, true);
			segments.Add(line);

			ArcSegment outerArc = new ArcSegment(
				pieceEnd,
				new Size(Math.Max(this.radiusX, 0), Math.Max(this.radiusY, 0)),
				0, isLargeArc, SweepDirection.Clockwise, true);
			segments.Add(outerArc);

			fig.IsClosed = true;
			fig.IsFilled = true;
			fig.Segments = segments;
			figs.Add(fig);

			geometry.Figures = figs;
			slice.Data = geometry;
			slice.Fill = this.Fill;
			slice.Stroke = this.Stroke;
			slice.StrokeThickness = this.StrokeThickness;
			slice.StrokeThickness = this.StrokeThickness;
			slice.StrokeDashArray = this.StrokeDashArray;
			slice.StrokeDashCap = this.StrokeDashCap;
			slice.StrokeDashOffset = this.StrokeDashOffset;
			slice.StrokeEndLineCap = this.StrokeEndLineCap;
			slice.StrokeLineJoin = this.StrokeLineJoin;
			slice.StrokeMiterLimit = this.StrokeMiterLimit;
			slice.StrokeStartLineCap = this.StrokeStartLineCap;
			slice.Tag = this;
			slice.Effect = this.Effect;
			this.Shape = slice;
			return slice;
		}

		#region Properties
		
		/// <summary>
		/// Gets the index of the parent series in the collection.
		/// </summary>
		public int SeriesIndex
		{
			get
			{
				return this.seriesIndex;
			}
		}

		/// <summary>
		/// Gets the index of the piece in the collection.
		/// </summary>
		public int PieceIndex
		{
			get
			{
				return this.pieceIndex;
			}
		}

		/// <summary>
		/// Gets the horizontal radius of the slice.
		/// </summary>
		public double RadiusX
		{
			get
			{
				return this.radiusX;
			}
		}

		/// <summary>
		/// Gets the vertical radius of the slice.
		/// </summary>
		public double RadiusY
		{
			get
			{
				return this.radiusY;
			}
		}

		/// <summary>
		/// Gets the detach value of the slice.
		/// </summary>
		public double Detached
		{
			get
			{
				return this.detached;
			}
		}

		/// <summary>
		/// Gets the start angle of the slice.
		/// </summary>
		public double StartAngle
		{
			get
			{
				return this.startAngle;
			}
		}

		/// <summary>
		/// Gets the sweep angle of the slice.
		/// </summary>
		public double SweepAngle
		{
			get
			{
				return this.sweepAngle;
			}
		}

		/// <summary>
		/// Gets the value of the slice.
		/// </summary>
		public double PieceValue
		{
			get
			{
				return this.pieceValue;
			}
		}

		/// <summary>
		/// Gets the percentage the slice represents.
		/// </summary>
		public double Percent
		{
			get
			{
				return this.percent;
			}
		}
		#endregion
	}
}
