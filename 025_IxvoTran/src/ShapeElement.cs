/*
 * Draws a closed, filled shape whose outline is a list of element builders. CreateGeometry joins
 * the builders into one path figure, starting at the first builder's start point. That geometry
 * drives rendering, fill hit testing, bounds and handle hit testing. The fill colour is a
 * dependency property: changes re-render the shape, are reported as undoable property changes and
 * are saved after the base state. OutlineVertex is an abstract base for outline segments, with
 * default handle indices and no-op adjust hooks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{

internal class FilledDecorationBuilder : InteractiveElement
{
	public FilledDecorationBuilder(List<ElementBuilder> outline)
	{
		this.Outline = outline;

		this.StrokeColor = Colors.Black;
		this.StrokeThickness = 1;
	}

	public List<ElementBuilder> Outline
	{
		get { return this.outline; }
		set { this.outline = value; }
	}

	public Color FillColor
	{
		get { return (Color)this.GetValue(FillColorProperty); }
		set { this.SetValue(FillColorProperty, value); }
	}

	/// <summary>
	/// The callback is registered only on FillColorProperty, so the sender is always this type and
	/// the cast holds.
	/// </summary>
	private static void OnFillColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
	{
		((FilledDecorationBuilder)sender).OnUndoablePropertyChanged(new PropertyChangeArgs(e.Property, e.OldValue, e.NewValue));
	}

	protected override void OnRender(DrawingContext context)
	{
		base.OnRender(context);
		// The default Empty fill is painted white. A new brush, pen and geometry are built on
		// every render.
		context.DrawGeometry(new SolidColorBrush(this.FillColor == InternalUtils.Empty ? Colors.White : this.FillColor), this.CreatePen(), this.CreateGeometry());
	}

	private PathGeometry CreateGeometry()
	{
		var figure = new PathFigure();
		// Outline must not be empty, or indexing [0] throws. Rendering, hit testing, bounds and
		// HitTestHandle all build this geometry.
		figure.StartPoint = this.Outline[0].GetStartPoint();

		foreach (var vertex in this.Outline)
			vertex.AddToPath(figure);

		return new PathGeometry(new PathFigure[] { figure });
	}

	internal override void DrawControlPoints(DrawingContext context, Brush brush)
	{
		// GetCenter divides by Count and GetBounds indexes the first builder, so an empty outline
		// draws no control points.
		if (this.Outline.Count > 0)
		{
			this.DrawControlPoint(context, this.GetCenter(), brush);
			context.DrawRectangle(null, new Pen(Brushes.Gray, this.PixelSize()), this.GetBounds());
		}
	}

	internal override double Distance(Point point)
	{
		// Any point inside the fill scores a flat 5, whatever its depth. A point outside scores
		// MaxValue, even when it lies right next to the edge.
		return (this.CreateGeometry().FillContains(point)) ? 5 : double.MaxValue;
	}

	internal override void SaveState(System.IO.BinaryWriter writer)
	{
		base.SaveState(writer);
		// LoadState reads in the same order: base state first, then the fill colour.
		BinaryExtensions.WriteColor(writer, this.FillColor);
	}

	internal override void LoadState(System.IO.BinaryReader reader)
	{
		base.LoadState(reader);
		this.FillColor = BinaryExtensions.ReadColor(reader);
	}

	internal override int HitTestHandle(Point point, double threshold)
	{
		Point center = this.GetCenter();
		// The centre is tested first, so it wins when it also lies near the bounds. Handle 0 is
		// the centre, 1 is any bounds edge and -1 is a miss.
		if (Utilities.Distance(point, center) < threshold)
			return 0;
		else
			if (this.DistanceToBounds(point) < threshold)
			return 1;

		return -1;
	}

	internal Rect GetBounds()
	{
		return this.CreateGeometry().Bounds;
	}

	internal Point GetCenter()
	{
		// This is the plain mean of the vertex centres, not the area centroid. For example,
		// centres (0,0), (4,0) and (2,6) give (2,2).
		var center = new Point(0, 0);

		foreach (var vertex in this.Outline)
		{
			Point point = vertex.GetCenter();
			center.X += point.X;
			center.Y += point.Y;
		}

		center.X /= this.Outline.Count;
		center.Y /= this.Outline.Count;

		return center;
	}

	private double DistanceToBounds(Point point)
	{
		Rect bounds = this.GetBounds();
		Point topLeft = bounds.TopLeft;
		Point bottomRight = bounds.BottomRight;

		// Returns the smallest of the distances to the top, right, bottom and left sides of the
		// bounding rectangle.
		return Math.Min(
			Math.Min(
				Math.Min(Utilities.DistToLineSegment(point, topLeft, new Point(bottomRight.X, topLeft.Y)),
				Utilities.DistToLineSegment(point, new Point(bottomRight.X, topLeft.Y), bottomRight)), Utilities.DistToLineSegment(point, bottomRight, new Point(topLeft.X, bottomRight.Y))),
				Utilities.DistToLineSegment(point, new Point(topLeft.X, bottomRight.Y), topLeft));
	}

	/// <summary>
	/// AffectsRender makes a colour change trigger OnRender again.
	/// </summary>
	public static DependencyProperty FillColorProperty = DependencyProperty.Register("FillColor", typeof(Color), typeof(FilledDecorationBuilder), new FrameworkPropertyMetadata(InternalUtils.Empty, FrameworkPropertyMetadataOptions.AffectsRender, OnFillColorChanged));

	private List<ElementBuilder> outline;
}

internal abstract class OutlineVertex : InteractiveElement
{
	internal abstract ElementTemplate GetTemplate();
	internal abstract OutlineVertex GetSuccessor();
	internal abstract Point GetStartPoint();
	internal abstract Point GetEndPoint();
	internal abstract OutlineVertex GetPredecessor();
	internal abstract Point GetCenterPoint();
	internal abstract void Translate(Vector offset);
	public abstract void DrawSegment(DrawingContext context, Pen pen);
	public abstract void AppendToFigure(PathFigure figure);

	internal virtual int GetFirstHandleIndex()
	{
		return 0;
	}

	internal virtual int GetLastHandleIndex()
	{
		return 1;
	}

	/// <summary>
	/// A vertex never wins a distance-based pick. The adjust hooks below do nothing unless a
	/// subclass overrides them.
	/// </summary>
	internal override double Distance(Point point)
	{
		return double.MaxValue;
	}

	internal virtual void AdjustEndPoints(Point start, Point end)
	{ }

	internal virtual void AdjustHandle(double position, Point point)
	{ }
}
}
