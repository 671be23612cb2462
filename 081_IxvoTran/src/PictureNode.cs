/*
 * Layout node for a Picture that inherits rotation handling and reads the angle from the picture;
 * copies take over this node's state through CopyStateFrom.
 */
using IxvoTran.Drawing;
using IxvoTran.Reporting;

internal class PictureNode : RotatableNode
{
	public PictureNode(Picture picture, LayoutNode parent)
		: base(picture, parent)
	{
	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		PictureNode copy = new PictureNode(Item as Picture, parent);
		copy.CopyStateFrom(this);
		return copy;
	}

	protected override float RotationAngle
	{
		get {
			return (Item as Picture).RotationAngle;
		}
	}

	public override bool CanSplit {get {return base.CanSplit;}}
}
