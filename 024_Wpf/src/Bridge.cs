using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

/// <summary>
/// Tracks a drag selection from a fixed origin to a moving corner; the corner may lie on any side
/// of the origin. Once in the view's adorner layer it is drawn over the map as a dashed black
/// rectangle, clipped to the view.
/// </summary>
internal class RubberBand : Adorner
{
	public RubberBand(UIElement view, Point origin) : base(view)
	{
		IsHitTestVisible = false;
		IsClipEnabled = true;
		this.origin = origin;
		// Starting with both points equal gives a zero-size rectangle until the first move.
		this.corner = origin;
	}

	public void SetEndPoint(Point point)
	{
		corner = point;
		InvalidateVisual();
	}

	protected override void OnRender(DrawingContext drawingContext)
	{
		Pen pen = new Pen(Brushes.Black, 1);
		pen.DashStyle = DashStyles.Dash;
		drawingContext.DrawRectangle(null, pen, new Rect(origin, corner));
	}

	public IxvoTran.Mapping.Rect GetBounds()
	{
		return GeometryUtil.GetBoundingRect(origin, corner);
	}

	private Point origin;
	private Point corner;
}

/// <summary>
/// Provides utility methods that convert WPF data types
/// to the types used by the mapping API.
/// </summary>
internal static class GeometryUtil
{
	/// <summary>
	/// Converts a System.Windows.Point object to
	/// a IxvoTran.Mapping.Point object.
	/// </summary>
	public static IxvoTran.Mapping.Point ToMappingPoint(System.Windows.Point p)
	{
		return new IxvoTran.Mapping.Point(p.X, p.Y);
	}

	/// <summary>
	/// Constructs a IxvoTran.Mapping.Rect beginning
	/// at point a and ending at point b.
	/// </summary>
	public static IxvoTran.Mapping.Rect GetBoundingRect(System.Windows.Point a, System.Windows.Point b)
	{
		// Taking min and max of each axis normalises any drag direction, e.g. (10,40) to (30,5)
		// gives left 10, top 5, right 30, bottom 40.
		double left = System.Math.Min(a.X, b.X);
		double top = System.Math.Min(a.Y, b.Y);
		double right = System.Math.Max(a.X, b.X);
		double bottom = System.Math.Max(a.Y, b.Y);
		return new IxvoTran.Mapping.Rect(left, top, right, bottom);
	}
}
