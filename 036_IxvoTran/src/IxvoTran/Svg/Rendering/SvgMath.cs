/*
 * Provides the geometry math used to render SVG with WPF types: trigonometry in degrees, point
 * distances and directions, line and ellipse intersections, elliptical arc centres and marker
 * placement. Apart from DegsToRads, the helpers that take or return angles use degrees.
 * VectorAngle and RotatePointAroundPoint flip the y term so that their positive angles point up
 * the screen, while AngleBetween uses raw Atan2, so its positive angles point down. DrawMarkers
 * picks the start, mid and end markers of an element and calls DrawMarkerAlongPath once per kind
 * with the element's PathDescriptor list. Each call orients its markers with AngleBetween and
 * stores them in the element's Markers. The end pass reverses that list in place, so it runs last.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Collections;
using IxvoTran.Svg;

namespace IxvoTran.Svg.Rendering {
	/// <summary>
	/// Does all the computations
	/// </summary>
	internal class SvgMath {
		/// <summary>
		/// Initializes a new instance of the SvgMath class.
		/// </summary>
		public SvgMath()	{
		}
		
		/// <summary>
		/// Returns the angle in radians from an angle
		/// in degrees
		/// </summary>
		/// <param name="r">The angle in degrees</param>
		/// <returns>The angle in radians</returns>
		public static double DegsToRads(double r)	{
			// Example: 180 gives π and 90 gives π/2.
			double r2 	= (double)(r*(System.Math.PI/180));
			return r2;
		}		

		//computes the arc center and rotates the geometry around it
		public void CreateArcPath(PathGeometry gv, Point ptStart, Point ptEnd,Point radii, 
			double xrot, double clockwisev, double arcflagv)	{
			
			// Finds the arc centre from the endpoints, the radii and the x-axis rotation (xrot, in
			// degrees) using the SVG endpoint-to-centre conversion, then sets gv.Transform to a
			// rotation by xrot about that centre.
			double x1 = ptStart.X;
			double y1 = ptStart.Y;
			double x2 = ptEnd.X;
			double y2 = ptEnd.Y;

			// x1p and y1p are half of the start-minus-end vector, rotated by -xrot. This places
			// the start point in a frame centred on the chord midpoint and aligned with the
			// ellipse axes.
			double x1p = this.Cos(xrot)*((x1-x2)/2) +
				this.Sin(xrot)*((y1-y2)/2);
			double y1p = -this.Sin(xrot)*((x1-x2)/2) +
				this.Cos(xrot)*((y1-y2)/2);

			// Math.Abs here and below keeps the square root real when the radii are too small to
			// span both endpoints; the radii are not enlarged in that case.
			double numerator = System.Math.Abs(((radii.X*radii.X)*(radii.Y*radii.Y)) - 
				((radii.X*radii.X)*(y1p*y1p)) - ((radii.Y*radii.Y)*(x1p*x1p)));
			
			double denominator = ((radii.X*radii.X)*(y1p*y1p)) + 
				((radii.Y*radii.Y)*(x1p*x1p));

			double totalexp = (double)System.Math.Abs(numerator/denominator);
			double rootstuff = System.Math.Sqrt(totalexp);

			// When arcflagv equals clockwisev, the centre goes on the other side of the chord, as
			// the SVG arc rules require.
			if(arcflagv == clockwisev) rootstuff=-rootstuff;

			// Example: radii (10,10), xrot 0, start (0,0), end (20,0) give x1p -10 and y1p 0,
			// numerator 0 and denominator 10000. So rootstuff is 0, the offset is (0,0) and the
			// centre computed below is (10,0).
			double cptx = rootstuff*((radii.X*y1p)/radii.Y);
			double cpty = rootstuff*(-(radii.Y*x1p)/radii.X);

			// Rotates the offset back by xrot and adds the chord midpoint, which gives the centre
			// in user space.
			double cx = (this.Cos(xrot)*cptx) - (this.Sin(xrot)*cpty) + ((x1+x2)/2);
			double cy = this.Sin(xrot)*cptx + this.Cos(xrot)*cpty + ((y1+y2)/2);
			
			double xaxisthing = 0;
			double yaxisthing = 0;
			double angleStart = 0;
			double angleSweep = 0;
			
			PointHelper.VectorAngle(new Point((double)cx,(double)cy),ptStart, ref angleStart, ref yaxisthing);
			PointHelper.VectorAngle(new Point((double)cx,(double)cy), ptEnd, ref angleSweep, ref xaxisthing);
			
			// The y-flipped angles are negated and reduced by xrot. The end angle is then raised
			// in steps of 360 until it is not below the start, so the delta is non-negative and
			// the next loop caps it at 360.
			angleSweep = -angleSweep-xrot;
			angleStart = -angleStart-xrot;
			while (angleSweep<angleStart)
			{
				angleSweep+=360;
			}
			
			double angleDelta = angleSweep-angleStart;
			while(angleDelta>360)
			{
				angleDelta-=360;
			}
			while(angleDelta<-360) 
			{
				angleDelta+=360;
			}
			

			// A non-zero clockwisev forces a sweep of at least 180, otherwise at most 180, by
			// swapping in the complementary sweep with the opposite sign. Example: 90 with
			// clockwisev 1 becomes -270, and 270 with clockwisev 0 becomes -90.
			if(clockwisev != 0)
			{
				if(System.Math.Abs(angleDelta) <180)
				{
					angleDelta = (360-System.Math.Abs(angleDelta))*-System.Math.Sign(angleDelta);
				}
			}
			else
			{
				if(System.Math.Abs(angleDelta) >180)
				{
					angleDelta = (360-System.Math.Abs(angleDelta))*-System.Math.Sign(angleDelta);
				}
			}

			Rect rcBounds = 	new Rect( (cx-radii.X), 
				(cy-radii.Y), 
				(radii.X*2), 
				(radii.Y*2));

			PathFigure pf = new PathFigure();
			pf.StartPoint = new Point();
			pf.Segments.Add(new ArcSegment());
			// With Prepend, points are moved by (-cx,-cy) first, then rotated by xrot degrees,
			// then moved back, which rotates them about the centre. The new MatrixTransform
			// replaces any transform gv already had.
			Matrix mymat = new Matrix();
			mymat.TranslatePrepend(cx,cy);
			mymat.RotatePrepend(xrot);
			mymat.TranslatePrepend(-cx,-cy);
			gv.Transform = new MatrixTransform(mymat);
		}		
        

		//calculate Sine
		double Sin(double an)
		{
			// Sin and Cos take degrees, matching the xrot argument of CreateArcPath.
			return System.Math.Sin((double)(an / 180.0 * System.Math.PI));
		}

		//calculate cosine
		double Cos(double an)
		{
			return System.Math.Cos((double)(an / 180.0 * System.Math.PI));
		}
		
        /// <summary>
        /// Straight-line (Euclidean) distance between the two points.
        /// </summary>
        public static double LengthOfSegment( Point p1, Point p2 ) {   
                  double xSqr = (p2.X - p1.X) * (p2.X - p1.X);   
                  double ySqr = (p2.Y - p1.Y) * (p2.Y - p1.Y);   
                  return (double)System.Math.Sqrt(xSqr + ySqr);   
              } 

	/// <summary>
	/// Returns the direction from p1 to p2 in degrees, in (-180, 180]. Because y grows downward,
	/// (0,0) to (0,10) gives 90, pointing down the screen.
	/// </summary>
	internal static double AngleBetween(Point p1, Point p2)
	{
		  double dx = p2.X - p1.X;
		  double dy = p2.Y - p1.Y;
		  double offs = (double)System.Math.Atan2(dy, dx);
		  return offs*180/System.Math.PI;
		}  

        /// <summary>
        /// Picks the rect corner farthest from the centre of geo's bounds. It then measures how far
        /// that corner lies beyond the ellipse inscribed in those bounds along the same ray, and
        /// returns that ratio plus 2.
        /// </summary>
        public static double FitRectToGeometry(PathGeometry geo, Rect rect) {   
          PathGeometry transformed = new PathGeometry();   
          Rect geoBounds = geo.Bounds;   
          Point geoCenter = new Point(geoBounds.X + geoBounds.Width / 2, geoBounds.Y + geoBounds.Height / 2);  

          double geoWidth = geoBounds.Width;
          double geoHeight = geoBounds.Height;

          Point p1 = new Point(rect.Left, rect.Top);   
          Point p2 = new Point(rect.Right, rect.Top);   
          Point p3 = new Point(rect.Left, rect.Bottom);   
          Point p4 = new Point(rect.Right, rect.Bottom);   
          double p1Len = LengthOfSegment(p1, geoCenter);   
          double p2Len = LengthOfSegment(p2, geoCenter);   
          double p3Len = LengthOfSegment(p3, geoCenter);   
          double p4Len = LengthOfSegment(p4, geoCenter);   
          SortedList sorted = new SortedList();
	
	  // SortedList rejects duplicate keys, so only the first corner at each distance is added.
	  sorted.Add(p1Len, p1);   
	  if(!sorted.ContainsKey(p2Len)) sorted.Add(p2Len, p2);   
	  if(!sorted.ContainsKey(p3Len)) sorted.Add(p3Len, p3);   
	  if(!sorted.ContainsKey(p4Len)) sorted.Add(p4Len, p4);   
		
          // SortedList keeps its keys in ascending order, so the last entry is the farthest
          // corner.
          Point test = (Point)sorted.GetByIndex(sorted.Count - 1);   
          Point edgeCenterPoint = new Point(double.NaN, double.NaN);   
          // The ray from the geometry centre to the corner meets the inscribed ellipse at
          // edgeCenterPoint.
          GetIntersectionPoint(geoBounds, geoCenter, test, ref edgeCenterPoint);   
          double geoRadial = LengthOfSegment(geoCenter, test);   
          double edgeRadial = LengthOfSegment(geoCenter, edgeCenterPoint);  
          // Both axes are scaled by the same ratio: corner distance over ellipse distance.
          double deltaX = geoWidth * (geoRadial / edgeRadial);
          double deltaY = geoHeight * (geoRadial / edgeRadial);

  
          Rect newRect = new Rect(new Point(geoCenter.X - (deltaX/2),geoCenter.Y - (deltaY/2)), 
          new Size(deltaX, deltaY));
          // Example: with geo bounds and rect both (0,0,10,10), every corner is about 7.07 from
          // (5,5), so only (0,0) is kept. The ellipse hit is about (1.46,1.46) at distance 5, the
          // ratio is 1.414 and the return value is 3.414.
          return newRect.Width / geoBounds.Width + 2;   
        }  
		   
		
		/// <summary>
		/// Sets dist to the Euclidean distance from c to p. angleto is set in degrees with y
		/// flipped, so it lies in (-90, 270]. Example: p one unit left of c gives 180, and p
		/// directly above c gives 90. Equal points give 0 and 0.
		/// </summary>
		public static void VectorAngle(Point c, Point p, ref double angleto, ref double dist)
		{
			if(c == p) {	angleto = 0;	dist = 0; return;}

			double deltax = p.X - c.X;
			double deltay = p.Y - c.Y;

			dist = (double)System.Math.Sqrt(System.Math.Pow(deltax,2) + System.Math.Pow(deltay,2)); //calculate distance

			// When deltax is 0, the division gives an infinity and Atan yields ±90, so vertical
			// offsets still work.
			angleto = (double)System.Math.Atan(-deltay/deltax) * 180 / (double)System.Math.PI ;
			if(deltax < 0) angleto = angleto + 180;
		}

		/// <summary>
		/// Inverse of VectorAngle: puts p at the given radius and degree angle from Center, with y
		/// subtracted so that 90 points up. A radius near zero returns Center itself.
		/// </summary>
		public static void RotatePointAroundPoint(Point Center, double angle, double radius, ref Point p){
			if(System.Math.Abs(radius) < Double.Epsilon) {p = Center; return;}
			p.X = Center.X + (double)System.Math.Cos(angle*System.Math.PI/180) * radius;
			p.Y = Center.Y - (double)System.Math.Sin(angle*System.Math.PI/180) * radius;
		}

		/// <summary>
		/// Intersects the infinite lines p1-p2 and p3-p4 using slope-intercept form. The point
		/// (MinValue, MinValue) means no single intersection.
		/// </summary>
		public static Point LineIntersection(Point p1, Point p2, Point p3, Point p4)
		{
			Point p = new Point(double.MinValue, double.MinValue);

			// both lines vertical
			if(p1.X == p2.X)
				if(p3.X == p4.X) return p;


			// p1 vertical
			if(p1.X == p2.X)
			{
				double m34 = (p3.Y-p4.Y)/(p3.X-p4.X);
				double b34 = (p3.X*p4.Y-p4.X*p3.Y)/(p3.X-p4.X);
					
				p.X = p1.X;
				p.Y = m34*p.X+b34;

				return p;
			}
			// p2 vertical
			if(p3.X == p4.X)
			{
				double m12 = (p1.Y-p2.Y)/(p1.X-p2.X);
				double b12 = (p1.X*p2.Y-p2.X*p1.Y)/(p1.X-p2.X);

				p.X = p3.X;
				p.Y = m12*p.X+b12;

				return p;
			}
			// Example: (0,0)-(2,2) gives slope 1 and intercept 0. (0,2)-(2,0) gives slope -1 and
			// intercept 2. They meet at (1,1).
			double m12_ = (p1.Y-p2.Y)/(p1.X-p2.X);
			double b12_ = (p1.X*p2.Y-p2.X*p1.Y)/(p1.X-p2.X);
			double m34_ = (p3.Y-p4.Y)/(p3.X-p4.X);
			double b34_ = (p3.X*p4.Y-p4.X*p3.Y)/(p3.X-p4.X);

			// Equal slopes, whether the lines are parallel or coincident, leave p at (MinValue,
			// MinValue).
			if(m12_ != m34_) 
			{
				p.X = (b34_-b12_)/(m12_-m34_);
				p.Y = m12_*(b34_-b12_)/(m12_-m34_)+b12_;
			}
			return p;
		}

		/// <summary>
		/// Intersects the line through c and p with the ellipse inscribed in rect, centred at
		/// (ea,eb) with semi-axes ea2 and eb2. It keeps the root that lies within the box spanned
		/// by c and p.
		/// </summary>
		public static void GetIntersectionPoint(Rect rect, Point c, Point p,  ref Point result)
		{
			// The box spanned by c and p, normalised so either point may be the top-left corner.
			Rect rectSegment = new Rect(c, p);
			double x1 = c.X;
			double y1 = c.Y;
			double x2 = p.X;
			double y2 = p.Y;

			if (System.Math.Abs(x1 - x2) > 0.0001) //x1!=x2
			{
				double ea = (rect.Left+rect.Right)/2;
				double eb = (rect.Top + rect.Bottom)/2;
				double ea2 = (rect.Right - rect.Left)/2;
				double eb2 = (rect.Bottom - rect.Top)/2;
										
				// Treats the line as y = a*x + b; the near-vertical case goes to the else branch.
				double a = (y1-y2)/(x1-x2);
				double b = (x1*y2-x2*y1)/(x1-x2);
										
				// Substituting y = a*x + b into the ellipse equation, scaled by ea2²·eb2², gives
				// adder·x² + div·x + error = 0.
				double adder = eb2*eb2+a*a*ea2*ea2;
				double div = 2*a*(b-eb)*ea2*ea2-2*ea*eb2*eb2;
				double error = eb2*eb2*ea*ea+ea2*ea2*(b-eb)*(b-eb)-ea2*ea2*eb2*eb2;
				double xMaxic, xMaxi2, yMaxic, yMaxi2;

				// If the line misses the ellipse, the discriminant is negative, Math.Sqrt returns
				// NaN and the result becomes NaN.
				double underSqrt = Math.Sqrt(div*div-4*adder*error);

				xMaxic = (double)((-div+underSqrt)/(2*adder));
				xMaxi2 = (double)((-div-underSqrt)/(2*adder));
					
				yMaxic = a*xMaxic+b;
				yMaxi2 = a*xMaxi2+b;
					
				// Tries the first root, then the second. If neither lies in the box, result keeps
				// the second root.
				result.X=xMaxic;
				result.Y=yMaxic;

				if(result.X>=rectSegment.Left&&result.X<=rectSegment.Right&&
					result.Y>=rectSegment.Top&&result.Y<=rectSegment.Bottom) return;
									
				result.X=xMaxi2;
				result.Y=yMaxi2;

				if(result.X>=rectSegment.Left&&result.X<=rectSegment.Right&&
					result.Y>=rectSegment.Top&&result.Y<=rectSegment.Bottom) return;
									
			}
			else
			{
				double ea = (rect.Left+rect.Right)/2;
				double eb = (rect.Top + rect.Bottom)/2;
				double ea2 = (rect.Right - rect.Left)/2;
				double eb2 = (rect.Bottom - rect.Top)/2;
				double x = x1;
				// For a vertical line x = x1, the ellipse gives y = eb ± eb2·sqrt(1 -
				// ((x-ea)/ea2)²); the upper value is tried first.
				double y    = eb-(double)Math.Sqrt((1-(x-ea)*(x-ea)/(ea2*ea2))*eb2*eb2);
				double yb    = eb+(double)Math.Sqrt((1-(x-ea)*(x-ea)/(ea2*ea2))*eb2*eb2);
					
				result.X=x;
				result.Y=y;

				if(result.X>=rectSegment.Left&&result.X<=rectSegment.Right&&
					result.Y>=rectSegment.Top&&result.Y<=rectSegment.Bottom) return;


				result.X=x;
				result.Y=yb;
				if(result.X>=rectSegment.Left&&result.X<=rectSegment.Right&&
					result.Y>=rectSegment.Top&&result.Y<=rectSegment.Bottom) return;
			}
		}

        /// <summary>
        /// Builds one marker per qualifying point instead of drawing it. Each marker is a clone of
        /// the marker path transformed into place, wrapped in a GdiMarker and added to
        /// svgElement.Markers. Type "mid" handles interior points; any other value handles index 0
        /// of the list.
        /// </summary>
        internal static void DrawMarkerAlongPath(DrawingContext drawing, SvgElement svgElement, SvgMarker svgmarker, ArrayList points_with_property, string Type){
			if(points_with_property.Count == 0){
				return;
			}

			bool isClosed = false;
			// A path counts as closed when its last point equals its first, and it needs at least
			// two points.
			if(points_with_property.Count > 1 && ((PathPoint)points_with_property[points_with_property.Count - 1]).Point == ((PathPoint)points_with_property[0]).Point){
				isClosed = true;
			}

			double unit = 1;
			// With markerUnits "strokeWidth", the marker size is multiplied by the pen thickness.
			// Example: MarkerWidth 3 with a 2-unit stroke gives mw 6.
			if(svgmarker.MarkerUnits == "strokeWidth"){
				unit = svgElement.Pen.Thickness;
			}

			double mw = svgmarker.MarkerWidth * unit;
			double mh = svgmarker.MarkerHeight * unit;

			Rect view = svgmarker.ViewBox;
			if(view.IsEmpty){
				view = new Rect(0, 0, mw, mh);
			}

			// Uses the smaller axis scale for both axes, so a non-uniform viewBox fits inside the
			// marker box. A zero-size viewBox gives an infinite scale.
			double sx = mw / view.Width;
			double sy = mh / view.Height;
			double s = Math.Min(sx, sy);

			Point prevMarker = new Point(Double.NaN, Double.NaN);

			if(Type == "mid"){
				// Skips the first and last points and only uses points whose Type is 1.
				for(int i=1; i<points_with_property.Count - 1; i++){
					if(((PathPoint)points_with_property[i]).Type == 1){
						PathGeometry g = svgmarker.Path.Clone();
						Matrix m = new Matrix();

						Point point = ((PathPoint)points_with_property[i]).Point;
						// prevMarker is set only after a marker is added, so a run of equal
						// consecutive points gets a single marker.
						if(point == prevMarker){
							continue;
						}
						Point prevPoint, nextPoint;
                        // When a neighbour duplicates the point, the search looks two places away
                        // if that index exists.
                        if(i + 2 >= points_with_property.Count || ((PathPoint)points_with_property[i+1]).Point != point){
                            nextPoint = ((PathPoint)points_with_property[i+1]).Point;
                        }
                        else{
                            nextPoint = ((PathPoint)points_with_property[i+2]).Point;
                        }
                        if(i < 2 || ((PathPoint)points_with_property[i-1]).Point != point){
                           prevPoint = ((PathPoint)points_with_property[i-1]).Point;
                        }
                        else{
                            prevPoint = ((PathPoint)points_with_property[i-2]).Point;
                        }

						// With Prepend, marker coordinates are moved by (-RefX,-RefY) first, then
						// rotated, then scaled by s, then moved to the point. Example: ref (5,5),
						// s 2, angle 0 and point (100,50) put the marker's (5,5) at (100,50).
						m.TranslatePrepend(point.X, point.Y);
						m.ScalePrepend(s,s);

					double angle = 0;
					if(svgmarker.Orient == "auto"){
						double a1 = AngleBetween(point, nextPoint);
						double a2 = AngleBetween(prevPoint, point);
						// Averages along the shorter turn so incoming 170 and outgoing -170 give 180.
						double d = a1 - a2;
						if(d > 180) d -= 360; else if(d < -180) d += 360;
						angle = a2 + d / 2;
					}
					else{
						// Any Orient other than "auto" becomes a fixed angle through
						// SvgHelper.RadsToDegs.
						angle = SvgHelper.RadsToDegs(svgmarker.Orient);
					}
					m.RotatePrepend(angle);

					m.TranslatePrepend(-svgmarker.RefX,-svgmarker.RefY);

					g.Transform = new MatrixTransform(m);

					// The pen is cloned before it is transformed, so svgmarker.Pen is left
					// unchanged.
					Pen pen = svgmarker.Pen.Clone();
					TransformHelper.TransformPen(m, pen);
					
					GdiMarker marker = new GdiMarker(svgmarker, g.Clone(), pen, svgmarker.Brush, m);
					int id = svgElement.Markers.Add(marker);
					prevMarker = point;
					}
				}
			}
			else{
				// For "end", DrawMarkers has already reversed the list, so index 0 is the last
				// path point and index 1 the point before it.
				PathGeometry g = svgmarker.Path.Clone();
            	
            	Matrix m = new Matrix();

				Point point = ((PathPoint)points_with_property[0]).Point;
				Point nextPoint = new Point(Double.NaN, Double.NaN);
				Point before = new Point(Double.NaN, Double.NaN);
				// Falls back to the nearest available point when the path has fewer than three
				// points.
				if(points_with_property.Count < 2){
					nextPoint = point;
				}
				else if(points_with_property.Count < 3 || ((PathPoint)points_with_property[1]).Point != point){
					nextPoint = ((PathPoint)points_with_property[1]).Point;
				}
				else{
					nextPoint = ((PathPoint)points_with_property[2]).Point;
				}
				
				m.TranslatePrepend(point.X, point.Y);
				m.ScalePrepend(s,s);

				// On a closed path, the point before the first one is the last point that differs
				// from it; usually this is Count-2, because the last point repeats the first.
				if(isClosed){
					if(((PathPoint)points_with_property[points_with_property.Count - 1]).Point != point){
						before = ((PathPoint)points_with_property[points_with_property.Count - 1]).Point;
					}
					else{
						before = ((PathPoint)points_with_property[points_with_property.Count - 2]).Point;
					}
				}

				double angle = 0;
				if(svgmarker.Orient == "auto"){
					// On an open path, the marker follows the single segment. For "end", the
					// direction is taken from the neighbour toward the point, which gives the
					// direction of travel into the end of the original path.
					if(PointHelper.IsEmpty(before)){
						if(Type == "start"){
							angle = AngleBetween(point, nextPoint);
						}
						else{
							angle = AngleBetween(nextPoint, point);
						}
					}
					else{
						double a1 = AngleBetween(point, nextPoint);
						double a2 = AngleBetween(before, point);
						// On a closed path, the angle is the plain mean of the incoming and
						// outgoing directions.
						angle = (a1 + a2) / 2;
					}
				}
				else{
					angle = SvgHelper.RadsToDegs(svgmarker.Orient);
					}
					m.RotatePrepend(angle);
					m.TranslatePrepend(-svgmarker.RefX,-svgmarker.RefY);

					// Unlike the mid branch, this one also combines the marker path's own
					// transform and the element's transform. Matrix.Prepend puts the newly added
					// matrix first, so the element transform is applied to points before m.
					Matrix gm = g.Transform.Value;
					gm.Prepend(m);
					gm.Prepend(TransformHelper.CalculateTransformMatrix(svgElement, true, false)); // GET A SHIFT and VIEW

					g.Transform = new MatrixTransform(gm);

					Pen pen = svgmarker.Pen.Clone();
					TransformHelper.TransformPen(m, pen);
					GdiMarker marker = new GdiMarker(svgmarker, g.Clone(), pen, svgmarker.Brush, m);
				
					int id = svgElement.Markers.Add(marker);
			}
		}

		/// <summary>
		/// Each marker kind uses its specific property and falls back to element.Marker. The passes
		/// run in the order start, mid, end.
		/// </summary>
		internal static void DrawMarkers(DrawingContext drawing, SvgElement element)	{
			SvgMarker currentMarker, midMarker, endMarker;
			currentMarker = midMarker = endMarker = null;
			ArrayList points_with_property = element.PathDescriptor;

			if(element.MarkerStart != null){
				currentMarker = element.MarkerStart;
			} else if(element.Marker != null){
				currentMarker = element.Marker;
			}

			if(element.MarkerEnd != null){
				endMarker = element.MarkerEnd;
			} else if(element.Marker != null){
				endMarker = element.Marker;
			}

			if(element.MarkerMid != null){
				midMarker = element.MarkerMid;
			} else if(element.Marker != null){
				midMarker = element.Marker;
			}

			if(currentMarker != null){
				DrawMarkerAlongPath(drawing, element, currentMarker, points_with_property, "start");
			}
			if(midMarker != null){
				DrawMarkerAlongPath(drawing, element, midMarker, points_with_property, "mid");
			}
			if(endMarker != null){
				// Reverse changes the list returned by PathDescriptor in place, so the "end" pass
				// sees the last point at index 0.
				points_with_property.Reverse();
				DrawMarkerAlongPath(drawing, element, endMarker, points_with_property, "end");
			}
		}
	}
}
