/*
 * Gives one date-bearing entry for a cell grid: a non-focusable content control that stretches its
 * content and records a date plus a CellItemKind, so Cell can tell real day items from overlay
 * copies.
 */
using System;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Represents one item in a Cell element.
/// </summary>
internal class CellItem : ContentControl
{
    DateTime _date;
    CellItemKind _type;

    /// <summary>
    /// Keeping items out of focus and the tab order leaves keyboard handling to the cell;
    /// stretching lets templates fill the grid slot.
    /// </summary>
    public CellItem()
    {
        Focusable = false;
        IsTabStop = false;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
    }

    #region Methods

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
    }

    #endregion

    #region Properties
    internal DateTime ItemDate
    {
        get { return _date; }
        set { _date = value; }
    }

    internal CellItemKind CellItemType
    {
        get { return _type; }
        set { _type = value; }
    }
    #endregion
}
