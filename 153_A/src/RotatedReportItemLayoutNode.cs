/*
 * Adds rotation to the report item node. It clones the item's RotateTransform, when there is one,
 * and uses it to map rectangles and corner points around a center the caller gives; its inverse
 * maps them back. Without a RotateTransform the node reports no transform and every mapping
 * returns its input unchanged.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Reporting.Wpf;

internal class RotatedReportItemLayoutNode : ReportItemLayoutNode
{
	private RotateTransform rt;

	public RotatedReportItemLayoutNode(ReportItem item, LayoutNode parent)
		: base(item, parent)
	{
		if (item.RenderTransform is RotateTransform)
		{
			// Cloned so that setting CenterX and CenterY in the mapping methods leaves the item's
			// own transform untouched.
			this.rt = ((RotateTransform)item.RenderTransform).Clone();
		}
	}

	public override LayoutNode CreateContinuation(LayoutPass pass, LayoutNode parent)
	{
		RotatedReportItemLayoutNode item = new RotatedReportItemLayoutNode(this.Item as ReportItem, parent);
		item.CopyStateFrom(this);

		return item;
	}

	protected override bool HasTransform
	{
		get { return this.rt != null; }
	}

	protected override Rect TransformBounds2(Rect itemRect, Point center)
	{
		if (this.rt == null)
			return itemRect;

		this.rt.CenterX = center.X;
		this.rt.CenterY = center.Y;

		return this.rt.TransformBounds(itemRect);
	}

	protected override Rect UntransformBounds(Rect itemRect, Point center)
	{
		if (this.rt == null)
			return itemRect;

		this.rt.CenterX = center.X;
		this.rt.CenterY = center.Y;

		GeneralTransform it = this.rt.Inverse;
		// Inverse is null when the transform cannot be inverted; the rectangle is then returned
		// unmapped.
		if (it == null)
			return itemRect;

		return it.TransformBounds(itemRect);
	}

	protected override void TransformPoints(Point[] corners, Point center)
	{
		if (this.rt == null)
			return;

		this.rt.CenterX = center.X;
		this.rt.CenterY = center.Y;

		for (int i = 0; i < corners.Length; i++)
			corners[i] = this.rt.Transform(corners[i]);
	}

	protected override void UntransformPoints(Point[] corners, Point center)
	{
		if (this.rt == null)
			return;

		this.rt.CenterX = center.X;
		this.rt.CenterY = center.Y;

		GeneralTransform it = this.rt.Inverse;
		if (it == null)
			return;

		for (int i = 0; i < corners.Length; i++)
			corners[i] = it.Transform(corners[i]);
	}
}
