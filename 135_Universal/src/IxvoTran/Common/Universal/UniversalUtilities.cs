using System;
using IxvoTran.Common;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Brush = IxvoTran.Drawing.Brush;
//
// Do not use `Color`, `Rect` and `Point` types in this file without prefix, because the project is kept under two different namespaces -
// the Windows and Xamarin.Forms namespaces, and using those types always leads to ambiguous reference.
//
using Rectangle = Xamarin.Forms.Rectangle;
using System.IO;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Brushes;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Xamarin.Forms.Platform.UWP;

namespace IxvoTran.Common.Universal
{
	/// <summary>
	/// Provides utility methods for conversions between Windows.UI.Xaml and Xamarin.Forms types.
	/// </summary>
	public static class UniversalUtilities
	{
		/// <summary>
		/// Converts Xamarin.Forms.Point structure to a Windows.Foundation.Point structure.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <returns>A Point struct, distincted from given point.</returns>
		public static Windows.Foundation.Point ToNativePoint(Xamarin.Forms.Point point)
		{
			return new Windows.Foundation.Point(point.X, point.Y);
		}

		/// <summary>
		/// Converts Windows.Foundation.Point structure to a Xamarin.Forms.Point structure.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <returns>A Point struct, distincted from given point.</returns>
		public static Xamarin.Forms.Point ToPoint(this Windows.Foundation.Point point)
		{
			return new Xamarin.Forms.Point(point.X, point.Y);
		}

		/// <summary>
		/// Converts Xamarin.Forms.Color structure to a corresponding Brush.
		/// </summary>
		/// <param name="color">Color to convert.</param>
		/// <returns>A Brush, distincted from given color.</returns>
		public static Windows.UI.Xaml.Media.Brush ToNativeBrush(this Xamarin.Forms.Color color)
		{
			return new Windows.UI.Xaml.Media.SolidColorBrush(ToNativeColor(color));
		}

		/// <summary>
		/// Converts generic Brush structure to a corresponding native Brush.
		/// </summary>
		/// <param name="brush">Brush to convert.</param>
		/// <returns>A Brush compatible with Xamarin.Forms platform.</returns>
		public static Windows.UI.Xaml.Media.Brush ToNativeBrush(Drawing.Brush brush)
		{
			if (brush is SolidBrush)
			{
				return new Windows.UI.Xaml.Media.SolidColorBrush(
					ToNativeColor((brush as SolidBrush).Color));
			}
			else if (brush is Drawing.LinearGradientBrush)
			{
				Windows.UI.Xaml.Media.LinearGradientBrush gradient = new Windows.UI.Xaml.Media.LinearGradientBrush();
				for (int i = 0; i < (brush as Drawing.LinearGradientBrush).Colors.Length; i++)
				{
					Windows.UI.Xaml.Media.GradientStop gs = new Windows.UI.Xaml.Media.GradientStop();
					gs.Color = ToNativeColor((brush as Drawing.LinearGradientBrush).Colors[i]);
					gs.Offset = (brush as Drawing.LinearGradientBrush).Positions[i];

					gradient.GradientStops.Add(gs);
				}

				// Gradient points are expressed in the unit square, 0 to 1 on each axis, and are
				// relative to the painted element's bounds.
				Rectangle r = new Rectangle(0, 0, 1, 1);
				double x1 = r.X;
				double y1 = r.Y + r.Height / 2;
				double x2 = r.X + r.Width;
				double y2 = r.Y + r.Height / 2;

				double angle = (brush as Drawing.LinearGradientBrush).Angle;
				if (angle == 0)
				{
					x1 = r.X;
					y1 = r.Y + r.Height / 2;
					x2 = r.X + r.Width;
					y2 = r.Y + r.Height / 2;
				}
				else if (angle == 180)
				{
					// At 180 the start point is the right edge, mirroring the 0 degree case.
					x1 = r.X + r.Width;
					y1 = r.Y + r.Height / 2;
					x2 = r.X;
					y2 = r.Y + r.Height / 2;
				}
				else if (angle == 90)
				{
					x1 = r.X + r.Width / 2;
					y1 = r.Y;
					x2 = r.X + r.Width / 2;
					y2 = r.Y + r.Height;
				}
				else if (angle == 270)
				{
					x1 = r.X + r.Width / 2;
					y1 = r.Y + r.Height;
					x2 = r.X + r.Width / 2;
					y2 = r.Y;
				}
				else
				{
					// midpoint between x1y1 and x2y2
					Xamarin.Forms.Point center = new Xamarin.Forms.Point(r.X + r.Width / 2, r.Y + r.Height / 2);

					double a = angle;
					double theta = 0;
					double radius = 0;

					// swap into 0..360 interval
					a = ((a % 360.0) + 360.0) % 360.0;

					double deltaAngle;
					if (a >= 0 && a < 90)
					{
						// theta is the polar angle of the corner for this quadrant. deltaAngle
						// measures how far the gradient direction is from that diagonal.
						Utilities.CartesianToPolar(center, new Xamarin.Forms.Point(r.Top, r.Right), ref theta, ref radius);
						deltaAngle = a - theta;
					}
					else if (a >= 90 && a < 180)
					{
						Utilities.CartesianToPolar(center, new Xamarin.Forms.Point(r.Top, r.Left), ref theta, ref radius);
						deltaAngle = a - theta;
					}
					else if (a >= 180 && a < 270)
					{
						Utilities.CartesianToPolar(center, new Xamarin.Forms.Point(r.Bottom, r.Left), ref theta, ref radius);
						deltaAngle = a - theta;
					}
					else
					{
						Utilities.CartesianToPolar(center, new Xamarin.Forms.Point(r.Bottom, r.Right), ref theta, ref radius);
						deltaAngle = a - theta;
					}

					// distance between vertices is bigger than any corner
					// adjust according to relative angle
					double l = Math.Sqrt((r.Width * r.Width) / 4 + (r.Height * r.Height) / 4);
					// The half-diagonal is shortened by the cosine of the deviation from the
					// corner, which gives the projection of the corner onto the gradient
					// direction.
					if (deltaAngle != 0)
						l *= Math.Sin(Utilities.Radians(90 - Math.Abs(deltaAngle)));

					Xamarin.Forms.Point f;
					f = new Xamarin.Forms.Point(0, 0);
					Xamarin.Forms.Point s;
					s = new Xamarin.Forms.Point(0, 0);

					Utilities.PolarToCartesian(center, a, l, ref f);
					// The end point mirrors the start point through the centre, 180 degrees away.
					Utilities.PolarToCartesian(center, a - 180, l, ref s);

					x1 = f.X;
					y1 = f.Y;
					x2 = s.X;
					y2 = s.Y;
				}

				gradient.StartPoint = new Windows.Foundation.Point(x1, y1);
				gradient.EndPoint = new Windows.Foundation.Point(x2, y2);

				return gradient;
			}
			else
			{
				return new Windows.UI.Xaml.Media.SolidColorBrush(ToNativeColor(brush.ToColor()));
			}
		}

