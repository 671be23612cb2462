/*
 * Lays out a calendar week range as one child column per group resource, or a single column with
 * no resource when GetGroupResources returns null, with an optional title header drawn above them.
 * Visit builds the columns, UpdateLayout splits the client area into header and content, and
 * OnRepaintRequested divides the content width among the visible columns, offset by the horizontal
 * scroll position and mirrored for right-to-left. Date and range queries are delegated to the
 * first or last column. OnScroll stores the visible column count here and passes -1 for columns to
 * every child.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

class WeekRangeView : ViewElementBase
{
    /// <summary>
    /// -1 means no count has been set by OnScroll, so VisibleColumnCount falls back to
    /// Calendar.GetVisibleColumnCount().
    /// </summary>
    private int visibleColumns;
    private DateTime date;
    private Rectangle headerBounds;
    private Rectangle contentBounds;
    /// <summary>
    /// Rebuilt by each Visit call; a child's index in this list is its column index, compared
    /// against ScrollPosition.X for visibility and placement.
    /// </summary>
    private ElementList children;

    public WeekRangeView(
        Calendar calendar,
        ViewElement parent,
        Rectangle bounds,
        DateTime startDate)
        : base(calendar, parent)
    {
        // Only the calendar day is kept; any time of day in startDate is dropped.
        date = startDate.Date;
        visibleColumns = -1;

        // The children are created before Bounds is assigned; visibleColumns is still -1 at this
        // point, so each child receives -1 for columns from Visit.
        Visit();
        Bounds = bounds;
    }

    public override void PaintChildren(
        RenderContext context)
    {
        Style style = Calendar.WeekRangeSettings.Style;
        Painter painter = new Painter(context.Target, Calendar.ImageList);

        painter.DrawBorder(ClientBounds, style);
        // The header is drawn only when it has area and at least one column exists, because its
        // text comes from the columns' date range.
        if (
            (headerBounds.Width > 0) &&
            (headerBounds.Height > 0) &&
            (children.Count > 0))
        {
            // header
            Rectangle textBounds = headerBounds;
            String text = GetHeaderText();
            text = Calendar.FormatElementText(CalendarTextElements.WeekRangeHeader,
                text, 0, date, TimeSpan.Zero, TimeSpan.Zero);

            // If a custom draw handler reports the header as handled, the default background,
            // border and text are skipped; the post custom draw event is raised either way.
            bool handled = false;
            if (Calendar.IsCustomDrawEnabled())
            {
                handled = Calendar.RaiseCustomDraw(CustomDrawElements.WeekRangeHeader, style, headerBounds,
                    text, context.Target,
                    0, date, TimeSpan.Zero, TimeSpan.Zero);
            }

            if (!handled)
            {
                painter.FillHeaderBackground(textBounds, style, context.FillBrush);
                painter.DrawHeaderBorder(textBounds, style);
                // Negated header border widths are passed, as UpdateLayout does for the outer
                // border, so the text is placed within the header border.
                textBounds = ScheduleHelpers.ClampRectangleToCenter(textBounds,
                    -style.HeaderBorderLeftWidth, -style.HeaderBorderTopWidth,
                    -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);
                painter.DrawHeaderText(text, textBounds, style);
            }

            if (Calendar.IsPostCustomDrawEnabled())
            {
                Calendar.RaisePostCustomDraw(CustomDrawElements.WeekRangeHeader, style, headerBounds,
                text,
                context.Target,
                    0, date, TimeSpan.Zero, TimeSpan.Zero);
            }
        }

        base.PaintChildren(context);
    }

    /// <summary>
    /// Returns an empty string unless the Title flag is set in HeaderStyle. Otherwise it formats
    /// the range start, and the range end when it differs, with TitleFormat and joins the two with
    /// TitleSeparator.
    /// </summary>
    private String GetHeaderText()
    {
        WeekRangeSettings settings = Calendar.WeekRangeSettings;
        System.Globalization.DateTimeFormatInfo format = Calendar.GetDateTimeFormat();

        DateTime start = GetRangeStart();
        DateTime end = GetRangeEnd();

        String text = "";
        if ((settings.HeaderStyle & WeekRangeHeaderStyle.Title) > 0)
        {
            if (start != end)
            {
                text = start.ToString(settings.TitleFormat, format).Trim() +
                    settings.TitleSeparator +
                    end.ToString(settings.TitleFormat, format).Trim();
            }
            else
            {
                text = start.ToString(settings.TitleFormat, format).Trim();
            }
        }
        return text;
    }

    public override void HitTest(
        Point point,
        HitTestContext context)
    {
        // A hit on the header stops the hit test only when columns exist. The reported text is the
        // raw title, without the FormatElementText step that PaintChildren applies, and the bounds
        // are converted to root coordinates.
        if (headerBounds.Contains(point))
        {
            if (children.Count > 0)
            {
                context.ShouldStop = true;
                context.Result |= HitTestResult.HeaderCaption;
                context.Text = GetHeaderText();
                context.Bounds = ToRootBounds(this, headerBounds);
                context.Date = date;
                return;
            }
        }

        base.HitTest(point, context);
    }

    public override bool IsChildVisible(ViewElement element)
    {
        int index = children.IndexOf(element);

        Point scroll = ScrollPosition;
        int count = VisibleColumnCount;

        // A column is visible when its index falls in the scrolled window; for example, with
        // scroll X 2 and 3 visible columns, indexes 2, 3 and 4 qualify.
        if ((index >= scroll.X) && (index <= (scroll.X + count - 1)))
        {
            return true;
        }

        return false;
    }

    public override void Accept(
        ElementVisitor visitor)
    {
        visitor.VisitWeekRange(this);
    }

    public override void UpdateLayout()
    {
        Rectangle bounds = ClientBounds;
        WeekRangeSettings settings = Calendar.WeekRangeSettings;
        // A zero-size client area clears only the header and returns early, so contentBounds keeps
        // its old value and no repaint is requested.
        if ((bounds.Width == 0) && (bounds.Height == 0))
        {
            headerBounds = Rectangle.Empty;
            return;
        }

        Graphics graph = Calendar.CreateGraphics();

        Style style = settings.Style;
        Font font = style.HeaderFont;

        bounds = ScheduleHelpers.ClampRectangleToCenter(bounds,
            -style.BorderLeftWidth, -style.BorderTopWidth,
            -style.BorderRightWidth, -style.BorderBottomWidth);

        headerBounds = Rectangle.Empty;
        if (((settings.HeaderStyle & WeekRangeHeaderStyle.Title) > 0) &&
            (font != null))
        {
            // A nonzero TimePeriodHeaderHeight is used as given. Otherwise the height is the font
            // height rounded up plus 4, for example 13.2 becomes 14 + 4 = 18, and the result is
            // capped at the available height.
            int height = settings.TimePeriodHeaderHeight;
            if (height == 0)
            {
                height = (int)Math.Ceiling(
                    font.GetHeight(graph)) + 4;
            }

            if (height > bounds.Height)
            {
                height = bounds.Height;
            }

            headerBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, height);
            // The content area starts below the header and loses its height.
            bounds.Y += height;
            bounds.Height -= height;
        }

        contentBounds = bounds;
        graph.Dispose();
        RequestRepaint();
    }

    protected override void OnRepaintRequested(
        bool value)
    {
        Rectangle bounds = contentBounds;

        // Each visible column gets an equal share of the content width; for example, 100 pixels
        // over 3 columns gives 33.33.
        float
            columnWidth = (float)bounds.Width / (float)VisibleColumnCount;

        for (int index = 0; index < children.Count; index++)
        {
            ViewElement element = children[index];
            WeekRangeView2 column = element as WeekRangeView2;
            // Columns scrolled out of view get negative positions or positions past the last
            // visible slot, so they are placed outside the content area.
            int position = index - ScrollPosition.X;

            if (Calendar.IsRightToLeft)
            {
                // Under right-to-left the slot order is reversed; with 3 visible columns, position
                // 0 becomes 2.
                position = VisibleColumnCount - position - 1;
            }

            Rectangle columnBounds = Rectangle.Empty;
            columnBounds.X = (int)Math.Round(bounds.X + position * columnWidth);
            columnBounds.Y = bounds.Y;
            // Both edges are rounded and the width is their difference, so adjacent columns share
            // edges without gaps. With 33.33 per column the edges fall at 0, 33, 67 and 100,
            // giving widths 33, 34 and 33.
            columnBounds.Width = (int)Math.Round(bounds.X + (position + 1) * columnWidth) - columnBounds.X;
            columnBounds.Height = bounds.Height;

            column.Bounds = columnBounds;
        }

        base.OnRepaintRequested(value);
    }

    /// <summary>
    /// Discards any existing columns and creates a new column for each resource, or one column with
    /// a null resource. Each new column then gets OnScroll(-1, visibleColumns).
    /// </summary>
    public override void Visit()
    {
        children = new ElementList();

        ICollection resources = Calendar.GetGroupResources();
        if (resources == null)
        {
            ViewElement column = new WeekRangeView2(Calendar, this, new Rectangle(),
                    date, null);
            children.Add(column);

            column.OnScroll(
                -1, visibleColumns);
        }
        else
        {
            foreach (Resource resource in resources)
            {
                ViewElement column = new WeekRangeView2(Calendar, this, new Rectangle(),
                    date, resource);
                children.Add(column);

                column.OnScroll(
                    -1, visibleColumns);
            }
        }
    }

    /// <summary>
    /// With no columns this returns the current time; otherwise it returns the first column's start
    /// time. GetEndTime likewise uses the last column's end.
    /// </summary>
    public override DateTime GetStartTime()
    {
        if ((children == null) || (children.Count == 0))
        {
            return DateTime.Now;
        }

        return children.First.GetStartTime();
    }

    public override DateTime GetDisplayStart()
    {
        if ((children == null) || (children.Count == 0))
        {
            return base.GetDisplayStart();
        }

        return children.First.GetDisplayStart();
    }

    public override DateTime GetDisplayEnd()
    {
        if ((children == null) || (children.Count == 0))
        {
            return base.GetDisplayEnd();
        }

        return children.Last.GetDisplayEnd();
    }

    public override DateTime GetEndTime()
    {
        if ((children == null) || (children.Count == 0))
        {
            return DateTime.Now;
        }

        return children.Last.GetEndTime();
    }

    public override bool ContainsDate(DateTime value)
    {
        if ((children == null) || (children.Count == 0))
        {
            return false;
        }

        return children.First.ContainsDate(value);
    }

    /// <summary>
    /// Returns the first resource of the leftmost visible column, found through the scroll offset
    /// rather than the start of the list.
    /// </summary>
    public override Resource GetFirstResource()
    {
        if ((children == null) || (children.Count == 0))
        {
            return null;
        }

        int index = ScrollPosition.X;
        return children[index].GetFirstResource();
    }

    public override Resource GetLastResource()
    {
        if ((children == null) || (children.Count == 0))
        {
            return null;
        }

        // The last visible column is at the scroll offset plus the visible count minus one.
        int index = ScrollPosition.X + VisibleColumnCount - 1;
        return children[index].GetLastResource();
    }

    public override DateTime GetRangeStart()
    {
        if ((children == null) || (children.Count == 0))
        {
            return DateTime.Now;
        }

        return children.First.GetRangeStart();
    }

    public override DateTime GetRangeEnd()
    {
        if ((children == null) || (children.Count == 0))
        {
            return DateTime.Now;
        }

        return children.Last.GetRangeEnd();
    }

    public override bool CanDropItem(
        DateTime time,
        Resource resource,
        Item item)
    {
        // When the calendar is grouped, only a column whose Resource is the same object reference
        // as the given resource can match.
        Resource groupResource = null;
        if (Calendar.IsGrouped)
        {
            groupResource = resource;
        }

        for (int index = 0; index < children.Count; index++)
        {
            WeekRangeView2 column = children[index] as WeekRangeView2;

            if (!Calendar.IsGrouped ||
                ((object)column.Resource == (object)groupResource))
            {
                if ((column.GetStartTime() <= time) &&
                    (time <= column.GetEndTime()))
                {
                    int id = ScrollPosition.X;

                    // When the matching column is out of view, the range scrolls to show it. A
                    // column to the right becomes the last visible column, and a column to the
                    // left becomes the first. For example, with 3 visible and scroll X 0, index 5
                    // sets scroll X to 3, showing columns 3 to 5.
                    if ((id > index) || (index >= (id + VisibleColumnCount)))
                    {
                        if (id < index)
                        {
                            id = index - VisibleColumnCount + 1;
                        }
                        else
                        {
                            id = index;
                        }

                        ScrollPosition = new Point(
                            id, ScrollPosition.Y);
                    }

                    // Once a matching column is found, this returns true after passing the drop to
                    // that column.
                    column.CanDropItem(time, resource, item);
                    return true;
                }
            }
        }

        // No column covers the time for the resource, so the base class decides.
        return base.CanDropItem(time, resource, item);
    }

    public override void OnScroll(
        int rows,
        int columns)
    {
        base.OnScroll(rows, columns);

        // Only this view keeps the column count; the children receive the rows with -1 for
        // columns.
        visibleColumns = columns;

        foreach (ViewElement child in children)
        {
            child.OnScroll(rows, -1);
        }
    }

    public override Rectangle HeaderBounds
    {
        get
        {
            return headerBounds;
        }
    }

    public override Rectangle ContentsBounds
    {
        get
        {
            if ((children == null) || (children.Count == 0))
            {
                return contentBounds;
            }

            // Keeps this view's horizontal content extent, moves its top down by the first
            // column's content Y, and takes that column's content height.
            Rectangle r = contentBounds;
            Rectangle q = children.First.ContentsBounds;

            r.Y += q.Y;
            r.Height = q.Height;

            return r;
        }
    }

    public override IList<ViewElement> Children
    {
        get
        {
            return children;
        }
    }

    /// <summary>
    /// The row count is taken from the first column, with 0 when there are no columns.
    /// </summary>
    public override int RowCount
    {
        get
        {
            if ((children == null) || (children.Count == 0))
            {
                return 0;
            }

            return children.First.RowCount;
        }
    }

    public override int ColumnCount
    {
        get
        {
            if (children == null)
            {
                return 0;
            }

            return children.Count;
        }
    }

    public override int VisibleRowCount
    {
        get
        {
            if (children.Count > 0)
            {
                return children.First.VisibleRowCount;
            }

            return 0;
        }
    }

    /// <summary>
    /// Uses the count stored by OnScroll when one has been set, otherwise the calendar's own
    /// visible column count.
    /// </summary>
    public override int VisibleColumnCount
    {
        get
        {
            if (visibleColumns != -1)
            {
                return visibleColumns;
            }

            return Calendar.GetVisibleColumnCount();
        }
    }
}
