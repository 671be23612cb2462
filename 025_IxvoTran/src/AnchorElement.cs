/*
 * Draws and edits a circular diagram anchor with an arrow that shows whether it is incoming,
 * outgoing or both. Center, AnchorType and AnchorSize are dependency properties. The constructors,
 * handle dragging, Translate and LoadState set them, and DrawAnchor reads them on each render. The
 * anchor's single handle, id 0, sits on Center, so hit testing and handle lookup both measure
 * distance to that point. SaveState and LoadState write and read the size, kind and center in the
 * same order, after the base state.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

internal class AnchorElement : InteractiveElement
{
	#region Dependency Properties

	/// <summary>
	/// Default center is (10,10); the registered property name comes from the resource table.
	/// </summary>
	public static readonly DependencyProperty CenterProperty =
		DependencyProperty.Register(ResourceStrings.GetString(57877),
		typeof(Point), typeof(AnchorElement),
		new PropertyMetadata(new Point(10, 10)));

	public static readonly DependencyProperty AnchorTypeProperty =
		DependencyProperty.Register(ResourceStrings.GetString(57899),
		typeof(AnchorKind), typeof(AnchorElement),
		new PropertyMetadata(AnchorKind.Incoming));

	/// <summary>
	/// The metadata default is 10, but both constructors assign their own size.
	/// </summary>
	public static readonly DependencyProperty AnchorSizeProperty =
		DependencyProperty.Register(ResourceStrings.GetString(57933),
		typeof(double), typeof(AnchorElement),
		new PropertyMetadata((double) 10f));

	#endregion

	public Point Center
	{
		get { return (Point)GetValue(AnchorElement.CenterProperty); }
		set { SetValue(AnchorElement.CenterProperty, value); }
	}

	public AnchorKind AnchorType
	{
		get { return (AnchorKind)GetValue(AnchorElement.AnchorTypeProperty); }
		set { SetValue(AnchorElement.AnchorTypeProperty, value); }
	}

	public double AnchorSize
	{
		get { return (double)GetValue(AnchorElement.AnchorSizeProperty); }
		set { SetValue(AnchorElement.AnchorSizeProperty, value); }
	}

	/// <summary>
	/// Shifts the anchor by v; DrawAnchor derives all geometry from Center, so the drawing moves
	/// with it.
	/// </summary>
	internal void Translate(Vector v)
	{
		Center += v;
	}

	public AnchorElement(
		double x, double y, double size, AnchorKind anchorType)
	{
		Center = new Point(x, y);
		// The size is scaled quadratically over 50: size 50 stays 50, size 10 becomes 2, and size
		// 100 becomes 200.
		AnchorSize = size * (size / 50);
		AnchorType = anchorType;
	}

	public AnchorElement()
	{
		Center = new Point(10, 10);
		AnchorSize = 20;
		AnchorType = AnchorKind.Incoming;
	}

	/// <summary>
	/// Maps the kind to the two flags: Incoming gives (true, false), Outgoing gives (false, true),
	/// and any other kind sets both to true.
	/// </summary>
	internal AnchorPoint GetAnchorPoint()
	{
		if (AnchorType == AnchorKind.Incoming)
			return new AnchorPoint(Center.X, Center.Y, true, false);
		else if (AnchorType == AnchorKind.Outgoing)
			return new AnchorPoint(Center.X, Center.Y, false, true);
		else return new AnchorPoint(Center.X, Center.Y, true, true);
	}

	internal override void MoveHandle(int pointId, Point newPosition)
	{
		// Only handle 0 exists; other ids are ignored.
		if (pointId == 0)
			Center = newPosition;
	}

	protected override void OnRender(DrawingContext dc)
	{
		DrawAnchor(dc, CreateStrokePen());
	}

	public void DrawAnchor(DrawingContext dc, Pen pen)
	{
		// For AnchorSize 20, r = 10 is the outer radius and s = 5 is the inner radius and the unit
		// for arrow length.
		double r = this.AnchorSize / 2;
		double s = this.AnchorSize / 4;

		PathGeometry path = new PathGeometry();
		path.FillRule = FillRule.EvenOdd;

		// Incoming draws a shaft from the circle's right edge out to X+2r+s, with barbs starting
		// at the edge, so the head points at the circle. With r 10 and s 5, the shaft runs from
		// X+10 to X+25 and the barbs end at (X+16, Y∓3.33).
		if (AnchorType == AnchorKind.Incoming)
		{
			PathFigure pf2 = new PathFigure();
			pf2.StartPoint = new Point(Center.X + r, Center.Y);
			pf2.Segments.Add(new LineSegment(
				new Point(Center.X + r + r + s, Center.Y), true));

			path.Figures.Add(pf2);

			PathFigure pf4 = new PathFigure();
			pf4.StartPoint = new Point(Center.X + r, Center.Y);
			pf4.Segments.Add(new LineSegment(
				new Point(Center.X + r + s + 1, Center.Y - s / 1.5), true));

			path.Figures.Add(pf4);

			PathFigure pf5 = new PathFigure();
			pf5.StartPoint = new Point(Center.X + r, Center.Y);
			pf5.Segments.Add(new LineSegment(
				new Point(Center.X + r + s + 1, Center.Y + s / 1.5), true));

			path.Figures.Add(pf5);
		}
		// Outgoing uses the same shaft, but its barbs start at the far end X+2r+s and reach back
		// to X+2r-1, so the head points away from the circle.
		if (AnchorType == AnchorKind.Outgoing)
		{
			PathFigure pf6 = new PathFigure();
			pf6.StartPoint = new Point(Center.X + r, Center.Y);
			pf6.Segments.Add(new LineSegment(
				new Point(Center.X + r + r + s, Center.Y), true));

			path.Figures.Add(pf6);

			PathFigure pf7 = new PathFigure();
			pf7.StartPoint = new Point(Center.X + r + r + s, Center.Y);
			pf7.Segments.Add(new LineSegment(
				new Point(Center.X + r + r - 1, Center.Y - s / 1.5), true));

			path.Figures.Add(pf7);

			PathFigure pf8 = new PathFigure();
			pf8.StartPoint = new Point(Center.X + r + r + s, Center.Y);
			pf8.Segments.Add(new LineSegment(
				new Point(Center.X + r + r - 1, Center.Y + s / 1.5), true));

			path.Figures.Add(pf8);
		}
		// Both draws two shafts shifted up and down by s: the upper one carries an inward head and
		// the lower one an outward head.
		if (AnchorType == AnchorKind.Both)
		{
			PathFigure pf9 = new PathFigure();
			pf9.StartPoint = new Point(Center.X + r, Center.Y - s);
			pf9.Segments.Add(new LineSegment(
				new Point(Center.X + r + r + s, Center.Y - s), true));

			path.Figures.Add(pf9);

			PathFigure pf10 = new PathFigure();
			pf10.StartPoint = new Point(Center.X + r, Center.Y - s);
			pf10.Segments.Add(new LineSegment(
				new Point(Center.X + r + s + 1, Center.Y - s / 1.5 - s), true));

			path.Figures.Add(pf10);

			PathFigure pf11 = new PathFigure();
			pf11.StartPoint = new Point(Center.X + r, Center.Y - s);
			pf11.Segments.Add(new LineSegment(
				new Point(Center.X + r + s + 1, Center.Y + s / 1.5 - s), true));

			path.Figures.Add(pf11);

			PathFigure pf12 = new PathFigure();
			pf12.StartPoint = new Point(Center.X + r, Center.Y + s);
			pf12.Segments.Add(new LineSegment(
				new Point(Center.X + r + r + s, Center.Y + s), true));

			path.Figures.Add(pf12);

			PathFigure pf13 = new PathFigure();
			pf13.StartPoint = new Point(Center.X + r + r + s, Center.Y + s);
			pf13.Segments.Add(new LineSegment(
				new Point(Center.X + r + r - 1, Center.Y - s / 1.5 + s), true));

			path.Figures.Add(pf13);

			PathFigure pf14 = new PathFigure();
			pf14.StartPoint = new Point(Center.X + r + r + s, Center.Y + s);
			pf14.Segments.Add(new LineSegment(
				new Point(Center.X + r + r - 1, Center.Y + s / 1.5 + s), true));

			path.Figures.Add(pf14);
		}

		// Outer circle of radius r, built from half-circle arcs between the top and bottom points
		// and traversed twice.
		PathFigure pf1 = new PathFigure();
		pf1.StartPoint = new Point(Center.X, Center.Y - r);
		pf1.Segments.Add(CreateArcSegment(
			new Point(Center.X, Center.Y + r)));
		pf1.Segments.Add(CreateArcSegment(
			new Point(Center.X, Center.Y - r)));
		pf1.Segments.Add(CreateArcSegment(
			new Point(Center.X, Center.Y + r)));
		pf1.Segments.Add(CreateArcSegment(
			new Point(Center.X, Center.Y - r)));

		path.Figures.Add(pf1);

		// Inner circle of radius s; with the EvenOdd rule set above, the parity of overlapping
		// figures decides which regions are filled.
		PathFigure pf3 = new PathFigure();
		pf3.StartPoint = new Point(Center.X, Center.Y - s);
		pf3.Segments.Add(CreateArcSegment(
			new Point(Center.X, Center.Y + s), new Size(s, s)));
		pf3.Segments.Add(CreateArcSegment(
			new Point(Center.X, Center.Y - s), new Size(s, s)));

		path.Figures.Add(pf3);

		// CartesianToPolar fills phi_ and r_ from (50,50) and Center; phi_ sets the rotation
		// applied around Center below.
		double phi_ = 0,
			r_ = 0;
		IxvoTran.Geometry2D.Convert.CartesianToPolar(new Point(50, 50),
			Center, ref phi_, ref r_);

		// Rotation is skipped when Tag equals one resource string; a Tag that is not a string
		// makes this cast throw.
		if ((string)Tag != ResourceStrings.GetString(56752))
			dc.PushTransform(new RotateTransform(-phi_, Center.X, Center.Y));

		dc.DrawGeometry(
			new SolidColorBrush(Color.FromArgb(255, 147, 157, 167)),
			pen, path);

		if ((string)Tag != ResourceStrings.GetString(56752))
			dc.PushTransform(new RotateTransform(
				0, Center.X, Center.Y));
	}

	internal override void DrawOutline(DrawingContext dc, Brush brush)
	{
		DrawHandle(dc, Center, brush);
	}

	/// <summary>
	/// The default arc radius is AnchorSize / 2, which is r, so arcs between points 2r apart are
	/// exact half circles.
	/// </summary>
	ArcSegment CreateArcSegment(Point point)
	{
		return CreateArcSegment(point,
			new Size(AnchorSize / 2, AnchorSize / 2));
	}

	ArcSegment CreateArcSegment(Point point, Size size)
	{
		// The arc is large, counterclockwise and stroked; the 90 is the ellipse's x-axis rotation,
		// which has no effect when width equals height.
		return new ArcSegment(point,
			size, 90,
			true, SweepDirection.Counterclockwise,
			true);
	}

	internal override int GetHandleAt(Point point, double e)
	{
		// Returns 0 when point lies strictly within e of Center, otherwise -1.
		if (IxvoTran.Utilities.Distance(point, Center) < e)
			return 0;

		return -1;
	}

	internal override double HitTestDistance(Point point)
	{
		// The result equals the distance from point to Center.
		return Math.Min(
			Math.Min(IxvoTran.Utilities.Distance(point, Center), IxvoTran.Utilities.Distance(point, Center)), IxvoTran.Utilities.Distance(point, Center));
	}

	/// <summary>
	/// The field order must match LoadState: base state, size as a double, kind as an int, then
	/// Center.
	/// </summary>
	internal override void SaveState(BinaryWriter writer)
	{
		base.SaveState(writer);
		writer.Write(AnchorSize);
		writer.Write((int)AnchorType);
		BinaryExtensions.WritePoint(writer, Center);
	}

	internal override void LoadState(BinaryReader reader)
	{
		base.LoadState(reader);
		AnchorSize = reader.ReadDouble();
		// The int is cast without a check, so an unknown value yields a kind that draws no arrow
		// and that GetAnchorPoint treats as both directions.
		AnchorType = (AnchorKind)reader.ReadInt32();
		Center = BinaryExtensions.ReadPoint(reader);
	}

	/// <summary>
	/// The constructor squares the size over 50, so the initializer restores the exact AnchorSize;
	/// for example, 20 would otherwise become 8.
	/// </summary>
	public AnchorElement Clone()
	{
		return new AnchorElement(
			this.Center.X, this.Center.Y,
			this.AnchorSize, this.AnchorType)
		{
			AnchorSize = this.AnchorSize
		};
	}
}
