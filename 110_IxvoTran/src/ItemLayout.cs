/*
 * Lays out scheduling items over an ordered list of cells, each with a time range and bounds.
 * ArrangeItems first aligns the cell bounds on the lane axis. It then maps each qualifying item's
 * times to a cell span, with optional snapping to cell edges and stretching to a minimum length
 * taken from SizeProvider. Next it stacks overlapping items into channels by first fit, derives a
 * lane length and each cell's VisibleItemCount, and computes each item's rectangle, paddings and
 * the cells' hidden-item markers. GetOffsetFromDate and GetDateFromOffset convert between a time
 * and a pixel offset inside one cell, in proportion to the cell's time range. The properties must
 * be set before ArrangeItems, which writes its results back into the cells it is given.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using IxvoTran.Scheduling.WinForms;

internal class ItemLayout : ItemLayoutBase
{
    /// <summary>
    /// Optional callback giving an item's minimum length in pixels along the time axis. When it is
    /// null, GetItemLength returns 0 and no item is stretched.
    /// </summary>
    public ItemLengthProvider SizeProvider;

    /// <summary>
    /// Chooses the time axis. Horizontal puts time on widths and lanes on heights; Vertical does
    /// the reverse. Unspecified makes ArrangeItems return null.
    /// </summary>
    private Orientation orientation;

    private int maxItems;
    private bool fixedItemSize;
    private int minItemSize;
    private int maxItemSize;
    private bool processAllDayItems;
    private bool processNonAllDayItems;
    private bool enableSnapping;
    private bool enableCollisions;
    private bool rightToLeft;
    private int itemSpacing;
    private int itemSize;
    private bool? selectedLast;
    /// <summary>
    /// Subtracted from each channel to give an item's Position, so channels scrolled past get
    /// negative positions and mark their cells as hiding items above.
    /// </summary>
    private int itemScroll;
    private bool considerOutsiders;
    private bool processInvisibleItems;

    
    public ItemLayout(Orientation orientation)
    {
        this.orientation = orientation;
    }
    

    /// <summary>
    /// Returns null when the orientation is Unspecified, when there are no cells, when a fixed size
    /// has no positive ItemSize, or when no item qualifies; otherwise it returns the item layouts
    /// in z-order. It also changes the cells passed in: their bounds, their
    /// ContainsHiddenItemsAbove/Below flags and their VisibleItemCount.
    /// </summary>
    public IList<ItemLayout2<T>> ArrangeItems<T>(
        IList<T> items,
        IList<CellItem> rules)
        where T : ILayoutItem
    {
        if (orientation == Orientation.Unspecified)
            return null;

        if (rules.Count == 0)
            return null;


        // if resources are altered to fit exactly their items,
        // calculate the intersection of all visible cells.
        float resHeight = float.MinValue;
        if (orientation == Orientation.Horizontal)
        {
            foreach (CellItem rule in rules)
            {
                if (!rule.IsVisible)
                    continue;

                resHeight = Math.Max(resHeight, rule.Bounds.Top);
            }

            // Every cell, visible or not, moves down to the largest Top among visible cells and
            // shrinks by the same amount. For example, tops of 20 and 25 both become 25, and the
            // first cell loses 5 px of height. Nothing changes when no cell is visible.
            if (resHeight != float.MinValue)
            {
                foreach (CellItem rule in rules)
                {
                    RectangleF bounds = rule.Bounds;
                    float del = resHeight - bounds.Y;
                    bounds.Y += del;
                    bounds.Height -= del;
                    rule.Bounds = bounds;
                }
            }
        }
        else if (rightToLeft)  // orientation == Orientation.Vertical
        {
            float resX = float.MaxValue;
            foreach (CellItem rule in rules)
            {
                if (!rule.IsVisible)
                    continue;

                resX = Math.Min(resX, rule.Bounds.Right);
            }

            // Right-to-left vertical layout: each cell's right edge is pulled in to the smallest
            // Right among visible cells while Left stays put, so lanes counted from the right
            // start at one common X.
            if (resX != float.MaxValue)
            {
                foreach (CellItem rule in rules)
                {
                    RectangleF bounds = rule.Bounds;
                    float del = bounds.Right - resX;
                    bounds.Width -= del;
                    rule.Bounds = bounds;
                }
            }
        }
        else // orientation == Orientation.Vertical && !rightToLeft
        {            
            resHeight = float.MinValue;
            foreach (CellItem rule in rules)
            {
                if (!rule.IsVisible)
                    continue;

                resHeight = Math.Max(resHeight, rule.Bounds.Left);
            }

            // Left-to-right vertical layout: each cell's Left moves to the largest visible Left,
            // and its width shrinks by the same amount.
            if (resHeight != float.MinValue)
            {
                foreach (CellItem rule in rules)
                {
                    RectangleF bounds = rule.Bounds;
                    float del = resHeight - bounds.Left;
                    bounds.X += del;
                    bounds.Width -= del;
                    rule.Bounds = bounds;
                }
            }
        }
        

        // A fixed layout needs a positive ItemSize; without one, nothing is laid out.
        if (fixedItemSize && itemSize <= 0)
            return null;

        // displayTimes covers all cells and later gives the overall range used for item
        // visibility. displayRealTimes holds only visible cells and decides StartsHere and
        // EndsHere.
        DateRangeList displayTimes = new DateRangeList();
        DateRangeList displayRealTimes = new DateRangeList();
        foreach (CellItem rule in rules)
        {
            displayTimes.Add(rule.StartTime, rule.EndTime);
            if (rule.IsVisible)
                displayRealTimes.Add(rule.StartTime, rule.EndTime);
        }

        foreach (CellItem rule in rules)
        {
            // Reset on every call because the steps below only ever set these flags to true.
            rule.ContainsHiddenItemsAbove = false;
            rule.ContainsHiddenItemsBelow = false;
        }


        List<ItemLayout2<T>> allocs = new List<ItemLayout2<T>>();
        foreach (T item in items)
        {
            if (!item.IsVisible)
                continue;

            // items lasting a day or longer are treated as all-day items
            bool allDay = item.IsAllDayEvent;
            // Timed items lasting 24 hours or more are treated as all-day; for example, 09:00 to
            // 09:00 the next day. The two tests that follow skip all-day items when
            // ProcessAllDayItems is off and timed items when ProcessNonAllDayItems is off.
            if (!allDay)
                if (item.EndTime.Ticks - item.StartTime.Ticks >= TimeSpan.TicksPerDay)
                    allDay = true;

            // skip date processing if requested
            if (!(!processAllDayItems && allDay))
            {
                // skip date processing if requested
                if (!(!processNonAllDayItems && !allDay))
                {
                    // determine cell span of the item
                    // based on its real start/end dates
                    int startCell = 0, endCell = rules.Count - 1;
                    // The span defaults to the first through the last cell, so an item running
                    // past either end is clamped to that edge. The found flags let the fallback
                    // tests fire only for the first cell that matches.
                    bool foundStart = false, foundEnd = false;
                    int actualEndCell = -1;
                    DateTime startTime = item.StartTime;
                    DateTime endTime = item.EndTime;

                    DateTime newStartTime = startTime;
                    DateTime newEndTime = endTime;
                    for (int i = 0; i < rules.Count; i++)
                    {
                        CellItem rule = rules[i];
                        
                        DateTime ruleStart = rule.StartTime;
                        DateTime ruleEnd = rule.EndTime;
                        
                        // The cell whose half-open range [start, end) contains the item start
                        // becomes the start cell; with snapping, the start moves to that cell's
                        // start.
                        if (ruleStart <= startTime && startTime < ruleEnd)
                        {
                            startCell = i;
                            if (enableSnapping)
                                newStartTime = ruleStart;
                            foundStart = true;
                        }

                        // Fallback for a start that falls before the first cell or in a gap: the
                        // first cell ending after it is used. In the first cell, snapping does not
                        // change the start.
                        if (startTime < ruleEnd && foundStart == false)
                        {
                            startCell = i;
                            if (i != 0 && enableSnapping)
                                newStartTime = ruleStart;
                            foundStart = true;
                        }


                        // A zero-length item's end is matched like a start, half-open at the end.
                        // Otherwise the end may equal a cell's end, so an item ending exactly at
                        // 10:00 ends in the 9:00–10:00 cell, not the next one.
                        if (startTime == endTime ? 
                            ruleStart <= endTime && endTime < ruleEnd :
                            ruleStart <  endTime && endTime <= ruleEnd)
                        {
                            endCell = i;
                            if (enableSnapping)
                                newEndTime = ruleEnd;
                            foundEnd = true;
                        }

                        // Fallback for an end that falls in a gap. For cells 8–9 and 10–11 and an
                        // item from 8:30 to 9:30, at i = 1 the end is before 10, so endCell
                        // becomes max(0, 0) = 0, the previous cell, and never earlier than
                        // startCell.
                        if (endTime < rule.EndTime && foundEnd == false)
                        {
                            if (endTime < ruleStart && i > 0)
                                endCell = Math.Max(startCell, i - 1);
                            else
                                endCell = i;
                            
                            if (enableSnapping)
                                newEndTime = ruleEnd;
                            foundEnd = true;
                        }
                    }

                    // When a minimum length applies, cell lengths are added up from the start
                    // offset until they reach it. If the time at the overshoot point is later than
                    // the current end, it becomes the new end, and actualEndCell keeps the end
                    // cell from before stretching. Example: needing 50 px, a 40 px start cell with
                    // offset 10 leaves 30; the next 40 px cell brings the total to 70, so
                    // resOffset is 20 and the new end lies 20 px before that cell's end.
                    int actualTop = GetItemLength(item);
                    if (actualTop != 0)
                    {
                        int offset = 0;
                        if (!enableSnapping)
                            offset = GetOffsetFromDate(rules[startCell], newStartTime, true);
                        
                        int i = startCell;
                        float ruleLength = 0;
                        if (orientation == Orientation.Horizontal)
                            ruleLength = rules[i].Bounds.Width - offset;
                        else
                            ruleLength = rules[i].Bounds.Height - offset;

                        while (ruleLength < actualTop)
                        {
                            i++;
                            if (i >= rules.Count)
                                break;

                            float cellLength = rules[i].Bounds.Width;
                            ruleLength += cellLength;
                        }

                        // If the cells run out before the length is reached, the last cell is
                        // used.
                        if (i > rules.Count - 1)
                            i = rules.Count - 1;

                        if (i < rules.Count)
                        {
                            int resOffset = (int)ruleLength - actualTop;

                            if (enableSnapping)
                                resOffset = 0;

                            DateTime newTime = GetDateFromOffset(rules[i], resOffset, false);
                            if (newTime > newEndTime)
                            {
                                actualEndCell = endCell;
                                endCell = i;
                                newEndTime = newTime;
                            }
                        }
                    }

                    // Invisible cells are trimmed from both ends of the span. When the backward
                    // scan crosses the forward one, both ends become -1, meaning the item has no
                    // drawable cell.
                    int firstCell = startCell;
                    int lastCell = endCell;
                    while (rules[firstCell].IsVisible == false)
                    {
                        ++firstCell;
                        if (firstCell > lastCell)
                            break;
                    }
                    if (firstCell <= lastCell)
                    {
                        while (rules[lastCell].IsVisible == false)
                        {
                            --lastCell;
                            if (lastCell < firstCell)
                                break;
                        }
                        if (firstCell > lastCell)
                        {
                            firstCell = -1;
                            lastCell = -1;
                        }
                    }


                    startCell = firstCell;
                    if (startCell >= rules.Count)
                        startCell = -1;

                    endCell = lastCell;
                    if (endCell >= rules.Count)
                        endCell = -1;

                    // The end cell from before stretching is clamped into the trimmed span.
                    if (actualEndCell != -1)
                    {
                        int actual = actualEndCell;
                        if (actual < startCell)
                            actual = startCell;

                        if (actual > endCell)
                            actual = endCell;

                        actualEndCell = actual;
                    }


                    ItemLayout2<T> info = new ItemLayout2<T>(item);
                    info.StartTime = newStartTime;
                    info.EndTime = newEndTime;
                    info.StartCell = startCell;
                    info.EndCell = endCell;
                    if (actualEndCell != -1)
                        info.ActualEndCell = actualEndCell;
                    else
                        info.ActualEndCell = endCell;
                    // Checked only against visible cells' ranges, through displayRealTimes.
                    info.StartsHere = displayRealTimes.HasEndpoint(newStartTime);
                    info.EndsHere = displayRealTimes.HasStartpoint(newEndTime, true);
                    // Visibility uses the item's own times, not the snapped ones, against the
                    // first and last ranges of all cells. Items outside that range are kept only
                    // when ConsiderOutsiders is set.
                    info.IsVisible = ScheduleHelpers.IntervalsOverlap(startTime, endTime, displayTimes.Ranges[0], displayTimes.Ranges[displayTimes.Ranges.Count - 1]);

                    if (info.IsVisible || considerOutsiders)
                        allocs.Add(info);
                }
            }
        }
        
        if (allocs.Count == 0)
            return null;

        allocs.Sort();

        double length;
        
        // Lane length for a fixed layout is ItemSize clamped to MinItemSize and MaxItemSize, plus
        // spacing. For example, size 18, minimum 20 and spacing 2 give 22. A non-fixed layout
        // replaces this value later.
        length = itemSize;
        if (length < minItemSize)
            length = minItemSize;

        if (maxItemSize != 0 && length > MaxItemSize)
            length = MaxItemSize;
        
        length += itemSpacing;

        bool sameChannelItemSize = false;
        if (fixedItemSize)
        {
            sameChannelItemSize = true;
            // With a fixed size, lane counts are known before channel assignment, so the loop
            // below can hide items that fall beyond them.
            UpdateRulesVisibleItemCounts(rules, false, length);
        }

        List<DateRangeList> channels = new List<DateRangeList>();
        foreach (ItemLayout2<T> info in allocs)
        {
            T item = info.Item;

            DateTime start = info.StartTime;
            DateTime end = info.EndTime;

            if (rightToLeft && orientation == Orientation.Horizontal)
            {
                bool swap = info.StartsHere;
                info.StartsHere = info.EndsHere;
                info.EndsHere = swap;
            }

            // The item's preferred channel; -1 means it starts searching at channel 0.
            int channel = item.Position;
            if (channel == -1)
                channel = 0;

            // First fit: starting from the preferred channel, the item takes the first channel
            // whose reserved ranges do not intersect its span. Only items with AffectsLayout
            // reserve that span, so other items never block later ones. Items not affected by
            // layout keep their preferred channel unchecked.
            if (enableCollisions && item.IsAffectedByLayout)
            {
                // try to find free spot
                while (true)
                {
                    

                    // hide the item if it exceeds the visible item count
                    if (sameChannelItemSize && info.StartCell != -1 && info.EndCell != -1)
                    {
                        // The item is hidden if its channel, less the scroll, exceeds
                        // VisibleItemCount in any covered cell. Unless ProcessInvisibleItems is
                        // set, the search then stops without reserving a channel.
                        bool reachedMaxVisibleItems = false;
                        for (int i = info.StartCell; i <= info.EndCell; ++i)
                        {
                            // channel must be less than or equal to VisibleItemCount
                            if ((channel - itemScroll) > rules[i].VisibleItemCount)
                            {
                                reachedMaxVisibleItems = true;
                                break;
                            }
                        }
                        if (reachedMaxVisibleItems)
                        {
                            info.IsVisible = false;
                            if (!processInvisibleItems)
                                break;
                        }
                    }

					// Channels are created on demand, so channels.Count ends one above the highest
					// channel tried.
					while (channel >= channels.Count)
						channels.Add(new DateRangeList());

                    // find suitable channel
                    if (!channels[channel].Intersects(start, end))
                    {
                        if (item.AffectsLayout)
                            channels[channel].Add(start, end);
                        break;
                    }
                    channel++;
                }
            }

            info.Position = channel - itemScroll;
        }

        bool suggestMaxSize = false;
        if (!fixedItemSize)
        {
            // Non-fixed layout: lane length is the smallest visible cell size across lanes divided
            // by the channel count, so 60 px over 4 channels gives 15. Clamping to the minimum or
            // maximum sets suggestMaxSize, which makes UpdateRulesVisibleItemCounts count only
            // whole lanes.
            float minLength = float.MaxValue;
            foreach (CellItem rule in rules)
            {
                if (!rule.IsVisible)
                    continue;

                if (orientation == Orientation.Horizontal)
                    minLength = Math.Min(minLength, rule.Bounds.Height);
                else
                    minLength = Math.Min(minLength, rule.Bounds.Width);
            }

            int channelCount = channels.Count;
            if (channelCount == 0)
                channelCount = 1;

            // With no visible cell, the lane length is 0.
            length = minLength == float.MaxValue ? 0 : (double)minLength / channelCount;

            if (minItemSize != 0 && length < minItemSize)
            {
                length = minItemSize;
                suggestMaxSize = true;
            }

            if (MaxItemSize != 0 && length > MaxItemSize)
            {
                length = MaxItemSize;
                suggestMaxSize = true;
            }
        }

        if (!fixedItemSize)
            UpdateRulesVisibleItemCounts(rules, suggestMaxSize, length);

        foreach (ItemLayout2<T> info in allocs)
        {
            T item = info.Item;
            if (!info.IsVisible)
                continue;

            // Number of lanes the item covers, starting at its Position.
            int height = 1;
            if (item.IsAffectedByLayout)
            {
                if (!fixedItemSize && enableCollisions)
                {
                    // calculate how many free channels are next
                    for (int k = info.Position + 1; k < channels.Count; k++)
                    {
                        if (channels[k].Intersects(info.StartTime, info.EndTime))
                            break;

                        height++;
                    }
                }
            }
            else if (!fixedItemSize)
            {
                // In a non-fixed layout, an item not affected by layout spans every channel.
                height = channels.Count;
                if (height == 0)
                    height = 1;
            }

            // Any maximum item size keeps every item to a single lane.
            if (maxItemSize != 0)
                height = 1;

            if (info.StartCell != -1 && info.EndCell != -1)
            {
                // calculate the cell with minimum number of visible item positions
                int minChannelCount = int.MaxValue;

                // The covered cell with the fewest lanes limits the item. At Position 2 with
                // height 3 and a minimum of 4 lanes, height is cut to 2.
                for (int i = info.StartCell; i <= info.EndCell; ++i)
                    minChannelCount = Math.Min(minChannelCount, rules[i].VisibleItemCount);

                int firstChannel = info.Position;

                // for a non-fixed layout, truncate the height if needed
                if (!fixedItemSize)
                {
                    if (height + firstChannel > minChannelCount)
                        height = minChannelCount - firstChannel;

                    info.LaneCount = height;
                }

                // set outsiders markers if any
                if (firstChannel < 0)
                {
                    // A negative position means the item is scrolled above the view, so every cell
                    // it covers is flagged as hiding items above.
                    for (int i = info.StartCell; i <= info.EndCell; ++i)
                        rules[i].ContainsHiddenItemsAbove = true;
                }
                else
                {
                    // Cells at either end of the span whose lane count is at or below the item's
                    // lane are flagged as hiding items below and trimmed off. StartsHere and
                    // EndsHere are cleared because the item then continues beyond the drawn part.
                    int first, last;
                    first = info.StartCell;
                    last = info.EndCell;

                    while (first <= last)
                    {
                        if (firstChannel >= rules[first].VisibleItemCount)
                            rules[first].ContainsHiddenItemsBelow = true;
                        else
                            break;

                        ++first;
                    }

                    while (first < last)
                    {
                        if (firstChannel >= rules[last].VisibleItemCount)
                        {
                            rules[last].ContainsHiddenItemsBelow = true;
                            --last;
                        }
                        else
                            break;
                    }

                    if (first > info.StartCell)
                    {
                        info.StartCell = first;
                        info.StartsHere = false;
                    }

                    if (last < info.EndCell)
                    {
                        info.EndCell = last;
                        info.EndsHere = false;
                    }

                    if (last < first)
                    {
                        // If every cell was trimmed, the item is dropped, unless
                        // ProcessInvisibleItems is set; then the span collapses to the end cell.
                        if (processInvisibleItems)
                            info.StartCell = info.EndCell;
                        else
                            continue;
                    }

                    // Offsets of the drawn times (possibly snapped) against those of the item's
                    // own times give the paddings. In a 100 px cell running 9–10, an item starting
                    // 9:15 snapped to 9:00 has startOffset 0, real offset 25 and StartPadding 25.
                    // Cells added after ActualEndCell by stretching add their full length to
                    // EndPadding.
                    int startOffset = GetOffsetFromDate(rules[info.StartCell], info.StartTime, true);
                    int endOffset = GetOffsetFromDate(rules[info.EndCell], info.EndTime, false);

                    int realStartOffset = GetOffsetFromDate(rules[info.StartCell], item.StartTime, true);
                    int realEndOffset = GetOffsetFromDate(rules[info.ActualEndCell], item.EndTime, false);
                    info.StartPadding = realStartOffset - startOffset;
                    info.EndPadding = realEndOffset - endOffset;

                    for (int i = info.ActualEndCell + 1; i <= info.EndCell; i++)
                    {
                        if (orientation == Orientation.Horizontal)
                            info.EndPadding += rules[i].RenderBounds.Width;
                        else
                            info.EndPadding += rules[i].RenderBounds.Height;
                    }


                    // set end points
                    RectangleF bounds = RectangleF.Empty;
                    CellItem startRule, endRule;

                    startRule = rules[info.StartCell];
                    endRule = rules[info.EndCell];

                    if (orientation == Orientation.Vertical)
                    {
                        // Vertical: time runs down from the start cell's top to the end cell's
                        // bottom, less both offsets. With lane length 20, firstChannel 1 and
                        // height 2, left-to-right gives X = Left + 20 and width 40. Right-to-left
                        // measures the same distances back from the start cell's Right.
                        float ruleHeight = endRule.Bounds.Bottom - startRule.Bounds.Top;

                        bounds.Y = startRule.Bounds.Top + startOffset;
                        bounds.Height = ruleHeight - (startOffset + endOffset);
                        
                        // Since RightToLeft vertical items may go beyond the
                        // left boundary of the calendar and they should not
                        // be rendered then, the bound rectangle is set to start
                        // from the right end of the cell and it should follow the
                        // direction of the cell's orientation.

                        if (rightToLeft)
                        {
                            bounds.X = startRule.Bounds.Right - (float)((firstChannel + height) * length);
                            bounds.Width = startRule.Bounds.Right - (float)(firstChannel * length) - bounds.X;

                            if (fixedItemSize)
                                bounds.X += itemSpacing;
                        }
                        else
                        {
                            bounds.X = startRule.Bounds.Left + (float)(firstChannel * length);
                            bounds.Width = startRule.Bounds.Left + (float)((firstChannel + height) * length) - bounds.X;
                        }

                        if (MaxItemSize != 0 && bounds.Width > MaxItemSize)
                            bounds.Width = MaxItemSize;

                        // A zero-length item gets a 3 px extent instead of none.
                        if (bounds.Height == 0)
                            bounds.Height = 3;
                    }
                    else // orientation == Orientation.Horizontal
                    {
                        if (rightToLeft)
                        {
                            // In right-to-left layout the end cell lies leftmost, so the rectangle
                            // begins at its Left plus endOffset and runs to the start cell's
                            // Right.
                            float ruleWidth = startRule.Bounds.Right - endRule.Bounds.Left;
                            
                            bounds.X = endRule.Bounds.Left + endOffset;
                            bounds.Width = ruleWidth - (startOffset + endOffset);

                            bounds.Y = startRule.Bounds.Top + (float)(firstChannel * length);
                            bounds.Height = startRule.Bounds.Top + (float)((firstChannel + height) * length) - bounds.Y;
                        }
                        else
                        {
                            float ruleWidth = endRule.Bounds.Right - startRule.Bounds.Left;

                            bounds.X = startRule.Bounds.Left + startOffset;
                            bounds.Width = ruleWidth - (startOffset + endOffset);

                            bounds.Y = startRule.Bounds.Top + (float)(firstChannel * length);
                            bounds.Height = startRule.Bounds.Top + (float)((firstChannel + height) * length) - bounds.Y;
                        }

                        if (MaxItemSize != 0 && bounds.Height > MaxItemSize)
                            bounds.Height = MaxItemSize;

                        if (bounds.Width == 0)
                            bounds.Width = 3;
                    }

                    // Spacing is removed on the lane side only, leaving a gap between neighbouring
                    // lanes.
                    if (orientation == Orientation.Vertical)
                        bounds.Width -= itemSpacing;
                    else
                        bounds.Height -= itemSpacing;

                    info.Bounds = bounds;
                        
                }
            }
        }

        // Layouts are keyed by item in a list ordered by ZOrderComparer with SelectedLast, so
        // Values comes back in that z-order. Layouts that are invisible or have empty bounds are
        // dropped unless ConsiderOutsiders or ProcessInvisibleItems is set.
        SortedList<T, ItemLayout2<T>> infos =
            new SortedList<T, ItemLayout2<T>>(new ZOrderComparer<T>(selectedLast));
        foreach (ItemLayout2<T> info in allocs)
        {
            if (!info.IsVisible || info.RenderBounds.IsEmpty)
                if (!considerOutsiders && !processInvisibleItems)
                    continue;

            infos.Add(info.Item, info);
        }

        return infos.Values;
    }

    /// <summary>
    /// Sets each cell's lane count from its size across lanes. Fixed or clamped sizes use
    /// floor((size + spacing) / length), counting only whole lanes, with spacing added because the
    /// last lane needs none after it: size 100, spacing 2 and length 22 give 4. Otherwise ceil(size
    /// / length) counts a partial lane: 100 / 30 gives 4. A nonzero MaxItems caps the result.
    /// </summary>
    private void UpdateRulesVisibleItemCounts(IList<CellItem> rules, bool extra, double length)
    {
        foreach (CellItem rule in rules)
        {
            float size = float.MinValue;
            if (orientation == Orientation.Horizontal)
                size = rule.Bounds.Height;
            else
                size = rule.Bounds.Width;

            int minChannelCount = 0;
            if (fixedItemSize || extra)
                minChannelCount = (int)((size + itemSpacing) / length);
            else
                minChannelCount = (int)Math.Ceiling(size / length);

            if (maxItems != 0 && minChannelCount > maxItems)
                minChannelCount = maxItems;

            rule.VisibleItemCount = minChannelCount;
        }
    }


    /// <summary>
    /// Times outside the cell give 0. Otherwise the time's fraction of the cell's range is scaled
    /// to pixels and rounded half away from zero; fromStart false measures from the far edge. In a
    /// 100 px cell running 9–10, 9:15 gives 25 from the start and 75 from the end.
    /// </summary>
    private int GetOffsetFromDate(CellItem rule, DateTime time, bool fromStart)
    {
        if (rule.StartTime > time || time > rule.EndTime)
            return 0;

        double pdf = (time.Ticks - rule.StartTime.Ticks) / 
            (double)(rule.EndTime.Ticks - rule.StartTime.Ticks);

        int offset;
        if (orientation == Orientation.Horizontal)
        {
            offset = (int)Math.Round(
                pdf * rule.Bounds.Width, MidpointRounding.AwayFromZero);

            if (!fromStart)
                offset = rule.RenderBounds.Width - offset;
        }
        else   // orientation == Orientation.Vertical
        {
            offset = (int)Math.Round(
                pdf * rule.Bounds.Height, MidpointRounding.AwayFromZero);

            if (!fromStart)
                offset = rule.RenderBounds.Height - offset;
        }

        return offset;
    }

    /// <summary>
    /// Inverse of GetOffsetFromDate. A hidden cell returns its start or end time. In a 100 px cell
    /// running 9–10, offset 20 with fromStart false becomes 80 from the start, which is 9:48.
    /// </summary>
    private DateTime GetDateFromOffset(CellItem rule, int offset, bool fromStart)
    {
        if (!rule.IsVisible)
        {
            if (fromStart)
                return rule.StartTime;
            else
                return rule.EndTime;
        }

        float resSize = 0;
        if (orientation == Orientation.Horizontal)
            resSize = rule.Bounds.Width;
        else
            resSize = rule.Bounds.Height;
        

        float realOffset = offset;
        if (!fromStart)
            realOffset = resSize - offset;

        double tf = ((rule.EndTime.Ticks - rule.StartTime.Ticks) *
            ((double)realOffset / resSize));

        return rule.StartTime.AddTicks((long)tf);
    }

    /// <summary>
    /// Returns 0 without a provider, which ArrangeItems treats as no minimum length.
    /// </summary>
    private int GetItemLength(ILayoutItem item)
    {
        if (SizeProvider == null)
            return 0;

        return SizeProvider(item);
    }



    #region Properties
    
    /// <summary>
    /// 0 means no cap on a cell's lane count.
    /// </summary>
    public int MaxItems
    {
        get { return maxItems; }
        set { maxItems = value; }
    }

    public bool FixedItemSize
    {
        get { return fixedItemSize; }
        set { fixedItemSize = value; }
    }

    public int MinItemSize
    {
        get { return minItemSize; }
        set { minItemSize = value; }
    }

    public int MaxItemSize
    {
        get
        {
            // 0 means no maximum. Otherwise the value is never below MinItemSize: a minimum of 20
            // with a maximum of 10 yields 20.
            if (maxItemSize == 0)
                return 0;

            return Math.Max(minItemSize, maxItemSize);
        }
        set { maxItemSize = value; }
    }


    public bool ProcessAllDayItems
    {
        get { return processAllDayItems; }
        set { processAllDayItems = value; }
    }

    public bool ProcessNonAllDayItems
    {
        get { return processNonAllDayItems; }
        set { processNonAllDayItems = value; }
    }

    public bool EnableSnapping
    {
        get { return enableSnapping; }
        set { enableSnapping = value; }
    }

    public bool EnableCollisions
    {
        get { return enableCollisions; }
        set { enableCollisions = value; }
    }

    public bool RightToLeft
    {
        get { return rightToLeft; }
        set { rightToLeft = value; }
    }

    public int ItemSpacing
    {
        get { return itemSpacing; }
        set { itemSpacing = value; }
    }

    public int ItemSize
    {
        get { return itemSize; }
        set { itemSize = value; }
    }

    public bool? SelectedLast
    {
        get { return selectedLast; }
        set { selectedLast = value; }
    }

    public int ItemScroll
    {
        get { return itemScroll; }
        set { itemScroll = value; }
    }

    public bool ConsiderOutsiders
    {
        get { return considerOutsiders; }
        set { considerOutsiders = value; }
    }

    public bool ProcessInvisibleItems
    {
        get { return processInvisibleItems; }
        set { processInvisibleItems = value; }
    }
    #endregion
}
