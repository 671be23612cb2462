/*
 * A content control that stores a date and an FBF value for a single cell, without focus or tab
 * stops, and stretches its content to fill the cell.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace A
{
  internal class CellItem : ContentControl
  {
    private DateTime _itemDate;
    private FBF _cellItemType;

    public CellItem()
    {
      // The cell is skipped by keyboard focus and Tab navigation.
      this.Focusable = false;
      this.IsTabStop = false;
      this.VerticalContentAlignment = VerticalAlignment.Stretch;
      this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
    }

    public override void OnApplyTemplate() => base.OnApplyTemplate();

          /// <summary>
          /// A plain field-backed property, not a dependency property, so setting it raises no
          /// change notification for bindings.
          /// </summary>
          internal DateTime ItemDate
          {
              get
              {
                  return this._itemDate;
              }
              set
              {
                  this._itemDate = value;
              }
          }

          internal FBF CellItemType
          {
              get
              {
                  return this._cellItemType;
              }
              set
              {
                  this._cellItemType = value;
              }
          }
        }
}
