/*
 * Layout node for a Barcode item. It rotates by the barcode's own angle and, unlike the base
 * default, lets measured text widen its bounds as well as heighten them. CreateNode clones it
 * under a new parent with copied geometry.
 */
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;

internal class BarcodeNode : RotatableNode
{
    #region Constructor

	public BarcodeNode(Barcode item, LayoutNode parent)
		: base(item, parent)
	{
	}
	#endregion

	#region Public Overrides

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		BarcodeNode node = new BarcodeNode(
			Item as Barcode, parent);
		node.CopyStateFrom(this);
		return node;
	}
	#endregion

	#region Protected

	protected override float RotationAngle
	{
		get
		{
			return (Item as Barcode).RotationAngle;
		}
	}

	/// <summary>
	/// Returning true lets ReportItemNode.Measure widen the bounds to the measured text width, not
	/// just raise their height.
	/// </summary>
	protected override bool AutoIncreaseWidth
	{
		get
		{
			return true;
		}
	}
	#endregion
}
