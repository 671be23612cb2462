/*
 * A WPF content control for one calendar grid cell that holds a date and a cell kind, alongside
 * enums for cell kinds, border sides, day state flags, layout direction, view mode and selection
 * mode.
 */
using System;
using System.Windows.Controls;
using System.Windows;
namespace IxvoTran.UI.Wpf
{
  internal class CalendarCell:ContentControl
  {
    private DateTime itemDate;
    private CellKind cellKind;
    public CalendarCell()
    {
      // Cells take no keyboard focus and are skipped by Tab, and their content stretches to fill
      // the cell.
      Focusable=false;IsTabStop=false;VerticalContentAlignment=VerticalAlignment.Stretch;HorizontalContentAlignment=HorizontalAlignment.Stretch;
    }
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
    }
    internal DateTime ItemDate
    {
      get
      {
        return itemDate;
      }
      set
      {
        itemDate=value;
      }
    }
    internal CellKind CellItemType
    {
      get
      {
        return cellKind;
      }
      set
      {
        cellKind=value;
      }
    }
  }
  internal enum CellKind
  {
    Day,Header,WeekNumber,Empty,
  }
  [Flags()]internal enum CellBorders
  {
    /// <summary>
    /// All sums to 15: the three named sides plus the unnamed 0x8 bit.
    /// </summary>
    Left=0x1,Top=0x2,Right=0x4,All=0x8+0x4+0x2+0x1,None=0,
  }
  [Flags()]internal enum DayStates
  {
    /// <summary>
    /// Disabled is 0x100, so bits 0x10 through 0x80 are unassigned.
    /// </summary>
    Selected=0x1,Today=0x2,Weekend=0x4,OtherMonth=0x8,Disabled=0x100,None=0,
  }
  internal enum LayoutDirection
  {
    Horizontal,Vertical,
  }
  internal enum CalendarViewMode
  {
    Month,Week,Day,Year,
  }
  internal enum SelectionKind
  {
    Single,Multiple,
  }
}
