using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

/// <summary>
/// An element of the view tree of the calendar (a month, a week, a day cell, a timetable column,
/// a resource row...). Elements nest: each has a parent and children, its bounds in the
/// parent's coordinates, the date range it shows, and it paints, hit-tests and lays itself out.
/// ViewElementBase is the implementation every element derives from.
/// </summary>
internal interface ViewElement
{
    void UpdateLayout();
    void Accept(ElementVisitor visitor);
    bool AcceptAll(ElementVisitor visitor);
    void Visit();

    DateTime GetStartTime();
    DateTime GetEndTime();
    DateTime GetRangeStart();
    DateTime GetRangeEnd();
    DateTime GetDisplayStart();
    DateTime GetDisplayEnd();
    Resource GetFirstResource();
    Resource GetLastResource();
    bool ContainsDate(DateTime date);
    bool CanDropItem(DateTime date, Resource resource, Item item);
    bool CanDropAt(DateTime date);

    void PaintChildren(RenderContext context);
    bool IsChildVisible(ViewElement child);
    Rectangle GetElementBounds(CalendarElement element, int instance);
    Rectangle GetElementBounds(CalendarElement element, int pathLength, int relativeInstance, int acceptedLength, int currentLength);
    void HitTest(Point location, HitTestContext hitInfo);
    void CollectItems(ItemCollection items);
    Rectangle FindItemBounds(Item item);
    void SetRange(DateTime? start, DateTime? end);
    void OnScroll(int range, int item);

    ViewElement Parent { get; }
    IList<ViewElement> Children { get; }
    Rectangle Bounds { get; set; }
    Rectangle ClientBounds { get; }
    Rectangle ContentsBounds { get; }
    Rectangle HeaderBounds { get; }
    int RowCount { get; }
    int ColumnCount { get; }
    int VisibleRowCount { get; }
    int VisibleColumnCount { get; }
    Point ScrollPosition { get; set; }
    Orientation Orientation { get; }
}
