/*
 * Abstract path helper whose subclasses compute a point from a path; IsStroked starts true.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

abstract class StrokedPathBase
{
	public abstract PointF ComputePoint(GraphicsPath path, PointF point, bool flag);

	protected StrokedPathBase()
	{
		this.IsStroked = true;
	}

	public bool IsStroked
	{
		get;
		set;
	}
}
