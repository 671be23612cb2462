/*
 * Builders for a WPF diagram editor: an arc fitted through three points, an anchor marker with
 * arrows, a rounded rectangle spanned by two corners, and a rectangle preview that yields four
 * line builders. Each builder keeps its geometry in a few points or dependency properties. It
 * renders through OnRender and Draw with a pen from CreatePen, and exposes draggable handles
 * through HitTestHandle and UpdateFromHandle, with matching indices. ExportElement turns a builder
 * into a template. SaveState writes the base state first and then the builder's own fields in a
 * fixed order, and LoadState must read them back in exactly that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

#nullable enable
#nullable disable warnings

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Arc edited through three points, start, a point on the curve and end, plus the ellipse
	/// width-to-height ratio used when fitting an arc back through them.
	/// </summary>
	internal class ArcBuilder : ElementBuilder
	{
		/// <summary>
		/// Converts the template's angles from degrees to radians and samples the ellipse at the
		/// start, middle and end angles. Example: bounds (0,0,100,50), StartAngle 0 and SweepAngle
		/// 180 give center (50,25) and semi-axes 50 and 25. That yields start (100,25), middle
		/// (50,50), end about (0,25), and ratio 2.
		/// </summary>
		public ArcBuilder( ArcTemplate arc )
		{
			double radStart = arc.StartAngle;
			double radMiddle = arc.StartAngle + arc.SweepAngle / 2;
			double radEnd = arc.StartAngle + arc.SweepAngle;

			radStart *= Math.PI / 180;
			radMiddle *= Math.PI / 180;
			radEnd *= Math.PI / 180;

			Rect rect = arc.Bounds;
			Point center = Utilities.GetCenter( rect );
			double width = rect.Width / 2;
			double height = rect.Height / 2;

			// Double division: a zero-height bounds gives Infinity, or NaN when the width is zero
			// too.
			this.ratio = width / height;

			startPoint = new Point(
				center.X + width * Math.Cos( radStart ),
				center.Y + height * Math.Sin( radStart ) );

			controlPoint = new Point(
				center.X + width * Math.Cos( radMiddle ),
				center.Y + height * Math.Sin( radMiddle ) );

			endPoint = new Point(
				center.X + width * Math.Cos( radEnd ),
				center.Y + height * Math.Sin( radEnd ) );
		}

		/// <summary>
		/// Leaves the three points at their field defaults.
		/// </summary>
		public ArcBuilder() : base()
		{
			this.ratio = 1;
		}

		/// <summary>
		/// Fits an EllipticalArc through the three points using the stored ratio, then reads the
		/// bounds, start and sweep back from that fit instead of from the points.
		/// </summary>
		internal override ElementTemplate ExportElement()
		{
			var el = new EllipticalArc(
				new List<Point> { startPoint, controlPoint, endPoint }, 0, this.ratio );

			Rect bounds = el.Bounds;
			return new ArcTemplate( bounds.X, bounds.Y, bounds.Width, bounds.Height,
				el.Start, el.Sweep, StrokeColor, StrokeDashStyle, StrokeThickness );
		}

		/// <summary>
		/// The clone gets the three points and the ratio.
		/// </summary>
		internal override ElementBuilder Clone()
		{
			return new ArcBuilder()
			{
				startPoint = this.startPoint,
				controlPoint = this.controlPoint,
				endPoint = this.endPoint,
				ratio = this.ratio
			};
		}

		protected override void OnRender( DrawingContext drawingContext )
		{
			Draw( drawingContext, CreatePen() );
		}

		/// <summary>
		/// A single-figure path starting at startPoint; the fill is null, so only the outline is
		/// stroked.
		/// </summary>
		public override void Draw( DrawingContext drawingContext, Pen pen )
		{
			PathGeometry geometry = new PathGeometry();
			PathFigure figure = new PathFigure();
			figure.StartPoint = startPoint;
			figure.Segments.Add( CreateSegment() );
			geometry.Figures.Add( figure );

			drawingContext.DrawGeometry( null, pen, geometry );
		}

		/// <summary>
		/// Appends only the arc segment and does not set the figure's StartPoint, so the segment
		/// begins wherever the figure currently ends.
		/// </summary>
		public override void AddToPath( PathFigure figure )
		{
			figure.Segments.Add( CreateSegment() );
		}

		internal override void DrawControlPoints( DrawingContext drawingContext, Brush brush )
		{
			DrawControlPoint( drawingContext, startPoint, brush );
			DrawControlPoint( drawingContext, controlPoint, brush );
			DrawControlPoint( drawingContext, endPoint, brush );
		}

		/// <summary>
		/// The radii are half of the fitted arc's bounds. IsLargeArc is set once the absolute sweep
		/// exceeds 180, because WPF uses that flag to choose between the two possible arcs joining
		/// the endpoints. Rotation is 0.
		/// </summary>
		private ArcSegment CreateSegment()
		{
			var arc = new EllipticalArc( new List<Point> { startPoint, controlPoint, endPoint }, 0, ratio );
			Size size = new Size( arc.Bounds.Width / 2, arc.Bounds.Height / 2 );
			bool large = Math.Abs( arc.Sweep ) > 180;
			// A Ccw result of 1 picks Clockwise; any other value picks Counterclockwise.
			SweepDirection direction = Utilities.Ccw( startPoint, controlPoint, endPoint ) == 1
				? SweepDirection.Clockwise : SweepDirection.Counterclockwise;

			return new ArcSegment( endPoint, size, 0, large, direction, true );
		}

		/// <summary>
		/// Tests start, control and end in that order with a strict less-than. When handles
		/// overlap, the lower index wins, and -1 means no hit.
		/// </summary>
		internal override int HitTestHandle( Point point, double maxDist )
		{
			if ( Utilities.Distance( point, startPoint ) < maxDist )
				return 0;

			if ( Utilities.Distance( point, controlPoint ) < maxDist )
				return 1;

			if ( Utilities.Distance( point, endPoint ) < maxDist )
				return 2;

			return -1;
		}

		/// <summary>
		/// Indices match HitTestHandle; any other value changes nothing.
		/// </summary>
		internal override void UpdateFromHandle( int handle, Point point )
		{
			if ( handle == 0 )
				startPoint = point;

			if ( handle == 1 )
				controlPoint = point;

			if ( handle == 2 )
				endPoint = point;
		}

		internal override int GetLastHandle()
		{
			return 2;
		}

		internal override Point GetStartPoint()
		{
			return startPoint;
		}

		internal override Point GetEndPoint()
		{
			return endPoint;
		}

		/// <summary>
		/// Measures to the three handle points, not to the curve between them.
		/// </summary>
		internal override double Distance( Point point )
		{
			return Math.Min(
				Math.Min(
					Utilities.Distance( point, startPoint ),
					Utilities.Distance( point, controlPoint ) ),
					Utilities.Distance( point, endPoint ) );
		}

		/// <summary>
		/// Order is base state, start, control, end, ratio, and LoadState reads them back in the
		/// same order.
		/// </summary>
		internal override void SaveState( System.IO.BinaryWriter writer )
		{
			base.SaveState( writer );

			IoExtender.WritePoint( writer, startPoint );
			IoExtender.WritePoint( writer, controlPoint );
			IoExtender.WritePoint( writer, endPoint );
			writer.Write( ratio );
		}

		internal override void LoadState( System.IO.BinaryReader reader )
		{
			base.LoadState( reader );

			startPoint = IoExtender.ReadPoint( reader );
			controlPoint = IoExtender.ReadPoint( reader );
			endPoint = IoExtender.ReadPoint( reader );
			ratio = reader.ReadDouble();
		}

		internal override ElementBuilder NewInstance()
		{
			return new ArcBuilder();
		}

		/// <summary>
		/// Midpoint of the chord from start to end, not the ellipse center.
		/// </summary>
		internal override Point GetCenter()
		{
			return Utilities.Mid( startPoint, endPoint );
		}

		internal override void Offset( Vector offset )
		{
			startPoint += offset;
			controlPoint += offset;
			endPoint += offset;
		}

		/// <summary>
		/// Sets the endpoints and puts the control point one eighth of the chord length off the
		/// chord's midpoint, against the direction of Utilities.Left. Example: from (0,0) to (80,0)
		/// puts it 10 units from (40,0).
		/// </summary>
		internal override void Orientate( Point from, Point to )
		{
			startPoint = from;
			endPoint = to;

			Vector v = to - from;
			// If from equals to, v.Length is zero and dividing by it yields non-finite components.
			Vector n = Utilities.Left( v ) / v.Length;
			controlPoint = from + v * 0.5 - n * v.Length / 8;
		}

		/// <summary>
		/// Uniform scaling about center, so the stored ratio still fits the scaled points.
		/// </summary>
		internal override void Scale( double scale, Point center )
		{
			var scaleTransform = new ScaleTransform( scale, scale, center.X, center.Y );
			startPoint = scaleTransform.Transform( startPoint );
			controlPoint = scaleTransform.Transform( controlPoint );
			endPoint = scaleTransform.Transform( endPoint );
		}

		/// <summary>
		/// The defaults give a new builder an initial arc to draw.
		/// </summary>
		private double ratio = 1;
		private Point startPoint = new Point( 5, 20 );
		private Point controlPoint = new Point( 50, 10 );
		private Point endPoint = new Point( 75, 20 );
	}

	/// <summary>
	/// Implements a draggable control for changing a DiagramLink's
	/// anchor points.
	/// </summary>
	internal class AnchorPointBuilder : InteractiveElement
	{
		/// <summary>
		/// Gets or sets a <see cref="Point"/> value that determines the
		/// center of the builder's anchor point.
		/// </summary>
		public Point Center
		{
			get { return (Point)GetValue( CenterProperty ); }
			set { SetValue( CenterProperty, value ); }
		}

		/// <summary>
		/// Identifies the <see cref="Center"/> depenency property.
		/// </summary>
		public static readonly DependencyProperty CenterProperty =
			DependencyProperty.Register( "Center", typeof( Point ), typeof( AnchorPointBuilder ),
				new PropertyMetadata( new Point( 10, 10 ) ) );

		/// <summary>
		/// Gets or sets the anchor point's <see cref="AnchorType"/>.
		/// </summary>
		public AnchorType AnchorType
		{
			get { return (AnchorType)GetValue( AnchorTypeProperty ); }
			set { SetValue( AnchorTypeProperty, value ); }
		}

		/// <summary>
		/// Identifies the <see cref="AnchorType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AnchorTypeProperty =
			DependencyProperty.Register( "AnchorType", typeof( AnchorType ), typeof( AnchorPointBuilder ),
				new PropertyMetadata( AnchorType.In ) );

		/// <summary>
		/// Gets or sets the anchor point's size.
		/// </summary>
		public double AnchorSize
		{
			get { return (double)GetValue( AnchorSizeProperty ); }
			set { SetValue( AnchorSizeProperty, value ); }
		}

		/// <summary>
		/// Identifies the <see cref="AnchorSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AnchorSizeProperty =
			DependencyProperty.Register( "AnchorSize", typeof( double ), typeof( AnchorPointBuilder ),
				new PropertyMetadata( 10.0 ) );

		/// <summary>
		/// Goes through the Center dependency property, so property-system listeners see the move.
		/// </summary>
		internal void Offset( Vector offset )
		{
			Center = Center + offset;
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="AnchorPointBuilder"/> class.
		/// </summary>
		/// <param name="x">The x coordinate of the center of the anchor
		/// point.</param>
		/// <param name="y">The y coordinate of the center of the anchor
		/// point.</param>
		/// <param name="size">The width and height of the anchor
		/// point.</param>
		/// <param name="type">The type of the anchor point.</param>
		public AnchorPointBuilder( double x, double y, double size, AnchorType type )
		{
			this.Center = new Point( x, y );
			// The size is squared and divided by 50. Example: 50 stays 50, 20 becomes 8, and 100
			// becomes 200.
			this.AnchorSize = size * ( size / 50 );
			this.AnchorType = type;
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="AnchorPointBuilder"/> class.
		/// </summary>
		public AnchorPointBuilder()
		{
			// Starts at 20, not the 10 in the property metadata.
			this.Center = new Point( 10, 10 );
			this.AnchorSize = 20.0;
			this.AnchorType = AnchorType.In;
		}

		/// <summary>
		/// In maps to (true,false) and Out to (false,true); BothWays and any other value map to
		/// (true,true).
		/// </summary>
		internal AnchorPoint ExportElement()
		{
			if ( this.AnchorType == AnchorType.In )
				return new AnchorPoint( this.Center.X, this.Center.Y, true, false );

			if ( this.AnchorType == AnchorType.Out )
				return new AnchorPoint( this.Center.X, this.Center.Y, false, true );

			return new AnchorPoint( this.Center.X, this.Center.Y, true, true );
		}

		/// <summary>
		/// Handle 0 is the only handle; it moves Center.
		/// </summary>
		internal override void UpdateFromHandle( int handle, Point point )
		{
			if ( handle == 0 )
				this.Center = point;
		}

		protected override void OnRender( DrawingContext drawingContext )
		{
			Draw( drawingContext, CreatePen() );
		}

		/// <summary>
		/// d is half the anchor size and d2 a quarter of it. The arrows run to the right of the
		/// circle, from Center.X+d to Center.X+2d+d2. Example: AnchorSize 20 gives d=10 and d2=5,
		/// so a shaft from x+10 to x+25.
		/// </summary>
		public void Draw( DrawingContext drawingContext, Pen pen )
		{
			double d = this.AnchorSize / 2;
			double d2 = this.AnchorSize / 4;

			PathGeometry geometry = new PathGeometry();
			// Even-odd filling decides which overlapping parts of the circle figures receive the
			// fill.
			geometry.FillRule = FillRule.EvenOdd;

			//Draw lines
			if ( this.AnchorType == AnchorType.In )
			{
				// For In, both barbs start at the shaft's end next to the circle, so the arrowhead
				// points toward the circle.
				PathFigure shaft = new PathFigure();
				shaft.StartPoint = new Point( this.Center.X + d, this.Center.Y );
				shaft.Segments.Add( new LineSegment( new Point( this.Center.X + d + d + d2, this.Center.Y ), true ) );
				geometry.Figures.Add( shaft );

				PathFigure upperBarb = new PathFigure();
				upperBarb.StartPoint = new Point( this.Center.X + d, this.Center.Y );
				upperBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d2 + 1, this.Center.Y - d2 / 1.5 ), true ) );
				geometry.Figures.Add( upperBarb );

				PathFigure lowerBarb = new PathFigure();
				lowerBarb.StartPoint = new Point( this.Center.X + d, this.Center.Y );
				lowerBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d2 + 1, this.Center.Y + d2 / 1.5 ), true ) );
				geometry.Figures.Add( lowerBarb );
			}

			if ( this.AnchorType == AnchorType.Out )
			{
				// For Out, the barbs start at the far end of the shaft, so the arrowhead points
				// away from the circle.
				PathFigure shaft = new PathFigure();
				shaft.StartPoint = new Point( this.Center.X + d, this.Center.Y );
				shaft.Segments.Add( new LineSegment( new Point( this.Center.X + d + d + d2, this.Center.Y ), true ) );
				geometry.Figures.Add( shaft );

				PathFigure upperBarb = new PathFigure();
				upperBarb.StartPoint = new Point( this.Center.X + d + d + d2, this.Center.Y );
				upperBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d - 1, this.Center.Y - d2 / 1.5 ), true ) );
				geometry.Figures.Add( upperBarb );

				PathFigure lowerBarb = new PathFigure();
				lowerBarb.StartPoint = new Point( this.Center.X + d + d + d2, this.Center.Y );
				lowerBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d - 1, this.Center.Y + d2 / 1.5 ), true ) );
				geometry.Figures.Add( lowerBarb );
			}

			if ( this.AnchorType == AnchorType.BothWays )
			{
				// BothWays draws two shafts offset by d2 above and below the center line. The
				// upper one points toward the circle and the lower one away from it.
				PathFigure upperShaft = new PathFigure();
				upperShaft.StartPoint = new Point( this.Center.X + d, this.Center.Y - d2 );
				upperShaft.Segments.Add( new LineSegment( new Point( this.Center.X + d + d + d2, this.Center.Y - d2 ), true ) );
				geometry.Figures.Add( upperShaft );

				PathFigure upperShaftUpperBarb = new PathFigure();
				upperShaftUpperBarb.StartPoint = new Point( this.Center.X + d, this.Center.Y - d2 );
				upperShaftUpperBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d2 + 1, this.Center.Y - d2 / 1.5 - d2 ), true ) );
				geometry.Figures.Add( upperShaftUpperBarb );

				PathFigure upperShaftLowerBarb = new PathFigure();
				upperShaftLowerBarb.StartPoint = new Point( this.Center.X + d, this.Center.Y - d2 );
				upperShaftLowerBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d2 + 1, this.Center.Y + d2 / 1.5 - d2 ), true ) );
				geometry.Figures.Add( upperShaftLowerBarb );

				PathFigure lowerShaft = new PathFigure();
				lowerShaft.StartPoint = new Point( this.Center.X + d, this.Center.Y + d2 );
				lowerShaft.Segments.Add( new LineSegment( new Point( this.Center.X + d + d + d2, this.Center.Y + d2 ), true ) );
				geometry.Figures.Add( lowerShaft );

				PathFigure lowerShaftUpperBarb = new PathFigure();
				lowerShaftUpperBarb.StartPoint = new Point( this.Center.X + d + d + d2, this.Center.Y + d2 );
				lowerShaftUpperBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d - 1, this.Center.Y - d2 / 1.5 + d2 ), true ) );
				geometry.Figures.Add( lowerShaftUpperBarb );

				PathFigure lowerShaftLowerBarb = new PathFigure();
				lowerShaftLowerBarb.StartPoint = new Point( this.Center.X + d + d + d2, this.Center.Y + d2 );
				lowerShaftLowerBarb.Segments.Add( new LineSegment( new Point( this.Center.X + d + d - 1, this.Center.Y + d2 / 1.5 + d2 ), true ) );
				geometry.Figures.Add( lowerShaftLowerBarb );
			}

			// One ArcSegment cannot end on its own start point, so the circle is built from
			// half-circle arcs between its top and bottom points. These four segments go round
			// twice.
			var outerCircle = new PathFigure();
			outerCircle.StartPoint = new Point( this.Center.X, this.Center.Y - d );
			outerCircle.Segments.Add( CreateSegment( new Point( this.Center.X, this.Center.Y + d ) ) );
			outerCircle.Segments.Add( CreateSegment( new Point( this.Center.X, this.Center.Y - d ) ) );
			outerCircle.Segments.Add( CreateSegment( new Point( this.Center.X, this.Center.Y + d ) ) );
			outerCircle.Segments.Add( CreateSegment( new Point( this.Center.X, this.Center.Y - d ) ) );
			geometry.Figures.Add( outerCircle );

			// The inner circle has radius d2, made of two halves.
			var innerCiecle = new PathFigure();
			innerCiecle.StartPoint = new Point( this.Center.X, this.Center.Y - d2 );
			innerCiecle.Segments.Add( CreateSegment( new Point( this.Center.X, this.Center.Y + d2 ), new Size( d2, d2 ) ) );
			innerCiecle.Segments.Add( CreateSegment( new Point( this.Center.X, this.Center.Y - d2 ), new Size( d2, d2 ) ) );
			geometry.Figures.Add( innerCiecle );

			// ang comes from CartesianToPolar applied to the fixed point (50,50) and Center. It is
			// then used, negated, as a rotation about Center, and RotateTransform takes degrees.
			double ang = 0;
			double mag = 0;
			IxvoTran.Geometry2D.Convert.CartesianToPolar( new Point( 50, 50 ), Center, ref ang, ref mag );

			// The cast throws InvalidCastException when Tag holds a non-string object; a null Tag
			// passes and is rotated. Elements tagged "sample" are drawn unrotated.
			if ( ( string )Tag != "sample" )
				drawingContext.PushTransform( new RotateTransform( -ang, Center.X, Center.Y ));

			// Fill is a fixed opaque color; the stroke comes from the caller's pen.
			drawingContext.DrawGeometry( new SolidColorBrush( Color.FromArgb( 255, 147, 157, 167 ) ), pen, geometry );

			if ((string)Tag != "sample")
				drawingContext.PushTransform( new RotateTransform( 0, Center.X, Center.Y ) );
		}

		internal override void DrawControlPoints( DrawingContext drawingContext, Brush brush )
		{
			DrawControlPoint( drawingContext, Center, brush );
		}

		/// <summary>
		/// The radius is half of AnchorSize, the same value as d in Draw.
		/// </summary>
		private ArcSegment CreateSegment( Point startPoint )
		{
			return CreateSegment( startPoint, new Size( AnchorSize / 2, AnchorSize / 2 ) );
		}

		/// <summary>
		/// Rotation 90 with a circular size leaves the shape unchanged; IsLargeArc and the
		/// direction fix which half of the circle is drawn.
		/// </summary>
		private ArcSegment CreateSegment( Point startPoint, Size size )
		{
			return new ArcSegment( startPoint, size, 90d, true, SweepDirection.Counterclockwise, true );
		}

		/// <summary>
		/// Only the center is a handle.
		/// </summary>
		internal override int HitTestHandle( Point point, double maxDist )
		{
			if ( Utilities.Distance( point, Center ) < maxDist )
				return 0;

			return -1;
		}

		/// <summary>
		/// All three terms are equal, so the result is simply the distance to Center.
		/// </summary>
		internal override double Distance( Point point )
		{
			return Math.Min( Math.Min( Utilities.Distance( point, Center ), Utilities.Distance( point, Center ) ), Utilities.Distance( point, Center ) );
		}

		/// <summary>
		/// Order is base state, size, type as an int, then center. The int is cast back in
		/// LoadState without validation, so any stored value becomes an AnchorType.
		/// </summary>
		internal override void SaveState( System.IO.BinaryWriter writer )
		{
			base.SaveState( writer );

			writer.Write( this.AnchorSize );
			writer.Write( ( int )this.AnchorType );
			IoExtender.WritePoint( writer, this.Center );
		}

		internal override void LoadState( System.IO.BinaryReader reader )
		{
			base.LoadState( reader );

			this.AnchorSize = reader.ReadDouble();
			this.AnchorType = ( AnchorType )reader.ReadInt32();
			this.Center = IoExtender.ReadPoint( reader );
		}

		/// <summary>
		/// Passes AnchorSize back through the four-argument constructor, which squares it and
		/// divides by 50. A source size of 20 therefore gives the new instance 8; only 0 and 50
		/// come out unchanged.
		/// </summary>
		public AnchorPointBuilder NewInstance()
		{
			return new AnchorPointBuilder( this.Center.X, this.Center.Y, this.AnchorSize, this.AnchorType );
		}
	}

	/// <summary>
	/// Rounded rectangle spanned by two opposite corners, with a corner radius kept in a dependency
	/// property.
	/// </summary>
	internal class RoundedRectBuilder : ElementBuilder
	{
		/// <summary>
		/// Default radius is 5. AffectsRender redraws the element on change, and the callback
		/// reports the change for undo.
		/// </summary>
		public static DependencyProperty RoundedCornerRadiusProperty =
			DependencyProperty.Register( "RoundedCornerRadius", typeof( double ),
			typeof( RoundedRectBuilder ),
			new FrameworkPropertyMetadata( 5.0, FrameworkPropertyMetadataOptions.AffectsRender,
				new PropertyChangedCallback( OnRoundedCournerRadiusChanged ) ) );

		/// <summary>
		/// Passes the property, old value and new value to OnUndoablePropertyChanged.
		/// </summary>
		private static void OnRoundedCournerRadiusChanged( DependencyObject d,
			DependencyPropertyChangedEventArgs e )
		{
			((InteractiveElement)d).OnUndoablePropertyChanged( new PropertyChangeArgs(
				e.Property, e.OldValue, e.NewValue ) );
		}

		public double RoundedCornerRadius
		{
			get
			{
				return (double)GetValue( RoundedCornerRadiusProperty );
			}
			set
			{
				SetValue( RoundedCornerRadiusProperty, value );
			}
		}

		/// <summary>
		/// The corners are not kept ordered after dragging. new Rect(Point, Point) builds the
		/// smallest rectangle containing both points, so drawing and export still work.
		/// </summary>
		private Point topLeft = new Point( 5, 5 );
		private Point bottomRight = new Point( 75, 55 );

		/// <summary>
		/// Setting the radius to anything other than 5 here fires the change callback.
		/// </summary>
		public RoundedRectBuilder( RoundRectangleTemplate rect ) : base()
		{
			this.topLeft = rect.Bounds.TopLeft;
			this.bottomRight = rect.Bounds.BottomRight;
			this.RoundedCornerRadius = rect.Radius;
		}

		/// <summary>
		/// The radius stays at its default of 5.
		/// </summary>
		public RoundedRectBuilder( Rect rect ) : base()
		{
			this.topLeft = rect.TopLeft;
			this.bottomRight = rect.BottomRight;
		}

		public RoundedRectBuilder() : base() { }

		/// <summary>
		/// Stroke color, thickness and dash style go onto the template through an object
		/// initializer.
		/// </summary>
		internal override ElementTemplate ExportElement()
		{
			Rect bounds = new Rect( topLeft, bottomRight );
			return new RoundRectangleTemplate( bounds.X, bounds.Y,
				bounds.Width, bounds.Height, this.RoundedCornerRadius )
			{
				Color = StrokeColor,
				Width = StrokeThickness,
				DashStyle = StrokeDashStyle
			};
		}

		/// <summary>
		/// Setting RoundedCornerRadius in the initializer goes through the dependency property, so
		/// its change callback also runs for the clone.
		/// </summary>
		internal override ElementBuilder Clone()
		{
			return new RoundedRectBuilder()
			{
				topLeft = this.topLeft,
				bottomRight = this.bottomRight,
				RoundedCornerRadius = this.RoundedCornerRadius
			};
		}

		protected override void OnRender( DrawingContext drawingContext )
		{
			Draw( drawingContext, CreatePen() );
		}

		/// <summary>
		/// Same radius on both axes and no fill.
		/// </summary>
		public override void Draw( DrawingContext drawingContext, Pen pen )
		{
			drawingContext.DrawRoundedRectangle( null, pen, new Rect( topLeft, bottomRight ),
				RoundedCornerRadius, RoundedCornerRadius );
		}

		public override void AddToPath( PathFigure figure )
		{
			Utilities.AddRoundRect( figure, new Rect( topLeft, bottomRight ), RoundedCornerRadius, true );
		}

		internal override void DrawControlPoints( DrawingContext drawingContext, Brush brush )
		{
			DrawControlPoint( drawingContext, topLeft, brush );
			DrawControlPoint( drawingContext, bottomRight, brush );
		}

		/// <summary>
		/// Only the two stored corners are handles; the other two corners cannot be dragged.
		/// </summary>
		internal override int HitTestHandle( Point point, double maxDist )
		{
			if ( Utilities.Distance( point, topLeft ) < maxDist )
				return 0;

			if ( Utilities.Distance( point, bottomRight ) < maxDist )
				return 1;

			return -1;
		}

		internal override void UpdateFromHandle( int handle, Point point )
		{
			if ( handle == 0 )
				topLeft = point;

			if ( handle == 1 )
				bottomRight = point;
		}

		/// <summary>
		/// Returns the raw field, which may not be the geometric top-left after a drag.
		/// </summary>
		internal override Point GetStartPoint()
		{
			return topLeft;
		}

		internal override Point GetEndPoint()
		{
			return bottomRight;
		}

		/// <summary>
		/// The smallest of the distances to the four edges: top, right, bottom, left.
		/// </summary>
		internal override double Distance( Point point )
		{
			return Math.Min(
				Math.Min( Math.Min(
						Utilities.DistToLineSegment( point, topLeft,
							new Point( bottomRight.X, topLeft.Y ) ),
						Utilities.DistToLineSegment( point, new Point( bottomRight.X, topLeft.Y ),
							bottomRight ) ),
						Utilities.DistToLineSegment( point, bottomRight,
							new Point( topLeft.X, bottomRight.Y ) ) ),
						Utilities.DistToLineSegment( point, new Point( topLeft.X, bottomRight.Y ),
							topLeft ) );
		}

		/// <summary>
		/// Order is base state, radius, topLeft, bottomRight; LoadState must match.
		/// </summary>
		internal override void SaveState( System.IO.BinaryWriter writer )
		{
			base.SaveState( writer );

			writer.Write( RoundedCornerRadius );
			IoExtender.WritePoint( writer, topLeft );
			IoExtender.WritePoint( writer, bottomRight );
		}

		internal override void LoadState( System.IO.BinaryReader reader )
		{
			base.LoadState( reader );

			RoundedCornerRadius = reader.ReadDouble();
			topLeft = IoExtender.ReadPoint( reader );
			bottomRight = IoExtender.ReadPoint( reader );
		}

		internal override ElementBuilder NewInstance()
		{
			return new RoundedRectBuilder();
		}

		internal override Point GetCenter()
		{
			return Utilities.Mid( topLeft, bottomRight );
		}

		internal override void Offset( Vector offset )
		{
			topLeft += offset;
			bottomRight += offset;
		}

		/// <summary>
		/// The drag points become the corners directly; any drag direction works because Rect
		/// normalizes them when drawn.
		/// </summary>
		internal override void Orientate( Point from, Point to )
		{
			topLeft = from;
			bottomRight = to;
		}

		/// <summary>
		/// Only the corners scale; the corner radius keeps its absolute size.
		/// </summary>
		internal override void Scale( double scale, Point center )
		{
			var scaleTransform = new ScaleTransform( scale, scale, center.X, center.Y );
			topLeft = scaleTransform.Transform( topLeft );
			bottomRight = scaleTransform.Transform( bottomRight );
		}
	}

	#region RectangleComposite

	/// <summary>
	/// Preview element that can also produce the element builders for a given bounds.
	/// </summary>
	internal abstract class OutlineComposite : FrameworkElement
	{
		public abstract List<ElementBuilder> GetElements( Rect bounds );
	}

	internal class RectangleComposite : OutlineComposite
	{
		/// <summary>
		/// Draws a preview 5 units inside the render size on every side. Example: 40x30 gives the
		/// rectangle (5,5,30,20).
		/// </summary>
		protected override void OnRender( DrawingContext context )
		{
			var offset = 5;
			var rect = new Rect( this.RenderSize );
			rect.Inflate( -offset, -offset );
			context.DrawRectangle(
				null,
				new Pen( Brushes.Black, 1 ),
				rect );
		}

		/// <summary>
		/// Returns four new line builders, each ending where the next begins. Example: bounds
		/// (0,0,100,50) give (0,0)-(100,0), (100,0)-(100,50), (100,50)-(0,50) and (0,50)-(0,0).
		/// </summary>
		public override List<ElementBuilder> GetElements( Rect bounds )
		{
			var left = bounds.Left;
			var top = bounds.Top;
			var right = bounds.Right;
			var bottom = bounds.Bottom;

			return new List<ElementBuilder>()
			{
				new LineBuilder( new Point( left, top ), new Point( right, top ) ),
				new LineBuilder( new Point( right, top ), new Point( right, bottom ) ),
				new LineBuilder( new Point( right, bottom ), new Point( left, bottom ) ),
				new LineBuilder( new Point( left, bottom ), new Point( left, top ) )
			};
		}
	}
	#endregion
}
