using System;
using System.Drawing;

/// <summary>
/// A time cell items are laid out in (a day, a timetable slot, a lane segment): its time span,
/// its bounds, and what the layout found about the items that did not fit (see ViewSpan).
/// </summary>
internal interface CellItem
{
    DateTime StartTime { get; }
    DateTime EndTime { get; }
    RectangleF Bounds { get; set; }
    Rectangle RenderBounds { get; }
    bool IsVisible { get; }
    bool ContainsHiddenItemsAbove { get; set; }
    bool ContainsHiddenItemsBelow { get; set; }
    int VisibleItemCount { get; set; }
}
