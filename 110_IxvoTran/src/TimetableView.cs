/*
 * Lays out, paints and hit-tests a timetable view made of day columns, one per date or one per
 * date and resource pair, with an optional group-header band and one or two timelines running
 * along the time axis. Visit builds the column list. UpdateLayout cuts the client area into the
 * timeline strips, the group band and the leftover contentArea. OnRepaintRequested places each
 * column inside contentArea according to the scroll position, and PaintChildren and HitTest then
 * work from those stored rectangles. Orientation decides which axis holds the columns: when
 * vertical, columns sit side by side and ScrollPosition.X indexes them; otherwise they stack as
 * rows and ScrollPosition.Y indexes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

/// <summary>
/// View element that owns the timetable's day columns and the areas around them. Its rectangle
/// fields are in this element's own coordinates and are turned into root coordinates only when they
/// are handed to callers.
/// </summary>
internal class TimetableView : ViewElementBase
{
    /// <summary>
    /// Cue images drawn at the ends of a timeline when timed items lie before or after the visible
    /// time range. They are loaded once in the constructor, and the drawing and cue hit-testing
    /// methods both size their rectangles from them, so what is drawn and what reacts to the mouse
    /// stay the same size.
    /// </summary>
    private Bitmap moreItemsUpImage;
    private Bitmap moreItemsDownImage;
    private Bitmap moreItemsLeftImage;
    private Bitmap moreItemsRightImage;
    /// <summary>
    /// Row and column counts fixed from outside through OnScroll. The value -1 means "not fixed",
    /// and VisibleRowCount and VisibleColumnCount then compute the count from the layout. Visit
    /// also passes these values to each new column.
    /// </summary>
    private int fixedRowCount;
    private int fixedColumnCount;
    /// <summary>
    /// Band holding one header cell per group of consecutive columns. It is empty unless the
    /// calendar is grouped and the style has a header font. UpdateLayout sets it, and
    /// PaintChildren, HitTest and GetElementBounds test for a non-empty size before using it.
    /// </summary>
    private Rectangle groupHeaderBounds;
    /// <summary>
    /// Value returned by HeaderBounds. It is the group band when one exists; otherwise it is the
    /// union of the header rectangles of the visible columns.
    /// </summary>
    private Rectangle columnHeaderBounds;
    /// <summary>
    /// Strip holding the first timeline. It stays empty when TimelineSize is 0, and the drawing and
    /// hit-testing methods skip empty strips.
    /// </summary>
    private Rectangle timelineBounds;
    /// <summary>
    /// Strip holding the optional second timeline. UpdateLayout fills it only when
    /// SecondTimelineStyle is not Near, and it is drawn with SecondTimelineOffset hours added to
    /// every label.
    /// </summary>
    private Rectangle secondTimelineBounds;
    /// <summary>
    /// Area left after the border, the timelines and the group band are removed. Columns are
    /// positioned inside it, and the timelines align their segments with it.
    /// </summary>
    private Rectangle contentArea;
    /// <summary>
    /// Columns in scroll order: a column's index here is the value compared against ScrollPosition.
    /// The list is rebuilt by Visit.
    /// </summary>
    private ElementList columns;

    public TimetableView(Calendar calendar, ViewElement parent, Rectangle bounds) : base(calendar, parent)
    {
        // Both counts start as "not fixed" before Visit runs, because Visit forwards them to every
        // column it creates.
        fixedRowCount = -1;
        fixedColumnCount = -1;
        moreItemsUpImage = Calendar.Images[StringResources.GetString(20075)] as Bitmap;
        moreItemsDownImage = Calendar.Images[StringResources.GetString(19970)] as Bitmap;
        moreItemsLeftImage = Calendar.Images[StringResources.GetString(20019)] as Bitmap;
        moreItemsRightImage = Calendar.Images[StringResources.GetString(20026)] as Bitmap;
        // Visit runs before Bounds is assigned, so the column list already exists when the bounds
        // change.
        Visit();
        Bounds = bounds;
    }

    /// <summary>
    /// Paints, in order, the background and border, the timelines (except in vertical
    /// right-to-left), a separator line, the group-header cells and then the child columns. In
    /// vertical right-to-left the timelines are painted last, after the reversed children, so they
    /// end up on top of the columns.
    /// </summary>
    public override void PaintChildren(RenderContext context)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        Rectangle client = ClientBounds;
        Style style = settings.Style;
        Painter painter = new Painter(context.Target, Calendar.ImageList);
        painter.FillBackground(client, style, context.FillBrush);
        painter.DrawBorder(client, style);
        // Negative insets shrink the client rectangle by the border widths, so the separator line
        // and later drawing stay inside the border.
        client = ScheduleHelpers.ClampRectangleToCenter(client, -style.BorderLeftWidth, -style.BorderTopWidth, -style.BorderRightWidth, -style.BorderBottomWidth);
        if (settings.IsHorizontal || !Calendar.IsRightToLeft)
        {
            DrawTimelines(context, painter, settings);
        }

        // Separator at the leading edge of contentArea, between the timeline or group band and the
        // columns. It is a vertical line at contentArea.Left when the orientation is vertical, and
        // a horizontal line at contentArea.Top otherwise. The pen is disposed right after use.
        Pen linePen = new Pen(settings.CellStyle.LineColor);
        if (settings.IsVertical)
        {
            context.Target.DrawLine(linePen, contentArea.Left, client.Top, contentArea.Left, client.Bottom - 1);
        }
        else
        {
            context.Target.DrawLine(linePen, client.Left, contentArea.Top, client.Right - 1, contentArea.Top);
        }

        linePen.Dispose();
        if (groupHeaderBounds.Width > 0 && groupHeaderBounds.Height > 0)
        {
            if (columns.Count > 0)
            {
                // Window of visible column indices: it starts at the scroll position on the column
                // axis and holds VisibleColumnCount columns when vertical, or VisibleRowCount
                // otherwise.
                int visibleCount;
                int firstIndex;
                int index;
                if (settings.IsVertical)
                {
                    visibleCount = VisibleColumnCount;
                    firstIndex = ScrollPosition.X;
                    index = firstIndex;
                }
                else
                {
                    visibleCount = VisibleRowCount;
                    firstIndex = ScrollPosition.Y;
                    index = firstIndex;
                }

                int groupSize;
                bool handled = false;
                // A custom-draw handler can take over the whole band. If it does, the per-group
                // cells are skipped, but the post-draw event for the band is still raised below.
                if (Calendar.HasCustomDraw())
                {
                    handled = Calendar.RaiseCustomDraw(CustomDrawElements.TimetableGroupHeader, style, groupHeaderBounds, "", context.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
                }

                if (!handled)
                {
                    // groupSize is the number of consecutive columns that share one header cell.
                    // It must match the column order Visit builds. With ReverseGrouping disabled,
                    // columns run date-major, so a group is all resources of one date. Otherwise
                    // they run resource-major, so a group is all dates of one resource.
                    if (settings.ReverseGrouping == State.Disabled)
                    {
                        groupSize = Calendar.GetGroupResources().Count;
                    }
                    else
                    {
                        groupSize = settings.Dates.Count;
                    }

                    // The first group may be partly scrolled off, so its count is only the rest of
                    // that group. Example: groupSize 3 and firstIndex 4 give 4 % 3 = 1, so count =
                    // 2, covering columns 4 and 5. The count is then clipped so it does not run
                    // past the end of the visible window.
                    int count = groupSize - index % groupSize;
                    if (index + count > firstIndex + visibleCount)
                    {
                        count = firstIndex + visibleCount - index;
                    }

                    // Each pass spans one group. It joins the header rectangles of the group's
                    // first and last column, which are stored relative to their column and so are
                    // offset by the column bounds first. It then stretches the result across the
                    // band's fixed dimension to get the cell.
                    while (index < firstIndex + visibleCount)
                    {
                        Rectangle groupBounds = columns[index].HeaderBounds;
                        Rectangle firstBounds = columns[index].Bounds;
                        groupBounds.Offset(firstBounds.X, firstBounds.Y);
                        Rectangle lastHeader = columns[index + count - 1].HeaderBounds;
                        Rectangle lastBounds = columns[index + count - 1].Bounds;
                        lastHeader.Offset(lastBounds.X, lastBounds.Y);
                        groupBounds = Rectangle.Union(groupBounds, lastHeader);
                        Rectangle cell;
                        if (settings.IsVertical)
                        {
                            cell = new Rectangle(groupBounds.X, groupHeaderBounds.Y, groupBounds.Width, groupHeaderBounds.Height);
                        }
                        else
                        {
                            cell = new Rectangle(groupHeaderBounds.X, groupBounds.Y, groupHeaderBounds.Width, groupBounds.Height);
                        }

                        string text;
                        // The label is the first column's date when grouping by date, or its
                        // resource name when grouping by resource.
                        DateTime date = columns[index].GetStartTime().Date;
                        bool cellHandled;
                        if (settings.ReverseGrouping == State.Disabled)
                        {
                            text = date.ToString(settings.HeaderDateFormat, Calendar.GetFormatInfo()).Trim();
                        }
                        else
                        {
                            Resource resource = (columns[index] as TimetableDayColumn).Resource;
                            text = Calendar.GetResourceName(resource);
                        }

                        // index / SubColumnsPerGroup is passed as the group number. Example: with
                        // 3 resources, column index 4 belongs to group 1.
                        text = Calendar.GetElementText(CalendarTextElements.TimetableGroupHeader, text, index / SubColumnsPerGroup, date, TimeSpan.Zero, TimeSpan.Zero);
                        cellHandled = false;
                        if (Calendar.HasCustomDraw())
                        {
                            cellHandled = Calendar.RaiseCustomDraw(CustomDrawElements.TimetableGroupHeaderCell, style, cell, text, context.Target, index / SubColumnsPerGroup, date, TimeSpan.Zero, TimeSpan.Zero);
                        }

                        if (!cellHandled)
                        {
                            painter.FillHeaderBackground(cell, style, context.FillBrush);
                            painter.DrawHeaderBorder(cell, style);
                            // The cell is shrunk by the header border before the text is drawn,
                            // and widened back afterwards, so the post-draw event receives the
                            // full cell.
                            cell = ScheduleHelpers.ClampRectangleToCenter(cell, -style.HeaderBorderLeftWidth, -style.HeaderBorderTopWidth, -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);
                            // Text is rotated only in horizontal orientation with
                            // RotateHeaderTexts enabled. Width and height are swapped so the
                            // rotated text gets the cell's long side.
                            if (settings.IsVertical || settings.RotateHeaderTexts == State.Disabled)
                            {
                                painter.DrawHeaderText(text, cell, style);
                            }
                            else
                            {
                                Rectangle rotated = cell;
                                rotated.Width = cell.Height;
                                rotated.Height = cell.Width;
                                painter.DrawHeaderTextRotated(text, rotated, style);
                            }

                            cell = ScheduleHelpers.ClampRectangleToCenter(cell, style.HeaderBorderLeftWidth, style.HeaderBorderTopWidth, style.HeaderBorderRightWidth, style.HeaderBorderBottomWidth);
                        }

                        if (Calendar.HasPostDraw())
                        {
                            Calendar.RaisePostDraw(CustomDrawElements.TimetableGroupHeaderCell, style, cell, text, context.Target, index / SubColumnsPerGroup, date, TimeSpan.Zero, TimeSpan.Zero);
                        }

                        // After the first, possibly partial, group every group starts on a
                        // multiple of groupSize and gets the full count, again clipped at the end
                        // of the visible window.
                        index += count;
                        count = groupSize;
                        if (index + count > firstIndex + visibleCount)
                        {
                            count = firstIndex + visibleCount - index;
                        }
                    }
                }

                if (Calendar.HasPostDraw())
                {
                    Calendar.RaisePostDraw(CustomDrawElements.TimetableGroupHeader, style, groupHeaderBounds, "", context.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
                }
            }
        }

        // Vertical right-to-left paints the children in reverse order and then the timelines;
        // every other case uses the base order and has already drawn the timelines above.
        if (settings.IsVertical && Calendar.IsRightToLeft)
        {
            PaintChildrenReversed(context);
        }
        else
        {
            base.PaintChildren(context);
        }

        if (settings.IsVertical && Calendar.IsRightToLeft)
        {
            DrawTimelines(context, painter, settings);
        }
    }

    /// <summary>
    /// Returns root-coordinate bounds for the group band, when it has a size, and for timeline 0 or
    /// 1. Anything else, including an empty group band or another timeline index, falls through to
    /// the base class.
    /// </summary>
    public override Rectangle GetElementBounds(CalendarElement element, int index)
    {
        if (element == CalendarElement.TimetableGroupHeader)
        {
            if (groupHeaderBounds.Width > 0 && groupHeaderBounds.Height > 0)
            {
                return ViewElementBase.ToRootBounds(this, groupHeaderBounds);
            }
        }

        if (element == CalendarElement.TimetableTimeline)
        {
            if (index == 0)
            {
                return ViewElementBase.ToRootBounds(this, timelineBounds);
            }
            else if (index == 1)
            {
                return ViewElementBase.ToRootBounds(this, secondTimelineBounds);
            }
        }

        return base.GetElementBounds(element, index);
    }

    /// <summary>
    /// Row, column and subIndex are ignored; the lookup depends only on the element and the index.
    /// </summary>
    public override Rectangle GetElementBounds(CalendarElement element, int index, int row, int column, int subIndex)
    {
        return GetElementBounds(element, index);
    }

    /// <summary>
    /// Tests in order: group-header cells, then the more-items cues on the timelines, then the base
    /// class. Each later stage runs only if ShouldStop is still false.
    /// </summary>
    public override void HitTest(Point point, HitTestContext context)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        if (groupHeaderBounds.Contains(point))
        {
            if (columns.Count > 0)
            {
                // ShouldStop is set as soon as the point is inside the band and columns exist. A
                // point in the band that hits no cell therefore still stops further testing.
                context.ShouldStop = true;
                int visibleCount;
                int groupSize;
                int firstIndex;
                int index;
                int count;
                if (settings.IsVertical)
                {
                    visibleCount = VisibleColumnCount;
                    firstIndex = ScrollPosition.X;
                }
                else
                {
                    visibleCount = VisibleRowCount;
                    firstIndex = ScrollPosition.Y;
                }

                index = firstIndex;
                if (settings.ReverseGrouping == State.Disabled)
                {
                    groupSize = Calendar.GetGroupResources().Count;
                }
                else
                {
                    groupSize = settings.Dates.Count;
                }

                // Same group walk as in PaintChildren: a partial first group, then full groups
                // clipped to the visible window, so the tested cells match the painted ones.
                count = groupSize - index % groupSize;
                if (index + count > firstIndex + visibleCount)
                {
                    count = firstIndex + visibleCount - index;
                }

                while (index < firstIndex + visibleCount)
                {
                    Rectangle groupBounds = columns[index].HeaderBounds;
                    Rectangle firstBounds = columns[index].Bounds;
                    groupBounds.Offset(firstBounds.X, firstBounds.Y);
                    Rectangle lastHeader = columns[index + count - 1].HeaderBounds;
                    Rectangle lastBounds = columns[index + count - 1].Bounds;
                    lastHeader.Offset(lastBounds.X, lastBounds.Y);
                    groupBounds = Rectangle.Union(groupBounds, lastHeader);
                    Rectangle cell;
                    if (settings.IsVertical)
                    {
                        cell = new Rectangle(groupBounds.X, groupHeaderBounds.Y, groupBounds.Width, groupHeaderBounds.Height);
                    }
                    else
                    {
                        cell = new Rectangle(groupHeaderBounds.X, groupBounds.Y, groupHeaderBounds.Width, groupBounds.Height);
                    }

                    if (cell.Contains(point))
                    {
                        DateTime date;
                        if (settings.IsVertical)
                        {
                            // A 5-pixel zone at either end of the cell, measured along the axis
                            // the groups are laid out on, reports GroupHeaderEdge instead of
                            // GroupHeader. Only a GroupHeader hit fills in context.Text.
                            if (cell.Left <= point.X && point.X <= cell.Left + 5 || cell.Right - 5 <= point.X && point.X <= cell.Right)
                            {
                                context.Result |= HitTestResult.GroupHeaderEdge;
                            }
                            else
                            {
                                if (settings.ReverseGrouping == State.Disabled)
                                {
                                    date = columns[index].GetStartTime().Date;
                                    context.Text = date.ToString(settings.HeaderDateFormat, Calendar.GetFormatInfo()).Trim();
                                }
                                else
                                {
                                    context.Text = Calendar.GetResourceName((columns[index] as TimetableDayColumn).Resource);
                                }

                                context.Result |= HitTestResult.GroupHeader;
                            }
                        }
                        else if (cell.Top <= point.Y && point.Y <= cell.Top + 5 || cell.Bottom - 5 <= point.Y && point.Y <= cell.Bottom)
                        {
                            context.Result |= HitTestResult.GroupHeaderEdge;
                        }
                        else
                        {
                            if (settings.ReverseGrouping == State.Disabled)
                            {
                                date = columns[index].GetStartTime().Date;
                                context.Text = date.ToString(settings.HeaderDateFormat, Calendar.GetFormatInfo()).Trim();
                            }
                            else
                            {
                                context.Text = Calendar.GetResourceName((columns[index] as TimetableDayColumn).Resource);
                            }

                            context.Result |= HitTestResult.GroupHeader;
                        }

                        // Both kinds of hit return the cell in root coordinates and the start time
                        // of the group's first column, then end the walk.
                        context.Bounds = ViewElementBase.ToRootBounds(this, cell);
                        context.Date = columns[index].GetStartTime();
                        break;
                    }

                    index += count;
                    count = groupSize;
                    if (index + count > firstIndex + visibleCount)
                    {
                        count = firstIndex + visibleCount - index;
                    }
                }
            }
        }

        // Cue testing follows the same conditions as DrawTimelines, so a cue is tested only on a
        // timeline where it could have been drawn.
        if (!context.ShouldStop && settings.ShowMoreItemsCue == State.Enabled)
        {
            if (timelineBounds.Width > 0 && timelineBounds.Height > 0)
            {
                bool testFirst = true;
                if (secondTimelineBounds.Width > 0 && secondTimelineBounds.Height > 0 && settings.SecondTimelineStyle == IxvoTran.Scheduling.Alignment.Near)
                {
                    testFirst = false;
                }

                if (testFirst)
                {
                    HitTestMoreItemsCue(timelineBounds, point, context);
                }
            }

            if (!context.ShouldStop && secondTimelineBounds.Width > 0 && secondTimelineBounds.Height > 0 && settings.SecondTimelineStyle != IxvoTran.Scheduling.Alignment.Near)
            {
                HitTestMoreItemsCue(secondTimelineBounds, point, context);
            }
        }

        if (!context.ShouldStop)
        {
            base.HitTest(point, context);
        }
    }

    /// <summary>
    /// A column counts as visible when its list index falls inside the scroll window. Example:
    /// scroll 2 with 3 visible gives the window 2..4. An element not in the list has index -1 and
    /// is reported visible only if the window starts below 0.
    /// </summary>
    public override bool IsChildVisible(ViewElement child)
    {
        int index = columns.IndexOf(child);
        int first;
        int last;
        if (Calendar.TimetableSettings.IsVertical)
        {
            first = ScrollPosition.X;
            last = ScrollPosition.X + VisibleColumnCount - 1;
        }
        else
        {
            first = ScrollPosition.Y;
            last = ScrollPosition.Y + VisibleRowCount - 1;
        }

        if (index >= first && index <= last)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Draws the first timeline with no hour offset. The second is drawn only when it has a size
    /// and its style is not Near; it uses SecondTimelineOffset hours and always shows cues.
    /// </summary>
    private void DrawTimelines(RenderContext context, Painter painter, TimetableSettings settings)
    {
        if (timelineBounds.Width > 0)
        {
            if (timelineBounds.Height > 0)
            {
                bool showCues = true;
                // The first timeline hides its cues only when a non-empty second timeline is
                // styled Near; otherwise the first timeline shows them.
                if (secondTimelineBounds.Width > 0 && secondTimelineBounds.Height > 0 && settings.SecondTimelineStyle == IxvoTran.Scheduling.Alignment.Near)
                {
                    showCues = false;
                }

                DrawTimeline(context, timelineBounds, painter, 0, showCues);
            }
        }

        if (secondTimelineBounds.Width > 0 && secondTimelineBounds.Height > 0 && settings.SecondTimelineStyle != IxvoTran.Scheduling.Alignment.Near)
        {
            DrawTimeline(context, secondTimelineBounds, painter, settings.SecondTimelineOffset, true);
        }
    }

    /// <summary>
    /// Chooses the drawing routine by orientation. Both routines share the same time arithmetic and
    /// differ only in which axis the segments advance along.
    /// </summary>
    private void DrawTimeline(RenderContext context, Rectangle bounds, Painter painter, int hourOffset, bool showCues)
    {
        if (Calendar.TimetableSettings.IsVertical)
        {
            DrawVerticalTimeline(context, bounds, painter, hourOffset, showCues);
            return;
        }

        DrawHorizontalTimeline(context, bounds, painter, hourOffset, showCues);
    }

    /// <summary>
    /// Draws a timeline whose segments run top to bottom and match the rows of the columns. The
    /// steps are: background, one tick and label per segment, an optional current-time marker, and
    /// optional more-items cues.
    /// </summary>
    private void DrawVerticalTimeline(RenderContext context, Rectangle bounds, Painter painter, int hourOffset, bool showCues)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        bool rightToLeft = Calendar.IsRightToLeft;
        // The timeline style is built from TimelineStyle together with the view's Style.
        Style style = new Style(settings.TimelineStyle, settings.Style);
        bool handled = false;
        if (Calendar.HasCustomDraw())
        {
            handled = Calendar.RaiseCustomDraw(CustomDrawElements.TimetableTimeline, style, bounds, "", painter.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
        }

        if (!handled)
        {
            painter.FillHeaderBackground(bounds, style, context.FillBrush);
            painter.DrawHeaderBorder(bounds, style);
        }

        if (Calendar.HasPostDraw())
        {
            Calendar.RaisePostDraw(CustomDrawElements.TimetableTimeline, style, bounds, "", painter.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
        }

        bool isRound = settings.IsRound;
        Rectangle area = contentArea;
        int segmentSize;
        int segmentCount;
        int firstSegment;
        if (columns.Count > 0)
        {
            // The segment area starts below the first column's ContentsBounds.Y, so timeline
            // segment i lines up with time row i of the columns rather than with their headers.
            Rectangle contents = columns.First.ContentsBounds;
            area.Y += contents.Y;
            area.Height -= contents.Y;
        }

        segmentSize = SegmentSize;
        // Integer division, so a partial segment at the bottom is not drawn. Example: height 430
        // with 20-pixel segments gives 21 segments.
        segmentCount = area.Height / segmentSize;
        firstSegment = ScrollPosition.Y;
        // The round layout splits the strip in two: the hour label goes in one half and the minute
        // or AM/PM label in the other, with a tick line at the top of each segment.
        if (isRound)
        {
            // Padding is capped at 50 percent of the strip width, and nearEdge and farEdge are
            // inset by it from each side. Example: width 80 with padding 25 gives nearEdge
            // Left+20, middle Left+40 and farEdge Right-20.
            int padding = System.Math.Min(50, settings.TimelinePadding);
            int middle = bounds.Left + bounds.Width / 2;
            int farEdge = bounds.Right - bounds.Width * padding / 100;
            int nearEdge = bounds.Left + bounds.Width * padding / 100;
            TimeSpan endTime = TimeSpanFactory.FromMinutes(settings.RealEndTime);
            for (int i = 0; i < segmentCount; i++)
            {
                // Time at segment i = StartTime + hourOffset + CellTime × (firstSegment + i).
                // Example: StartTime 480 minutes, 30-minute cells, firstSegment 2 and i = 1 give
                // 8:00 + 1:30 = 9:30. The loop stops once the time passes RealEndTime.
                TimeSpan time = TimeSpanFactory.FromMinutes(settings.StartTime) + TimeSpanFactory.FromHours(hourOffset) + new TimeSpan(settings.CellTime.Ticks * (firstSegment + i));
                if (time > endTime)
                {
                    break;
                }

                // minutes is the position inside the current block of GroupHourCount hours.
                // Example: 2-hour groups at 9:30 give 570 % 120 = 90.
                int groupMinutes = settings.GroupHourCount * 60;
                int minutes = (int)time.TotalMinutes % groupMinutes;
                int hour = time.Hours;
                string hourText = new DateTime(1, 1, 1, hour, 0, 0).ToString(settings.GetHourFormatText(), Calendar.GetFormatInfo()).Trim();
                // hourStart and hourEnd bracket the clock hour that contains the segment and are
                // passed to the text and post-draw events. Example: 9:30 gives 9:00 to 10:00.
                TimeSpan hourStart = new TimeSpan(time.Ticks - time.Ticks % TimeSpan.TicksPerHour);
                TimeSpan hourEnd = hourStart + TimeSpanFactory.OneHour;
                hourText = Calendar.GetElementText(CalendarTextElements.TimetableTimelineHour, hourText, 0, DateTime.MinValue, hourStart, hourEnd);
                Rectangle hourBounds = Rectangle.Empty;
                int cellMinutes = (int)settings.CellTime.TotalMinutes;
                // The number of segments from here to the end of the group, capped by the segments
                // left in view, so the hour label spans the whole group. Example: 120-minute
                // group, minutes 90 and 30-minute cells give 30 / 30 = 1 segment.
                int cellsInGroup = System.Math.Min(segmentCount - i, (groupMinutes - minutes) / cellMinutes);
                // The hour label goes in the right half for right-to-left and in the left half
                // otherwise; the minute label takes the other half.
                if (rightToLeft)
                {
                    hourBounds.X = bounds.X + bounds.Width / 2;
                    hourBounds.Y = area.Y + i * segmentSize;
                    hourBounds.Width = bounds.Width / 2;
                    hourBounds.Height = segmentSize * cellsInGroup;
                }
                else
                {
                    hourBounds.X = bounds.X;
                    hourBounds.Y = area.Top + i * segmentSize;
                    hourBounds.Width = bounds.Width / 2;
                    hourBounds.Height = segmentSize * cellsInGroup;
                }

                int totalMinutes = (int)time.TotalMinutes;
                // A segment that starts a group gets a full-width tick from the near or far edge;
                // other segments get a half tick starting at the middle.
                if (rightToLeft)
                {
                    painter.DrawLine(totalMinutes % groupMinutes == 0 ? farEdge : middle, hourBounds.Top, nearEdge, hourBounds.Top, style);
                }
                else
                {
                    painter.DrawLine(totalMinutes % groupMinutes == 0 ? nearEdge : middle, hourBounds.Top, farEdge, hourBounds.Top, style);
                }

                // The hour-cell post-draw event and the hour label are produced for segments that
                // start a group and also for the first visible segment, so a group scrolled partly
                // out of view still gets a label.
                if (minutes == 0 || i == 0)
                {
                    Rectangle hourCell = Rectangle.Empty;
                    hourCell.X = bounds.X;
                    hourCell.Y = area.Top + i * segmentSize;
                    hourCell.Width = bounds.Width;
                    hourCell.Height = segmentSize * cellsInGroup;
                    if (Calendar.HasPostDraw())
                    {
                        Calendar.RaisePostDraw(CustomDrawElements.TimetableTimelineHourCell, style, hourCell, hourText, painter.Target, 0, DateTime.MinValue, hourStart, hourEnd);
                    }
                }

                Rectangle minuteBounds = Rectangle.Empty;
                if (rightToLeft)
                {
                    minuteBounds.X = bounds.Left;
                    minuteBounds.Y = area.Top + i * segmentSize;
                    minuteBounds.Width = middle - bounds.Left;
                    minuteBounds.Height = segmentSize;
                }
                else
                {
                    minuteBounds.X = middle;
                    minuteBounds.Y = area.Top + i * segmentSize;
                    minuteBounds.Width = bounds.Right - middle;
                    minuteBounds.Height = segmentSize;
                }

                bool hasDesignator = false;
                string minuteText = "";
                // With ShowAM enabled, a designator replaces the minute text on the first segment,
                // where noon is crossed (PM), and where the hour drops from the previous segment
                // (AM). Example: 30-minute cells at 12:00 after 11:30 give PM; 0:00 after 23:30
                // gives AM, because 0 < 23.
                if (settings.ShowAM == State.Enabled)
                {
                    if (i == 0)
                    {
                        if (time.Hours >= 12)
                        {
                            minuteText = Calendar.GetFormatInfo().PMDesignator;
                        }
                        else
                        {
                            minuteText = Calendar.GetFormatInfo().AMDesignator;
                        }
                    }
                    else if (time.Hours >= 12 && (time - settings.CellTime).Hours < 12)
                    {
                        minuteText += Calendar.GetFormatInfo().PMDesignator;
                    }
                    else if (time.Hours < (time - settings.CellTime).Hours)
                    {
                        minuteText += Calendar.GetFormatInfo().AMDesignator;
                    }

                    if (minuteText.Length != 0)
                    {
                        hasDesignator = true;
                    }
                }

                if (!hasDesignator)
                {
                    // Without a designator, the minute text appears only at the start of a group,
                    // or on every segment when ShowMinutesInHourHeaders is enabled. It is
                    // formatted from minutes, the Colons style adds a prefix string, and Hidden
                    // leaves it empty.
                    if (minutes == 0 || settings.ShowMinutesInHourHeaders == State.Enabled)
                    {
                        string format = "";
                        switch (settings.MinuteFormat)
                        {
                            case MinuteFormat.Colons:
                                format = StringResources.GetString(18924);
                                break;
                            case MinuteFormat.LeadingZero:
                                format = StringResources.GetString(18924);
                                break;
                            case MinuteFormat.NoLeadingZero:
                                format = "";
                                break;
                        }

                        if (settings.MinuteFormat != MinuteFormat.Hidden)
                        {
                            minuteText = minutes.ToString(format);
                            if (settings.MinuteFormat == MinuteFormat.Colons)
                            {
                                minuteText = StringResources.GetString(18864) + minuteText;
                            }
                        }
                    }
                }

                minuteText = Calendar.GetElementText(CalendarTextElements.TimetableTimeline, minuteText, i, DateTime.MinValue, time, time + settings.CellTime);
                // The post-draw event for the segment gets a rectangle as wide as the whole
                // timeline, while the minute text keeps its half.
                Rectangle cellBounds = minuteBounds;
                cellBounds.X = bounds.X;
                cellBounds.Width = bounds.Width;
                if (Calendar.HasPostDraw())
                {
                    Calendar.RaisePostDraw(CustomDrawElements.TimetableTimelineCell, style, cellBounds, hourText, painter.Target, 0, DateTime.MinValue, time, time + settings.CellTime);
                }

                // When there is no minute text, the hour label is widened to cover both halves and
                // cut to one segment's height, so it takes the whole row.
                if (minutes == 0 || i == 0)
                {
                    if (string.IsNullOrEmpty(minuteText))
                    {
                        Rectangle merged = hourBounds;
                        merged.X = System.Math.Min(hourBounds.X, minuteBounds.X);
                        merged.Width = System.Math.Max(hourBounds.Right, minuteBounds.Right) - System.Math.Min(hourBounds.Left, minuteBounds.Left);
                        merged.Height = minuteBounds.Height;
                        hourBounds = merged;
                    }

                    painter.DrawHeaderText(hourText, hourBounds, style);
                }

                painter.DrawContentsText(minuteText, minuteBounds, style);
            }
        }
        else
        {
            // In the non-round layout each segment has one label spanning the full width and a
            // half-length tick. The tick runs from the middle to the far edge, or from the padded
            // near edge to the middle in right-to-left.
            int padding = System.Math.Min(50, settings.TimelinePadding);
            int lineStart = bounds.Left + bounds.Width / 2;
            int lineEnd = bounds.Right - bounds.Width * padding / 100;
            if (rightToLeft)
            {
                lineStart = bounds.Left + bounds.Width * padding / 100;
                lineEnd = bounds.Left + bounds.Width / 2;
            }

            TimeSpan endTime = TimeSpanFactory.FromMinutes(settings.RealEndTime);
            for (int i = 0; i < segmentCount; i++)
            {
                TimeSpan time = TimeSpanFactory.FromMinutes(settings.StartTime) + TimeSpanFactory.FromHours(hourOffset) + new TimeSpan(settings.CellTime.Ticks * (firstSegment + i));
                if (time > endTime)
                {
                    break;
                }

                // The label is the first column's date plus the segment time, formatted with
                // GeneralFormat. With no columns, the base date is DateTime.MinValue.
                DateTime date = DateTime.MinValue;
                if (columns.Count > 0)
                {
                    date = columns[0].GetStartTime().Date;
                }

                date += time;
                string text = date.ToString(settings.GeneralFormat, Calendar.GetFormatInfo()).Trim();
                text = Calendar.GetElementText(CalendarTextElements.TimetableTimeline, text, i, DateTime.MinValue, time, time + settings.CellTime);
                Rectangle cellBounds = Rectangle.Empty;
                cellBounds.X = bounds.X;
                cellBounds.Y = area.Y + i * segmentSize;
                cellBounds.Width = bounds.Width;
                cellBounds.Height = segmentSize;
                painter.DrawLine(lineStart, cellBounds.Top, lineEnd, cellBounds.Top, style);
                if (Calendar.HasPostDraw())
                {
                    Calendar.RaisePostDraw(CustomDrawElements.TimetableTimelineCell, style, cellBounds, text, painter.Target, 0, DateTime.MinValue, time, time + settings.CellTime);
                }

                painter.DrawContentsText(text, cellBounds, style);
            }
        }

        if (settings.ShowCurrentTime == State.Enabled && segmentCount > 0)
        {
            // The visible window runs from StartTime + CellTime × firstSegment and lasts
            // segmentCount cells. The marker is drawn only when the current time of day lies
            // strictly inside it.
            TimeSpan visibleStart = TimeSpanFactory.FromMinutes(settings.StartTime) + new TimeSpan(settings.CellTime.Ticks * firstSegment);
            TimeSpan visibleEnd = TimeSpanFactory.FromMinutes(settings.StartTime) + new TimeSpan(settings.CellTime.Ticks * (segmentCount + firstSegment));
            TimeSpan now = Calendar.CurrentTime.TimeOfDay;
            if (visibleStart < now && now < visibleEnd)
            {
                // Offset = fraction of the window elapsed × the area height rounded down to a
                // multiple of CellSize, rounded up, plus 2. Example: 8:00–12:00 at 10:00 gives
                // 0.5; a height of 410 with CellSize 20 gives 400, so the offset is 200 + 2 = 202.
                int offset = (int)System.Math.Ceiling((double)(now.Ticks - visibleStart.Ticks) / (visibleEnd.Ticks - visibleStart.Ticks) * (area.Height - area.Height % settings.CellSize)) + 2;
                Rectangle marker = Rectangle.Empty;
                marker.X = bounds.X;
                // The marker is a strip half a segment tall whose bottom edge sits at the computed
                // offset.
                marker.Y = area.Y + offset - segmentSize / 2;
                marker.Width = bounds.Width;
                marker.Height = segmentSize / 2;
                if (settings.ExtendedCurrentTimeMarker == State.Enabled)
                {
                    // The extended marker spans the whole client width instead of only the
                    // timeline.
                    Rectangle client = ClientBounds;
                    marker.X = client.X;
                    marker.Width = client.Width;
                }

                Rectangle markerBounds = marker;
                // The drawn rectangle is inset by 2 pixels and then clipped to the timeline's top
                // and bottom, while the gradient is still built from the unclipped marker.
                markerBounds.Inflate(-2, -2);
                if (markerBounds.Y < bounds.Y)
                {
                    int overflow = bounds.Y - markerBounds.Y;
                    markerBounds.Y += overflow;
                    markerBounds.Height -= overflow;
                }

                if (markerBounds.Bottom > bounds.Bottom)
                {
                    markerBounds.Height = bounds.Bottom - markerBounds.Top;
                }

                if (marker.Width > 0 && marker.Height > 0)
                {
                    // The gradient is painted only when the render context has no fill brush of
                    // its own. It runs from fully transparent at the top to alpha 125 at the
                    // bottom, and the line in NowColor is drawn along the bottom edge.
                    if (context.FillBrush == null)
                    {
                        System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(marker, Color.FromArgb(0, settings.NowFillColor), Color.FromArgb(125, settings.NowFillColor), 90.0F);
                        painter.Target.FillRectangle(brush, markerBounds);
                        brush.Dispose();
                    }

                    Pen pen = new Pen(settings.NowColor, 0.0F);
                    painter.Target.DrawLine(pen, new Point(markerBounds.Left, markerBounds.Bottom), new Point(markerBounds.Right - 1, markerBounds.Bottom));
                    pen.Dispose();
                }
            }
        }

        // Cues come from HasHiddenItems for the visible segment range: the up image at the top
        // right of the segment area, the down image at the bottom right of the strip.
        if (settings.ShowMoreItemsCue == State.Enabled & showCues)
        {
            bool hiddenBefore = false;
            bool hiddenAfter = false;
            if (HasHiddenItems(firstSegment, segmentCount, out hiddenBefore, out hiddenAfter))
            {
                if (hiddenBefore)
                {
                    painter.Target.DrawImage(moreItemsUpImage, bounds.Right - moreItemsUpImage.Width, area.Top);
                }

                if (hiddenAfter)
                {
                    painter.Target.DrawImage(moreItemsDownImage, bounds.Right - moreItemsDownImage.Width, bounds.Bottom - moreItemsDownImage.Height);
                }
            }
        }
    }

    /// <summary>
    /// Horizontal version of the timeline: segments run left to right, or right to left when the
    /// calendar is right-to-left. The hour label sits in the top half, the minute label in the
    /// bottom half, and ticks are vertical.
    /// </summary>
    private void DrawHorizontalTimeline(RenderContext context, Rectangle bounds, Painter painter, int hourOffset, bool showCues)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        bool rightToLeft = Calendar.IsRightToLeft;
        Style style = new Style(settings.TimelineStyle, settings.Style);
        bool handled = false;
        if (Calendar.HasCustomDraw())
        {
            handled = Calendar.RaiseCustomDraw(CustomDrawElements.TimetableTimeline, style, bounds, "", painter.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
        }

        if (!handled)
        {
            painter.FillHeaderBackground(bounds, style, context.FillBrush);
            painter.DrawHeaderBorder(bounds, style);
        }

        if (Calendar.HasPostDraw())
        {
            Calendar.RaisePostDraw(CustomDrawElements.TimetableTimeline, style, bounds, "", painter.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
        }

        bool isRound = settings.IsRound;
        Rectangle area = contentArea;
        int segmentSize;
        int segmentCount;
        int firstSegment;
        // For left-to-right the segment area starts at the first column's ContentsBounds.X. For
        // right-to-left it keeps its X and takes the contents width, and segments are then
        // measured from area.Right.
        if (columns.Count > 0)
        {
            Rectangle contents = columns.First.ContentsBounds;
            if (rightToLeft)
            {
                area.Width = contents.Width;
            }
            else
            {
                area.X += contents.X;
                area.Width -= contents.X;
            }
        }

        segmentSize = SegmentSize;
        segmentCount = area.Width / segmentSize;
        firstSegment = ScrollPosition.X;
        if (isRound)
        {
            int padding = System.Math.Min(50, settings.TimelinePadding);
            int middle = bounds.Top + bounds.Height / 2;
            int farEdge = bounds.Bottom - bounds.Height * padding / 100;
            int nearEdge = bounds.Top + bounds.Height * padding / 100;
            TimeSpan endTime = TimeSpanFactory.FromMinutes(settings.RealEndTime);
            for (int i = 0; i < segmentCount; i++)
            {
                TimeSpan time = TimeSpanFactory.FromMinutes(settings.StartTime) + TimeSpanFactory.FromHours(hourOffset) + new TimeSpan(settings.CellTime.Ticks * (firstSegment + i));
                if (time > endTime)
                {
                    break;
                }

                int groupMinutes = settings.GroupHourCount * 60;
                int minutes = (int)time.TotalMinutes % groupMinutes;
                int hour = time.Hours;
                string hourText = new DateTime(1, 1, 1, hour, 0, 0).ToString(settings.GetHourFormatText(), Calendar.GetFormatInfo()).Trim();
                TimeSpan hourStart = new TimeSpan(time.Ticks - time.Ticks % TimeSpan.TicksPerHour);
                TimeSpan hourEnd = hourStart + TimeSpanFactory.OneHour;
                hourText = Calendar.GetElementText(CalendarTextElements.TimetableTimelineHour, hourText, i, DateTime.MinValue, hourStart, hourEnd);
                Rectangle hourBounds = Rectangle.Empty;
                int cellMinutes = (int)settings.CellTime.TotalMinutes;
                // Same group-span rule as the vertical timeline: the segments left in the group,
                // capped by the segments left in view.
                int cellsInGroup = System.Math.Min(segmentCount - i, (groupMinutes - minutes) / cellMinutes);
                if (rightToLeft)
                {
                    // Right-to-left rectangles are built backwards from area.Right. Example: Right
                    // 500, 20-pixel segments, i = 2 and a 3-segment group give X = 500 − 40 − 60 =
                    // 400, so the label spans 400–460.
                    hourBounds.X = area.Right - i * segmentSize;
                    hourBounds.Y = bounds.Y;
                    hourBounds.Width = segmentSize * cellsInGroup;
                    hourBounds.Height = bounds.Height / 2;
                    hourBounds.X -= hourBounds.Width;
                }
                else
                {
                    hourBounds.X = area.Left + i * segmentSize;
                    hourBounds.Y = bounds.Y;
                    hourBounds.Width = segmentSize * cellsInGroup;
                    hourBounds.Height = bounds.Height / 2;
                }

                int totalMinutes = (int)time.TotalMinutes;
                // The tick sits on the segment's starting edge, which is the right side in
                // right-to-left. It runs from nearEdge at a group start, or from the middle
                // otherwise, down to farEdge.
                if (rightToLeft)
                {
                    painter.DrawLine(hourBounds.Right, totalMinutes % groupMinutes == 0 ? nearEdge : middle, hourBounds.Right, farEdge, style);
                }
                else
                {
                    painter.DrawLine(hourBounds.Left, totalMinutes % groupMinutes == 0 ? nearEdge : middle, hourBounds.Left, farEdge, style);
                }

                if (minutes == 0 || i == 0)
                {
                    Rectangle hourCell = Rectangle.Empty;
                    if (rightToLeft)
                    {
                        hourCell.X = area.Right - i * segmentSize;
                        hourCell.Y = bounds.Y;
                        hourCell.Width = segmentSize * cellsInGroup;
                        hourCell.Height = bounds.Height;
                        hourCell.X -= hourCell.Width;
                    }
                    else
                    {
                        hourCell.X = area.Left + i * segmentSize;
                        hourCell.Y = bounds.Y;
                        hourCell.Width = segmentSize * cellsInGroup;
                        hourCell.Height = bounds.Height;
                    }

                    if (Calendar.HasPostDraw())
                    {
                        Calendar.RaisePostDraw(CustomDrawElements.TimetableTimelineHourCell, style, hourCell, hourText, painter.Target, 0, DateTime.MinValue, hourStart, hourEnd);
                    }
                }

                Rectangle minuteBounds = Rectangle.Empty;
                if (rightToLeft)
                {
                    minuteBounds.X = area.Right - i * segmentSize;
                    minuteBounds.Y = middle;
                    minuteBounds.Width = segmentSize;
                    minuteBounds.Height = bounds.Bottom - middle;
                    minuteBounds.X -= minuteBounds.Width;
                }
                else
                {
                    minuteBounds.X = area.Left + i * segmentSize;
                    minuteBounds.Y = middle;
                    minuteBounds.Width = segmentSize;
                    minuteBounds.Height = bounds.Bottom - middle;
                }

                bool hasDesignator = false;
                string minuteText = "";
                if (settings.ShowAM == State.Enabled)
                {
                    if (i == 0)
                    {
                        if (time.Hours >= 12)
                        {
                            minuteText = Calendar.GetFormatInfo().PMDesignator;
                        }
                        else
                        {
                            minuteText = Calendar.GetFormatInfo().AMDesignator;
                        }
                    }
                    else if (time.Hours >= 12 && (time - settings.CellTime).Hours < 12)
                    {
                        minuteText += Calendar.GetFormatInfo().PMDesignator;
                    }
                    else if (time.Hours < (time - settings.CellTime).Hours)
                    {
                        minuteText += Calendar.GetFormatInfo().AMDesignator;
                    }

                    if (minuteText.Length != 0)
                    {
                        hasDesignator = true;
                    }
                }

                if (!hasDesignator)
                {
                    if (minutes == 0 || settings.ShowMinutesInHourHeaders == State.Enabled)
                    {
                        string format = "";
                        switch (settings.MinuteFormat)
                        {
                            case MinuteFormat.Colons:
                                format = StringResources.GetString(19339);
                                break;
                            case MinuteFormat.LeadingZero:
                                format = StringResources.GetString(19339);
                                break;
                            case MinuteFormat.NoLeadingZero:
                                format = "";
                                break;
                        }

                        if (settings.MinuteFormat != MinuteFormat.Hidden)
                        {
                            minuteText = minutes.ToString(format);
                            if (settings.MinuteFormat == MinuteFormat.Colons)
                            {
                                minuteText = StringResources.GetString(19390) + minuteText;
                            }
                        }
                    }
                }

                minuteText = Calendar.GetElementText(CalendarTextElements.TimetableTimeline, minuteText, i, DateTime.MinValue, time, time + settings.CellTime);
                Rectangle cellBounds = minuteBounds;
                cellBounds.Y = bounds.Y;
                cellBounds.Height = bounds.Height;
                if (Calendar.HasPostDraw())
                {
                    Calendar.RaisePostDraw(CustomDrawElements.TimetableTimelineCell, style, cellBounds, hourText, painter.Target, 0, DateTime.MinValue, time, time + settings.CellTime);
                }

                if (minutes == 0 || i == 0)
                {
                    // With RotateTimelineTexts enabled, labels are drawn rotated into a rectangle
                    // with width and height swapped. Unlike the vertical timeline, an empty minute
                    // label does not widen the hour label.
                    if (settings.RotateTimelineTexts != State.Enabled)
                    {
                        painter.DrawHeaderText(hourText, hourBounds, style);
                    }
                    else
                    {
                        Rectangle rotated = hourBounds;
                        rotated.Width = hourBounds.Height;
                        rotated.Height = hourBounds.Width;
                        painter.DrawHeaderTextRotated(hourText, rotated, style);
                    }
                }

                if (settings.RotateTimelineTexts != State.Enabled)
                {
                    painter.DrawContentsText(minuteText, minuteBounds, style);
                }
                else
                {
                    Rectangle rotated = minuteBounds;
                    rotated.Width = minuteBounds.Height;
                    rotated.Height = minuteBounds.Width;
                    painter.DrawContentsTextRotated(minuteText, rotated, style);
                }
            }
        }
        else
        {
            // Non-round horizontal layout: one label per segment, the same as the vertical case,
            // with a vertical tick on the segment's starting edge.
            int padding = System.Math.Min(50, settings.TimelinePadding);
            int lineStart = bounds.Top + bounds.Height / 2;
            int lineEnd = bounds.Bottom - bounds.Height * padding / 100;
            TimeSpan endTime = TimeSpanFactory.FromMinutes(settings.RealEndTime);
            for (int i = 0; i < segmentCount; i++)
            {
                TimeSpan time = TimeSpanFactory.FromMinutes(settings.StartTime) + TimeSpanFactory.FromHours(hourOffset) + new TimeSpan(settings.CellTime.Ticks * (firstSegment + i));
                if (time > endTime)
                {
                    break;
                }

                DateTime date = DateTime.MinValue;
                if (columns.Count > 0)
                {
                    date = columns[0].GetStartTime().Date;
                }

                date += time;
                string text = date.ToString(settings.GeneralFormat, Calendar.GetFormatInfo()).Trim();
                text = Calendar.GetElementText(CalendarTextElements.TimetableTimeline, text, i, DateTime.MinValue, time, time + settings.CellTime);
                Rectangle cellBounds = Rectangle.Empty;
                if (rightToLeft)
                {
                    cellBounds.X = area.Right - i * segmentSize;
                    cellBounds.Y = bounds.Y;
                    cellBounds.Width = segmentSize;
                    cellBounds.Height = bounds.Height;
                    cellBounds.X -= cellBounds.Width;
                }
                else
                {
                    cellBounds.X = area.Left + i * segmentSize;
                    cellBounds.Y = bounds.Y;
                    cellBounds.Width = segmentSize;
                    cellBounds.Height = bounds.Height;
                }

                if (rightToLeft)
                {
                    painter.DrawLine(cellBounds.Right, lineStart, cellBounds.Right, lineEnd, style);
                }
                else
                {
                    painter.DrawLine(cellBounds.Left, lineStart, cellBounds.Left, lineEnd, style);
                }

                if (Calendar.HasPostDraw())
                {
                    Calendar.RaisePostDraw(CustomDrawElements.TimetableTimelineCell, style, cellBounds, text, painter.Target, 0, DateTime.MinValue, time, time + settings.CellTime);
                }

                if (settings.RotateTimelineTexts != State.Enabled)
                {
                    painter.DrawContentsText(text, cellBounds, style);
                }
                else
                {
                    Rectangle rotated = cellBounds;
                    rotated.Width = cellBounds.Height;
                    rotated.Height = cellBounds.Width;
                    painter.DrawContentsTextRotated(text, rotated, style);
                }
            }
        }

        if (settings.ShowCurrentTime == State.Enabled && segmentCount > 0)
        {
            TimeSpan visibleStart = TimeSpanFactory.FromMinutes(settings.StartTime) + new TimeSpan(settings.CellTime.Ticks * firstSegment);
            TimeSpan visibleEnd = TimeSpanFactory.FromMinutes(settings.StartTime) + new TimeSpan(settings.CellTime.Ticks * (segmentCount + firstSegment));
            TimeSpan now = Calendar.CurrentTime.TimeOfDay;
            if (visibleStart < now && now < visibleEnd)
            {
                // Same proportional offset as the vertical marker, measured along the width.
                // Example: halfway through a window with an area width of 610 and CellSize 20
                // gives 0.5 × 600 + 2 = 302.
                int offset = (int)System.Math.Ceiling((double)(now.Ticks - visibleStart.Ticks) / (visibleEnd.Ticks - visibleStart.Ticks) * (area.Width - area.Width % settings.CellSize)) + 2;
                Rectangle marker = Rectangle.Empty;
                if (rightToLeft)
                {
                    // In right-to-left the offset is measured leftwards from area.Right, and the
                    // half-segment-wide strip is placed on the left of that point.
                    marker.X = area.Right - (offset - segmentSize / 2);
                    marker.Y = bounds.Y;
                    marker.Width = segmentSize / 2;
                    marker.Height = bounds.Height;
                    marker.X -= marker.Width;
                }
                else
                {
                    marker.X = area.Left + offset - segmentSize / 2;
                    marker.Y = bounds.Y;
                    marker.Width = segmentSize / 2;
                    marker.Height = bounds.Height;
                }

                if (settings.ExtendedCurrentTimeMarker == State.Enabled)
                {
                    Rectangle client = ClientBounds;
                    // The extended marker spans the whole client height.
                    marker.Y = client.Y;
                    marker.Height = client.Height;
                }

                Rectangle markerBounds = marker;
                markerBounds.Inflate(-2, -2);
                if (markerBounds.X < bounds.X)
                {
                    int overflow = bounds.X - markerBounds.X;
                    markerBounds.X += overflow;
                    markerBounds.Width -= overflow;
                }

                if (markerBounds.Right > bounds.Right)
                {
                    markerBounds.Width = bounds.Right - markerBounds.Left;
                }

                if (marker.Width > 0 && marker.Height > 0)
                {
                    // The gradient angle is 0 for left-to-right and 180 for right-to-left, so it
                    // always darkens towards the current-time edge. That edge gets the NowColor
                    // line: the right side for left-to-right, the left side for right-to-left.
                    float angle = 0.0F;
                    if (rightToLeft)
                    {
                        angle = 180.0F;
                    }

                    if (context.FillBrush == null)
                    {
                        System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(marker, Color.FromArgb(0, settings.NowFillColor), Color.FromArgb(125, settings.NowFillColor), angle);
                        painter.Target.FillRectangle(brush, markerBounds);
                        brush.Dispose();
                    }

                    Pen pen = new Pen(settings.NowColor, 0.0F);
                    if (rightToLeft)
                    {
                        painter.Target.DrawLine(pen, new Point(markerBounds.Left, markerBounds.Top), new Point(markerBounds.Left, markerBounds.Bottom - 1));
                    }
                    else
                    {
                        painter.Target.DrawLine(pen, new Point(markerBounds.Right, markerBounds.Top), new Point(markerBounds.Right, markerBounds.Bottom - 1));
                    }

                    pen.Dispose();
                }
            }
        }

        if (settings.ShowMoreItemsCue == State.Enabled & showCues)
        {
            bool hiddenBefore = false;
            bool hiddenAfter = false;
            if (HasHiddenItems(firstSegment, segmentCount, out hiddenBefore, out hiddenAfter))
            {
                // HasHiddenItems reports "before" as earlier in time. Right-to-left places earlier
                // times on the right, so the flags are swapped to match the left and right images.
                if (rightToLeft)
                {
                    bool swap = hiddenBefore;
                    hiddenBefore = hiddenAfter;
                    hiddenAfter = swap;
                }

                if (hiddenBefore)
                {
                    painter.Target.DrawImage(moreItemsLeftImage, area.Left, bounds.Bottom - moreItemsLeftImage.Height);
                }

                if (hiddenAfter)
                {
                    painter.Target.DrawImage(moreItemsRightImage, area.Right - moreItemsRightImage.Width, bounds.Bottom - moreItemsRightImage.Height);
                }
            }
        }
    }

    /// <summary>
    /// Finds out whether any timed item in the columns lies fully before or fully after the visible
    /// segment range. It gathers timed items for every column and records each column's date range,
    /// then turns each item's time of day into a segment index counted from StartTime.
    /// </summary>
    private bool HasHiddenItems(int firstSegment, int segmentCount, out bool hiddenBefore, out bool hiddenAfter)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        hiddenBefore = false;
        hiddenAfter = false;
        List<Item> timedItems = new List<Item>();
        DateRangeList ranges = new DateRangeList();
        foreach (TimetableDayColumn column in columns)
        {
            DateTime start = column.GetStartTime();
            DateTime end = column.GetEndTime();
            // An item that overlaps several columns is collected once per column; repeats do not
            // change the result.
            foreach (Item item in Calendar.Schedule.GetAllItems(start, end))
            {
                if (GetItemSpanKind(item, Calendar.RealGroupType, start, end, column.Resource) == ItemSpanKind.Timed)
                {
                    timedItems.Add(item);
                }
            }

            ranges.Add(start, end);
        }

        if (timedItems.Count > 0)
        {
            int first = firstSegment;
            int last = firstSegment + segmentCount - 1;
            foreach (Item item in timedItems)
            {
                TimeSpan cellTime = settings.CellTime;
                TimeSpan dayStart = TimeSpanFactory.FromMinutes(settings.StartTime);
                TimeSpan itemStart = item.StartTime.TimeOfDay;
                // A time of day before StartTime is moved one day later, so it counts as after the
                // day's end. Example: StartTime 8:00 with 30-minute cells and an item at 7:00–7:30
                // gives start segment 46 and end segment 47. An end exactly at StartTime is also
                // moved.
                if (itemStart < dayStart)
                {
                    itemStart += TimeSpanFactory.OneDay;
                }

                int startSegment = (int)((itemStart.Ticks - dayStart.Ticks) / cellTime.Ticks);
                TimeSpan itemEnd = item.EndTime.TimeOfDay;
                if (itemEnd <= dayStart)
                {
                    itemEnd += TimeSpanFactory.OneDay;
                }

                int endSegment = (int)((itemEnd.Ticks - dayStart.Ticks) / cellTime.Ticks);
                // An item counts as hidden before when its end falls in a column date range and
                // its end segment is at or before the first visible segment. It counts as hidden
                // after when its start falls in a range and its start segment is past the last
                // visible one.
                if (ranges.Contains(item.EndTime, true) && endSegment <= first)
                {
                    hiddenBefore = true;
                }

                if (ranges.Contains(item.StartTime) && startSegment > last)
                {
                    hiddenAfter = true;
                }

                // The scan ends early once both flags are set, since more items cannot change the
                // result.
                if (hiddenBefore & hiddenAfter)
                {
                    break;
                }
            }
        }

        return hiddenBefore | hiddenAfter;
    }

    /// <summary>
    /// Chooses the cue hit test by orientation; each variant rebuilds the segment area exactly as
    /// the matching drawing routine does.
    /// </summary>
    private void HitTestMoreItemsCue(Rectangle bounds, Point point, HitTestContext context)
    {
        if (Calendar.TimetableSettings.IsVertical)
        {
            HitTestVerticalCue(bounds, point, context);
            return;
        }

        HitTestHorizontalCue(bounds, point, context);
    }

    private void HitTestVerticalCue(Rectangle bounds, Point point, HitTestContext context)
    {
        // Same area and segment range as DrawVerticalTimeline, so the cue rectangles match the
        // drawn images.
        Rectangle area = contentArea;
        if (columns.Count > 0)
        {
            Rectangle contents = columns.First.ContentsBounds;
            area.Y += contents.Y;
            area.Height -= contents.Y;
        }

        int segmentSize = SegmentSize;
        int segmentCount = area.Height / segmentSize;
        int firstSegment = ScrollPosition.Y;
        bool hiddenBefore = false;
        bool hiddenAfter = false;
        if (HasHiddenItems(firstSegment, segmentCount, out hiddenBefore, out hiddenAfter))
        {
            if (hiddenBefore)
            {
                // A hit on the up cue reports MoreItemsBefore with the view's start time and Index
                // 1. A hit on the down cue reports MoreItemsAfter with the end time and Index 2.
                // ShouldStop is set only when a cue is hit.
                Rectangle cue = new Rectangle(bounds.Right - moreItemsUpImage.Width, area.Top, moreItemsUpImage.Width, moreItemsUpImage.Height);
                if (cue.Contains(point))
                {
                    context.Result |= HitTestResult.MoreItemsBefore;
                    context.Date = GetStartTime();
                    context.Bounds = cue;
                    context.Index = 1;
                    context.ShouldStop = true;
                }
            }

            if (hiddenAfter)
            {
                Rectangle cue = new Rectangle(bounds.Right - moreItemsDownImage.Width, bounds.Bottom - moreItemsDownImage.Height, moreItemsDownImage.Width, moreItemsDownImage.Height);
                if (cue.Contains(point))
                {
                    context.Result |= HitTestResult.MoreItemsAfter;
                    context.Date = GetEndTime();
                    context.Bounds = cue;
                    context.Index = 2;
                    context.ShouldStop = true;
                }
            }
        }
    }

    private void HitTestHorizontalCue(Rectangle bounds, Point point, HitTestContext context)
    {
        bool rightToLeft = Calendar.IsRightToLeft;
        // Same area and segment range as DrawHorizontalTimeline, including the right-to-left width
        // rule.
        Rectangle area = contentArea;
        if (columns.Count > 0)
        {
            Rectangle contents = columns.First.ContentsBounds;
            if (rightToLeft)
            {
                area.Width = contents.Width;
            }
            else
            {
                area.X += contents.X;
                area.Width -= contents.X;
            }
        }

        int segmentSize = SegmentSize;
        int segmentCount = area.Width / segmentSize;
        int firstSegment = ScrollPosition.X;
        bool hiddenBefore = false;
        bool hiddenAfter = false;
        if (HasHiddenItems(firstSegment, segmentCount, out hiddenBefore, out hiddenAfter))
        {
            // Swapped for the same reason as in drawing, so the left and right cue rectangles
            // report the same direction their images show.
            if (rightToLeft)
            {
                bool swap = hiddenBefore;
                hiddenBefore = hiddenAfter;
                hiddenAfter = swap;
            }

            if (hiddenBefore)
            {
                Rectangle cue = new Rectangle(area.Left, bounds.Bottom - moreItemsLeftImage.Height, moreItemsLeftImage.Width, moreItemsLeftImage.Height);
                if (cue.Contains(point))
                {
                    context.Result |= HitTestResult.MoreItemsBefore;
                    context.Date = GetStartTime();
                    context.Bounds = cue;
                    context.Index = 1;
                    context.ShouldStop = true;
                }
            }

            if (hiddenAfter)
            {
                Rectangle cue = new Rectangle(area.Right - moreItemsRightImage.Width, bounds.Bottom - moreItemsRightImage.Height, moreItemsRightImage.Width, moreItemsRightImage.Height);
                if (cue.Contains(point))
                {
                    context.Result |= HitTestResult.MoreItemsAfter;
                    context.Date = GetEndTime();
                    context.Bounds = cue;
                    context.Index = 2;
                    context.ShouldStop = true;
                }
            }
        }
    }

    /// <summary>
    /// Double dispatch: tells the visitor that this is a timetable view.
    /// </summary>
    public override void Accept(ElementVisitor visitor)
    {
        visitor.VisitTimetable(this);
    }

    /// <summary>
    /// Cuts the client area, inside the border, in a fixed order: first timeline, second timeline,
    /// group band. Each piece is clipped to what is left, and the remainder becomes contentArea. It
    /// then asks for a repaint and computes the header rectangle that HeaderBounds returns.
    /// </summary>
    public override void UpdateLayout()
    {
        Rectangle area = ClientBounds;
        TimetableSettings settings = Calendar.TimetableSettings;
        // Only a client area that is zero in both width and height returns early; this clears the
        // derived rectangles and leaves contentArea unchanged.
        if (area.Width == 0)
        {
            if (area.Height == 0)
            {
                groupHeaderBounds = Rectangle.Empty;
                columnHeaderBounds = Rectangle.Empty;
                timelineBounds = Rectangle.Empty;
                secondTimelineBounds = Rectangle.Empty;
                return;
            }
        }

        // The Graphics object is needed only to measure the header font height and is disposed
        // once the band size is known.
        Graphics graphics = Calendar.CreateGraphics();
        Style style = settings.Style;
        Font headerFont = style.HeaderFont;
        area = ScheduleHelpers.ClampRectangleToCenter(area, -style.BorderLeftWidth, -style.BorderTopWidth, -style.BorderRightWidth, -style.BorderBottomWidth);
        groupHeaderBounds = Rectangle.Empty;
        columnHeaderBounds = Rectangle.Empty;
        timelineBounds = Rectangle.Empty;
        secondTimelineBounds = Rectangle.Empty;
        int size = settings.TimelineSize;
        int timelineSize;
        int secondSize;
        // The first timeline takes the leading edge: the left side for vertical, the right side
        // for vertical right-to-left, and the top for horizontal. A TimelineSize of 0 adds no
        // timelines at all.
        if (size != 0)
        {
            timelineSize = size;
            if (settings.IsVertical)
            {
                if (timelineSize > area.Width)
                {
                    timelineSize = area.Width;
                }

                if (Calendar.IsRightToLeft)
                {
                    timelineBounds = new Rectangle(area.Right - timelineSize, area.Y, timelineSize, area.Height);
                    area.Width -= timelineSize;
                }
                else
                {
                    timelineBounds = new Rectangle(area.X, area.Y, timelineSize, area.Height);
                    area.X += timelineSize;
                    area.Width -= timelineSize;
                }
            }
            else
            {
                if (timelineSize > area.Height)
                {
                    timelineSize = area.Height;
                }

                timelineBounds = new Rectangle(area.X, area.Y, area.Width, timelineSize);
                area.Y += timelineSize;
                area.Height -= timelineSize;
            }

            // The second timeline uses the same size as the first. Vertical: it goes on the right
            // when exactly one of right-to-left or Far holds, otherwise on the left next to the
            // first. Horizontal: Far puts it at the bottom, otherwise it sits just below the
            // first.
            if (settings.SecondTimelineStyle != IxvoTran.Scheduling.Alignment.Near)
            {
                secondSize = size;
                if (settings.IsVertical)
                {
                    if (secondSize > area.Width)
                    {
                        secondSize = area.Width;
                    }

                    if (Calendar.IsRightToLeft ^ settings.SecondTimelineStyle == IxvoTran.Scheduling.Alignment.Far)
                    {
                        secondTimelineBounds = new Rectangle(area.Right - secondSize, area.Y, secondSize, area.Height);
                        area.Width -= secondSize;
                    }
                    else
                    {
                        secondTimelineBounds = new Rectangle(area.X, area.Y, secondSize, area.Height);
                        area.X += secondSize;
                        area.Width -= secondSize;
                    }
                }
                else
                {
                    if (secondSize > area.Height)
                    {
                        secondSize = area.Height;
                    }

                    if (settings.SecondTimelineStyle == IxvoTran.Scheduling.Alignment.Far)
                    {
                        secondTimelineBounds = new Rectangle(area.X, area.Bottom - secondSize, area.Width, secondSize);
                        area.Height -= secondSize;
                    }
                    else
                    {
                        secondTimelineBounds = new Rectangle(area.X, area.Y, area.Width, secondSize);
                        area.Y += secondSize;
                        area.Height -= secondSize;
                    }
                }
            }
        }

        if (Calendar.IsGrouped && headerFont != null)
        {
            // The band size is MainHeaderSize, or the font height rounded up plus 4 when that is
            // 0. Example: a font height of 15.3 gives 16 + 4 = 20.
            size = settings.MainHeaderSize;
            if (size == 0)
            {
                size = (int)System.Math.Ceiling((double)headerFont.GetHeight(graphics)) + 4;
            }

            // Vertical puts the band across the top of the remaining area, extended 1 pixel to the
            // left. Horizontal puts it down the left side, or the right side in right-to-left,
            // extended 1 pixel upwards.
            if (settings.IsVertical)
            {
                if (size > area.Height)
                {
                    size = area.Height;
                }

                groupHeaderBounds = new Rectangle(area.X, area.Y, area.Width, size);
                groupHeaderBounds.X -= 1;
                groupHeaderBounds.Width += 1;
                area.Y += size;
                area.Height -= size;
            }
            else
            {
                if (size > area.Width)
                {
                    size = area.Width;
                }

                if (Calendar.IsRightToLeft)
                {
                    groupHeaderBounds = new Rectangle(area.Right - size, area.Y, size, area.Height);
                    groupHeaderBounds.Y -= 1;
                    groupHeaderBounds.Height += 1;
                    area.Width -= size;
                }
                else
                {
                    groupHeaderBounds = new Rectangle(area.X, area.Y, size, area.Height);
                    groupHeaderBounds.Y -= 1;
                    groupHeaderBounds.Height += 1;
                    area.X += size;
                    area.Width -= size;
                }
            }
        }

        contentArea = area;
        graphics.Dispose();
        RequestRepaint();
        // With a group band, HeaderBounds reports the band itself.
        if (groupHeaderBounds.Width > 0 || groupHeaderBounds.Height > 0)
        {
            columnHeaderBounds = groupHeaderBounds;
            return;
        }

        // Otherwise the visible columns' header rectangles are combined, after offsetting each by
        // its column position. Rectangle.Empty marks "nothing combined yet", and the loop stops at
        // the first index outside the list.
        if (settings.IsVertical)
        {
            for (int index = ScrollPosition.X; index < ScrollPosition.X + VisibleColumnCount; index++)
            {
                if (index < 0 || index > columns.Count - 1)
                {
                    break;
                }

                Rectangle header = columns[index].HeaderBounds;
                Rectangle columnBounds = columns[index].Bounds;
                header.Offset(columnBounds.X, columnBounds.Y);
                if (columnHeaderBounds.Equals(Rectangle.Empty))
                {
                    columnHeaderBounds = header;
                }
                else
                {
                    columnHeaderBounds = Rectangle.Union(columnHeaderBounds, header);
                }
            }
        }
        else
        {
            for (int index = ScrollPosition.Y; index < ScrollPosition.Y + VisibleRowCount; index++)
            {
                if (index < 0 || index > columns.Count - 1)
                {
                    break;
                }

                Rectangle header = columns[index].HeaderBounds;
                Rectangle columnBounds = columns[index].Bounds;
                header.Offset(columnBounds.X, columnBounds.Y);
                if (columnHeaderBounds.Equals(Rectangle.Empty))
                {
                    columnHeaderBounds = header;
                }
                else
                {
                    columnHeaderBounds = Rectangle.Union(columnHeaderBounds, header);
                }
            }
        }
    }

    /// <summary>
    /// Positions every column, visible or not, along the column axis inside contentArea. It also
    /// gives every column the same all-day row count before handing off to the base repaint.
    /// </summary>
    protected override void OnRepaintRequested(bool invalidate)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        // A 1-pixel inset on the leading edge of the column axis keeps columns off the separator
        // line that PaintChildren draws at contentArea's edge.
        Rectangle area = contentArea;
        if (settings.IsVertical)
        {
            area.X += 1;
            area.Width -= 1;
        }
        else
        {
            area.Y += 1;
            area.Height -= 1;
        }

        float columnSize;
        if (settings.IsVertical)
        {
            // Column size is the available extent shared among the visible columns, but never less
            // than MinColumnSize, so narrow views overflow instead of squeezing the columns.
            columnSize = (float)area.Width / VisibleColumnCount;
        }
        else
        {
            columnSize = (float)area.Height / VisibleRowCount;
        }

        if (columnSize < settings.MinColumnSize)
        {
            columnSize = settings.MinColumnSize;
        }

        int allDayCount = 0;
        foreach (TimetableDayColumn column in columns)
        {
            DateTime start = column.GetStartTime();
            DateTime end = start + TimeSpanFactory.OneDay;
            // Counts all-day items over each column's day and keeps the highest count, capped at
            // MaxAllDayItems. All columns get this same value.
            allDayCount = System.Math.Max(allDayCount, CountAllDayItems(start, end, column.Resource));
        }

        if (allDayCount > settings.MaxAllDayItems)
        {
            allDayCount = settings.MaxAllDayItems;
        }

        for (int i = 0; i < columns.Count; i++)
        {
            TimetableDayColumn column = columns[i] as TimetableDayColumn;
            Rectangle columnBounds = Rectangle.Empty;
            int position;
            if (settings.IsVertical)
            {
                // Position is relative to the scroll start, so scrolled-off columns get negative
                // positions or positions past the window and are placed outside the area. Vertical
                // right-to-left mirrors the position within the window.
                position = i - ScrollPosition.X;
            }
            else
            {
                position = i - ScrollPosition.Y;
            }

            if (settings.IsVertical)
            {
                if (Calendar.IsRightToLeft)
                {
                    position = VisibleColumnCount - position - 1;
                }

                // Both edges are rounded from float positions, so neighbouring columns share an
                // edge without gaps. Example: size 133.33 gives 0–133, 133–267 (width 134) and
                // 267–400.
                columnBounds.X = (int)System.Math.Round((double)(area.X + position * columnSize));
                columnBounds.Y = area.Y;
                columnBounds.Width = (int)System.Math.Round((double)(area.X + (position + 1) * columnSize)) - columnBounds.X;
                columnBounds.Height = area.Height;
            }
            else
            {
                columnBounds.X = area.X;
                columnBounds.Y = (int)System.Math.Round((double)(area.Y + position * columnSize));
                columnBounds.Width = area.Width;
                columnBounds.Height = (int)System.Math.Round((double)(area.Y + (position + 1) * columnSize)) - columnBounds.Y;
            }

            column.WholeDaysCount = allDayCount;
            // FirstVisible is true only for the column at window position 0, after any
            // right-to-left mirroring.
            column.FirstVisible = position == 0;
            column.Bounds = columnBounds;
        }

        base.OnRepaintRequested(invalidate);
    }

    /// <summary>
    /// Counts items that affect layout and are classed as all-day for this resource within the
    /// given range.
    /// </summary>
    private int CountAllDayItems(DateTime start, DateTime end, Resource resource)
    {
        int count = 0;
        foreach (Item item in Calendar.Schedule.GetAllItems(start, end))
        {
            if (item.AffectsLayout && GetItemSpanKind(item, Calendar.RealGroupType, start, end, resource) == ItemSpanKind.AllDay)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Rebuilds the column list. With no group resources there is one column per date and a null
    /// resource. ReverseGrouping enabled gives resource-major order; otherwise the order is
    /// date-major. Example: dates D1, D2 and resources A, B give D1A, D1B, D2A, D2B. Each column
    /// receives its list index and the current fixed counts.
    /// </summary>
    public override void Visit()
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        columns = new ElementList();
        System.Collections.ICollection resources = Calendar.GetGroupResources();
        ViewElement column;
        if (resources == null)
        {
            for (int i = 0; i < settings.Dates.Count; i++)
            {
                column = new TimetableDayColumn(Calendar, this, Rectangle.Empty, settings.Dates[i], null, columns.Count);
                columns.Add(column);
                column.OnScroll(fixedRowCount, fixedColumnCount);
            }
        }
        else if (settings.ReverseGrouping == State.Enabled)
        {
            foreach (Resource resource in resources)
            {
                for (int i = 0; i < settings.Dates.Count; i++)
                {
                    column = new TimetableDayColumn(Calendar, this, Rectangle.Empty, settings.Dates[i], resource, columns.Count);
                    columns.Add(column);
                    column.OnScroll(fixedRowCount, fixedColumnCount);
                }
            }
        }
        else
        {
            for (int i = 0; i < settings.Dates.Count; i++)
            {
                foreach (Resource resource in resources)
                {
                    column = new TimetableDayColumn(Calendar, this, Rectangle.Empty, settings.Dates[i], resource, columns.Count);
                    columns.Add(column);
                    column.OnScroll(fixedRowCount, fixedColumnCount);
                }
            }
        }

        base.Visit();
    }

    /// <summary>
    /// With no columns this returns DateTime.Now; otherwise the first column's start. GetEndTime
    /// below returns the last column's end in the same way.
    /// </summary>
    public override DateTime GetStartTime()
    {
        if (columns == null || columns.Count == 0)
        {
            return DateTime.Now;
        }

        return columns.First.GetStartTime();
    }

    /// <summary>
    /// Display start and end come from the first and last columns, falling back to the base class
    /// when there are none.
    /// </summary>
    public override DateTime GetDisplayStart()
    {
        if (columns == null || columns.Count == 0)
        {
            return base.GetDisplayStart();
        }

        return columns.First.GetDisplayStart();
    }

    public override DateTime GetDisplayEnd()
    {
        if (columns == null || columns.Count == 0)
        {
            return base.GetDisplayEnd();
        }

        return columns.Last.GetDisplayEnd();
    }

    public override DateTime GetEndTime()
    {
        if (columns == null || columns.Count == 0)
        {
            return DateTime.Now;
        }

        return columns.Last.GetEndTime();
    }

    /// <summary>
    /// True when any column contains the date; false for an empty list.
    /// </summary>
    public override bool ContainsDate(DateTime date)
    {
        foreach (ViewElement child in columns)
        {
            if (child.ContainsDate(date))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Resource of the first visible column, with the scroll index clamped to the last column; null
    /// when there are no columns.
    /// </summary>
    public override Resource GetFirstResource()
    {
        if (columns == null || columns.Count == 0)
        {
            return null;
        }

        int index;
        if (Calendar.TimetableSettings.IsVertical)
        {
            index = ScrollPosition.X;
        }
        else
        {
            index = ScrollPosition.Y;
        }

        if (index >= columns.Count)
        {
            index = columns.Count - 1;
        }

        return columns[index].GetFirstResource();
    }

    /// <summary>
    /// Resource of the last visible column, clamped to the list. It returns null when
    /// VisibleColumnCount is 0, whatever the orientation.
    /// </summary>
    public override Resource GetLastResource()
    {
        if (columns == null || columns.Count == 0)
        {
            return null;
        }

        if (VisibleColumnCount == 0)
        {
            return null;
        }

        int index;
        if (Calendar.TimetableSettings.IsVertical)
        {
            index = ScrollPosition.X + VisibleColumnCount - 1;
        }
        else
        {
            index = ScrollPosition.Y + VisibleRowCount - 1;
        }

        if (index >= columns.Count)
        {
            index = columns.Count - 1;
        }

        return columns[index].GetLastResource();
    }

    /// <summary>
    /// Range start comes from the first visible column and range end from the last visible one,
    /// both clamped to the list. Both fall back to DateTime.Now when there are no columns, and the
    /// end does the same when VisibleColumnCount is 0.
    /// </summary>
    public override DateTime GetRangeStart()
    {
        if (columns == null || columns.Count == 0)
        {
            return DateTime.Now;
        }

        int index;
        if (Calendar.TimetableSettings.IsVertical)
        {
            index = ScrollPosition.X;
        }
        else
        {
            index = ScrollPosition.Y;
        }

        if (index >= columns.Count)
        {
            index = columns.Count - 1;
        }

        return columns[index].GetRangeStart();
    }

    public override DateTime GetRangeEnd()
    {
        if (columns == null || columns.Count == 0)
        {
            return DateTime.Now;
        }

        if (VisibleColumnCount == 0)
        {
            return DateTime.Now;
        }

        int index;
        if (Calendar.TimetableSettings.IsVertical)
        {
            index = ScrollPosition.X + VisibleColumnCount - 1;
        }
        else
        {
            index = ScrollPosition.Y + VisibleRowCount - 1;
        }

        if (index >= columns.Count)
        {
            index = columns.Count - 1;
        }

        return columns[index].GetRangeEnd();
    }

    /// <summary>
    /// Finds the first column whose time span contains the date and whose resource matches when
    /// grouped. It scrolls that column into view, asks the column, and returns true whatever the
    /// column answers. Without a match the base class decides.
    /// </summary>
    public override bool CanDropItem(DateTime date, Resource resource, Item item)
    {
        TimetableSettings settings = Calendar.TimetableSettings;
        Resource groupResource = null;
        if (Calendar.IsGrouped)
        {
            groupResource = resource;
        }

        for (int i = 0; i < columns.Count; i++)
        {
            TimetableDayColumn column = columns[i] as TimetableDayColumn;
            if (!Calendar.IsGrouped || column.Resource == groupResource)
            {
                if (column.GetStartTime() <= date && date < column.GetEndTime())
                {
                    int scroll = 0;
                    if (settings.IsVertical)
                    {
                        scroll = ScrollPosition.X;
                    }
                    else
                    {
                        scroll = ScrollPosition.Y;
                    }

                    if (settings.IsVertical)
                    {
                        // Scrolls the least amount needed. Example: window starting at 2 with 3
                        // visible and target 6 gives scroll 6 − 3 + 1 = 4, so 6 becomes the last
                        // visible column. A target before the window becomes the first visible
                        // column.
                        if (scroll > i || i >= scroll + VisibleColumnCount)
                        {
                            if (scroll < i)
                            {
                                scroll = i - VisibleColumnCount + 1;
                            }
                            else
                            {
                                scroll = i;
                            }

                            ScrollPosition = new Point(scroll, ScrollPosition.Y);
                        }
                    }
                    else if (scroll > i || i >= scroll + VisibleRowCount)
                    {
                        if (scroll < i)
                        {
                            scroll = i - VisibleRowCount + 1;
                        }
                        else
                        {
                            scroll = i;
                        }

                        ScrollPosition = new Point(ScrollPosition.X, scroll);
                    }

                    column.CanDropItem(date, resource, item);
                    return true;
                }
            }
        }

        return base.CanDropItem(date, resource, item);
    }

    /// <summary>
    /// Stores the fixed counts, then passes them to the columns. In horizontal orientation rows and
    /// columns are swapped, because the columns are stacked and their own axes are turned.
    /// </summary>
    public override void OnScroll(int rowCount, int columnCount)
    {
        base.OnScroll(rowCount, columnCount);
        fixedRowCount = rowCount;
        fixedColumnCount = columnCount;
        foreach (ViewElement child in columns)
        {
            if (Calendar.TimetableSettings.IsVertical)
            {
                child.OnScroll(rowCount, columnCount);
            }
            else
            {
                child.OnScroll(columnCount, rowCount);
            }
        }
    }

    /// <summary>
    /// Classifies an item against a range and an optional resource. It returns None when the item
    /// is outside the range or does not match the resource, and AllDay when the item is flagged
    /// all-day or lasts at least one day. Otherwise it returns Timed. Example: 9:00–17:00 gives
    /// Timed; a 24-hour item gives AllDay.
    /// </summary>
    private ItemSpanKind GetItemSpanKind(Item item, GroupType groupType, DateTime start, DateTime end, Resource resource)
    {
        DateTime itemStart = item.StartTime;
        DateTime itemEnd = item.EndTime;
        // An item ending exactly at range start still counts as overlapping; one starting exactly
        // at range end does not.
        if (itemEnd < start || end <= itemStart)
        {
            return ItemSpanKind.None;
        }

        bool matches = true;
        if (resource != null)
        {
            // The resource is matched according to the grouping type. A group type not listed here
            // leaves matches true.
            switch (groupType)
            {
                case GroupType.GroupByContacts:
                    matches = item.Contacts.Contains(resource as Contact);
                    break;
                case GroupType.GroupByResources:
                    matches = item.Resources.Contains(resource);
                    break;
                case GroupType.GroupByLocations:
                    matches = item.Location == resource;
                    break;
                case GroupType.GroupByTasks:
                    matches = item.Task == resource;
                    break;
            }
        }

        if (!matches)
        {
            return ItemSpanKind.None;
        }

        if (item.AllDayEvent)
        {
            return ItemSpanKind.AllDay;
        }

        if ((itemEnd - itemStart).TotalDays < 1d)
        {
            return ItemSpanKind.Timed;
        }

        return ItemSpanKind.AllDay;
    }

    public override Rectangle HeaderBounds
    {
        get
        {
            return columnHeaderBounds;
        }
    }

    /// <summary>
    /// contentArea narrowed along the time axis to the first column's contents offset and size.
    /// With no columns it is contentArea unchanged.
    /// </summary>
    public override Rectangle ContentsBounds
    {
        get
        {
            if (columns.Count == 0)
            {
                return contentArea;
            }

            Rectangle area = contentArea;
            Rectangle contents = columns.First.ContentsBounds;
            if (Calendar.TimetableSettings.IsVertical)
            {
                area.Y += contents.Y;
                area.Height = contents.Height;
            }
            else
            {
                area.X += contents.X;
                area.Width = contents.Width;
            }

            return area;
        }
    }

    public override IList<ViewElement> Children
    {
        get
        {
            return columns;
        }
    }

    /// <summary>
    /// RowCount and ColumnCount swap the time-cell count and the column count according to
    /// orientation.
    /// </summary>
    public override int RowCount
    {
        get
        {
            if (Calendar.TimetableSettings.IsVertical)
            {
                return RealRowCount;
            }

            return RealColumnCount;
        }
    }

    /// <summary>
    /// Number of time cells in the day, rounded up. Example: StartTime 480 and RealEndTime 1080
    /// with 45-minute cells give 600 × 60 / 2700 = 13.33, so 14.
    /// </summary>
    private int RealRowCount
    {
        get
        {
            TimetableSettings settings = Calendar.TimetableSettings;
            return (int)System.Math.Ceiling((settings.RealEndTime - settings.StartTime) * 60f / settings.CellTime.TotalSeconds);
        }
    }

    /// <summary>
    /// Columns per date: the number of group resources, or 1 when ungrouped.
    /// </summary>
    private int SubColumnsPerGroup
    {
        get
        {
            int count = 1;
            System.Collections.ICollection resources = Calendar.GetGroupResources();
            if (resources != null)
            {
                count = resources.Count;
            }

            return count;
        }
    }

    public override int ColumnCount
    {
        get
        {
            if (Calendar.TimetableSettings.IsVertical)
            {
                return RealColumnCount;
            }

            return RealRowCount;
        }
    }

    private int RealColumnCount
    {
        get
        {
            return Calendar.TimetableSettings.Dates.Count * SubColumnsPerGroup;
        }
    }

    /// <summary>
    /// Pixel size of one time segment, taken from the first column. With no columns it falls back
    /// to settings.GetVisibleCellCount over the contentArea extent.
    /// </summary>
    public int SegmentSize
    {
        get
        {
            if (columns.Count > 0)
            {
                return (columns.First as TimetableDayColumn).SegmentSize;
            }

            TimetableSettings settings = Calendar.TimetableSettings;
            if (settings.IsVertical)
            {
                return settings.GetVisibleCellCount(contentArea.Height);
            }

            return settings.GetVisibleCellCount(contentArea.Width);
        }
    }

    /// <summary>
    /// A fixed count set through OnScroll wins; otherwise orientation decides which real count is
    /// reported.
    /// </summary>
    public override int VisibleRowCount
    {
        get
        {
            if (fixedRowCount != -1)
            {
                return fixedRowCount;
            }

            if (Calendar.TimetableSettings.IsVertical)
            {
                return RealVisibleRowCount;
            }

            return RealVisibleColumnCount;
        }
    }

    /// <summary>
    /// Segments that fit along the time axis: the first column's contents extent divided by
    /// GetVisibleCellCount of that extent. contentArea is used when there are no columns.
    /// </summary>
    private int RealVisibleRowCount
    {
        get
        {
            TimetableSettings settings = Calendar.TimetableSettings;
            if (columns.Count > 0)
            {
                Rectangle contents = columns.First.ContentsBounds;
                if (settings.IsVertical)
                {
                    return contents.Height / settings.GetVisibleCellCount(contents.Height);
                }

                return contents.Width / settings.GetVisibleCellCount(contents.Width);
            }

            if (fixedRowCount != -1)
            {
                return fixedRowCount;
            }

            if (settings.IsVertical)
            {
                return contentArea.Height / settings.GetVisibleCellCount(contentArea.Height);
            }

            return contentArea.Width / settings.GetVisibleCellCount(contentArea.Width);
        }
    }

    public override int VisibleColumnCount
    {
        get
        {
            if (fixedColumnCount != -1)
            {
                return fixedColumnCount;
            }

            if (Calendar.TimetableSettings.IsVertical)
            {
                return RealVisibleColumnCount;
            }

            return RealVisibleRowCount;
        }
    }

    /// <summary>
    /// The requested column count, clamped so each column gets at least MinColumnSize and at least
    /// one column is shown. Example: 7 requested with width 600 and minimum 100 gives 6; width 50
    /// gives 0, raised to 1.
    /// </summary>
    private int RealVisibleColumnCount
    {
        get
        {
            TimetableSettings settings = Calendar.TimetableSettings;
            int count = Calendar.GetRequestedColumnCount();
            int maxCount;
            if (settings.IsVertical)
            {
                maxCount = contentArea.Width / settings.MinColumnSize;
            }
            else
            {
                maxCount = contentArea.Height / settings.MinColumnSize;
            }

            if (count > maxCount)
            {
                count = maxCount;
            }

            if (count < 1)
            {
                count = 1;
            }

            return count;
        }
    }

    public override IxvoTran.Scheduling.WinForms.Orientation Orientation
    {
        get
        {
            return Calendar.TimetableSettings.Orientation;
        }
    }

    /// <summary>
    /// Result of GetItemSpanKind, used to pick out timed items for cues and all-day items for row
    /// counts.
    /// </summary>
    private enum ItemSpanKind
    {
        None = 0,
        AllDay = 1,
        Timed = 2,
    }
}
