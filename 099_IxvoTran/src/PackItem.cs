using System.Drawing;

/// <summary>
/// An item placed by RectanglePacker together with its bounds; the packer replaces the bounds
/// with the item's new place.
/// </summary>
/// <remarks>Ported from 047's PositionedItem (the MAUI copy) for RectanglePacker and the layouts.</remarks>
internal struct PackItem
{
	public object item;
	public RectangleF bounds;

	public PackItem(object item, RectangleF bounds)
	{
		this.item = item;
		this.bounds = bounds;
	}
}
