/*
 * Base for items laid out at an angle. It switches on the rotated path in ReportItemNode.Measure
 * and implements the rotate hooks by turning around a given center by RotationAngle, and the
 * unrotate hooks by the negated angle. Subclasses supply only the angle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;

internal abstract class RotatableNode : ReportItemNode
{
    #region Constructor

	protected RotatableNode(ReportItem item, LayoutNode parent)
		: base(item, parent)
	{
	}
	#endregion

	#region Protected
	protected override bool HasTransform
	{
		get
		{
			return true;
		}
	}

	protected override RectangleF RotateBounds(RectangleF rect,
		PointF center)
	{
		return Utilities2.RotateRectangleAround(rect, center, RotationAngle);
	}

	protected override RectangleF UnrotateBounds(RectangleF rect,
		PointF center)
	{
		return Utilities2.RotateRectangleAround(rect, center, -RotationAngle);
	}

	protected override void RotateBounds(PointF[] points, PointF center)
	{
		Utilities2.RotatePoints(points, center, RotationAngle);
	}

	protected override void UnrotateBounds(PointF[] points, PointF center)
	{
		Utilities2.RotatePoints(points, center, -RotationAngle);
	}

	protected abstract float RotationAngle
	{
		get;
	}
	#endregion
}
