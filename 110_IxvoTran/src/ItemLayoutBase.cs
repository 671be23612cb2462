using System.Collections.Generic;

/// <summary>
/// Places layout entries into cells: ItemLayout spreads them over lanes across the cells,
/// ItemLayout3 puts fixed-size entries into the cell of their start.
/// </summary>
internal interface ItemLayoutBase
{
    /// <summary>
    /// Returns the placed entries with their bounds, in z-order, or null when nothing is placed.
    /// </summary>
    IList<ItemLayout2<T>> ArrangeItems<T>(IList<T> items, IList<CellItem> cells) where T : ILayoutItem;
}
