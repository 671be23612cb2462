/*
 * Represents a rounded rectangle stored as two corner points plus a corner radius held in a
 * dependency property. The corners double as drag handles 0 and 1, and the drawing, template and
 * path methods rebuild a Rect from them, so the corners may cross without a negative size. Radius
 * changes are relayed through FireShapePropertyChange; geometry changes come through SetHandle,
 * SetCorners, ApplyOffset and Scale. WriteData and ReadData share one fixed field order.
 */
using System.Windows.Media;
using System.Windows;
using System;
using System.IO;
using System.Printing;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;
using DrawingPen = System.Windows.Media.Pen;
using Utilities = IxvoTran.Utilities;

internal class RoundedRectangleShape : OutlineVertex
{
	/// <summary>
	/// Wraps the property with its old and new radius into PropertyChangeArgs and passes them to
	/// the sender's FireShapePropertyChange.
	/// </summary>
	private static void OnRadiusChange(DependencyObject sender, DependencyPropertyChangedEventArgs args)
	{
		var figure = (InteractiveElement)sender;
		figure.FireShapePropertyChange(
			new PropertyChangeArgs(args.Property, args.OldValue, args.NewValue));
	}

	/// <summary>
	/// Default radius is 5; AffectsRender makes a new value trigger a re-render in addition to the
	/// callback.
	/// </summary>
	public static System.Windows.DependencyProperty RoundedCornerRadiusProperty = System.Windows.DependencyProperty.Register("RoundedCornerRadius", typeof(double), typeof(RoundedRectangleShape), new System.Windows.FrameworkPropertyMetadata((double)5, System.Windows.FrameworkPropertyMetadataOptions.AffectsRender, new System.Windows.PropertyChangedCallback(OnRadiusChange)));
	public double RoundedCornerRadius
	{
		get
		{
			return (double)this.GetValue(RoundedRectangleShape.RoundedCornerRadiusProperty);
		}
		set
		{
			this.SetValue(RoundedRectangleShape.RoundedCornerRadiusProperty, value);
		}
	}

	/// <summary>
	/// These defaults remain only when the parameterless constructor is used and no corners are set
	/// afterwards.
	/// </summary>
	private Point topLeft = new Point(5, 5);
	private Point bottomRight = new Point(75, 55);


	public RoundedRectangleShape(RoundRectangleTemplate template)
	{
		this.topLeft = template.Bounds.TopLeft;
		this.bottomRight = template.Bounds.BottomRight;
		this.RoundedCornerRadius = template.Radius;
	}

	/// <summary>
	/// The radius keeps its default of 5 here.
	/// </summary>
	public RoundedRectangleShape(Rect rect)
	{
		this.topLeft = rect.TopLeft;
		this.bottomRight = rect.BottomRight;
	}

	public RoundedRectangleShape()
	{

	}

	internal override ElementTemplate ToTemplate()
	{
		// Rect(Point, Point) spans both points whichever way round they are, so width and height
		// stay non-negative after the handles cross.
		var rect = new Rect(this.topLeft, this.bottomRight);
		var t = new RoundRectangleTemplate(rect.X, rect.Y, rect.Width, rect.Height, this.RoundedCornerRadius);
		t.Color = this.StrokeColor;
		t.Width = this.StrokeThickness;
		t.DashStyle = this.StrokeDashStyle;
		return t;
	}

	/// <summary>
	/// Copies corners and radius onto a new instance.
	/// </summary>
	internal override OutlineVertex Clone()
	{
		var result = new RoundedRectangleShape();
		result.topLeft = this.topLeft;
		result.bottomRight = this.bottomRight;
		result.RoundedCornerRadius = this.RoundedCornerRadius;
		return result;
	}

	protected override void OnRender(DrawingContext dc)
	{
		this.RenderOutline(dc, this.GetRenderPen());
	}

	public override void RenderOutline(DrawingContext dc, DrawingPen pen)
	{
		dc.DrawRoundedRectangle(null, pen, new Rect(this.topLeft, this.bottomRight), this.RoundedCornerRadius, this.RoundedCornerRadius);
	}

