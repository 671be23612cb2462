/*
 * Arranges, paints and hit-tests schedule items inside the lanes of the resource view. Process
 * configures an ItemLayout processor from the resource and item settings and arranges the items
 * into cells. It then trims each resulting rectangle at the clip edge (left edge in right-to-left,
 * right edge otherwise) and reduces EndPadding by the same amount. DrawItem reserves a move band
 * at the top and resize bands beside selected items, paints the body through the base class and
 * then draws the bands. FindItemPosition, GetMaxItemExtent and AssignListLane all add the list
 * shift to a processor position to get a lane index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

/// <summary>
/// Paints a collection of <see cref="Item">items</see> within the lanes of
/// the resource view.
/// </summary>
internal class ResourceLanesLayout : ItemRenderer
{
	/// <summary>
	/// Rectangle whose left or right edge trims arranged item bounds in Process.
	/// </summary>
	private Rectangle clipBounds;
	/// <summary>
	/// When true, Process turns off collision handling in the processor, whatever the settings say.
	/// </summary>
	private bool selectedLast;
	/// <summary>
	/// Offset added to every processor position to form lane numbers; it is also passed to the
	/// processor as ItemScroll.
	/// </summary>
	private int shift;

	public ResourceLanesLayout(Calendar calendar, Rectangle clipBounds, bool selectedLast, int listShift)
		: base(calendar, Orientation.Horizontal, false)
	{
		this.clipBounds = clipBounds;
		this.selectedLast = selectedLast;
		this.shift = listShift;
	}

	protected override IList<ItemLayout2<ScheduledItemEntry>> Process(
		IList<ScheduledItemEntry> items,
		IList<CellItem> parts,
		bool useBounds,
		bool noMove,
		bool process)
	{
		// With no cells there is nothing to arrange; null makes FindItemPosition return false and
		// GetMaxItemExtent keep the old count.
		if (parts.Count == 0) return null;

        ResourceViewSettings settings = Calendar.ResourceViewSettings;
        ItemSettings itemSettings = this.Calendar.ItemSettings;
		// Items that are not visible produce no layout at all.
		if (itemSettings.ItemsVisible != State.Enabled) return null;

		IList<ItemLayout2<ScheduledItemEntry>> bounds;
		// Only an ItemLayout processor is configured here; any other processor arranges with
		// whatever settings it already holds.
		if (this.Processor is ItemLayout)
		{
			ItemLayout dp = Processor as ItemLayout;
			dp.EnableCollisions = !selectedLast && settings.EnableCollisions == State.Enabled;
			dp.FixedItemSize = settings.ViewStyle == ResourceViewStyle.Lanes;
			dp.ProcessAllDayItems = true;
			dp.ProcessNonAllDayItems = true;
			dp.RightToLeft = Calendar.IsRightToLeft;
            // The noMove argument, not the selectedLast field, drives the processor's SelectedLast
            // flag.
            dp.SelectedLast = noMove;
			dp.EnableSnapping = false;
			dp.ItemScroll = shift;

            dp.MaxItemSize = settings.MaxItemSize;
            if (settings.ViewStyle == ResourceViewStyle.Lanes)
            {
                // Vertical padding beyond 2 px on each side, plus one. For example, RealPaddingTop
                // 4 and RealPaddingBottom 4 give 2 + 2 + 1 = 5, so with LaneSize 20 each item is
                // 15 tall and spaced 5 apart.
                int shrink = itemSettings.RealPaddingTop - 2 + (itemSettings.RealPaddingBottom - 2) + 1;
                dp.ItemSize = settings.LaneSize - shrink;
                dp.ItemSpacing = shrink;
                dp.MinItemSize = 0;
            }
            else
            {
                // In other view styles the item size is 0 and comes from the minimum size; spacing
                // follows the general item spacing less 2.
                dp.ItemSize = 0;
                dp.ItemSpacing = itemSettings.Spacing - 2;
                dp.MinItemSize = settings.MinItemSize;
            }

			dp.ConsiderOutsiders = true;
			// The processor asks GetItemSize for each item's length.
			dp.SizeProvider = new ItemLengthProvider(GetItemSize);
		}

		bounds = Processor.ArrangeItems<ScheduledItemEntry>(items, parts);
		if (bounds == null) return bounds;

		foreach (ItemLayout2<ScheduledItemEntry> pair in bounds)
		{
			RectangleF cpr = pair.Bounds;

			if (this.Calendar.IsRightToLeft)
			{
				// Right-to-left: the rectangle is trimmed only when it starts left of the clip.
				// For example, clip Left 100 and cpr.Left 90.4 truncate to a delta of 10, so X
				// becomes 100.4 and both Width and EndPadding drop by 10.
				if (cpr.Left < clipBounds.Left)
				{
					int delta = clipBounds.Left - (int)(cpr.Left);
					pair.EndPadding -= delta;
					cpr.X += delta;
					cpr.Width -= delta;
					pair.Bounds = cpr;
				}
			}
			else
			{
				// Left-to-right: cpr.Right 250.7 with clip Right 240 gives a delta of 10, so Width
				// shrinks by 10 and the right edge lands at 240.7.
				if (cpr.Right > clipBounds.Right)
				{
					int delta = (int)(cpr.Right) - clipBounds.Right;
					pair.EndPadding -= delta;
					cpr.Width -= delta;
					pair.Bounds = cpr;
				}
			}
		}
		
		return bounds;
	}

	/// <summary>
	/// Returns the length used by the processor: a fixed minimum, or the measured header text width
	/// plus 5 px. Any other length method yields 0.
	/// </summary>
	private int GetItemSize(ILayoutItem di)
	{
		ResourceViewSettings settings = this.Calendar.ResourceViewSettings;

		switch(settings.ResourceLengthMethod)
		{
			case ResourceLengthMethod.MinimumFixed:
				return settings.MinResourceLength;
			
			case ResourceLengthMethod.MinimumAuto:
			{
				using (Graphics gr = this.Calendar.CreateGraphics())
				{
					// Assumes every layout item passed here is a ScheduledItemEntry.
					Item item = (di as ScheduledItemEntry).Item;
					Style style = new Style(item.Style, this.Calendar.ItemSettings.Style);
					Font font = style.HeaderFont;
					// Falls back to the resource view's header font when the combined item style
					// has none.
					if (font == null) font = settings.Style.HeaderFont;
					SizeF size = gr.MeasureString(item.HeaderText, font);
					return (int)size.Width + 5;
				}
			}
		}

		return 0;
	}

    /// <summary>
    /// For a selected item, the result grows by the resize band on each end the item has in this
    /// cell. For example, X 50 and Width 100 with band 6 and both ends present give X 44 and Width
    /// 112, covering the bands DrawItem paints.
    /// </summary>
    protected override Rectangle GetOptimizedBounds(Rectangle r, Item item, ItemLayout2<ScheduledItemEntry> pi)
    {
        Rectangle res = r;
        if (Calendar.ItemSelection.Contains(item))
        {
            int bandSize = Calendar.ItemSettings.ResizeBandSize;
            if (pi.StartsHere)
            {
                res.X -= bandSize;
                res.Width += bandSize;
            }
            if (pi.EndsHere)
            {
                res.Width += bandSize;
            }
        }
        return res;
    }

    protected override void DrawItem(Painter painter, ItemLayout2<ScheduledItemEntry> pi, Rectangle bounds, IxvoTran.Drawing.Brush fillBrush)
	{
		IxvoTran.Drawing.IGraphics gr = painter.Target;

        Item item = pi.Item.Item;
        Style style = GetItemStyle(item);
        Calendar calendar = this.Calendar;
		ResourceViewSettings settings = calendar.ResourceViewSettings;
		ItemSettings itemSettings = calendar.ItemSettings;
        bool selected = calendar.ItemSelection.Contains(item);

        Rectangle moveRectangle = Rectangle.Empty;
        Rectangle startResizeRect = Rectangle.Empty;
        Rectangle endResizeRect = Rectangle.Empty;

		// The band rectangles are computed from bounds shrunk by one pixel; the shrink is undone
		// before the base draw.
		bounds.Width -= 1;
		bounds.Height -= 1;

		if (selected)
		{
			int rs = itemSettings.ResizeBandSize;
            if (pi.StartsHere)
			{
				// The start band sits immediately left of the item and is rs wide.
				startResizeRect = bounds;
				startResizeRect.X -= rs;
				startResizeRect.Width = rs;
			}
            if (pi.EndsHere)
			{
				// The end band starts at the item's right edge and is rs wide.
				endResizeRect = bounds;
				endResizeRect.X = endResizeRect.Right;
				endResizeRect.Width = rs;
			}
		}

        if (!item.HideAdornments)
        {
            // The move band takes MoveBandSize pixels from the top; the base class draws only the
            // remaining body below it.
            moveRectangle = bounds;
            moveRectangle.Height = itemSettings.MoveBandSize;
            bounds.Y += itemSettings.MoveBandSize;
            bounds.Height -= itemSettings.MoveBandSize;
        }

        bounds.Width += 1;
        bounds.Height += 1;

		base.DrawItem(painter, pi, bounds, fillBrush);


		// The pen and brush are used by every band below and disposed at the end of the method.
		Pen linePen = new Pen(style.LineColor);
		SolidBrush brush = new SolidBrush(style.FillColor);

        if (!item.HideAdornments)
        {
            if (settings.ShowResourceDuration == State.Enabled)
            {
                // The band is first cleared to white, then the item colour fills a part shortened
                // by EndPadding. For example, a left-to-right band of width 100 with EndPadding 20
                // is filled over a width of 81.
                gr.FillRectangle(ScheduleHelpers.WhiteBrush, moveRectangle);

                Rectangle mrShrink = moveRectangle;
                if (Orientation == Orientation.Vertical)
                {
                    mrShrink.Height -= pi.EndPadding;
                }
                else
                {
                    if (Calendar.IsRightToLeft)
                    {
                        // In right-to-left the unfilled part is on the left, so the fill starts
                        // EndPadding further right.
                        mrShrink.X += pi.EndPadding;
                        mrShrink.Width -= pi.EndPadding - 1;
                    }
                    else
                    {
                        mrShrink.Width -= pi.EndPadding - 1;
                    }
                }

                gr.FillRectangle(brush, mrShrink);
                gr.DrawRectangle(linePen, moveRectangle);

                if (Calendar.HasCustomDraw(item))
                {
                    // Custom draw handlers receive the item's index in the schedule, its start
                    // date and its start and end times of day.
                    int index = Calendar.Schedule.Items.IndexOf(item);
                    TimeSpan itemStart = item.StartTime.TimeOfDay;
                    TimeSpan itemEnd = item.EndTime.TimeOfDay;
                    Calendar.RaiseCustomDrawItemElement(
                        CustomDrawElements.ItemMoveBand,
                        style,
                        moveRectangle,
                        "",
                        gr,
                        index,
                        item.StartTime.Date,
                        itemStart,
                        itemEnd,
                        item);
                }

            }

            // Resize bands are painted only for selected items with adornments shown, and only on
            // ends that fall in this cell.
            if (selected)
            {
                if (pi.StartsHere)
                {
                    gr.FillRectangle(brush, startResizeRect);
                    gr.DrawRectangle(linePen, startResizeRect);

                    if (Calendar.HasCustomDraw(item))
                    {
                        int index = Calendar.Schedule.Items.IndexOf(item);
                        TimeSpan itemStart = item.StartTime.TimeOfDay;
                        TimeSpan itemEnd = item.EndTime.TimeOfDay;
                        Calendar.RaiseCustomDrawItemElement(
                            CustomDrawElements.ItemStartResizeBand,
                            style,
                            startResizeRect,
                            "",
                            gr,
                            index,
                            item.StartTime.Date,
                            itemStart,
                            itemEnd,
                            item);
                    }
                }

                if (pi.EndsHere)
                {
                    gr.FillRectangle(brush, endResizeRect);
                    gr.DrawRectangle(linePen, endResizeRect);

                    if (Calendar.HasCustomDraw(item))
                    {
                        int index = Calendar.Schedule.Items.IndexOf(item);
                        TimeSpan itemStart = item.StartTime.TimeOfDay;
                        TimeSpan itemEnd = item.EndTime.TimeOfDay;
                        Calendar.RaiseCustomDrawItemElement(
                            CustomDrawElements.ItemEndResizeBand,
                            style,
                            endResizeRect,
                            "",
                            gr,
                            index,
                            item.StartTime.Date,
                            itemStart,
                            itemEnd,
                            item);
                    }
                }
            }
        }

		brush.Dispose();
		linePen.Dispose();
	}

	protected override IItemViewer CreateItemViewer(Painter painter)
	{
		return new PainterItemViewer(painter);
	}

	/// <summary>
	/// Returns false and leaves the hit-test context unchanged when the point misses the item;
	/// otherwise it fills the context and asks the caller to stop searching.
	/// </summary>
	protected override bool HitTestItem(Point pt, HitTestContext hi, ItemLayout2<ScheduledItemEntry> pi)
	{
        ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
        ItemSettings itemSettings = this.Calendar.ItemSettings;
        Item item = pi.Item.Item;

        Rectangle bounds = pi.RenderBounds;
		int endPadding = pi.EndPadding;

        if (Calendar.ItemSelection.Contains(item))
        {
            if (pi.StartsHere)
            {
                if (Calendar.IsRightToLeft)
                {
                    // In right-to-left the start band lies on the right, so only the width grows.
                    bounds.Width += itemSettings.ResizeBandSize;
                }
                else
                {
                    bounds.X -= itemSettings.ResizeBandSize;
                    bounds.Width += itemSettings.ResizeBandSize;
                }
            }
            if (pi.EndsHere)
            {
                // The end band also counts as end padding, so DurationBounds hit areas exclude it.
                endPadding += itemSettings.ResizeBandSize;
                if (Calendar.IsRightToLeft)
                {
                    bounds.X -= itemSettings.ResizeBandSize;
                    bounds.Width += itemSettings.ResizeBandSize;
                }
                else
                {
                    bounds.Width += itemSettings.ResizeBandSize;
                }
            }
        }

        if (!bounds.Contains(pt)) return false;

        hi.Item = item;
        hi.ItemBounds = bounds;

        Rectangle userBounds = bounds;
        // With DurationBounds, the resize-sensitive area is only the move band strip, minus the
        // end padding and inset by 1 px.
        if (settings.ResourceResizeMethod == ResourceResizeMethod.DurationBounds)
        {
            if (Calendar.IsRightToLeft)
            {
                userBounds.X += endPadding;
                userBounds.Width -= endPadding;
            }
            else
            {
                userBounds.Width -= endPadding;
            }
            userBounds.Inflate(-1, -1);
            userBounds.Height = itemSettings.MoveBandSize;
        }

        // The resize zone is at least 5 px but never more than a quarter of the area's width. For
        // example, width 40 gives 5, while width 16 gives 4.
        int resizeBand = System.Math.Max(itemSettings.ResizeBandSize, 5);
        if (resizeBand > userBounds.Width / 4) resizeBand = userBounds.Width / 4;

        if (userBounds.Contains(pt))
        {
            // The left zone means start in left-to-right and end in right-to-left, and only if the
            // item allows that change.
            if (userBounds.Left <= pt.X && pt.X <= userBounds.Left + resizeBand)
            {
                if (Calendar.IsRightToLeft)
                {
                    if (item.AllowChangeEnd) hi.Result |= HitTestResult.ResizeEnd;
                }
                else
                {
                    if (item.AllowChangeStart) hi.Result |= HitTestResult.ResizeStart;
                }
            }
            if (userBounds.Right - resizeBand <= pt.X && pt.X <= userBounds.Right)
            {
                if (Calendar.IsRightToLeft)
                {
                    if (item.AllowChangeStart) hi.Result |= HitTestResult.ResizeStart;
                }
                else
                {
                    if (item.AllowChangeEnd) hi.Result |= HitTestResult.ResizeEnd;
                }
            }
        }

		// When the point is not on a resize zone, the top MoveBandSize + 1 pixels of the widened
		// bounds mean Move and anything lower means DurationBar. Immovable items get AllowMove
		// instead.
		if ((hi.Result & HitTestResult.ResizeStart) == 0 &&
			(hi.Result & HitTestResult.ResizeEnd) == 0)
		{
			Rectangle mover = bounds;
            mover.Height = itemSettings.MoveBandSize + 1;

            if (item.AllowMove)
			{
				if (mover.Contains(pt))
					hi.Result |= HitTestResult.Move;
				else
					hi.Result |= HitTestResult.DurationBar;
			}
			else
			{
				hi.Result |= HitTestResult.AllowMove;
			}
		}

        // The unwidened render bounds lose at least 5 px from the move-band side: the top when
        // horizontal, the left when vertical.
        int moveBand = System.Math.Max(itemSettings.MoveBandSize, 5);
        Rectangle itemBoundsNoBands = pi.RenderBounds;

        if (Orientation == Orientation.Vertical)
        {
            itemBoundsNoBands.X += moveBand;
            itemBoundsNoBands.Width -= moveBand;
        }
        else
        {
            itemBoundsNoBands.Y += moveBand;
            itemBoundsNoBands.Height -= moveBand;
        }

        hi.ItemBoundsNoBands = itemBoundsNoBands;

        hi.ShouldStop = true;
		return true;
	}

	public override bool FindItemBounds(
		Item item,
		IList<ScheduledItemEntry> items,
		IList<CellItem> parts,
		bool useBounds,
		ref Rectangle result)
	{
		bool found = base.FindItemBounds(
			item, items, parts, useBounds,
			ref result);

		// Moves the found rectangle below the move band, matching the body area DrawItem paints.
		if (found)
		{
			int bandHeight = this.Calendar.ItemSettings.MoveBandSize;
			result.Y += bandHeight;
			result.Height -= bandHeight;
		}

		return found;
	}

	public override bool FindItemPosition(Item item, IList<ScheduledItemEntry> items, IList<CellItem> parts, bool useBounds, ref int position)
	{
		IList<ItemLayout2<ScheduledItemEntry>> ppl = this.Process(items, parts, useBounds, true);
		if (ppl == null)
			return false;

		foreach (ItemLayout2<ScheduledItemEntry> pair in ppl)
		{
            if (pair.Item.Item == item)
			{
				// The first layout for the item wins; its lane is the processor position plus the
				// shift.
				position = pair.Position + this.shift;
				return true;
			}
		}

		return false;
	}
	
    public override int GetMaxItemExtent(IList<ScheduledItemEntry> items, IList<CellItem> parts, bool useBounds, int oldCount)
	{
		// Returns the number of lanes needed. For example, positions 0 and 2 with shift 1 give
		// maxLane 3, so 4 lanes, unless oldCount is larger.
		IList<ItemLayout2<ScheduledItemEntry>> ppl = this.Process(items, parts, useBounds, true);
		if (ppl == null) return oldCount;

		int maxLane = 0;
		foreach (ItemLayout2<ScheduledItemEntry> pair in ppl)
		{
			 maxLane = System.Math.Max(pair.Position + this.shift, maxLane);
        }

		return System.Math.Max(oldCount, maxLane + 1);
	}

	/// <summary>
	/// Writes the shifted lane into the item's LaneState and returns true only when the value
	/// changed. Items without lane state return false.
	/// </summary>
	protected override bool AssignListLane(ItemLayout2<ScheduledItemEntry> pair)
	{
		int position = pair.Position + this.shift;
		LaneState info = pair.Item.Data;
		if (info != null)
		{
			if (info.ListLane != position)
			{
				info.ListLane = position;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Identifies the resource-view item element to the base renderer's custom drawing.
	/// </summary>
	protected override CustomDrawElements CustomDrawElement
	{
		get { return CustomDrawElements.ResourceViewItem; }
	}
}
