/*
 * Layout node for a Label rotated by the label's angle. Measured text may raise its height but not
 * its width. CreateNode clones it under a new parent with copied bounds.
 */
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;

internal class LabelNode : RotatableNode
{
    #region Constructor
	public LabelNode(Label item, LayoutNode parent)
		: base(item, parent)
	{
	}
	#endregion

	#region Public Overrides

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		LabelNode node = new LabelNode(Item as Label, parent);
		node.CopyStateFrom(this);
		return node;
	}
	#endregion

	#region Protected

	protected override float RotationAngle
	{
		get
		{
			return (Item as Label).RotationAngle;
		}
	}
	#endregion
}