		/// <summary>
		/// Converts Xamarin.Forms.Color structure to a Windows.UI.Color structure.
		/// </summary>
		/// <param name="color">Color to convert.</param>
		/// <returns>A Color struct, distincted from given color.</returns>
		public static Windows.UI.Color ToNativeColor(this Xamarin.Forms.Color color)
		{
			// Forms channels are in the range 0..1 and are scaled to bytes by truncation. For
			// example, 0.5 becomes 127.
			return new Windows.UI.Color()
			{
				B = (byte)(color.B * 255),
				G = (byte)(color.G * 255),
				R = (byte)(color.R * 255),
				A = (byte)(color.A * 255)
			};
		}

		/// <summary>
		/// Returns the TextAlignment based on the specified StringFormat.
		/// </summary>
		/// <param name="format">Format to derive TextAlignment from.</param>
		/// <returns>Converted TextAlignment.</returns>
		public static Windows.UI.Xaml.TextAlignment ToNativeTextAlign(StringFormat format)
		{
			switch (format.HorizontalAlignment)
			{
				case Drawing.HorizontalAlignment.Left:
					return Windows.UI.Xaml.TextAlignment.Left;
				case Drawing.HorizontalAlignment.Center:
					return Windows.UI.Xaml.TextAlignment.Center;
				case Drawing.HorizontalAlignment.Right:
					return Windows.UI.Xaml.TextAlignment.Right;
				default:
					return Windows.UI.Xaml.TextAlignment.Center;
			}
		}

		/// <summary>
		/// Returns the VerticalAlignment based on the specified StringFormat.
		/// </summary>
		/// <param name="format">Format to derive VerticalAlignment from.</param>
		/// <returns>Converted VerticalAlignment.</returns>
		public static Windows.UI.Xaml.VerticalAlignment ToNativeVerticalAlignment(StringFormat format)
		{
			switch (format.VerticalAlignment)
			{
				case Drawing.VerticalAlignment.Top:
					return Windows.UI.Xaml.VerticalAlignment.Top;
				case Drawing.VerticalAlignment.Center:
					return Windows.UI.Xaml.VerticalAlignment.Center;
				case Drawing.VerticalAlignment.Bottom:
					return Windows.UI.Xaml.VerticalAlignment.Bottom;
				default:
					return Windows.UI.Xaml.VerticalAlignment.Top;
			}
		}

		/// <summary>
		/// Converts a generic LineJoin to native CanvasLineJoin.
		/// </summary>
		/// <param name="lineJoin">Line join to convert.</param>
		/// <returns>Properly converted line join.</returns>
		public static CanvasLineJoin ToNativeLineJoin(LineJoin lineJoin)
		{
			switch (lineJoin)
			{
				case Drawing.LineJoin.Bevel:
					return CanvasLineJoin.Bevel;
				case Drawing.LineJoin.Miter:
					return CanvasLineJoin.Miter;
				case Drawing.LineJoin.Round:
					return CanvasLineJoin.Round;
				default:
					return CanvasLineJoin.Miter;
			}
		}