	public override void AppendToFigure(PathFigure figure)
	{
		Utilities.AddRoundRect(figure, new Rect(this.topLeft, this.bottomRight), this.RoundedCornerRadius, true);
	}

	internal override void DrawHandles(DrawingContext dc, Brush brush)
	{
		RenderProjection(dc, this.topLeft, brush);
		RenderProjection(dc, this.bottomRight, brush);
	}

	/// <summary>
	/// Top-left is tested first, so it wins when both corners lie within tolerance; -1 means no
	/// handle was hit.
	/// </summary>
	internal override int HitTestHandle(Point position, double tolerance)
	{
		if (Utilities.Distance(position, this.topLeft) < tolerance)
			return 0;
		else if (Utilities.Distance(position, this.bottomRight) < tolerance)
			return 1;
		else
			return -1;
	}

	/// <summary>
	/// Indices other than 0 and 1 are ignored; the corners are not reordered, so topLeft may end up
	/// right of or below bottomRight.
	/// </summary>
	internal override void SetHandle(int index, Point position)
	{
		if (index == 0)
			this.topLeft = position;
		if (index == 1)
			this.bottomRight = position;
	}

	internal override Point GetTopLeft()
	{
		return this.topLeft;
	}

	internal override Point GetBottomRight()
	{
		return this.bottomRight;
	}

	/// <summary>
	/// The smallest distance to the four straight edges of the corner rectangle; the corner
	/// rounding is not taken into account.
	/// </summary>
	internal override double DistanceToOutline(Point point)
	{
		return Math.Min(
			Math.Min(
				Math.Min(Utilities.DistToLineSegment(point, this.topLeft, new Point(this.bottomRight.X, this.topLeft.Y)),
				Utilities.DistToLineSegment(point, new Point(this.bottomRight.X, this.topLeft.Y), this.bottomRight)),
				Utilities.DistToLineSegment(point, this.bottomRight, new Point(this.topLeft.X, this.bottomRight.Y))),
			Utilities.DistToLineSegment(point, new Point(this.topLeft.X, this.bottomRight.Y), this.topLeft));
	}


	/// <summary>
	/// The order here must match ReadData: base data, radius, top-left, bottom-right.
	/// </summary>
	internal override void WriteData(BinaryWriter bw)
	{
		base.WriteData(bw);
		bw.Write(this.RoundedCornerRadius);
		BinaryExtensions.WritePoint(bw, this.topLeft);
		BinaryExtensions.WritePoint(bw, this.bottomRight);
	}

	internal override void ReadData(BinaryReader br)
	{
		base.ReadData(br);
		// Setting the dependency property fires the radius change callback whenever the read value
		// differs from the current one.
		this.RoundedCornerRadius = br.ReadDouble();
		this.topLeft = BinaryExtensions.ReadPoint(br);
		this.bottomRight = BinaryExtensions.ReadPoint(br);
	}

	internal override OutlineVertex CreateInstance()
	{
		return new RoundedRectangleShape();
	}

	internal override Point GetCenter()
	{
		return Utilities.CenterPoint(this.topLeft, this.bottomRight);
	}

	/// <summary>
	/// Both corners move by the same vector, so size and radius are unchanged.
	/// </summary>
	internal override void ApplyOffset(Vector offset)
	{
		this.topLeft += offset;
		this.bottomRight += offset;
	}

	internal override void SetCorners(Point topLeft, Point bottomRight)
	{
		this.topLeft = topLeft;
		this.bottomRight = bottomRight;
	}

	/// <summary>
	/// Both corners scale about center; the corner radius stays as it was.
	/// </summary>
	internal override void Scale(double factor, Point center)
	{
		var transform = new ScaleTransform(factor, factor, center.X, center.Y);
		this.topLeft = transform.Transform(this.topLeft);
		this.bottomRight = transform.Transform(this.bottomRight);
	}
}
