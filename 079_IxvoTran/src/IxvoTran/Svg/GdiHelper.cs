/*
 * Builds GDI+ geometry for SVG rendering. DrawArc turns an SVG endpoint-form elliptical arc into a
 * centre-based GraphicsPath arc. Small distance, angle, polar and intersection helpers support it
 * and GetBoundingPathCoef. PreDrawMarkers picks the start, mid and end markers of an element and
 * calls PreDrawMarker for each. PreDrawMarker places a transformed clone of the marker path at the
 * relevant vertices and appends it to element.Markers. The end marker is handled last, after the
 * element's PathDescriptor list has been reversed in place.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Geometry;
using System.Collections;

using IxvoTran.Geometry.Geometry2D;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Class helps to make several GDI+ methods
	/// </summary>
    internal class GdiHelper
    {
        public GdiHelper()
		{
		}

		/// <summary>
		/// Converts degrees to radians, for example 180 gives Math.PI.
		/// </summary>
		public static double DegToRad(double degrees)
		{
			return (Math.PI / 180) * degrees;
		}
		
		
		/// <summary>
		/// fi is the ellipse rotation in degrees, fa the large-arc flag and fs the sweep flag; the
		/// result is appended to path rather than returned.
		/// </summary>
		public void DrawArc(GraphicsPath path, 
			PointF startPoint, PointF endPoint,
			PointF radius, float fi, int fa, int fs)
		{
			float x1 = startPoint.X; 
			float y1 = startPoint.Y;  
			
			float x2 = endPoint.X;
			float y2 = endPoint.Y;

			float rX = radius.X;
			float rY = radius.Y;
       
			// Rotates half the start-to-end vector by -fi into the ellipse's axis-aligned frame,
			// for example fi 0, start (0,0) and end (10,0) give x1new -5 and y1new 0.
			double x1new = cos(fi) * ((x1 - x2) /2) + sin(fi) * ((y1 - y2) / 2); 
			double y1new = -sin(fi) * ((x1 - x2) /2) + cos(fi) * ((y1 - y2) / 2); 

			// A lambda above 1 means the radii are too small to reach both endpoints, so both are
			// scaled by sqrt(lambda); with rX = rY = 2 and x1new -5, lambda is 6.25 and both radii
			// become 5.
			double lambda = (x1new * x1new) / (rX * rX) + (y1new * y1new) / (rY * rY);
			if (lambda > 1)
			{
				rX *= (float)Math.Sqrt(lambda);
				rY *= (float)Math.Sqrt(lambda);
			}

			// Math.Abs keeps the square root argument non-negative against rounding once the radii
			// are scaled up to span both endpoints. The denominator is zero when start and end
			// coincide, and rX and rY must be nonzero for cxnew and cynew.
			double ppp = Math.Abs((rX * rX * rY * rY - rX * rX * y1new * y1new - rY * rY * x1new * x1new) / (rX * rX * y1new * y1new + rY * rY * x1new * x1new));
			// kvz scales the centre offset from the chord midpoint; in the example above the
			// numerator is 625 - 0 - 625, so kvz is 0 and the centre is the midpoint (5,0).
			double kvz = Math.Sqrt(ppp); 

			// Two ellipses fit the endpoints, and negating the factor when both flags are equal
			// selects the other centre.
			if(fa == fs)
				 kvz = -kvz; 

			double cxnew = kvz * (rX * y1new / rY); 
			double cynew = -kvz * (rY * x1new / rX); 

			// Rotates the centre back by fi and shifts it from the midpoint frame into the
			// caller's coordinates.
			double cx = cos(fi) * cxnew - sin(fi) * cynew + (x1 + x2) / 2; 
			double cy = sin(fi) * cxnew + cos(fi) * cynew + (y1 + y2) / 2; 

			// These local functions capture cx and cy and return the polar angle of each endpoint
			// around the computed centre.
			float startAngle()
			{
				float _fi = 0;
				float _d = 0;

				IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(new PointF((float)cx, (float)cy),
					startPoint, ref _fi, ref _d);

				return _fi;
			}

			float endAngle()
			{
				float _fi = 0;
				float _d = 0;

				IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(new PointF((float)cx, (float)cy),
					endPoint, ref _fi, ref _d);

				return _fi;
			}

			// Both angles are negated and have fi subtracted because the arc is first drawn
			// axis-aligned and only rotated by fi afterwards.
			float fiStart = -startAngle() - fi;
			float fiEnd = -endAngle() - fi;
			// Adds whole turns to the end angle until it is not below the start, for example start
			// 300 and end 10 become end 370 and a sweep of 70.
			for (; fiEnd < fiStart; fiEnd += 360) {}
			float sweepAngle = fiEnd - fiStart;
			for (; sweepAngle > 360; sweepAngle -= 360) {}
			for (; sweepAngle < -360; sweepAngle += 360) {}

			// The large-arc flag decides between the two ways round the ellipse: set, a sweep of
			// 70 becomes (360 - 70) * -1 = -290; clear, a sweep of 290 becomes -70.
			if (fa != 0)
			{
				if (Math.Abs(sweepAngle) < 180)
					sweepAngle = (360 - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
			}
			else
			{
				if (Math.Abs(sweepAngle) > 180)
					sweepAngle = (360 - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
			}			

			// Bounding box of the unrotated ellipse centred on (cx, cy), which AddArc needs.
			RectangleF rect = new RectangleF(
                (float)(cx - rX),
				(float)(cy - rY),
				rX * 2,
				rY * 2);
			
			GraphicsPath arc = new GraphicsPath();
			arc.AddArc(rect, 
				fiStart, 							
				sweepAngle);
			
			// Only the arc is rotated by fi degrees about the centre; it then joins the figure
			// open in path.
			Matrix transform = new Matrix();
			// Matrix calls prepend by default, so points are shifted to the origin, rotated by fi
			// and then shifted back.
			transform.Translate((float)cx, (float)cy);
			transform.Rotate(fi);
			transform.Translate(-(float)cx, -(float)cy);
			arc.Transform(transform);
			path.AddPath(arc, true);
			// AddPath copies the arc's points into path, so the temporary arc and matrix can be
			// disposed here.
			arc.Dispose();
			transform.Dispose();
		  
			       
		}


		/// <summary>
		/// Takes degrees, unlike Math.Sin, matching the degree-valued fi in DrawArc.
		/// </summary>
		double sin(double d)
		{
			return Math.Sin((d/180)*Math.PI);
		}


		double cos(double d)
		{
			return Math.Cos((d/180)*Math.PI);
		}
        
        /// <summary>
        /// GetDistance(PointF point1, PointF point2)
        /// </summary>
        /// <returns>Distance between points</returns>
        public static double GetDistance(PointF point1, PointF point2)
        {
            // Euclidean distance; the absolute values do not change the squares.
            double d = Math.Abs(point2.X - point1.X);
            double v = Math.Abs(point2.Y - point1.Y);
            return Math.Sqrt(d * d + v * v);
        }

        /// <summary>
        /// Direction from point1 to point2 in degrees within (-180, 180]; with y growing downward,
        /// (0,0) to (0,1) gives 90.
        /// </summary>
        internal static float GetAngle(PointF point1, PointF point2)
        {
            double d = point2.X - point1.X;
            double v = point2.Y - point1.Y;

            double angle = Math.Atan2(v, d);
            return (float)(angle * 180 / Math.PI);
        }
        
        /// <summary>
        /// GetBoundingPathCoef(GraphicsPath path, RectangleF rect)
        /// path - path to be zoomed
        /// rect - bounds rectangle
        /// </summary>
        public static float GetBoundingPathCoef(GraphicsPath path,
            RectangleF rect)
        {
            GraphicsPath ptb = new GraphicsPath();
            // pp is the centre of the path's bounds, and the ellipse inscribed in those bounds is
            // the reference shape.
            RectangleF bounds = path.GetBounds(); 
            PointF pp = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            
            //Rectangle which will bound ellipse
            float z = bounds.Width;
            float y = bounds.Height;

            PointF ptLeftTop = new PointF(rect.Left, rect.Top);
            PointF ptRightTop = new PointF(rect.Right, rect.Top);
            PointF ptLeftBot = new PointF(rect.Left, rect.Bottom);
            PointF ptRightBot = new PointF(rect.Right, rect.Bottom);

            double dLeftTop = GetDistance(ptLeftTop, pp);
            double dRightTop = GetDistance(ptRightTop, pp);
            double dLeftBott = GetDistance(ptLeftBot, pp);
            double dRightBott = GetDistance(ptRightBot, pp);


            // SortedList throws on a duplicate key, so a corner tied with one already listed is
            // skipped. The last entry is the listed corner
            // farthest from the path centre.
            SortedList slist = new SortedList();
            slist.Add(dLeftTop, ptLeftTop);
            if (!slist.ContainsKey(dRightTop))
                slist.Add(dRightTop, ptRightTop);
            if (!slist.ContainsKey(dLeftBott))
                slist.Add(dLeftBott, ptLeftBot);
            if (!slist.ContainsKey(dRightBott))
                slist.Add(dRightBott, ptRightBot);

            // The largest key is the corner of rect farthest from pp.
            PointF ptOut = (PointF)slist.GetByIndex(slist.Count - 1);
            PointF pTemp = PointF.Empty;
            // pTemp becomes the point where the line from pp toward that corner meets the
            // inscribed ellipse.
            GetEllipseIntr(bounds, pp, ptOut, ref pTemp);

            float r1 = (float)GetDistance(pp, ptOut);
            float r2 = (float)GetDistance(pp, pTemp);
            // Scaling the bounds by r1 / r2 would make the ellipse pass through the far corner;
            // bounds.Width and r2 must be nonzero.
            float z1 = z * (r1 / r2);
            float y1 = y * (r1 / r2);

            RectangleF rt = new RectangleF(
                (new PointF(pp.X - z1 / 2, pp.Y - y1 / 2)), 
                new SizeF(z1, y1));
            ptb.Dispose();
            
            // rt.Width / bounds.Width equals r1 / r2 before 2 is added; for 10 by 10 bounds equal
            // to rect, r1 is 7.07, r2 is 5 and the result is about 3.41.
            return rt.Width / bounds.Width + 2;

        }

        /// <summary>
        /// Writes the angle in degrees and the radius of dekart around coordCenter, with y negated
        /// so angles grow counter-clockwise on a y-down screen.
        /// </summary>
        public static void DekartToPolar(PointF coordCenter, 
            PointF dekart, ref float a, ref float r)
        {
            // Coincident points return angle 0 and radius 0 instead of dividing zero by zero.
            if (coordCenter == dekart)
            {
                a = 0;
                r = 0;
                return;
            }

            float x = dekart.X - coordCenter.X;
            float y = dekart.Y - coordCenter.Y;

			r= (float)(Math.Sqrt(Math.Pow((double)x,2f)+
				Math.Pow((double)y,2f)));

			// Math.Atan covers only (-90, 90), so points left of the centre get 180 added; for x
			// 0, -y/x is an infinity and Atan gives plus or minus 90.
			a = (float)((Math.Atan((double)(-y/x)))*180/Math.PI);
			if( x < 0 )
				a = a + 180;

			return;
		}

		/// <summary>
		/// Inverse of DekartToPolar: angle 90 and radius 5 around (0,0) give about (0,-5).
		/// </summary>
		public static void PolarToDekart(PointF coordCenter,
			float a,float r, ref PointF dekart)
		{
			if (Math.Abs(r) < Single.Epsilon)
			{
				dekart = coordCenter;
				return;
			}

			// Y is subtracted to match the negated y used by DekartToPolar.
			dekart.X = (float)(coordCenter.X + Math.Cos((a/180)*Math.PI)*r);
            dekart.Y = (float)(coordCenter.Y - Math.Sin((a/180)*Math.PI)*r);

			return;
		}
        /// <summary>
        /// Points of two lines intersection
        /// </summary>
        public static PointF LineIntersect(PointF m1, 
            PointF m2, PointF n1, PointF n2)
        {
            // (Single.MinValue, Single.MinValue) is returned when the lines are both vertical or
            // have equal slopes.
            PointF pt = new PointF(Single.MinValue, Single.MinValue);
            float dx, dy, m, n;
            if (m1.X == m2.X && n1.X == n2.X)
                return pt; //параллельны

            if (m1.X == m2.X)
            {
                // A line through two points is written y = k1*x + k2; for (0,1) and (2,5), k1 is 2
                // and k2 is 1.
                float k1 = (n1.Y - n2.Y) / (n1.X - n2.X);
                float k2 = (n1.X * n2.Y - n2.X * n1.Y) / (n1.X - n2.X);

				pt.X = m1.X;
				pt.Y = k1*pt.X+k2;
				
				return pt;
            }

            if (n1.X == n2.X)
            {
				
				float k1 = (m1.Y - m2.Y) / (m1.X - m2.X);
				float k2 = (m1.X * m2.Y - m2.X * m1.Y) / (m1.X - m2.X);

				pt.X = n1.X;
				pt.Y = k1*pt.X+k2;

				
				return pt;
            }

            // Here dy holds the slope and dx the intercept of the first line, and m and n those of
            // the second.
            dy = (m1.Y - m2.Y) / (m1.X - m2.X);
            dx = (m1.X * m2.Y - m2.X * m1.Y) / (m1.X - m2.X);

            m = (n1.Y - n2.Y) / (n1.X - n2.X);
            n = (n1.X * n2.Y - n2.X * n1.Y) / (n1.X - n2.X);
            
            if (dy != m)
            {
                // Solves dy*x + dx = m*x + n for the full lines; no check limits the result to the
                // segments. For (0,0)-(1,1) and (0,2)-(2,0) it gives (1,1).
                pt.X = (n - dx) / (dy - m);
                pt.Y = dy * (n - dx) / (dy - m) + dx;
            }

            return pt;
        }

        /// <summary>
        /// Метод получения точки пересечения двух отрезков 
        /// (начало координат - центр эллипса)
        /// </summary>
        public static void GetEllipseIntr(RectangleF rcBox, 
            PointF pt1, PointF pt2, ref PointF pt)
        {
            // rcMax spans pt1 to pt2, and a root is accepted only if it lies inside it; if neither
            // root does, pt keeps the value passed in.
            RectangleF rcMax = RectangleF.FromLTRB(pt1.X, pt1.Y, pt2.X, pt2.Y);            
            float x1 = pt1.X;
            float y1 = pt1.Y;
            float x2 = pt2.X;
            float y2 = pt2.Y;

            // A line closer than 0.0001 to vertical is handled by fixing x instead of using a
            // slope.
            if (Math.Abs(x1 - x2) > 0.0001)
            {
                float xa = (rcBox.Left + rcBox.Right) / 2;
                float ya = (rcBox.Top + rcBox.Bottom) / 2;
                float Rx = (rcBox.Right - rcBox.Left) / 2;
                float Ry = (rcBox.Bottom - rcBox.Top) / 2;

                float k = (y1 - y2) / (x1 - x2);
                float b = (x1 * y2 - x2 * y1) / (x1 - x2);

                // Substituting y = kx + b into the equation of the ellipse inscribed in rcBox
                // gives a0*x^2 + b0*x + c0 = 0.
                double a0 = Ry * Ry + (k * k) * Rx * Rx;
                double b0 = 2 * k * (b - ya) * Rx * Rx - 2 * xa * Ry * Ry;
                double c0 = Ry * Ry * xa * xa + Rx * Rx * (b - ya) * (b - ya) - Rx * Rx * Ry * Ry;

                float xres, xres_, yres, yres_;
                // A negative discriminant makes sq NaN; every comparison then fails and pt is left
                // unchanged.
                double sq = Math.Sqrt(b0*b0 - 4*a0*c0);

                // For rcBox (0,0,10,10), pt1 (5,5) and pt2 (10,10), the first root is about (8.54,
                // 8.54), which is 5 from the centre and inside rcMax.
                xres = (float)((-b0 + sq) / (2 * a0));
                xres_ = (float)((-b0 - sq) / (2 * a0));
                yres = k * xres + b;
                yres_ = k * xres_ + b;

                pt.X = xres;
                pt.Y = yres;

                if ((pt.X >= rcMax.Left) && (pt.X <= rcMax.Right) && (pt.Y >= rcMax.Top) && (pt.Y <= rcMax.Bottom))
                    return;
                else
                {
                    pt.X = xres_;
                    pt.Y = yres_;
                    if ((pt.X >= rcMax.Left) && (pt.X <= rcMax.Right) && (pt.Y >= rcMax.Top) && (pt.Y <= rcMax.Bottom))
                        return;
                }
            }
            else
            {
				float xa = (rcBox.Left + rcBox.Right) / 2;
				float ya = (rcBox.Top + rcBox.Bottom) / 2;
				float Rx = (rcBox.Right  - rcBox.Left) / 2;
				float Ry = (rcBox.Bottom - rcBox.Top) / 2;

                float xknown;
                float yres, yres_;

                xknown = x1;

                // With x fixed, the two candidate y values lie above and below the ellipse centre.
                yres = ya - (float)(Math.Sqrt((1 - (xknown - xa) * (xknown - xa) / (Rx * Rx)) * Ry * Ry));
                yres_ = ya + (float)(Math.Sqrt((1 - (xknown - xa) * (xknown - xa) / (Rx * Rx)) * Ry * Ry));

                pt.X = xknown;
                pt.Y = yres;
                if ((pt.X >= rcMax.Left) && (pt.X <= rcMax.Right) && (pt.Y >= rcMax.Top) && (pt.Y <= rcMax.Bottom))
                    return;
                else
                {
                    pt.X = xknown;
                    pt.Y = yres_;
                    if ((pt.X >= rcMax.Left) && (pt.X <= rcMax.Right) && (pt.Y >= rcMax.Top) && (pt.Y <= rcMax.Bottom))
                        return;
                }
            }
        }

        internal static void PreDrawMarker(IGraphics graphics, SvgElement element, SvgMarker marker, 
            ArrayList points, string markerType)
        {
            // Each entry is a PathDecriptorData whose Point is a vertex; the figure counts as
            // closed when the first and last points are equal.
            if (points.Count == 0) return; //nothing to draw

            bool closed = false;
            if (((PathDecriptorData)points[points.Count - 1]).Point == ((PathDecriptorData)points[0]).Point) closed = true;

            //markerUnits
            float markerUnitsCoef = 1;
            // With markerUnits strokeWidth, marker sizes are multiplied by the element's pen
            // width.
            if (marker.MarkerUnits == "strokeWidth")
                markerUnitsCoef = ((Pen)element.Pen).Width;

            float markerW = marker.MarkerWidth * markerUnitsCoef;
            float markerH = marker.MarkerHeight * markerUnitsCoef;

            //ViewBox
            RectangleF viewBox = marker.ViewBox;
            
            if (viewBox.IsEmpty)
                viewBox = new RectangleF(0, 0, 
                    markerW, markerH);

            float scaleX = markerW / viewBox.Width;
            float scaleY = markerH / viewBox.Height;
            // An empty viewBox gives a scale of 1, and otherwise the larger of the two axis scales
            // is used for both axes.
            float scale = Math.Max(scaleX, scaleY);                
               PointF startPoint = new PointF(float.NaN, float.NaN);
               
               switch (markerType)
               {
                   case "mid":
                        // Mid markers go on interior entries of Type 1; startPoint holds the last
                        // marked point, so a repeated point gets no second marker.
                        for (int i = 1; i < points.Count - 1; i++)
                        {
						    if (((PathDecriptorData)points[i]).Type == 1)
						    {
                                PointF pt = ((PathDecriptorData)points[i]).Point;

                                if (pt == startPoint)
                                    continue;

                                GraphicsPath gp = (GraphicsPath)marker.Path.Clone();
                                Matrix mx = new Matrix();

                                PointF pt0 ;
                                // The neighbours used for direction skip one duplicate of pt on
                                // each side.
                                if (((PathDecriptorData)points[i+1]).Point != pt)
                                    pt0 = ((PathDecriptorData)points[i + 1]).Point;
                                else pt0 = ((PathDecriptorData)points[i+2]).Point;

                                PointF pt1;
                                if (((PathDecriptorData)points[i-1]).Point != pt)
                                    pt1 = ((PathDecriptorData)points[i-1]).Point;
                                else pt1 = ((PathDecriptorData)points[i-2]).Point;
                                

                                // With prepended operations, marker points are first shifted by
                                // -RefX and -RefY, then rotated, scaled and moved to the vertex,
                                // so the reference point lands on pt.
                                mx.Translate(pt.X,pt.Y);
                                mx.Scale(scale, scale);
                                float angle = 0;
                                if (marker.Orient == "auto")
                                {
                                    float angle0 = GetAngle(pt, pt0);
                                    float angleOut = GetAngle(pt1, pt);
                                    // Averages the incoming and outgoing directions; when they
                                    // differ by more than 180 the mean points the wrong way, so
                                    // 170 and -170 give 0 plus 180.
                                    angle = (angle0 + angleOut) / 2;
                                    if (Math.Abs(angle0 - angleOut) > 180)
                                        angle += 180;
                                }
                                else
                                    angle = SvgHelper.LengthToFloat(marker.Orient);

                                mx.Rotate(angle);
                                mx.Translate(-marker.RefX, -marker.RefY);
                                gp.Transform(mx);

                                Pen markerPen = (Pen)marker.Pen.Clone();

                                TransformParser.ApplyPenTransform(mx, markerPen);

                                // GdiMarker receives clones of the path and matrix, so the local
                                // copies can be disposed below.
                                GdiMarker markerToDraw = new GdiMarker(
                                    marker,
                                    (GraphicsPath)gp.Clone(),
                                    markerPen,
                                    marker.Brush,
                                    mx.Clone());


                                element.Markers.Add(markerToDraw);

                                mx.Dispose();
                                gp.Dispose();

                                startPoint = pt;
						    }
                        }
                        break;

                    default:
                        GraphicsPath gp1 = (GraphicsPath)marker.Path.Clone();
                        Matrix mx1 = new Matrix();

                        PointF p;
                        PointF p0, p1 = PointF.Empty;
                        // For the end marker the caller has reversed the list, so points[0] is the
                        // path's last vertex.
                        p = ((PathDecriptorData)points[0]).Point;

                        if (((PathDecriptorData)points[1]).Point != p)
                            p0 = ((PathDecriptorData)points[1]).Point;
                        else p0 = ((PathDecriptorData)points[2]).Point;


                        mx1.Translate(p.X, p.Y);
                        mx1.Scale(scale, scale);

                        // In a closed figure the last entry equals p, so p1 is normally taken from
                        // the entry before it.
                        if (closed)
                            if (((PathDecriptorData)points[points.Count - 1]).Point != p)
                                p1 = ((PathDecriptorData)points[points.Count - 1]).Point;
                            else p1 = ((PathDecriptorData)points[points.Count - 2]).Point;

                        float angle1 = 0;
                        if (marker.Orient == "auto")
                        {
                            // An open start faces from p toward the next point, and an end faces
                            // from that point into p; a closed figure uses the bisector as in the
                            // mid case.
                            if (!closed)
                                if (markerType == "start")
                                    angle1 = GetAngle(p, p0);
                                else angle1 = GetAngle(p0, p);
                            else
                            {
                                float angle0 = GetAngle(p, p0);
                                float angleOut = GetAngle(p1, p);
                                angle1 = (angle0 + angleOut) / 2;
                                if (Math.Abs(angle0 - angleOut) > 180)
                                    angle1 += 180;
                            }
                        }
                        else
                            angle1 = SvgHelper.LengthToFloat(marker.Orient);

                        mx1.Rotate(angle1);
                        mx1.Translate(-marker.RefX, -marker.RefY);
                        gp1.Transform(mx1);

                        // This branch also transforms the path by the element's transform, which
                        // is not folded into mx1 or the pen.
                        gp1.Transform(TransformParser.GetTransform(element, true, false));

                        Pen markerPen1 = (Pen)marker.Pen.Clone();

                        TransformParser.ApplyPenTransform(mx1, markerPen1);

                        GdiMarker markerToDraw1 = new GdiMarker(
                            marker,
                            (GraphicsPath)gp1.Clone(),
                            markerPen1,
                            marker.Brush,
                            mx1.Clone());


                        element.Markers.Add(markerToDraw1);

                        mx1.Dispose();
                        gp1.Dispose();
                        break;

               }
                        
        }

        internal static void PreDrawMarkers(IGraphics graphics, SvgElement element)
        {
            SvgMarker startMarker = null;
            SvgMarker midMarker = null;
            SvgMarker endMarker = null;

            ArrayList path = element.PathDescriptor;

                // A specific marker-start, marker-end or marker-mid takes precedence over the
                // general Marker.
                if (element.MarkerStart != null)
                    startMarker = element.MarkerStart;
                else if (element.Marker != null)
                    startMarker = element.Marker;

                if (element.MarkerEnd != null)
                    endMarker = element.MarkerEnd;
                else if(element.Marker != null)
                    endMarker = element.Marker;

                if (element.MarkerMid != null)
                    midMarker = element.MarkerMid;
                else if (element.Marker != null)
                    midMarker = element.Marker;

                if (startMarker != null)
                {
                    PreDrawMarker(graphics, element, startMarker,
                        path, "start");
                }

                if (midMarker != null)
                {
                    PreDrawMarker(graphics, element, midMarker, 
                        path, "mid");
                }

                if (endMarker != null)
                {
                    // Reverses the list in place, so path, which refers to the same list, is seen
                    // from its end; it stays reversed after this method returns.
                    element.PathDescriptor.Reverse();
                    PreDrawMarker(graphics, element, endMarker,
                        path, "end");
                }

        }
    }
}