		/// <summary>
		/// Returns the TextWrapping based on the specified StringFormat.
		/// </summary>
		/// <param name="format">Format to derive TextWrapping from.</param>
		/// <returns>Converted TextWrapping.</returns>
		public static Windows.UI.Xaml.TextWrapping ToNativeTextWrap(StringFormat format)
		{
			if (!format.WrapText)
				return Windows.UI.Xaml.TextWrapping.NoWrap;
			else
				return Windows.UI.Xaml.TextWrapping.Wrap;
		}

		/// <summary>
		/// Converts Xamarin.Forms.Rect structure to a Windows.Foundation.Rect structure.
		/// </summary>
		/// <param name="rect">Rectangle to convert.</param>
		/// <returns>A Rect struct, distincted from given rectangle.</returns>
		public static Windows.Foundation.Rect ToNativeRect(this Xamarin.Forms.Rectangle rect)
		{
			// An empty rectangle maps to the native Empty sentinel rather than to a zero-size
			// rectangle at its position.
			if (rect.IsEmpty)
				return Windows.Foundation.Rect.Empty;

			return new Windows.Foundation.Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Converts Windows.Foundation.Rect structure to a Xamarin.Forms.Rect structure.
		/// </summary>
		/// <param name="rect">Rectangle to convert.</param>
		/// <returns>A Rect struct, distincted from given rectangle.</returns>
		public static Xamarin.Forms.Rectangle ToRect(this Windows.Foundation.Rect rect)
		{
			// Going the other way, native Empty becomes a zero rectangle, because Forms has no
			// matching sentinel.
			if (rect.IsEmpty)
				return Xamarin.Forms.Rectangle.Zero;

			return new Xamarin.Forms.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
		}

		internal static Xamarin.Forms.Size ToFormsSize(Windows.Foundation.Size sz)
		{
			return new Xamarin.Forms.Size(sz.Width, sz.Height);
		}

		internal static Windows.UI.Xaml.Media.ArcSegment CreateArcSegment(
			Xamarin.Forms.Rectangle r, double startAngle, double sweepAngle, bool largeArc)
		{
			double radiusX = r.Width / 2;
			double radiusY = r.Height / 2;

			Windows.UI.Xaml.Media.ArcSegment arc = new Windows.UI.Xaml.Media.ArcSegment();

			// The sign of sweepAngle chooses the direction, and a zero sweep draws clockwise.
			arc.SweepDirection = sweepAngle < 0
				? Windows.UI.Xaml.Media.SweepDirection.Counterclockwise
				: Windows.UI.Xaml.Media.SweepDirection.Clockwise;
			arc.IsLargeArc = largeArc;
			arc.RotationAngle = 0;
			arc.Size = new Windows.Foundation.Size(radiusX, radiusY);

			// apply translation
			double arcX = r.X + radiusX + (Math.Cos(Utilities.Radians(startAngle + sweepAngle)) * radiusX);
			double arcY = r.Y + radiusY + (Math.Sin(Utilities.Radians(startAngle + sweepAngle)) * radiusY);

			arc.Point = new Windows.Foundation.Point(arcX, arcY);

			return arc;
		}

		internal static Windows.UI.Xaml.Media.ArcSegment CreateArcSegmentByAngle(
			Xamarin.Forms.Rectangle r, double startAngle, double sweepAngle)
		{
			// An arc spanning more than 180 degrees needs the large-arc flag, or the renderer
			// takes the shorter of the two possible arcs.
			bool largeArc = Math.Abs(sweepAngle) > 180;

			return CreateArcSegment(r, startAngle, sweepAngle, largeArc);
		}

		/// <summary>
		/// Approximates an elliptical arc from p1 to p2 with sampled points, in the manner of an
		/// SVG arc. The ellipse is first squashed into a circle of radius yRadius, solved there,
		/// and then mapped back. xRadius must be nonzero, since it is used as a divisor in the
		/// scale factor.
		/// </summary>
		internal static List<Windows.Foundation.Point> ComputeArcPoints(
			Windows.Foundation.Point p1, Windows.Foundation.Point p2,
			double xRadius, double yRadius, double rotAngle,
			bool largeArc, bool sweep, double arcLengthInIntervalsPerPi)
		{
			// (0 - pi) intervals
			const double CircleLengthInIntervalsPerSweep = 4.0;

			List<Windows.Foundation.Point> pts = new List<Windows.Foundation.Point>();

			// turn the ellipse into a circle
			Windows.UI.Xaml.Media.CompositeTransform m = new Windows.UI.Xaml.Media.CompositeTransform();
			m.Rotation = -rotAngle;
			// Scaling X by yRadius/xRadius makes the ellipse a circle of radius yRadius. For
			// example, with xRadius 20 and yRadius 10, X is halved.
			m.ScaleX = yRadius / xRadius;
			m.ScaleY = 1.0;

			// apply coordinate transformation
			p1 = m.TransformPoint(p1);
			p2 = m.TransformPoint(p2);

			// mediator
			Windows.Foundation.Point median = new Windows.Foundation.Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
			Vector dif = new Vector(p2.X - p1.X, p2.Y - p1.Y);

			double halfDist = dif.Length / 2;

			Vector dir;

			// largeArc and sweep together decide which side of the chord the centre lies on. Equal
			// flags put it on the left perpendicular.
			if ((largeArc == sweep))
				dir = new Vector(-dif.Y, dif.X);
			else
				dir = new Vector(dif.Y, -dif.X);

			dir.Normalize();

			// Solve right triangle for cathetus size
			double h = Math.Sqrt(Math.Round(
					yRadius * yRadius - halfDist * halfDist, 2));
			Windows.Foundation.Point center = median + (h * dir);

			// radius vector of the first point, center being the origin
			double A1 = Math.Atan2(p1.Y - center.Y, p1.X - center.X);
			// same for the second point
			double A2 = Math.Atan2(p2.Y - center.Y, p2.X - center.X);

			// The angular span must be greater than pi exactly when largeArc is set. Otherwise one
			// end angle is moved forward by 2*pi to select the other way round the circle.
			if (largeArc == Math.Abs(A2 - A1) < Math.PI)
			{
				if (A1 < A2)
					A1 += Math.PI * 2;
				else
					A2 += Math.PI * 2;
			}

			// The point count grows with the ellipse size and the swept angle, and shrinks with
			// arcLengthInIntervalsPerPi. When the result truncates to 0, a single interval is
			// used so the endpoints are still produced.
			int numberOfPoints = Math.Max(1, (int)(CircleLengthInIntervalsPerSweep * (xRadius + yRadius) * Math.Abs(A2 - A1) / (2 * Math.PI) / arcLengthInIntervalsPerPi / 100));

			Windows.UI.Xaml.Media.GeneralTransform toInitial = m.Inverse;
			for (int i = 0; i <= numberOfPoints; i++)
			{
				// This interpolates linearly from A1 at i=0 to A2 at i=numberOfPoints, so both
				// endpoints are always included.
				double ang = ((numberOfPoints - i) * A1 + i * A2) / numberOfPoints;

				double x = center.X + yRadius * Math.Cos(ang);
				double y = center.Y + yRadius * Math.Sin(ang);

				Windows.Foundation.Point transformedPt = toInitial.TransformPoint(new Windows.Foundation.Point(x, y));

				pts.Add(transformedPt);
			}

			return pts;
		}

		internal static CanvasPathBuilder CreatePathBuilder(ICanvasResourceCreator creator,
			IxvoTran.Drawing.FillMode fillMode)
		{
			CanvasPathBuilder builder = new CanvasPathBuilder(creator);

			builder.SetFilledRegionDetermination(ToCanvasFillMode(fillMode));

			return builder;
		}

		internal static CanvasFilledRegionDetermination ToCanvasFillMode(IxvoTran.Drawing.FillMode fillMode)
		{
			switch (fillMode)
			{
				// Unknown fill modes are treated as Alternate.
				default:
				case IxvoTran.Drawing.FillMode.Alternate:
					return CanvasFilledRegionDetermination.Alternate;

				case IxvoTran.Drawing.FillMode.Winding:
					return CanvasFilledRegionDetermination.Winding;
			}
		}

		internal static List<Windows.Foundation.Point> FlattenQuadraticBezier(
			Windows.Foundation.Point startPoint, Windows.Foundation.Point controlPoint,
			Windows.Foundation.Point endPoint, double step)
		{
			// This is degree elevation: the cubic control points lie at 1/3 start + 2/3 control
			// and at 1/3 end + 2/3 control. The result traces the same curve as the quadratic.
			double control1X = ((startPoint.X + (2.0 * controlPoint.X)) / 3.0);
			double control1Y = ((startPoint.Y + (2.0 * controlPoint.Y)) / 3.0);

			Windows.Foundation.Point control1 = new Windows.Foundation.Point(control1X, control1Y);
			Windows.Foundation.Point control2 = new Windows.Foundation.Point(((endPoint.X + (2.0 * controlPoint.X)) / 3.0), ((endPoint.Y + (2.0 * controlPoint.Y)) / 3.0));

			return SampleCubicBezier(startPoint, control1, control2, endPoint, step);
		}

		/// <summary>
		/// Samples t from 0 to 1 in increments of step. The endpoint at t=1 is always emitted
		/// because t is clamped to 1. step must be positive, or the loop never ends.
		/// </summary>
		internal static List<Windows.Foundation.Point> SampleCubicBezier(
			Windows.Foundation.Point start, Windows.Foundation.Point control1,
			Windows.Foundation.Point control2, Windows.Foundation.Point end, double step)
		{
			List<Windows.Foundation.Point> pts = new List<Windows.Foundation.Point>();

			double t = 0.0;
			while (t <= 1.0)
			{
				double u = 1.0 - t;

				double u3 = u * u * u;
				double t3 = t * t * t;

				Windows.Foundation.Point point = new Windows.Foundation.Point();

				point.X = u3 * start.X + 3.0 * t * u * u * control1.X + 3.0 * t * t * u * control2.X + t3 * end.X;
				point.Y = u3 * start.Y + 3.0 * t * u * u * control1.Y + 3.0 * t * t * u * control2.Y + t3 * end.Y;

				pts.Add(point);

				// Exact comparison works here because t is set to exactly 1.0 by the clamp below.
				if (t == 1.0)
					break;
				t += step;

				if (t > 1.0)
					t = 1.0;
			}

			return pts;
		}

		/// <summary>
		/// Returns the platform image source handler for the specified image source.
		/// </summary>
		internal static IImageSourceHandler GetImageSourceHandler(ImageSource source)
		{
			// Returns null for any image source type other than file, stream or URI.
			IImageSourceHandler returnValue = null;

			if (source is FileImageSource)
			{
				returnValue = new FileImageSourceHandler();
			}
			else if (source is StreamImageSource)
			{
				returnValue = new StreamImageSourceHandler();
			}
			else if (source is Xamarin.Forms.UriImageSource)
			{
				returnValue = new UriImageSourceHandler();
			}
			return returnValue;
		}

	    /// <summary>
	    /// Loads the native image source for the specified image source.
	    /// </summary>
		[Obsolete]
	    internal static async Task<Windows.UI.Xaml.Media.ImageSource> GetNativeImageSourceAsync(
			Xamarin.Forms.ImageSource image)
	    {
			IImageSourceHandler imagesourcehandler;
			if (image is Xamarin.Forms.FileImageSource)
			{
				imagesourcehandler = new FileImageSourceHandler();
			}
			else if (image is Xamarin.Forms.StreamImageSource)
			{
				imagesourcehandler = new StreamImageSourceHandler();
			}
			else if (image is Xamarin.Forms.UriImageSource)
			{
				imagesourcehandler = new UriImageSourceHandler();
			}
			else
			{
				return null;
			}

			// Any type not listed above has already returned null, so the handler here is always
			// set.
			return await imagesourcehandler.LoadImageAsync(image);
		}
		
		/// <summary>
		/// Converts a matrix transform to another instance that can be attached to a different UI element.
		/// </summary>
		/// <remarks>This is required when the transform needs to be detached from the parent element.</remarks>
		/// <param name="transform">Transform to clone</param>
		/// <returns>A new transform instance from the original.</returns>
		internal static Windows.UI.Xaml.Media.Transform CloneMatrixTransform(Windows.UI.Xaml.Media.MatrixTransform transform) 
		{
			if (transform == null)
				return null;

			Windows.UI.Xaml.Media.MatrixTransform target = new Windows.UI.Xaml.Media.MatrixTransform();
			// The values are copied into a new Matrix so the clone shares no object with the
			// source transform.
			Windows.UI.Xaml.Media.Matrix matrix = new Windows.UI.Xaml.Media.Matrix(
				transform.Matrix.M11, transform.Matrix.M12, transform.Matrix.M21,
				transform.Matrix.M22, transform.Matrix.OffsetX, transform.Matrix.OffsetY);

			target.Matrix = matrix;
			return target;
		}

		/// <summary>
		/// Converts a rectangle geometry to another instance that can be attached to a different UI element.
		/// </summary>
		/// <remarks>This is required when the geometry needs to be detached from the parent element.</remarks>
		/// <param name="geometry">Geometry to clone</param>
		/// <returns>A new geometry instance from the original.</returns>
		internal static Windows.UI.Xaml.Media.RectangleGeometry CloneRectangleGeometry(Windows.UI.Xaml.Media.RectangleGeometry geometry)
		{
			if (geometry == null)
				return null;

			Windows.UI.Xaml.Media.RectangleGeometry target = new Windows.UI.Xaml.Media.RectangleGeometry();
			target.Rect = new Windows.Foundation.Rect(
				geometry.Rect.Left, geometry.Rect.Top, geometry.Rect.Width, geometry.Rect.Height);

			// Only a MatrixTransform is carried over. Any other transform type becomes null
			// through the cast, and CloneMatrixTransform returns null for it.
			if (geometry.Transform != null)
				target.Transform = CloneMatrixTransform(geometry.Transform as Windows.UI.Xaml.Media.MatrixTransform);

			return target;
		}

		/// <summary>
		/// Converts a generic brush to native CanvasBrush.
		/// </summary>
		/// <param name="native">Device context for the brush.</param>
		/// <param name="brush">Generic brush to convert.</param>
		/// <returns>Corresponding canvas brush.</returns>
		public static ICanvasBrush ToCanvasBrush(ICanvasResourceCreator native, Brush brush, Rectangle target = default(Rectangle))
		{
			switch (brush)
			{
				case IxvoTran.Drawing.SolidBrush solid:
					return new CanvasSolidColorBrush(
						native, ToNativeColor(solid.Color));
				case IxvoTran.Drawing.LinearGradientBrush linear:
					{
						// Picks gradient endpoints on the edges of the target so the gradient line
						// crosses the box at linear.Angle. boundary is the angle of the box
						// diagonal. For a 100x50 box, boundary is asin(25/55.9), about 26.6
						// degrees.
						var loc = target.Location;
						var rect = target;
						double radius = Math.Sqrt( (rect.Width / 2) * (rect.Width / 2) + (rect.Height / 2) * (rect.Height / 2) );
						double boundary = Geometry.Degrees(Math.Asin((rect.Height / 2) / radius));

						Xamarin.Forms.Point f = Xamarin.Forms.Point.Zero;
						Xamarin.Forms.Point s = Xamarin.Forms.Point.Zero;
						
						// Only angles from 0 to 180 get endpoints. Any other angle leaves f and s
						// at the origin, which gives a degenerate gradient.
						if (linear.Angle >= 0 && linear.Angle <= boundary)
						{
							var lambda = Geometry.Radians(linear.Angle);
							// For shallow angles the line meets the left and right edges. edge is
							// the vertical offset from mid-height, equal to (Width/2)*tan(angle).
							var incircle = rect.Width / 2 / Math.Cos(lambda);
							var edge = Math.Sqrt(incircle * incircle - (rect.Width / 2) * (rect.Width / 2));

							f = new Xamarin.Forms.Point(loc.X + rect.Width, loc.Y + (rect.Height / 2) - edge);
							s = new Xamarin.Forms.Point(loc.X, loc.Y + (rect.Height / 2) + edge);
						}
						else if (linear.Angle > boundary && linear.Angle <= 90)
						{
							// For steep angles the line meets the top and bottom edges instead,
							// and the offset is measured horizontally from the centre.
							var lambda = Geometry.Radians(90 - linear.Angle);
							var incircle = rect.Height / 2 / Math.Cos(lambda);
							var edge = Math.Sqrt(incircle * incircle - (rect.Height / 2) * (rect.Height / 2));

							f = new Xamarin.Forms.Point(loc.X + (rect.Width / 2) + edge, loc.Y);
							s = new Xamarin.Forms.Point(loc.X + (rect.Width / 2) - edge, loc.Y + rect.Height);
						}
						else if (linear.Angle > 90 && linear.Angle <= 180 - boundary)
						{
							var lambda = Geometry.Radians(linear.Angle - 90);
							var incircle = rect.Height / 2 / Math.Cos(lambda);
							var edge = Math.Sqrt(incircle * incircle - (rect.Height / 2) * (rect.Height / 2));

							f = new Xamarin.Forms.Point(loc.X + (rect.Width / 2) - edge, loc.Y);
							s = new Xamarin.Forms.Point(loc.X + (rect.Width / 2) + edge, loc.Y + rect.Height);
						}
						else if (linear.Angle > 180 - boundary && linear.Angle <= 180)
						{
							var lambda = Geometry.Radians(180 - linear.Angle);
							var incircle = rect.Width / 2 / Math.Cos(lambda);
							var edge = Math.Sqrt(incircle * incircle - (rect.Width / 2) * (rect.Width / 2));

							f = new Xamarin.Forms.Point(loc.X, loc.Y + (rect.Height / 2) - edge);
							s = new Xamarin.Forms.Point(loc.X + rect.Width, loc.Y + (rect.Height / 2) + edge);
						}

						// render gradient
						var stops = new CanvasGradientStop[linear.Colors.Length];
						for (int i = 0; i < linear.Colors.Length; i++)
							stops[i] = new CanvasGradientStop { Color = ToNativeColor(linear.Colors[i]), Position = (float)linear.Positions[i] };

						var interpolated = new CanvasLinearGradientBrush(
							native, stops, CanvasEdgeBehavior.Clamp, CanvasAlphaMode.Premultiplied)
						{
							StartPoint = ToCanvasVector(f),
							EndPoint = ToCanvasVector(s)
						};

						return interpolated;
					}
				case IxvoTran.Drawing.PathGradientBrush radial:
					{
						// The radial gradient is a circle inscribed in the shorter side of the
						// target and centred on it.
						double rad = Math.Min(target.Width, target.Height) / 2;

						double locX = target.Center.X;
						double locY = target.Center.Y;

						CanvasGradientStop[] stops = new CanvasGradientStop[radial.Colors.Length];
						for (int i = 0; i < radial.Colors.Length; i++)
							stops[i] = new CanvasGradientStop { Color = ToNativeColor(radial.Colors[i]), Position = (float)radial.Positions[i] };

						var interpolated = new CanvasRadialGradientBrush(
							native, stops, CanvasEdgeBehavior.Clamp, CanvasAlphaMode.Premultiplied)
						{
							Center = ToCanvasVector(new Xamarin.Forms.Point(locX, locY)),
							RadiusX = (float)rad,
							RadiusY = (float)rad
						};

						return interpolated;
					}
			}

			// Brushes of any other type fall back to a solid brush of their representative colour.
			return new CanvasSolidColorBrush(
				native, ToNativeColor(brush.ToColor()));
		}

		/// <summary>
		/// Converts a genric font to native CanvasTextFormat.
		/// </summary>
		/// <param name="font">Font to convert.</param>
		/// <param name="stringFormat">String format for the text of the font.</param>
		/// <returns>A text format corresponding to the font.</returns>
		public static CanvasTextFormat ToCanvasFont(this Xamarin.Forms.Font font, StringFormat stringFormat = null)
		{
			if (stringFormat == null)
				stringFormat = StringFormat.Default;

			var format = new CanvasTextFormat();
			if (!string.IsNullOrEmpty(font.FontFamily))
				format.FontFamily = font.FontFamily;
			else
				format.FontFamily = "Segoe UI";

			// A zero font size falls back to 3 rather than being left to the text format's own
			// default.
			if (font.FontSize != 0)
				format.FontSize = (float)font.FontSize;
			else
				format.FontSize = 3f;
				
			if ((font.FontAttributes & FontAttributes.Bold) != 0)
				format.FontWeight = Windows.UI.Text.FontWeights.Bold;

			if ((font.FontAttributes & FontAttributes.Italic) != 0)
				format.FontStyle = Windows.UI.Text.FontStyle.Italic;
			
			if (stringFormat != null)
			{
				switch (stringFormat.HorizontalAlignment)
				{
					case Drawing.HorizontalAlignment.Right:
						format.HorizontalAlignment = CanvasHorizontalAlignment.Right;
						break;
					case Drawing.HorizontalAlignment.Center:
						format.HorizontalAlignment = CanvasHorizontalAlignment.Center;
						break;
					default:
					case Drawing.HorizontalAlignment.Left:
						format.HorizontalAlignment = CanvasHorizontalAlignment.Left;
						break;
				}

				switch (stringFormat.VerticalAlignment)
				{
					case Drawing.VerticalAlignment.Center:
						format.VerticalAlignment = CanvasVerticalAlignment.Center;
						break;
					case Drawing.VerticalAlignment.Bottom:
						format.VerticalAlignment = CanvasVerticalAlignment.Bottom;
						break;
					default:
					case Drawing.VerticalAlignment.Top:
						format.VerticalAlignment = CanvasVerticalAlignment.Top;
						break;
				}

				format.WordWrapping = stringFormat.WrapText
					? CanvasWordWrapping.Wrap
					: CanvasWordWrapping.NoWrap;
			}

			// This line reads stringFormat outside the null check. That works because a null
			// argument was already replaced with StringFormat.Default.
			if (stringFormat.ClipText)
				format.Options = CanvasDrawTextOptions.Clip;

			return format;
		}

		/// <summary>
		/// Extracts native geometry from a universal path.
		/// </summary>
		/// <param name="path">A foreign implementation of IGraphicsPath.</param>
		/// <returns>The native equivalent of the universal path.</returns>
		public static CanvasGeometry ToCanvasGeometry(this IGraphicsPath path)
		{
			// Only UniversalGraphicsPath carries a native geometry. Any other implementation
			// yields null.
			if (!(path is UniversalGraphicsPath native))
				return null;

			return native.PathGeometry;
		}

		/// <summary>
		/// Converts a generic pen to native CanvasStrokeStyle.
		/// </summary>
		/// <param name="pen">Pen to convert.</param>
		/// <returns>A stroke style corresponding to the pen.</returns>
		public static CanvasStrokeStyle ToCanvasStrokeStyle(this Pen pen)
		{
			if (pen == null)
				return null;

			return new CanvasStrokeStyle
			{
				LineJoin = ToNativeLineJoin(pen.LineJoin),
				MiterLimit = (float)pen.MiterLimit
			};
		}

		/// <summary>
		/// Converts a universal vector to native.
		/// </summary>
		/// <param name="point">Vector to convert.</param>
		/// <returns>A System.Numerics.Vector2 with same coordinates as given point.</returns>
		public static Vector2 ToCanvasVector(this Xamarin.Forms.Point point)
		{
			return new Vector2((float)point.X, (float)point.Y);
		}

		/// <summary>
		/// Helper method for loading images without dependency injection
		/// </summary>
		public static async Task<CanvasBitmap> LoadImageAsync(
			Xamarin.Forms.ImageSource image, ICanvasResourceCreator canvas)
		{
			// FileImageSource
			if (image is Xamarin.Forms.FileImageSource)
			{
				// A file source is loaded directly by its path. Every other type goes through a
				// stream, and a source that yields no stream gives null.
				return await CanvasBitmap.LoadAsync(canvas, (image as FileImageSource).File);
			}
			// StreamImageSource and UriImageSource
			else
			{
				var stream = await ImageSourceToStream(image);

				if (stream != null)
				{
					using (stream)
					using (var randomAccessStream = stream.AsRandomAccessStream())
					{
						return await CanvasBitmap.LoadAsync(
							canvas, randomAccessStream);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Converts different image source types into a common stream
		/// </summary>
		private static async Task<Stream> ImageSourceToStream(Xamarin.Forms.ImageSource source)
		{
			Stream result = null;

			{
				// StreamImageSource
				if (source is Xamarin.Forms.StreamImageSource ssource)
				{
					// The token is never cancelled, so the load runs until the source completes or
					// throws.
					result = await ssource.Stream(CancellationToken.None);
				}
				// UriImageSource
					else if (source is Xamarin.Forms.UriImageSource usource)
				{
					result = await usource.GetStreamAsync(CancellationToken.None);
				}
			}

			return result;
		}

		#region Code from IxvoTran.Geometry
		// Below is an implementation of computing cubic Bezier spline control points.
		#region Spline coefficients computation
		/// <summary>
		/// Computes cubic Bezier control points based on values.
		/// </summary>
		/// <remarks>
		/// Value: Q
		/// 
		/// dataPoints[0] --- Q1 ------- Q2 - ... - QN-1 ------- dataPoints[N]
		/// 
		/// First Cp = [ P[0].X	+ 2.0 * Q[0].X; 2.0 * Q[0].X ];
		/// Last  Cp = [ 2.0 * Q[N-1].X - P[N].X; 2.0 * Q[N-1].X ]; // Q[N-1] is the last value
		/// (other)Cp[i] = [(2.0 * Q[i] - A[i+1]);  2.0 * Q[i] - B[i] ]
		/// </remarks>
		/// <param name="V">An array with length N, representing the values that lies on a curve to be approximated.</param>
		/// <param name="A">A second, out-value array, representing the points between the curve's start point and end point, which should have length (N - 1).</param>
		/// <param name="B">A second, out-value array, representing the points between the curve's start point and end point, which should have length (N - 1).</param>
		public static void GetCubicBezierCoefficients(double[] V, out double[] A, out double[] B)
		{
			// Solves for the inner control points of a cubic spline through V. A[i] is the first
			// control value and B[i] the second control value of segment i. V needs at least three
			// entries: with two, rows is 2, the loop still reads V[2] and that read overflows. The
			// system has 2n unknowns and is held as rows of [coefficient, next-B coefficient,
			// right-hand side].
			int n = V.Length - 1;
			// Each segment gives two equations, one for A and one for B. For V of length 4, n is 3
			// and rows is 6.
			int rows = n << 1;
			int row = 0;
			int index = 0;

			double[,] matrix = new double[rows, 3];
			A = new double[n];
			B = new double[n];

			// The first row encodes 2*A0 - B0 = V0 and the second row encodes A1 + B0 = 2*V1.
			// These are the start condition and the continuity condition at the first inner point.
			double pivot = 2.0;
			double aCoef = -1.0;
			double aValue = V[index++];
			double bCoef = 1.0;
			double bNext = 1.0;
			double bValue = 2.0 * V[index++];
			double nextCoef = -2.0;
			double nextPivot = 2.0;
			double nextACoef = -1.0;
			double nextValue = 0.0;
			double factor;

			// forward elimination
			while (true)
			{
				// Dividing by the pivot normalises the A row, so its leading coefficient becomes 1
				// before it is folded into the next pair.
				factor = 1.0 / pivot;

				aCoef *= factor;
				aValue *= factor;

				nextCoef -= aCoef;
				nextValue -= aValue;

				// The next pivot and value take the B term only when a coefficient is left to
				// eliminate. This skips multiplying by zero.
				if (nextCoef != 0)
				{
					nextPivot -= nextCoef * bNext;
					nextValue -= nextCoef * bValue;
				}

				matrix[row, 0] = aCoef;
				matrix[row, 1] = 0.0;
				matrix[row, 2] = aValue;
				row++;

				matrix[row, 0] = bCoef;
				matrix[row, 1] = bNext;
				matrix[row, 2] = bValue;
				row++;

				// The last pair uses a different end condition, so the loop stops two rows early
				// and leaves that pair to the code after it.
				if (row >= rows - 2)
					break;

				pivot = nextPivot;
				aCoef = nextACoef;
				aValue = nextValue;

				bCoef = 1.0;
				bNext = 1.0;
				bValue = 2.0 * V[index++];

				nextCoef = -2.0;
				nextPivot = 2.0;
				nextACoef = -1.0;
				nextValue = 0.0;
			}

			// last pair of equations
			pivot = nextPivot;
			aCoef = nextACoef;
			aValue = nextValue;

			// The end condition is 2*B[n-1] - A[n-1] = V[n]. That is why bCoef is 2 here and this
			// pair carries no next-B coupling.
			bCoef = 2.0;
			bNext = 0.0;
			bValue = V[index++];

			factor = 1.0 / pivot;
			aCoef *= factor;
			aValue *= factor;
			bCoef += aCoef;
			bValue += aValue;

			// The final B is solved outright here, so back substitution can start from a fully
			// known row.
			bValue /= bCoef;
			bCoef = 1.0;

			matrix[row, 0] = aCoef;
			matrix[row, 1] = 0.0;
			matrix[row, 2] = aValue;
			row++;

			matrix[row, 0] = bCoef;
			matrix[row, 1] = bNext;
			matrix[row, 2] = bValue;
			row++;

			// index overshoots by one after the last read of V. Stepping back makes B[--index]
			// land on slot n-1 on the first pass.
			index--;

			// back substitution
			while (row > 0)
			{
				row--;

				// The bottom row has no row below it to substitute from, so it is taken as it
				// stands.
				if (row < rows - 1)
				{
					factor = matrix[row, 1];

					if (factor != 0)
					{
						matrix[row, 1] = 0.0;
						matrix[row, 2] -= factor * matrix[row + 1, 2];
					}
				}
				// B rows sit at odd row indices and A rows at even ones. Each pass of this loop
				// consumes one pair and fills B[index] and A[index].
				B[--index] = matrix[row, 2];

				row--;
				factor = matrix[row, 0];

				if (factor != 0)
				{
					matrix[row, 0] = 0.0;
					matrix[row, 2] -= factor * matrix[row + 1, 2];
				}

				A[index] = matrix[row, 2];
			}
		}
		#endregion
		#endregion
	}
}
