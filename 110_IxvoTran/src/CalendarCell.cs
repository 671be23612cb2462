/*
 * Draws and hit-tests one calendar cell covering a single time unit for one resource, from the
 * given date truncated to the unit up to one unit later. UpdateLayout splits the client rectangle
 * into a header strip and a contents area and stores both. PaintChildren, GetElementBounds and the
 * header size check read those stored rectangles, so UpdateLayout has to run after the bounds
 * change and before painting. Painting merges a style from day styles, day-of-week styles, an
 * overlay and the selection, and raises draw-item, customize-text and custom-draw events around
 * the default drawing. HitTest turns a mouse point into an exact time inside the range.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

/// <summary>
/// Represents the area associated with a specific date in the calendar.
/// </summary>
class CalendarCell : ViewElementBase
{
    /// <summary>
    /// Unit that sets how long the cell is; it drives the truncation, the range end and the header
    /// text format.
    /// </summary>
    private TimeUnit interruptType;
    /// <summary>
    /// Start of the cell's range, always on a unit boundary because the constructor truncates the
    /// incoming date.
    /// </summary>
    private DateTime from;
    /// <summary>
    /// Start of the range advanced by one unit, e.g. for Week from a Monday to the next Monday.
    /// </summary>
    private DateTime to;
    /// <summary>
    /// Area left after the border, margin and header are taken off; set by UpdateLayout and used
    /// for the contents draw events and the focus frame.
    /// </summary>
    private Rectangle contentsBounds;
    /// <summary>
    /// Header strip set by UpdateLayout; a zero width or height makes painting skip the whole
    /// header.
    /// </summary>
    private Rectangle headerBounds;
    private Resource resource;

    /// <summary>
    /// Initializes the CalendarCell object.
    /// </summary>
    public CalendarCell(Calendar calendar, ViewElement parent,
        Rectangle bounds, DateTime date, Resource resource, TimeUnit interruptType) :
        base(calendar, parent)
    {
        this.interruptType = interruptType;
        // Truncating here means a date such as Thursday 14:30 with a Week unit still yields a cell
        // starting on the week's first day.
        this.from = TruncateToUnit(date, interruptType, calendar);
        this.to = AddUnit(this.from, interruptType, calendar);
        this.resource = resource;
        // Set after the range fields, so anything triggered by the Bounds setter already sees the
        // cell's range and resource.
        Bounds = bounds;
    }

    /// <summary>
    /// Returns the start of the granule in which <code>dat</code> lies, using the specified TimeUnit.
    /// </summary>
    public static DateTime TruncateToUnit(DateTime dat, TimeUnit timeUnit, Calendar calendar)
    {
        // Month and Year use this calendar's own year and month numbering rather than the fixed
        // Gregorian fields of DateTime.
        System.Globalization.Calendar c = calendar.GetCalendar();

        switch (timeUnit)
        {
            case TimeUnit.Second:
                // Removes the ticks past the last whole second, e.g. 10:37:42.5 becomes 10:37:42.
                return new DateTime(dat.Ticks - (dat.Ticks % (TimeSpan.TicksPerSecond)));
            case TimeUnit.Minute:
                // Same tick arithmetic with a 60-second step, so 10:37:42.5 becomes 10:37:00.
                return new DateTime(dat.Ticks - (dat.Ticks % (TimeSpan.TicksPerSecond * 60)));
            case TimeUnit.Hour:
                return new DateTime(dat.Ticks - (dat.Ticks % (TimeSpan.TicksPerHour)));
            case TimeUnit.Day:
                return dat.Date;
            case TimeUnit.Week:
                // Steps back one day at a time, at most six steps, until it reaches the culture's
                // first day of the week. With Monday first, a Thursday goes back three days to
                // Monday.
                DateTime result = dat.Date;
                while (result.DayOfWeek != calendar.GetDateTimeFormatInfo().FirstDayOfWeek)
                {
                    result = result - TimeSpanFactory.OneDay;
                }

                return result;
            case TimeUnit.Month:
                return c.ToDateTime(c.GetYear(dat), c.GetMonth(dat), 1, 0, 0, 0, 0);
            case TimeUnit.Year:
                return c.ToDateTime(c.GetYear(dat), 1, 1, 0, 0, 0, 0);
            default:
                // Any other unit leaves the date unchanged, and AddUnit does the same, so such a
                // cell has from equal to to.
                return dat;
        }
    }

    /// <summary>
    /// Returns the end of the granule in which <code>dat</code> lies, using the specified TimeUnit.
    /// </summary>
    public static DateTime AddUnit(DateTime dat, TimeUnit timeUnit, Calendar calendar)
    {
        // Adds the unit through the globalization calendar, so Month and Year follow that
        // calendar's month lengths and leap years.
        System.Globalization.Calendar c = calendar.GetCalendar();

        switch (timeUnit)
        {
            case TimeUnit.Second:
                return c.AddSeconds(dat, 1);
            case TimeUnit.Minute:
                return c.AddMinutes(dat, 1);
            case TimeUnit.Hour:
                return c.AddHours(dat, 1);
            case TimeUnit.Day:
                return c.AddDays(dat, 1);
            case TimeUnit.Week:
                // A week is a fixed seven days from the truncated start.
                return c.AddDays(dat, 7);
            case TimeUnit.Month:
                return c.AddMonths(dat, 1);
            case TimeUnit.Year:
                return c.AddYears(dat, 1);
            default:
                return dat;
        }
    }

    /// <summary>
    /// Formats and returns the header text in the format "1 Sep" if <code>dat</code>
    /// represents the first day of a month, or in the format "1 Sep 2007" if <code>dat</code>
    /// represents the first day of the year.
    /// If the beginning of the the granularity of dat does not fall on the beginning of a month,
    /// or if the chunk's interruptType is not TimeUnit.Day, the header text is formatted in the
    /// format "1 Sep\n15:20".
    /// </summary>
    /// <param name="dat">A DateTime value, representing the date and/or time of the cell.</param>
    /// <param name="settings">The settings used to format the header.</param>
    /// <returns>A string containing the header text of the cell.</returns>
    protected virtual string GetCellText(DateTime dat, CellSettings settings)
    {
        // Only Day cells get the special first-of-month and first-of-year formats; every other
        // unit always uses GeneralFormat.
        if (Equals(interruptType, TimeUnit.Day))
        {
            System.Globalization.Calendar c = Calendar.GetCalendar();

            int day = c.GetDayOfMonth(dat);
            int mon = c.GetMonth(dat);

            // For example, January 1 takes FirstDayOfYearFormat, March 1 takes
            // FirstDayOfMonthFormat, and March 2 falls through to GeneralFormat.
            if (day == 1)
            {
                // first day of the year
                if (mon == 1)
                {
                    return dat.ToString(settings.FirstDayOfYearFormat, Calendar.GetDateTimeFormatInfo()).Trim();
                }
                else // first day of month
                {
                    return dat.ToString(settings.FirstDayOfMonthFormat, Calendar.GetDateTimeFormatInfo()).Trim();
                }
            }
        }

        // Trim removes any leading or trailing whitespace the format pattern leaves around the
        // text.
        return dat.ToString(settings.GeneralFormat, Calendar.GetDateTimeFormatInfo()).Trim();
    }

    /// <summary>
    /// Draws the primary layer of the chunk.
    /// </summary>
    /// <param name="args">Event data.</param>
    public override void PaintChildren(RenderContext args)
    {
        CellSettings settings = Calendar.CellSettings;
        Rectangle bounds = ClientBounds;
        bool changeSelStyle = true;
        // changeSelStyle comes back false when the highest-priority matching date or day-of-week
        // style forbids selection. That suppresses both the selection style and the focus frame
        // below.
        Style style = GetStyleForRange(ref changeSelStyle, args.OverlayBrush);

        // Computed separately from the selection check inside GetStyleForRange, because the focus
        // frame needs both this result and changeSelStyle.
        bool isSelected = Calendar.Selection.HasRangeOverlap(from, to) &&
            Calendar.IsResourceSelected(resource);

        Painter painter = new Painter(args.Target, Calendar.ImageList);

        bool customDrawn = false;
        // When a draw-item handler reports that it handled the contents, the default background,
        // border and image are skipped. The header and the custom-draw events still run.
        if (Calendar.HasDrawItemListeners())
        {
            // The cell's position among its parent's children identifies it to event handlers.
            int index = Parent.Children.IndexOf(this);
            customDrawn = Calendar.RaiseDrawItem(CustomDrawElements.CellContents,
                style, contentsBounds, "", args.Target, index, from, TimeSpan.Zero, TimeSpan.Zero);
        }

        if (!customDrawn)
        {
            // A fill brush from the render context replaces the style's own fill.
            if (!Equals(args.FillBrush, null))
                painter.FillBackground(bounds, style, args.FillBrush);
            else
                painter.FillBackground(bounds, style);

            painter.DrawBorder(bounds, style);
        }

        // The header is drawn only when UpdateLayout gave it a non-empty area and a header
        // position is configured.
        if (headerBounds.Width > 0 &&
            headerBounds.Height > 0
            && !Equals(settings.HeaderPosition, Position.None))
        {
            string headerText = GetCellText(from, settings);

            int index = Parent.Children.IndexOf(this);
            // Handlers may replace the text; the returned value is used by both the custom and the
            // default header drawing.
            headerText = Calendar.RaiseCustomizeText(CalendarTextElements.CellHeader,
                headerText, index, from, TimeSpan.Zero, TimeSpan.Zero);

            bool headerCustomHandled = false;
            if (Calendar.HasDrawItemListeners())
            {
                headerCustomHandled = Calendar.RaiseDrawItem(CustomDrawElements.CellHeader, style,
                    headerBounds, headerText, args.Target, index, from, TimeSpan.Zero, TimeSpan.Zero);
            }

            if (!headerCustomHandled)
            {
                painter.FillHeaderBackground(headerBounds, style, args.FillBrush);
                painter.DrawHeaderBorder(headerBounds, style);

                // Because from is truncated, this matches today's cell for the Day unit, and for
                // finer units only the cell that starts at midnight today.
                if (from == DateTime.Today && settings.ShowToday == State.Enabled)
                {
                    Point p1 = new Point(), p2 = new Point();
                    int angle = 0;

                    // Each case puts the today line on the header edge that faces the contents and
                    // points the gradient toward that edge.
                    switch (settings.HeaderPosition)
                    {
                        case Position.Left:
                            p1 = new Point(headerBounds.Right - 1, headerBounds.Top);
                            p2 = new Point(headerBounds.Right - 1, headerBounds.Bottom - 1);
                            angle = 0;
                            break;
                        // A top header gets its line along the bottom edge. The 90-degree gradient
                        // runs downward, from fully transparent to alpha 125 at that line.
                        case Position.Top:
                            p1 = new Point(headerBounds.Left, headerBounds.Bottom - 1);
                            p2 = new Point(headerBounds.Right - 1, headerBounds.Bottom - 1);
                            angle = 90;
                            break;
                        case Position.Right:
                            p1 = new Point(headerBounds.Left, headerBounds.Top);
                            p2 = new Point(headerBounds.Left, headerBounds.Bottom - 1);
                            angle = 180;
                            break;
                        case Position.Bottom:
                            p1 = new Point(headerBounds.Left, headerBounds.Top);
                            p2 = new Point(headerBounds.Right - 1, headerBounds.Top);
                            angle = 270;
                            break;
                    }

                    // The gradient fill is drawn only when no fill brush is supplied; the today
                    // line itself is always drawn.
                    if (Equals(args.FillBrush, null))
                    {
                        Rectangle rc = headerBounds;
                        rc.Inflate(1, 1);
                        LinearGradientBrush lb = new LinearGradientBrush(rc,
                                                                         Color.FromArgb(0, settings.TodayFillColor), Color.FromArgb(125, settings.TodayFillColor),
                                                                         angle);

                        painter.Target.FillRectangle(lb, headerBounds);
                        lb.Dispose();
                    }

                    Pen pen = new Pen(settings.TodayColor);
                    painter.Target.DrawLine(pen, p1, p2);
                    pen.Dispose();
                }

                Rectangle textBounds = headerBounds;
                // Negated header border widths are passed so the text area sits inside the header
                // border.
                textBounds = ScheduleHelpers.ClampRectangleToCenter(textBounds, -style.HeaderBorderLeftWidth,
                    -style.HeaderBorderTopWidth,
                    -style.HeaderBorderRightWidth,
                    -style.HeaderBorderBottomWidth);

                // Rotated text applies only to Left and Right headers with RotateHeader enabled.
                if (!Equals(settings.HeaderPosition, Position.Top) &&
                    !Equals(settings.HeaderPosition, Position.Bottom) &&
                    settings.RotateHeader == State.Enabled)
                {
                    // Width and height are swapped for the rotated drawing, so a 20×100 strip
                    // becomes a 100×20 text box.
                    Rectangle rotatedTextBounds = new Rectangle(
                        textBounds.X, textBounds.Y, textBounds.Height, textBounds.Width);

                    painter.DrawHeaderTextRotated(headerText, rotatedTextBounds, style);
                }
                else
                {
                    painter.DrawHeaderText(headerText, textBounds, style);
                }
            }

            // Custom-draw handlers are raised after the default drawing whether or not a draw-item
            // handler took over the header.
            if (Calendar.HasCustomDrawListeners())
            {
                Calendar.RaiseCustomDraw(CustomDrawElements.CellHeader, style, headerBounds,
                    headerText, args.Target, index, from, TimeSpan.Zero, TimeSpan.Zero);
            }
        }

        if (!customDrawn)
        {
            // Each inset is one pixel more than the border width, so the image stays clear of the
            // border line.
            bounds = ScheduleHelpers.ClampRectangleToCenter(bounds,
                -style.BorderLeftWidth - 1,
                -style.BorderTopWidth - 1,
                -style.BorderRightWidth - 1,
                -style.BorderBottomWidth - 1);

            painter.DrawImage(bounds, style);
        }

        if (Calendar.HasCustomDrawListeners())
        {
            int index = Parent.Children.IndexOf(this);
            Calendar.RaiseCustomDraw(CustomDrawElements.CellContents,
                style, contentsBounds, "", args.Target, index, from, TimeSpan.Zero, TimeSpan.Zero);
        }

        // The focus frame is drawn only for a selected cell whose matching styles allow selection
        // and when the selection uses the FocusFrame style.
        if (isSelected && changeSelStyle)
        {
            Selection selection = Calendar.Selection;

            if (Equals(selection.Style, SelectionStyle.FocusFrame))
            {
                Pen pen = selection.Pen;

                Rectangle frameBounds = contentsBounds;
                // GDI+ DrawRectangle covers the pixel at X + Width, so shrinking by one keeps the
                // frame inside contentsBounds.
                frameBounds.Width -= 1;
                frameBounds.Height -= 1;

                args.Target.DrawRectangle(pen, frameBounds);
            }
        }

        // The base call runs last, so anything it paints appears on top of the cell.
        base.PaintChildren(args);
    }

    /// <summary>
    /// Returns bounds of the specified calendar element for the chunk of interest.
    /// </summary>
    /// <param name="element">Specifies the calendar element of interest.</param>
    /// <param name="index">The index of the cell of interest.</param>
    /// <returns>Rectangle object that represents the bounds of the specified calendar element for the chunk.</returns>
    public override Rectangle GetElementBounds(CalendarElement element, int index)
    {
        if (Equals(element, CalendarElement.Cell))
        {
            // The request matches only when the index is this cell's own position among its
            // parent's children; other requests go to the base class.
            if (Parent.Children.IndexOf(this) == index)
            {
                // The union covers the header and the contents, and the result is converted to
                // root coordinates.
                Rectangle unionRect = Rectangle.Union(headerBounds, contentsBounds);
                return ViewElementBase.ToRootBounds(this, unionRect);
            }
        }

        return base.GetElementBounds(element, index);
    }

    /// <summary>
    /// Returns bounds of the specified calendar element for the chunk of interest.
    /// </summary>
    /// <param name="element">Specifies the calendar element of interest.</param>
    /// <param name="index">The index of the cell of interest.</param>
    /// <param name="xlft">Reserved for future use.</param>
    /// <param name="xrt">Reserved for future use.</param>
    /// <param name="wdFst">Reserved for future use.</param>
    /// <returns>Rectangle object that represents the bounds of the specified calendar element.</returns>
    public override Rectangle GetElementBounds(
        CalendarElement element,
        int index,
        int xlft,
        int xrt,
        int wdFst)
    {
        // The extra arguments are ignored and the call is forwarded to the two-argument overload.
        return GetElementBounds(element, index);
    }

    /// <summary>
    /// Processes a tooltip hit test in the client area of the chunk.
    /// </summary>
    /// <param name="coords">The client coordinates of the mouse pointer.</param>
    /// <param name="tooltip">An object that receives the hit test information.</param>
    public override void HitTest(Point coords, HitTestContext tooltip)
    {
        if (ClientBounds.Contains(coords))
        {
            // The flag is OR'ed in so that result flags already set earlier in the hit test are
            // kept.
            tooltip.Result |= HitTestResult.CalendarChunk;
            tooltip.Date = from;
            tooltip.EndDate = to;
            tooltip.Index = Parent.Children.IndexOf(this);
            tooltip.Bounds = ViewElementBase.ToRootBounds(this, ClientBounds);
            // Tells the hit test to stop at this cell.
            tooltip.ShouldStop = true;
            tooltip.Text = from.ToString();

            Rectangle r = ClientBounds;
            double k;
            TimeSpan w;
            TimeSpan tspan;
            if (Equals(Orientation, Orientation.Horizontal))
            {
                if (Calendar.IsRightToLeft)
                {
                    // With right-to-left layout the fraction is measured from the right edge, so
                    // the cell's start time stays on the right.
                    k = (double)(r.Right - coords.X) / (double)r.Width;
                }
                else
                {
                    k = (double)(coords.X - r.Left) / (double)r.Width;
                }

                w = this.to - this.from;
                // The position fraction scales the range length. For a one-day cell 200 pixels
                // wide, a point 50 pixels in gives k = 0.25 and ExactDate = from + 6 h.
                tspan = new TimeSpan((long)(w.Ticks * k));
                tooltip.ExactDate = tooltip.Date + tspan;
            }
            else
            {
                // Vertical cells measure the fraction from the top edge and ignore right-to-left.
                k = (double)(coords.Y - r.Top) / (double)r.Height;
                w = this.to - this.from;
                tspan = new TimeSpan((long)(w.Ticks * k));
                tooltip.ExactDate = tooltip.Date + tspan;
            }
        }
    }

    /// <summary>
    /// Passes the cell to the specified visitor.
    /// </summary>
    /// <param name="visitor">The visitor to accept.</param>
    public override void Accept(ElementVisitor visitor)
    {
        visitor.VisitDayView(this);
    }

    /// <summary>
    /// Updates the internal fields of the chunk object.
    /// </summary>
    public override void UpdateLayout()
    {
        Rectangle bounds = ClientBounds;
        CellSettings settings = Calendar.CellSettings;

        // A cell with both sides zero gets empty header and contents rectangles and skips the rest
        // of the layout.
        if (bounds.Width == 0 && bounds.Height == 0)
        {
            headerBounds = Rectangle.Empty;
            contentsBounds = Rectangle.Empty;
            return;
        }

        bool dummyFlag = true;
        // Only the border widths of the merged style are needed here, so no base brush is passed
        // and the selection flag is discarded.
        Style style = GetStyleForRange(ref dummyFlag, null);

        bounds = ScheduleHelpers.ClampRectangleToCenter(bounds,
            -style.BorderLeftWidth,
            -style.BorderTopWidth,
            -style.BorderRightWidth,
            -style.BorderBottomWidth);

        // The margin is taken off every side after the border.
        bounds.Inflate(-settings.Margin, -settings.Margin);

        // A HeaderSize of 0 makes the header take the full remaining width for Left or Right, or
        // the full height for Top or Bottom.
        int thickness = settings.HeaderSize;
        if (thickness == 0)
        {
            if (Equals(settings.HeaderPosition, Position.Left)
            || Equals(settings.HeaderPosition, Position.Right))
                thickness = bounds.Width;
            else
                thickness = bounds.Height;
        }

        // Each case clamps the thickness to the available size and cuts the header off that side.
        // For example, a 100×60 area with a Top header of 18 gives an 18-high header and a 42-high
        // contents area below it.
        switch (settings.HeaderPosition)
        {
            case Position.Left:
                {
                    if (thickness > bounds.Width)
                        thickness = bounds.Width;

                    headerBounds = new Rectangle(
                        bounds.X,
                        bounds.Y,
                        thickness,
                        bounds.Height);

                    bounds.X += thickness;
                    bounds.Width -= thickness;
                    break;
                }
            case Position.Top:
                {
                    if (thickness > bounds.Height)
                        thickness = bounds.Height;

                    headerBounds = new Rectangle(
                        bounds.X,
                        bounds.Y,
                        bounds.Width,
                        thickness);

                    bounds.Y += thickness;
                    bounds.Height -= thickness;
                    break;
                }
            case Position.Right:
                {
                    if (thickness > bounds.Width)
                        thickness = bounds.Width;

                    headerBounds = new Rectangle(
                        bounds.Right - thickness,   // X
                        bounds.Y,                   // Y
                        thickness,                  // width
                        bounds.Height);             // height

                    // X is not moved for a right header; narrowing the area is enough to leave the
                    // header on the right.
                    bounds.Width -= thickness;
                    break;
                }
            case Position.Bottom:
                {
                    if (thickness > bounds.Height)
                        thickness = bounds.Height;

                    headerBounds = new Rectangle(
                        bounds.X,
                        bounds.Bottom - thickness,
                        bounds.Width,
                        thickness);

                    bounds.Height -= thickness;
                    break;
                }
        }

        // When the header position matches none of the cases, the whole inset area becomes the
        // contents and headerBounds keeps its previous value.
        contentsBounds = bounds;
    }

    /// <summary>
    /// Builds the cell's style from the base cell style, an optional brush layer, matching date and
    /// day-of-week styles in ascending priority, the overlay style and the selection style. The
    /// flag passed by reference receives the AllowSelect of the highest-priority match, and stays
    /// as passed when nothing matches.
    /// </summary>
    private Style GetStyleForRange(ref bool changeSelStyle, IxvoTran.Drawing.Brush baseBrush)
    {
        Style style = Calendar.CellSettings.Style;

        if (baseBrush != null)
            style = new Style(new Style() { Brush = baseBrush }, style);

        // Styles are keyed by priority, so the loop at the end applies them from lowest to highest
        // priority, and a later style with an equal priority replaces an earlier one.
        SortedList styles = new SortedList();
        int prevPriority = int.MinValue;
        foreach (DateStyle ds in Calendar.DayStyles)
        {
            // A date style matches when the cell's start lies within its From–To range, ends
            // included.
            if (ds.From <= from && from <= ds.To)
            {
                // The strict comparison means that when priorities tie, the first style seen keeps
                // control of AllowSelect, even though the later one replaces it in the list.
                if (ds.Priority > prevPriority)
                {
                    changeSelStyle = ds.AllowSelect;
                    prevPriority = ds.Priority;
                }

                styles[ds.Priority] = ds.Style;
            }
        }

        foreach (DayOfWeekStyle ds in Calendar.DayOfWeekStyles)
        {
            if (from.DayOfWeek == ds.DayOfWeek)
            {
                if (ds.Priority > prevPriority)
                {
                    changeSelStyle = ds.AllowSelect;
                    prevPriority = ds.Priority;
                }

                styles[ds.Priority] = ds.Style;
            }
        }

        foreach (Style s in styles.Values)
            style = new Style(s, style);

        // OverlayStyle is null in this class, so this layer applies only when a subclass supplies
        // one.
        if (OverlayStyle != null)
            style = new Style(OverlayStyle, style);

        // When selection is not allowed, the selection style is never added.
        if (!changeSelStyle)
            return style;

        Selection sel = Calendar.Selection;
        if (sel.HasRangeOverlap(from, to) &&
            Calendar.IsResourceSelected(resource))
        {
            style = new Style(sel.SelectedElementsStyle, style);
        }

        return style;
    }

    public override Rectangle HeaderBounds
    {
        get { return headerBounds; }
    }

    public override Rectangle ContentsBounds
    {
        get { return contentsBounds; }
    }

    /// <notes>Returns date of the area in back-end time.</notes>
    public override DateTime GetStartTime()
    {
        return from;
    }

    /// <notes>Returns date of the area in back-end time.</notes>
    public override DateTime GetEndTime()
    {
        return to;
    }

    /// <summary>
    /// Returns the resource this calendar chunk is associated with.
    /// </summary>
    public override Resource GetFirstResource()
    {
        return resource;
    }

    /// <summary>
    /// Returns the resource this calendar chunk is associated with (if any).
    /// </summary>
    public override Resource GetLastResource()
    {
        return resource;
    }

    /// <inheritdoc/>
    public override DateTime GetRangeStart()
    {
        return from;
    }

    /// <inheritdoc/>
    public override DateTime GetRangeEnd()
    {
        return to;
    }

    /// <summary>
    /// Gets the overlay style of the chunk.
    /// </summary>
    public virtual Style OverlayStyle
    {
        // Always null here, and the setter ignores its value.
        get { return null; }
        set { }
    }

    /// <summary>
    /// Gets the orientation of the chunk.
    /// </summary>
    public override Orientation Orientation
    {
        get
        {
            // A cell without a parent falls back to the base orientation; otherwise it takes its
            // parent's orientation, which HitTest uses to choose between the X and Y axes.
            if (Parent == null)
            {
                return base.Orientation;
            }

            return Parent.Orientation;
        }
    }
}
