/// <summary>
/// Shows one resource's days from the week-range settings' start and end dates as a grid of day
/// cells, with an optional resource title bar and a row of day names above it. Visit builds one
/// child cell per day, and UpdateLayout splits the client area into header and contents rectangles.
/// OnRepaintRequested places the cells that fall inside the scrolled window and groups them into
/// contiguous index ranges. BuildCellItems turns those ranges into rows of spans that the item
/// renderer paints, hit-tests and measures. With weekend grouping on, the two weekend days share
/// one column, stacked top and bottom, so row, column and range arithmetic all skip a position for
/// them. The scroll position is held by the parent element and shared with it.
/// </summary>
internal class WeekRangeView2 : ViewElementBase {
    private System.DateTime _date;
    private IxvoTran.Scheduling.Resource _resource;
    private int _rowCount;
    /// <summary>
    /// -1 means no override; OnScroll stores the values here, and they then take precedence over
    /// the week-range settings.
    /// </summary>
    private int _visibleRowsOverride;
    private int _visibleColumnsOverride;
    private ElementList _cells;
    /// <summary>
    /// Inclusive pairs of indexes into _cells. Each pair is a run of visible cells that items may
    /// span without a break; weekend cells close a run.
    /// </summary>
    private System.Collections.Generic.List<IxvoTran.Scheduling.Pair<int, int>> _cellRanges;
    private System.Drawing.Rectangle _resourceHeaderBounds;
    private System.Drawing.Rectangle _dayNamesHeaderBounds;
    private System.Drawing.Rectangle _contentsBounds;
    /// <summary>
    /// 1 or 2 while PaintChildren paints the cells in two passes, otherwise 0; IsChildVisible reads
    /// it to split the cells between the passes.
    /// </summary>
    private int _paintPass;
    /// <summary>
    /// One list per entry of _cellRanges, holding one span per cell in that range in the same
    /// order, so position i - range.First matches cell i.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.List<CellItem>> _cellItems;
    private ItemRenderer _itemRenderer;
    public WeekRangeView2(IxvoTran.Scheduling.WinForms.Calendar calendar, ViewElement parent, System.Drawing.Rectangle bounds, System.DateTime date, IxvoTran.Scheduling.Resource resource) : base(calendar, parent) {
        _date = date;
        _paintPass = 0;
        _resource = resource;
        _visibleRowsOverride = -1;
        _visibleColumnsOverride = -1;
        // Visit has to run before Bounds is set, because the layout and repaint code that follows
        // reads _cells.
        Visit();
        Bounds = bounds;
    }
    public override void PaintChildren(RenderContext context) {
        IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
        System.Globalization.DateTimeFormatInfo format = Calendar.GetDateTimeFormat();
        System.Drawing.Rectangle clientBounds = ClientBounds;
        IxvoTran.Scheduling.Style style = GetStyle();
        IxvoTran.Scheduling.Painter painter = new IxvoTran.Scheduling.Painter(context.Target, Calendar.ImageList);
        // Steps run in a fixed order: background, resource header, day-name header, both cell
        // passes, the header shadow, and then items, so items end up drawn over the cells.
        painter.FillBackground(clientBounds, style, context.FillBrush);
        painter.DrawImage(_contentsBounds, style);
        if (_resourceHeaderBounds.Width > 0 && _resourceHeaderBounds.Height > 0) {
            string headerText = Calendar.GetResourceTitle(_resource);
            headerText = Calendar.GetResourceElementText(IxvoTran.Scheduling.WinForms.CalendarTextElements.WeekRangeResourceHeader, headerText, 0, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero, _resource);
            bool handled = false;
            // When a custom-draw handler reports the header as handled, the default fill, border
            // and text are skipped. The after-draw event is raised in either case.
            if (Calendar.IsCustomDrawEnabled()) {
                handled = Calendar.RaiseCustomDraw(IxvoTran.Scheduling.WinForms.CustomDrawElements.WeekRangeResourceHeader, style, _resourceHeaderBounds, headerText, context.Target, 0, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
            }
            if (!handled) {
                painter.FillHeaderBackground(_resourceHeaderBounds, style, context.FillBrush);
                painter.DrawHeaderBorder(_resourceHeaderBounds, style);
                System.Drawing.Rectangle textBounds = _resourceHeaderBounds;
                // Negative insets shrink the rectangle by the border widths so the text stays
                // inside the border.
                textBounds = ScheduleHelpers.ClampRectangleToCenter(textBounds, -style.HeaderBorderLeftWidth, -style.HeaderBorderTopWidth, -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);
                painter.DrawHeaderText(headerText, textBounds, style);
            }
            if (Calendar.IsAfterDrawEnabled()) {
                Calendar.RaiseAfterDraw(IxvoTran.Scheduling.WinForms.CustomDrawElements.WeekRangeResourceHeader, style, _resourceHeaderBounds, headerText, context.Target, 0, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
            }
        }
        if (_dayNamesHeaderBounds.Width > 0 && _dayNamesHeaderBounds.Height > 0) {
            // One pixel is taken off before dividing so that each cell's extra pixel of width
            // stays inside the header. For example, a width of 701 with 7 columns gives 100 per
            // column. Column 0 is 101 wide, and later columns start one pixel further right at 100
            // wide, so neighbouring borders overlap.
            float columnWidth = (float)(_dayNamesHeaderBounds.Width - 1) / ColumnCount;
            System.DayOfWeek dayOfWeek = format.FirstDayOfWeek;
            // If the week starts on the second weekend day, labelling starts from the first
            // weekend day instead, matching the extra day Visit adds in front.
            if (dayOfWeek == Calendar.SecondWeekendDay && settings.GroupWeekends == IxvoTran.Scheduling.WinForms.State.Enabled) {
                dayOfWeek = Calendar.FirstWeekendDay;
            }
            bool subHeaderHandled = false;
            if (Calendar.IsCustomDrawEnabled()) {
                subHeaderHandled = Calendar.RaiseCustomDraw(IxvoTran.Scheduling.WinForms.CustomDrawElements.WeekRangeSubHeader, style, _dayNamesHeaderBounds, "", context.Target, 0, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
            }
            if (!subHeaderHandled) {
                for (int column = 0; column < VisibleColumnCount; column++) {
                    int index = column;
                    // In right-to-left mode the geometry index is mirrored, while dayOfWeek still
                    // advances in logical order. The first day name therefore lands in the
                    // rightmost column.
                    if (Calendar.IsRightToLeft) {
                        index = VisibleColumnCount - column - 1;
                    }
                    System.Drawing.Rectangle cellBounds = System.Drawing.Rectangle.Empty;
                    cellBounds.X = (int)System.Math.Round((double)(_dayNamesHeaderBounds.Left + index * columnWidth));
                    cellBounds.Y = _dayNamesHeaderBounds.Top;
                    cellBounds.Width = (int)System.Math.Round((double)(_dayNamesHeaderBounds.Left + (index + 1) * columnWidth)) - cellBounds.X + 1;
                    cellBounds.Height = _dayNamesHeaderBounds.Height;
                    if (index > 0) {
                        cellBounds.X += 1;
                        cellBounds.Width -= 1;
                    }
                    string dayName;
                    // A grouped weekend column gets both names joined by the configured separator.
                    // Every other column gets its single day name.
                    if (!settings.RealGroupWeekends || dayOfWeek != Calendar.FirstWeekendDay) {
                        dayName = GetDayName((int)dayOfWeek);
                    } else {
                        dayName = GetDayName((int)Calendar.FirstWeekendDay) + settings.GroupWeekendsTitleSeparator + GetDayName((int)Calendar.SecondWeekendDay);
                    }
                    dayName = Calendar.GetElementText(IxvoTran.Scheduling.WinForms.CalendarTextElements.WeekRangeSubHeader, dayName, index, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
                    bool cellHandled = false;
                    if (Calendar.IsCustomDrawEnabled()) {
                        cellHandled = Calendar.RaiseCustomDraw(IxvoTran.Scheduling.WinForms.CustomDrawElements.WeekRangeSubHeaderCell, style, cellBounds, dayName, context.Target, index, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
                    }
                    if (!cellHandled) {
                        // A context brush, such as the month-parity brush, takes precedence. A
                        // fully transparent style fill falls back to the header background, and
                        // otherwise the style's fill colour is used.
                        if (context.FillBrush != null) {
                            painter.FillHeaderBackground(cellBounds, style, context.FillBrush);
                        } else if (style.FillColor.A == 0) {
                            painter.FillHeaderBackground(cellBounds, style, (IxvoTran.Drawing.Brush)null);
                        } else {
                            painter.FillRectangle(cellBounds, style);
                        }
                        painter.DrawHeaderBorder(cellBounds, style);
                        cellBounds = ScheduleHelpers.ClampRectangleToCenter(cellBounds, -style.HeaderBorderLeftWidth, -style.HeaderBorderTopWidth, -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);
                        painter.DrawContentsText(dayName, cellBounds, style);
                        // Outsets the rectangle again by the border widths, so the after-draw
                        // event receives the full cell rectangle.
                        cellBounds = ScheduleHelpers.ClampRectangleToCenter(cellBounds, style.HeaderBorderLeftWidth, style.HeaderBorderTopWidth, style.HeaderBorderRightWidth, style.HeaderBorderBottomWidth);
                    }
                    if (Calendar.IsAfterDrawEnabled()) {
                        Calendar.RaiseAfterDraw(IxvoTran.Scheduling.WinForms.CustomDrawElements.WeekRangeSubHeaderCell, style, cellBounds, dayName, context.Target, index, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
                    }
                    dayOfWeek = (System.DayOfWeek)(((int)dayOfWeek + 1) % 7);
                    // When weekends are grouped, the second weekend day is skipped because it
                    // already shares the first weekend day's column.
                    if (dayOfWeek == Calendar.SecondWeekendDay && settings.RealGroupWeekends) {
                        dayOfWeek = (System.DayOfWeek)(((int)dayOfWeek + 1) % 7);
                    }
                }
            }
            if (Calendar.IsAfterDrawEnabled()) {
                Calendar.RaiseAfterDraw(IxvoTran.Scheduling.WinForms.CustomDrawElements.WeekRangeSubHeader, style, _dayNamesHeaderBounds, "", context.Target, 0, System.DateTime.MinValue, System.TimeSpan.Zero, System.TimeSpan.Zero);
            }
        }
        // Pass 1 paints cells outside the selection and pass 2 paints the selected ones, so
        // selected cells are drawn on top of their neighbours. Resetting to 0 afterwards makes
        // IsChildVisible return the plain base result again.
        for (int pass = 1; pass <= 2; pass++) {
            _paintPass = pass;
            base.PaintChildren(context);
        }
        _paintPass = 0;
        if (!context.IsPrinting) {
            // The shadow is cast by the union of both headers, or by the day-name header alone
            // when there is no resource header. It is skipped when printing.
            System.Drawing.Rectangle headerBounds = _resourceHeaderBounds;
            if (!headerBounds.IsEmpty) {
                headerBounds = System.Drawing.Rectangle.Union(headerBounds, _dayNamesHeaderBounds);
            } else {
                headerBounds = _dayNamesHeaderBounds;
            }
            if (headerBounds.Width > 0 && headerBounds.Height > 0 && settings.HeaderShadowStyle != IxvoTran.Scheduling.ShadowStyle.None) {
                // Clipping excludes the header itself, so only the part of the shadow outside it
                // is drawn. The previous clip is restored afterwards.
                System.Drawing.Region clipRegion = new System.Drawing.Region(ClientBounds);
                clipRegion.Exclude(headerBounds);
                System.Drawing.Region oldClip = context.Target.Clip;
                clipRegion.Intersect(oldClip);
                context.Target.Clip = clipRegion;
                painter.DrawShadow(headerBounds, settings.HeaderShadowStyle, settings.HeaderShadowColor, settings.HeaderShadowOffset);
                context.Target.Clip = oldClip;
                clipRegion.Dispose();
                oldClip.Dispose();
            }
        }
        if (_itemRenderer != null) {
            // Items are fetched once for the whole displayed span and then handed to the renderer
            // row by row, with each row built from one cell range.
            System.Collections.Generic.List<ScheduledItemEntry> entries = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), _resource);
            foreach (System.Collections.Generic.List<CellItem> row in _cellItems) {
                _itemRenderer.PaintItems(painter, entries, row, true, context);
            }
        }
    }
    private string GetDayName(int day) {
        IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
        System.Globalization.DateTimeFormatInfo format = Calendar.GetDateTimeFormat();
        // Single-letter form takes the first character of the full day name. Any format value not
        // listed yields an empty string.
        switch (settings.DayOfWeekFormat) {
        case IxvoTran.Scheduling.WinForms.DayOfWeekFormat.SingleLetter:
            return format.DayNames[day][0].ToString();
        case IxvoTran.Scheduling.WinForms.DayOfWeekFormat.Abbreviated:
            return format.AbbreviatedDayNames[day];
        case IxvoTran.Scheduling.WinForms.DayOfWeekFormat.Full:
            return format.DayNames[day];
        default:
            return "";
        }
    }
    public override bool IsChildVisible(ViewElement child) {
        bool result = base.IsChildVisible(child);
        if (result) {
            // Outside the two paint passes the base visibility is returned unchanged.
            switch (_paintPass) {
            case 1:
                return !Calendar.Selection.HasRangeOverlap(child.GetStartTime(), child.GetEndTime());
            case 2:
                return Calendar.Selection.HasRangeOverlap(child.GetStartTime(), child.GetEndTime());
            }
        }
        return result;
    }
    protected override RenderContext CreateChildContext(ViewElement child, RenderContext context) {
        System.DateTime start = child.GetStartTime();
        IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
        // Cells are tinted by whether their month number is even or odd. The even brush is checked
        // first, and the odd brush applies only to odd months, so month 12 uses the even brush.
        if (settings.EvenMonthsBrush != null) {
            if (start.Month % 2 == 0) {
                return new RenderContext(context, (IxvoTran.Scheduling.Style)null, settings.EvenMonthsBrush);
            }
        }
        if (settings.OddMonthsBrush != null && start.Month % 2 == 1) {
            return new RenderContext(context, (IxvoTran.Scheduling.Style)null, settings.OddMonthsBrush);
        }
        return base.CreateChildContext(child, context);
    }
    public override void HitTest(System.Drawing.Point point, HitTestContext context) {
        Calendar.InitHitTest(context, _resource);
        // A hit on the resource header wins and stops further testing. It reports a one-day span
        // starting at the view's date.
        if (_resourceHeaderBounds.Contains(point)) {
            System.Drawing.Rectangle bounds = _resourceHeaderBounds;
            context.Result |= HitTestResult.ResourceHeader;
            context.Bounds = bounds;
            context.Date = _date;
            context.EndDate = context.Date + TimeSpanFactory.OneDay;
            context.ShouldStop = true;
            return;
        }
        if (context.TestItems && _itemRenderer != null) {
            System.Collections.Generic.List<ScheduledItemEntry> entries = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), _resource);
            foreach (System.Collections.Generic.List<CellItem> row in _cellItems) {
                // The row's hit area is the union of its span rectangles. Only rows containing the
                // point are passed to the renderer, and the search stops at the first item found
                // or when the renderer sets ShouldStop.
                System.Drawing.RectangleF rowBounds = System.Drawing.RectangleF.Empty;
                foreach (CellItem item in row) {
                    if (rowBounds.IsEmpty) {
                        rowBounds = item.Bounds;
                    } else {
                        rowBounds = System.Drawing.RectangleF.Union(rowBounds, item.Bounds);
                    }
                }
                if (!rowBounds.IsEmpty && rowBounds.Contains(point.X, point.Y)) {
                    _itemRenderer.HitTestItems(point, context, entries, row, true);
                    if (context.Item != null) {
                        break;
                    }
                    if (context.ShouldStop) {
                        break;
                    }
                }
            }
        }
        // Cells are tested only if no header or item hit has stopped the search.
        if (!context.ShouldStop) {
            base.HitTest(point, context);
        }
    }
    public override void CollectItems(IxvoTran.Scheduling.ItemCollection items) {
        if (_itemRenderer != null) {
            System.Collections.Generic.List<ScheduledItemEntry> entries = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), _resource);
            foreach (System.Collections.Generic.List<CellItem> row in _cellItems) {
                _itemRenderer.CollectItems(entries, row, true, items);
            }
        }
        base.CollectItems(items);
    }
    public override System.Drawing.Rectangle FindItemBounds(IxvoTran.Scheduling.Item item) {
        if (_cellRanges == null || _itemRenderer == null) {
            return base.FindItemBounds(item);
        }
        System.Collections.Generic.List<ScheduledItemEntry> entries = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), _resource);
        System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;
        foreach (System.Collections.Generic.List<CellItem> row in _cellItems) {
            // The renderer fills bounds in this element's coordinates, and they are converted to
            // root coordinates before returning. When no row contains the item, the base lookup is
            // used.
            if (_itemRenderer.FindItemBounds(item, entries, row, true, ref bounds)) {
                return ViewElementBase.ToRootBounds(this, bounds);
            }
        }
        return base.FindItemBounds(item);
    }
    public override void SetRange(System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end) {
        base.SetRange(start, end);
    }
    public override void Accept(ElementVisitor visitor) {
        // Dispatches to the visitor's year method, the entry it uses for this view.
        visitor.VisitYear(this);
    }
    public override void UpdateLayout() {
        System.Drawing.Rectangle bounds = ClientBounds;
        IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
        // A client area with zero width and zero height clears the day-name and contents
        // rectangles and skips the rest of the layout.
        if (bounds.Width == 0) {
            if (bounds.Height == 0) {
                _dayNamesHeaderBounds = System.Drawing.Rectangle.Empty;
                _contentsBounds = System.Drawing.Rectangle.Empty;
                return;
            }
        }
        System.Drawing.Graphics graphics = Calendar.CreateGraphics();
        IxvoTran.Scheduling.Style style = GetStyle();
        System.Drawing.Font font = style.Font;
        System.Drawing.Font headerFont = style.HeaderFont;
        // Both headers and the contents are carved from the top of the margin-inset rectangle, one
        // after another.
        bounds.Inflate(-settings.Margin, -settings.Margin);
        _resourceHeaderBounds = System.Drawing.Rectangle.Empty;
        _dayNamesHeaderBounds = System.Drawing.Rectangle.Empty;
        // A resource header needs the Title flag, a header font and a grouped calendar. Its height
        // comes from ReferenceHeaderHeight, or when that is 0, the font height rounded up plus 4
        // (15.2 becomes 20). It is clamped to the height that remains.
        if ((settings.HeaderStyle & IxvoTran.Scheduling.WinForms.WeekRangeHeaderStyle.Title) != 0 && headerFont != null && Calendar.IsGrouped) {
            int headerHeight = settings.ReferenceHeaderHeight;
            if (headerHeight == 0) {
                headerHeight = (int)System.Math.Ceiling((double)headerFont.GetHeight(graphics)) + 4;
            }
            if (headerHeight > bounds.Height) {
                headerHeight = bounds.Height;
            }
            _resourceHeaderBounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, headerHeight);
            bounds.Y += headerHeight;
            bounds.Height -= headerHeight;
        }
        // The day-name row is not shown in the single-week view style. Its height follows the same
        // rule as the resource header, using the normal font.
        if (settings.ShowDayOfWeek == IxvoTran.Scheduling.WinForms.State.Enabled && font != null && settings.ViewStyle != IxvoTran.Scheduling.WinForms.WeekRangeViewStyle.SingleWeek) {
            int dayNamesHeight = settings.DayNamesHeaderHeight;
            if (dayNamesHeight == 0) {
                dayNamesHeight = (int)System.Math.Ceiling((double)font.GetHeight(graphics)) + 4;
            }
            if (dayNamesHeight > bounds.Height) {
                dayNamesHeight = bounds.Height;
            }
            _dayNamesHeaderBounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, dayNamesHeight);
            bounds.Y += dayNamesHeight;
            bounds.Height -= dayNamesHeight;
        }
        // One pixel is removed from each side so the cells' extra pixel of width and height stays
        // inside the area. A negative result gives empty contents.
        bounds.Width -= 1;
        bounds.Height -= 1;
        if (bounds.Width >= 0 && bounds.Height >= 0) {
            _contentsBounds = bounds;
        } else {
            _contentsBounds = System.Drawing.Rectangle.Empty;
        }
        graphics.Dispose();
        RequestRepaint();
        UpdateCellItemBounds();
        // A new renderer is created on every layout, built from the view's current orientation.
        _itemRenderer = new ItemRenderer(Calendar, Orientation, false);
    }
    protected override void OnRepaintRequested(bool repaint) {
        System.Drawing.Point scroll = ScrollPosition;
        IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
        System.Drawing.Rectangle contents = _contentsBounds;
        int visibleColumns = VisibleColumnCount;
        int columns = ColumnCount;
        // The number of visible rows is capped at the number of rows the cells can fill. For
        // example, 45 cells in 7 columns fill 7 rows.
        int rows = System.Math.Min(VisibleRowCount, (int)System.Math.Ceiling((double)_cells.Count / columns));
        float cellWidth = (float)contents.Width / visibleColumns;
        float cellHeight = (float)contents.Height / VisibleRowCount;
        int position = 0;
        _cellRanges = new System.Collections.Generic.List<IxvoTran.Scheduling.Pair<int, int>>();
        int rangeStart = -1;
        int rangeEnd = -1;
        int index = 0;
        _rowCount = 0;
        // position counts grid slots, and index counts cells. They differ when weekends are
        // grouped, because the first weekend cell does not advance position, so the second weekend
        // cell shares its slot.
        foreach (ViewElement cell in _cells) {
            System.DateTime cellStart = cell.GetStartTime();
            System.DayOfWeek dayOfWeek = cellStart.DayOfWeek;
            int row = position / columns - scroll.Y;
            int column = position % columns;
            bool startsRow = false;
            // A row starts at column 0, except when the cell there is the second weekend day,
            // because its slot was already opened by the first weekend cell.
            if (column == 0) {
                if (!settings.RealGroupWeekends || dayOfWeek != Calendar.SecondWeekendDay) {
                    startsRow = true;
                }
            }
            if (row >= 0 && row < rows) {
                if (startsRow) {
                    // Starting a row closes the previous run at the cell before it, as long as
                    // that run is not empty.
                    if (rangeStart != -1 && rangeStart <= index - 1) {
                        _cellRanges.Add(new IxvoTran.Scheduling.Pair<int, int>(rangeStart, index - 1));
                    }
                    rangeStart = index;
                }
                if (settings.RealGroupWeekends) {
                    // The first weekend day ends the current run, including itself. The second
                    // weekend day always forms a single-cell run. In both cases the next run
                    // starts at the following cell.
                    if (dayOfWeek == Calendar.FirstWeekendDay) {
                        if (rangeStart == -1) {
                            rangeStart = 0;
                        }
                        _cellRanges.Add(new IxvoTran.Scheduling.Pair<int, int>(rangeStart, index));
                        rangeStart = index + 1;
                    }
                    if (dayOfWeek == Calendar.SecondWeekendDay) {
                        _cellRanges.Add(new IxvoTran.Scheduling.Pair<int, int>(index, index));
                        rangeStart = index + 1;
                    }
                }
            } else if (row == rows && rangeEnd == -1) {
                rangeEnd = index - 1;
            }
            // _rowCount counts every row start, including rows scrolled out of view, so it gives
            // the total row count of the grid.
            if (startsRow) {
                _rowCount++;
            }
            bool advance;
            if (row >= 0 && row < rows) {
                System.Drawing.Rectangle cellBounds = System.Drawing.Rectangle.Empty;
                int visualColumn = column;
                if (Calendar.IsRightToLeft) {
                    visualColumn = columns - column - 1;
                }
                cellBounds.X = (int)System.Math.Round((double)(contents.X + visualColumn * cellWidth));
                cellBounds.Y = (int)System.Math.Round((double)(contents.Y + row * cellHeight));
                cellBounds.Width = (int)System.Math.Round((double)(contents.X + (visualColumn + 1) * cellWidth)) - cellBounds.X;
                // Grouped weekend cells share one slot. For a slot 100 high, the first weekend day
                // takes Y..Y+50 and the second starts 50 lower and takes the remaining 50, before
                // the one-pixel growth and the gap are applied.
                cellBounds.Height = (int)System.Math.Round((double)(contents.Y + (row + 1) * cellHeight)) - cellBounds.Y;
                if (settings.RealGroupWeekends) {
                    if (dayOfWeek == Calendar.FirstWeekendDay) {
                        cellBounds.Height /= 2;
                    } else if (dayOfWeek == Calendar.SecondWeekendDay) {
                        cellBounds.Y += cellBounds.Height / 2;
                        cellBounds.Height -= cellBounds.Height / 2;
                    }
                }
                cellBounds.Width += 1;
                cellBounds.Height += 1;
                // DayDistance is the gap between cells. With a gap of 2, a cell moves 1 right and
                // 1 down and shrinks by 2 in each direction. With a gap of 3, it moves 2 and
                // shrinks by 3.
                int halfDistance = (int)System.Math.Ceiling(settings.DayDistance / 2d);
                cellBounds.X += halfDistance;
                cellBounds.Y += halfDistance;
                cellBounds.Width -= settings.DayDistance;
                cellBounds.Height -= settings.DayDistance;
                cell.Bounds = cellBounds;
            }
            advance = true;
            if (settings.RealGroupWeekends && dayOfWeek == Calendar.FirstWeekendDay) {
                advance = false;
            }
            if (advance) {
                position++;
            }
            index++;
        }
        // When the window reaches the last row, the final run extends to the last cell.
        if (ScrollPosition.Y + rows == _rowCount) {
            rangeEnd = _cells.Count - 1;
        }
        // The final run is added only if an end was found. A start of -1 becomes 0.
        if (rangeEnd != -1 && rangeStart <= rangeEnd) {
            if (rangeStart == -1) {
                rangeStart = 0;
            }
            _cellRanges.Add(new IxvoTran.Scheduling.Pair<int, int>(rangeStart, rangeEnd));
        }
        // The item rows are rebuilt from the new ranges before the base repaint runs.
        BuildCellItems();
        base.OnRepaintRequested(repaint);
    }
    public override void Visit() {
        _cells = new ElementList();
        IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
        System.Globalization.DateTimeFormatInfo format = Calendar.GetDateTimeFormat();
        System.DateTime start = settings.StartDate.Date;
        // Moves back to the culture's first day of the week, so the first cell starts a row. For
        // example, a Wednesday start with Monday-first weeks moves back two days.
        while (start.DayOfWeek != format.FirstDayOfWeek) {
            start -= TimeSpanFactory.OneDay;
        }
        // When weeks start on the second weekend day and weekends are grouped, one more day is
        // added in front, so the first weekend day comes first and the two share a slot.
        if (format.FirstDayOfWeek == Calendar.SecondWeekendDay && settings.RealGroupWeekends) {
            start -= TimeSpanFactory.OneDay;
        }
        // Whole days from the adjusted start to EndDate. The loop is inclusive, so a difference of
        // 13 days creates 14 cells.
        int dayCount = (int)(settings.EndDate - start).TotalDays;
        for (int i = 0; i <= dayCount; i++) {
            _cells.Add(new CalendarCell(Calendar, this, System.Drawing.Rectangle.Empty, start + TimeSpanFactory.FromDays(i), _resource, IxvoTran.Scheduling.WinForms.TimeUnit.Day));
        }
    }
    /// <summary>
    /// Creates one list of spans per cell range, covering each cell's start and end time. The
    /// bounds are filled in later by UpdateCellItemBounds.
    /// </summary>
    private void BuildCellItems() {
        _cellItems = new System.Collections.Generic.List<System.Collections.Generic.List<CellItem>>();
        foreach (IxvoTran.Scheduling.Pair<int, int> range in _cellRanges) {
            System.Collections.Generic.List<CellItem> row = new System.Collections.Generic.List<CellItem>();
            for (int i = range.First; i <= range.Second; i++) {
                row.Add(new ViewSpan(_cells[i].GetStartTime(), _cells[i].GetEndTime()));
            }
            _cellItems.Add(row);
        }
    }
    /// <summary>
    /// Depends on _cellItems having been built from the same _cellRanges, because position i -
    /// range.First addresses the span for cell i.
    /// </summary>
    private void UpdateCellItemBounds() {
        IxvoTran.Scheduling.WinForms.ItemSettings itemSettings = Calendar.ItemSettings;
        int rowIndex = 0;
        foreach (IxvoTran.Scheduling.Pair<int, int> range in _cellRanges) {
            for (int i = range.First; i <= range.Second; i++) {
                System.Drawing.Rectangle contents = _cells[i].ContentsBounds;
                System.Drawing.Point location = _cells[i].Bounds.Location;
                contents.Offset(location.X, location.Y);
                // Each span gets its cell's contents rectangle, shifted by the cell's location and
                // inset by the item padding.
                contents = itemSettings.InsetByPadding(contents);
                _cellItems[rowIndex][i - range.First].Bounds = contents;
            }
            rowIndex++;
        }
    }
    public override System.DateTime GetStartTime() {
        // With no cells, the current time is returned.
        if (_cells.Count == 0) {
            return System.DateTime.Now;
        }
        return _cells.First.GetStartTime();
    }
    public override System.DateTime GetDisplayStart() {
        if (_cells.Count == 0) {
            return base.GetDisplayStart();
        }
        return _cells.First.GetEndTime();
    }
    public override System.DateTime GetDisplayEnd() {
        if (_cells.Count == 0) {
            return base.GetDisplayEnd();
        }
        return _cells.Last.GetStartTime();
    }
    public override System.DateTime GetEndTime() {
        if (_cells.Count == 0) {
            return System.DateTime.Now;
        }
        return _cells.Last.GetEndTime();
    }
    public override IxvoTran.Scheduling.Resource GetFirstResource() {
        return _resource;
    }
    public override IxvoTran.Scheduling.Resource GetLastResource() {
        return _resource;
    }
    public override System.DateTime GetRangeStart() {
        if (_cells.Count == 0) {
            return System.DateTime.Now;
        }
        // The scrolled-to row's first cell gives the start of the visible range.
        int index = GetFirstCellOfRow(ScrollPosition.Y);
        return _cells[index].GetStartTime();
    }
    public override System.DateTime GetRangeEnd() {
        if (_cells.Count == 0) {
            return System.DateTime.Now;
        }
        // The end of the visible range comes from the cell just before the first cell of the row
        // after the last visible one, clamped to the last cell.
        int index = GetFirstCellOfRow(ScrollPosition.Y + VisibleRowCount) - 1;
        if (index >= _cells.Count) {
            index = _cells.Count - 1;
        }
        return _cells[index].GetEndTime();
    }
    public override bool CanDropItem(System.DateTime date, IxvoTran.Scheduling.Resource resource, IxvoTran.Scheduling.Item item) {
        // A date strictly inside the visible range returns false at once. Otherwise the cell
        // starting on that day is looked up and scrolled into view.
        if (GetRangeStart() < date) {
            if (date < GetRangeEnd()) {
                return false;
            }
        }
        for (int i = 0; i < _cells.Count; i++) {
            if (_cells[i].GetStartTime() == date.Date) {
                int scrollRow = ScrollPosition.Y;
                int row = GetRowOfCell(i);
                // If the target row is below the current top row, it is scrolled to become the
                // last visible row. Otherwise it becomes the top row.
                if (scrollRow < row) {
                    scrollRow = row - VisibleRowCount + 1;
                } else {
                    scrollRow = row;
                }
                ScrollPosition = new System.Drawing.Point(ScrollPosition.X, scrollRow);
                return true;
            }
        }
        return base.CanDropItem(date, resource, item);
    }
    public override void OnScroll(int visibleRows, int visibleColumns) {
        base.OnScroll(visibleRows, visibleColumns);
        _visibleRowsOverride = visibleRows;
        _visibleColumnsOverride = visibleColumns;
    }
    private IxvoTran.Scheduling.Style GetStyle() {
        IxvoTran.Scheduling.Style style = Calendar.WeekRangeSettings.Style;
        // Month styles whose span includes the view's date are keyed by priority, and a later
        // style with the same priority replaces an earlier one. They are combined with the base
        // style in ascending priority order, so the highest priority is applied last.
        System.Collections.SortedList styles = new System.Collections.SortedList();
        foreach (IxvoTran.Scheduling.DateStyle dateStyle in Calendar.MonthStyles) {
            if (dateStyle.From <= _date && _date <= dateStyle.To) {
                styles[dateStyle.Priority] = dateStyle.Style;
            }
        }
        foreach (IxvoTran.Scheduling.Style value in styles.Values) {
            style = new IxvoTran.Scheduling.Style(value, style);
        }
        return style;
    }
    private int GetRowOfCell(int index) {
        int row = 0;
        System.DateTime start = GetStartTime();
        // In the week-per-row style a row is seven cells, so cell 15 is on row 2. Otherwise each
        // week takes 3 rows, and the walk below moves forward 2 days per row, or 3 when the day is
        // the day before the weekend or a weekend day.
        if (Calendar.WeekRangeSettings.ViewStyle == IxvoTran.Scheduling.WinForms.WeekRangeViewStyle.WeekPerRow) {
            return index / 7;
        }
        int weeks = index / 7;
        index %= 7;
        row += weeks * 3;
        System.DateTime date = start;
        System.DayOfWeek day = date.DayOfWeek;
        while (index > 0) {
            System.DayOfWeek dayBeforeWeekend = (System.DayOfWeek)(((int)Calendar.FirstWeekendDay + 7 - 1) % 7);
            if (day == dayBeforeWeekend || day == Calendar.FirstWeekendDay || day == Calendar.SecondWeekendDay) {
                index -= 3;
                day = (System.DayOfWeek)(((int)day + 3) % 7);
            } else {
                index -= 2;
                day = (System.DayOfWeek)(((int)day + 2) % 7);
            }
            if (index < 0) {
                break;
            }
            row++;
        }
        return row;
    }
    private int GetFirstCellOfRow(int row) {
        int index = 0;
        System.DateTime start = GetStartTime();
        // Inverse of GetRowOfCell. In the week-per-row style, row 3 starts at cell 21. Otherwise
        // every 3 rows add one week, and each remaining row adds 2 or 3 days by the same weekend
        // rule.
        if (Calendar.WeekRangeSettings.ViewStyle == IxvoTran.Scheduling.WinForms.WeekRangeViewStyle.WeekPerRow) {
            return row * 7;
        }
        int weeks = row / 3;
        row %= 3;
        index += weeks * 7;
        System.DateTime date = start + TimeSpanFactory.FromDays(index);
        System.DayOfWeek day = date.DayOfWeek;
        for (; row > 0; row--) {
            System.DayOfWeek dayBeforeWeekend = (System.DayOfWeek)(((int)Calendar.FirstWeekendDay + 7 - 1) % 7);
            if (day == dayBeforeWeekend || day == Calendar.FirstWeekendDay || day == Calendar.SecondWeekendDay) {
                index += 3;
                day = (System.DayOfWeek)(((int)day + 3) % 7);
            } else {
                index += 2;
                day = (System.DayOfWeek)(((int)day + 2) % 7);
            }
        }
        return index;
    }
    public override System.Drawing.Rectangle HeaderBounds {
        get {
            return _resourceHeaderBounds;
        }
    }
    public override System.Drawing.Rectangle ContentsBounds {
        get {
            return _contentsBounds;
        }
    }
    public override System.Collections.Generic.IList<ViewElement> Children {
        get {
            return _cells;
        }
    }
    public override int RowCount {
        get {
            return _rowCount;
        }
    }
    public override int ColumnCount {
        get {
            return VisibleColumnCount;
        }
    }
    public override int VisibleRowCount {
        get {
            if (_visibleRowsOverride != -1) {
                return _visibleRowsOverride;
            }
            return Calendar.WeekRangeSettings.RealVisibleRows;
        }
    }
    public override int VisibleColumnCount {
        get {
            if (_visibleColumnsOverride != -1) {
                return _visibleColumnsOverride;
            }
            IxvoTran.Scheduling.WinForms.WeekRangeSettings settings = Calendar.WeekRangeSettings;
            // With weekend grouping one column is taken away, because both weekend days share a
            // slot, so 7 days per row gives 6 columns.
            int columns = settings.DaysPerRow;
            if (settings.RealGroupWeekends) {
                columns--;
            }
            return columns;
        }
    }
    /// <summary>
    /// Reads and writes the parent's scroll position, so scrolling here and in the parent stay in
    /// step. Y is measured in rows.
    /// </summary>
    public System.Drawing.Point ScrollPosition {
        get {
            return Parent.ScrollPosition;
        }
        set {
            Parent.ScrollPosition = value;
        }
    }
    public IxvoTran.Scheduling.Resource Resource {
        get {
            return _resource;
        }
    }
}
