/*
 * Wraps calendar items in sortable layout entries and runs one layout engine over them for
 * painting, hit testing and measuring. ScheduledItemEntry adapts an Item, tied to a resource or a
 * contact collection, to ILayoutItem. It caches the item's selection state, an id hash and, on
 * first use, its LaneState, and it defines the sort order of entries. ItemRenderer picks
 * ItemLayout3 for milestones and ItemLayout otherwise. Each public operation first calls Process,
 * which configures that engine from the calendar's item settings and arranges the entries against
 * the headers. The arranged ItemLayout2 results then feed painting with an optional bitmap cache,
 * resize and move hit testing, overflow cues, lane assignment, and bounds or position lookups.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Reflection;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Brush = IxvoTran.Drawing.Brush;
using IGraphics = IxvoTran.Drawing.IGraphics;

/// <summary>
/// Layout adapter for one Item shown within either a single resource or a contact collection;
/// exactly one of _resource and _contact is set, depending on the constructor used.
/// </summary>
internal class ScheduledItemEntry : ILayoutItem, IComparable<ILayoutItem>
{
	/// <summary>
	/// Builds an entry placed in a resource, leaving _contact null so IsVisible skips the contact
	/// check. Selection is captured once here, so the entry keeps the selection state from when it
	/// was built. _hash comes from the item's Id, not from the item object.
	/// </summary>
	public ScheduledItemEntry(Calendar calendar, Item item, Resource resource, int vindex)
	{
		_calendar = calendar;
		_item = item;
		_resource = resource;
		_vindex = vindex;
		_selected = calendar.ItemSelection.Contains(item);
		_hash = item.Id.GetHashCode();
	}

	/// <summary>
	/// Same as the resource constructor, but binds a contact collection and leaves _resource null.
	/// </summary>
	public ScheduledItemEntry(Calendar calendar, Item item, ResourceCollection2 contact, int index)
	{
		_calendar = calendar;
		_item = item;
		_contact = contact;
		_vindex = index;
		_selected = calendar.ItemSelection.Contains(item);
		_hash = item.Id.GetHashCode();
	}

    /// <summary>
    /// Default ordering used through IComparable; item priority is included.
    /// </summary>
    public int CompareTo(ILayoutItem other)
    {
        return CompareEntries(other, false);
    }

    /// <summary>
    /// Returns 0 for any other ILayoutItem type. Keys, in order: list lane ascending and forced
    /// priority descending (free-drag list view only, with a missing LaneState counting as lane -1
    /// and force 0), item priority descending unless ignorePriority is set, start ascending, end
    /// descending, then the tie-breakers. Example: two items starting at 9:00 and ending at 10:00
    /// and 11:00 sort with the 11:00 item first.
    /// </summary>
    public int CompareEntries(ILayoutItem other, bool ignorePriority)
	{
		ScheduledItemEntry o = this;
		ScheduledItemEntry b = other as ScheduledItemEntry;
        if (b == null)
        {
            return 0;
        }

		// Lane keys apply only when rows are dragged freely in the list view, where each item's
		// stored lane decides its place.
		if (o._calendar.CurrentView == CalendarView.List &&
			o._calendar.ListViewSettings.FreeDrag == State.Enabled)
		{
			LaneState da = o.Data;
			LaneState db = b.Data;
			
			int la = da != null ? da.ListLane : -1;
			int lb = db != null ? db.ListLane : -1;
			if (la != lb)
				return la.CompareTo(lb);

			int fa = da != null ? da.ForcePriority : 0;
			int fb = db != null ? db.ForcePriority : 0;
			if (fa != fb)
				return -fa.CompareTo(fb);
		}

		Item ta = o.Item;
		Item tb = b.Item;

        if (!ignorePriority)
        {
            int pa = ta.Priority;
            int pb = tb.Priority;
            if (pa != pb)
                return -pa.CompareTo(pb);
        }

		DateTime start_a = ta.StartTime;
		DateTime start_b = tb.StartTime;
		if (start_a > start_b)
			return 1;
		else if (start_b > start_a)
			return -1;

		DateTime end_a = ta.EndTime;
		DateTime end_b = tb.EndTime;
		if (end_a > end_b)
			return -1;
		else if (end_b > end_a)
			return 1;

		// Tie-breakers after the time keys: the Id hash, then the occurrence index (separates
		// occurrences sharing an Id), then the object hash code, and finally the construction
		// index.
		int result = o._hash.CompareTo(b._hash);
		if (result != 0)
			return result;

		result = ta.OccurrenceIndex.CompareTo(tb.OccurrenceIndex);
		if (result != 0)
			return result;

		int hash_a = ta.GetHashCode();
		int hash_b = tb.GetHashCode();
		result = hash_a.CompareTo(hash_b);
		if (result != 0)
			return result;

		int ia = o.Index;
		int ib = b.Index;
		return ia.CompareTo(ib);
	}

    public virtual DateTime StartTime
    {
        get 
        {
            return _item.StartTime;
        }
    }

    public virtual DateTime EndTime
    {
        get
        {
            return _item.EndTime;
        }
    }

	/// <summary>
	/// An entry is shown only when all of these hold: the item is visible; it passes the resource
	/// or contact check it was built with; it belongs to the calendar's current filter set when
	/// RealGroupType is one of the four filter modes; and the calendar does not filter it out.
	/// Other group types skip the membership test.
	/// </summary>
	public virtual bool IsVisible
	{
		get
		{
			if (!_item.Visible)
				return false;

			if (_resource != null)
			{
				if (!_calendar.IsItemVisibleInResource(_item, _resource))
					return false;
			}

			if (_contact != null)
			{
				if (!_calendar.IsItemVisibleInContact(_item, _contact))
					return false;
			}

			GroupType gt = _calendar.RealGroupType;
			switch (gt)
			{
			// Needs at least one of the item's contacts in the calendar's contact list; an item
			// with no contacts is hidden in this mode.
			case GroupType.FilterByContacts:
			{
				bool contactFound = false;
				foreach (Contact c in _item.Contacts)
				{
					if (_calendar.Contacts.Contains(c))
					{
						contactFound = true;
						break;
					}
				}

				if (!contactFound)
					return false;
			}
			break;

			// Needs at least one of the item's resources in the calendar's resource list; an item
			// with no resources is hidden in this mode.
			case GroupType.FilterByResources:
			{
				bool resFound = false;
				foreach (Resource r in _item.Resources)
				{
					if (_calendar.Resources.Contains(r))
					{
						resFound = true;
						break;
					}
				}

				if (!resFound)
					return false;
			}
			break;

			// Location and task filters test a single value, so an item whose Location is not in
			// the calendar's list is hidden.
			case GroupType.FilterByLocations:
			{
				if (!_calendar.Locations.Contains(_item.Location))
					return false;
			}
			break;

			case GroupType.FilterByTasks:
			{
				if (!_calendar.Tasks.Contains(_item.Task))
					return false;
			}
			break;
			}

			return !_calendar.IsItemFilteredOut(_item);
		}
	}

	public virtual bool IsAllDayEvent
	{
		get
		{
			return _item.AllDayEvent;
		}
	}

	/// <summary>
	/// In the timetable view, when CalculateExpandedTimeIndex returns true for the
	/// ExpandActiveItemOn setting, selected items are kept out of layout. In every other case the
	/// item's own flag decides.
	/// </summary>
	public virtual bool IsAffectedByLayout
	{
		get
		{
			if (_calendar.CurrentView == CalendarView.Timetable)
			{
				if (_calendar.CalculateExpandedTimeIndex(_calendar.TimetableSettings.ExpandActiveItemOn))
				{
					if (_calendar.ItemSelection.Contains(_item))
					{
						return false;
					}
				}
			}

			return _item.IsAffectedByLayout;
		}
	}

	public virtual bool AffectsLayout
	{
		get
		{
			return _item.AffectsLayout;
		}
	}

	public virtual bool AlwaysOnTop
    {
		get
		{
			return _item.AlwaysOnTop;
		}
	}

	/// <summary>
	/// Snapshot taken in the constructor; it is not refreshed if the calendar selection changes
	/// later.
	/// </summary>
	public virtual bool IsSelected
	{
		get
		{
			return _selected;
		}
	}

	/// <summary>
	/// Every entry reports the calendar-wide item size, not a per-item value.
	/// </summary>
	public virtual int Size
	{
		get
		{
			return _calendar.ItemSettings.Size;
		}
	}

	/// <summary>
	/// Returns the stored list lane for free-drag list views and for a ProxyItem outside the list
	/// view. In all other cases, or when no LaneState exists, it returns -1.
	/// </summary>
	public int Position
	{
		get
		{
			if (_calendar.CurrentView == CalendarView.List)
			{
				if (_calendar.ListViewSettings.FreeDrag == State.Enabled)
				{
					if (Data != null)
					{
						return Data.ListLane;
					}
				}
			}
			else if (_item is ProxyItem)
			{
				if (Data != null)
				{
					return Data.ListLane;
				}
			}

			return -1;
		}
	}

	/// <summary>
	/// Fetched from the calendar on first access and cached. A null result is not cached, so it is
	/// requested again on the next access.
	/// </summary>
	public LaneState Data
	{
		get
		{
			if (_data == null)
			{
				_data = _calendar.GetItemData(_item);
			}

			return _data;
		}
	}

	public Item Item
	{
		get
		{
			return _item;
		}
	}

	/// <summary>
	/// Construction index, used as the last tie-breaker in CompareEntries.
	/// </summary>
	public int Index
	{
		get
		{
			return _vindex;
		}
	}

	Calendar _calendar;
	Item _item;
	Resource _resource;
	ResourceCollection2 _contact;
	LaneState _data;
	int _vindex;
	bool _selected;
	/// <summary>
	/// Hash of item.Id, used as the first tie-breaker after the time keys.
	/// </summary>
	int _hash;
}

/// <summary>
/// Lays out and renders a list of ScheduledItemEntry against CellItem headers in one orientation.
/// Every public method calls Process again, so layout is recomputed on each call and reflects the
/// current calendar settings and scroll.
/// </summary>
internal class ItemRenderer
{
	/// <summary>
	/// Milestone renderers get the ItemLayout3 engine and others get ItemLayout; the choice is
	/// fixed for the renderer's lifetime.
	/// </summary>
	public ItemRenderer(Calendar calendar, Orientation orientation, bool milestone)
	{
		_calendar = calendar;
		_orientation = orientation;
		_milestone = milestone;

		if (milestone)
		{
			_processor = new ItemLayout3(orientation);
		}
		else
		{
			_processor = new ItemLayout(orientation);
		}
	}

    protected virtual IList<ItemLayout2<ScheduledItemEntry>> Process(IList<ScheduledItemEntry> items, IList<CellItem> headers, bool isMonthDayElement, bool selectedLast)
    {
        return Process(items, headers, isMonthDayElement, selectedLast, false);
    }

    /// <summary>
    /// Returns null when there are no headers or when items are disabled in settings, and every
    /// caller treats null as nothing to do. Engine properties are reassigned on each call, so
    /// changes to size, spacing, scroll or right-to-left take effect at once. Snapping follows
    /// isMonthDayElement, and ItemLayout3 receives only a subset of the settings.
    /// </summary>
    protected virtual IList<ItemLayout2<ScheduledItemEntry>> Process(IList<ScheduledItemEntry> items, IList<CellItem> headers, bool isMonthDayElement, bool selectedLast, bool processInvisibleItems)
	{
		if (headers.Count == 0)
		{
			return null;
		}

		if (_calendar.ItemSettings.ItemsVisible != State.Enabled)
		{
			return null;
		}

		if (_processor is ItemLayout)
		{
			ItemLayout p = _processor as ItemLayout;
			p.EnableCollisions = true;
			p.FixedItemSize = true;
			p.ProcessAllDayItems = true;
			p.ProcessNonAllDayItems = true;
			p.RightToLeft = _calendar.IsRightToLeft;
			p.SelectedLast = selectedLast;
			p.EnableSnapping = isMonthDayElement;
			p.ItemScroll = _calendar.ItemScroll;
			p.ItemSize = _calendar.ItemSettings.Size;
			p.ItemSpacing = _calendar.ItemSettings.Spacing;
			p.MinItemSize = 0;
			p.ProcessInvisibleItems = processInvisibleItems;
		}
		else if (_processor is ItemLayout3)
		{
			ItemLayout3 p = _processor as ItemLayout3;
			p.EnableCollisions = true;
			p.ItemScroll = _calendar.ItemScroll;
			p.ItemSize = _calendar.ItemSettings.Size;
			p.ItemSpacing = _calendar.ItemSettings.Spacing;
			p.RightToLeft = _calendar.IsRightToLeft;
			p.SelectedLast = selectedLast;
		}

		return _processor.ArrangeItems<ScheduledItemEntry>(items, headers);
	}

	/// <summary>
	/// Paints in passes: shadows for all items first (skipped when printing or when ShadowStyle is
	/// None), then the items, then an overflow cue over each header. This order keeps shadows from
	/// covering other items and puts cues on top.
	/// </summary>
	public virtual void PaintItems(
		Painter painter,
		IList<ScheduledItemEntry> baseItems,
		IList<CellItem> headers,
		bool selectedLast,
		RenderContext context)
	{
		// get visible items
		IList<ItemLayout2<ScheduledItemEntry>> processed =
			Process(baseItems, headers, selectedLast, true);

		if (processed == null)
		{
			return;
		}

		// ResetLastRenderStart and EndLastRenderStart bracket the item pass and must stay around
		// the PaintItem loop.
		_calendar.ResetLastRenderStart();

		if (!context.IsPrinting)
		{
			if (_calendar.ItemSettings.ShadowStyle != ShadowStyle.None)
			{
				foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
				{
					DrawItemShadow(painter, ci);
				}
			}
		}

		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			PaintItem(painter, ci, context.FillBrush);
		}

		_calendar.EndLastRenderStart();

		if (_calendar.ItemSettings.ShowMoreItemsCue == State.Enabled)
		{
			foreach (CellItem header in headers)
			{
				DrawOverflowCues(painter, header);
			}
		}
	}

	/// <summary>
	/// Stops at the first item whose bounds contain the point, in the order the layout returned
	/// them. Overflow cues are tested afterwards and can add their own flags to the same context.
	/// </summary>
	public virtual void HitTestItems(
		Point mousePos, 
		HitTestContext layoutData, 
		IList<ScheduledItemEntry> items,
		IList<CellItem> headers,
		bool selectedLast)
	{
		// check for items first
		IList<ItemLayout2<ScheduledItemEntry>> processed = 
			Process(items, headers, selectedLast, false);

		if (processed == null)
		{
			return;
		}

		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			if (HitTestItem(mousePos, layoutData, ci))
			{
				break;
			}
		}

		if (_calendar.ItemSettings.ShowMoreItemsCue == State.Enabled)
		{
			foreach (CellItem header in headers)
			{
				if (HitTestOverflowCue(mousePos, layoutData, header))
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Arranges invisible items too and stores each scroll-adjusted position in the item's
	/// LaneState. Only items whose lane changed contribute to the span, so the result is the
	/// earliest start and latest end among moved items, or null when none moved. Example: moved
	/// items at 9:00-10:00 and 13:00-14:00 give 9:00-14:00.
	/// </summary>
	public virtual Pair<DateTime, DateTime> GetItemsTimeSpan(
		IList<ScheduledItemEntry> items, IList<CellItem> headers, bool selectedLast)
	{
		IList<ItemLayout2<ScheduledItemEntry>> processed =
			Process(items, headers, selectedLast, true, true);

		if (processed == null)
		{
			return null;
		}

		// Sentinels: if start is still MaxValue after the loop, no item qualified.
		DateTime start = DateTime.MaxValue;
		DateTime end = DateTime.MinValue;

		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			if (AssignListLane(ci))
			{
				if (start > ci.Item.StartTime)
					start = ci.Item.StartTime;
				if (end < ci.Item.EndTime)
					end = ci.Item.EndTime;
			}
		}

		if (start != DateTime.MaxValue)
		{
			return new Pair<DateTime, DateTime>(start, end);
		}

		return null;
	}

	/// <summary>
	/// Matches items through AreSameItems, so a different object standing for the same occurrence
	/// still finds its rectangle. The first match wins.
	/// </summary>
	public virtual bool FindItemBounds(
		Item item, IList<ScheduledItemEntry> items, IList<CellItem> headers, 
		bool selectedLast, ref Rectangle bounds)
	{
		IList<ItemLayout2<ScheduledItemEntry>> processed =
			Process(items, headers, selectedLast, true);

		if (processed == null)
		{
			return false;
		}

		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			if (MatchItemBounds(item, ci, ref bounds))
			{
				return true;
			}
		}

		return false;
	}
    
	/// <summary>
	/// Appends the underlying Item of each arranged entry to renderItems, in layout order.
	/// </summary>
	public virtual void CollectItems(
		IList<ScheduledItemEntry> items, 
		IList<CellItem> headers, 
		bool selectedLast, 
		ItemCollection renderItems)
    {
		// get visible items
		IList<ItemLayout2<ScheduledItemEntry>> processed =
			Process(items, headers, selectedLast, true);

		if (processed == null)
		{
			return;
		}

		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			renderItems.Add(ci.Item.Item);
		}
	}

	/// <summary>
	/// Uses reference equality, unlike FindItemBounds. The returned position is the layout position
	/// plus ItemScroll, the same scale AssignListLane stores.
	/// </summary>
	public virtual bool FindItemPosition(Item item, 
		IList<ScheduledItemEntry> items, IList<CellItem> headers, 
		bool selectedLast, ref int position)
	{
		IList<ItemLayout2<ScheduledItemEntry>> processed =
			Process(items, headers, selectedLast, true);

		if (processed == null)
		{
			return false;
		}

		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			if (ci.Item.Item == item)
			{
				position = ci.Position + _calendar.ItemScroll;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the largest scroll-adjusted position among arranged items, but never less than
	/// current; with no layout, current is returned unchanged. Example: positions 0, 1 and 3 with
	/// ItemScroll 2 and current 4 give 5.
	/// </summary>
	public virtual int GetMaxItemExtent(IList<ScheduledItemEntry> items, IList<CellItem> headers, bool selectedLast, int current)
	{
		IList<ItemLayout2<ScheduledItemEntry>> processed =
			Process(items, headers, selectedLast, true);

		if (processed == null)
		{
			return current;
		}

		int max = 0;
		foreach (ItemLayout2<ScheduledItemEntry> ci in processed)
		{
			max = Math.Max(ci.Position + _calendar.ItemScroll, max);
		}

		return Math.Max(current, max);
	}

	
	/// <summary>
	/// Returns false when the point is outside the item; otherwise fills the context and returns
	/// true. A resize band exists at the start edge only if the item starts in this cell, and at
	/// the end edge only if it ends here. Right-to-left swaps which horizontal edge means start,
	/// and a hit outside both bands becomes Move or MoveNotAllowed.
	/// </summary>
	protected virtual bool HitTestItem(Point mousePos, HitTestContext layoutData,
		ItemLayout2<ScheduledItemEntry> ci)
	{
		Rectangle r = ci.RenderBounds;
		Item item = ci.Item.Item;

		if (!r.Contains(mousePos))
		{
			return false;
		}

		layoutData.Item = item;
		layoutData.ItemBounds = r;
		layoutData.ItemBoundsNoBands = r;

		// The band is twice ResizeBandSize, with a floor of 5 on that size, capped at a quarter of
		// the item's extent. Example: ResizeBandSize 3 gives 10, and a 24-pixel-wide horizontal
		// item caps it at 6.
		int bandSize = 2 * Math.Max(_calendar.ItemSettings.ResizeBandSize, 5);
		if (_orientation == Orientation.Horizontal)
		{
			if (bandSize > r.Width / 4)
				bandSize = r.Width / 4;
		}
		else if (bandSize > r.Height / 4)
			bandSize = r.Height / 4;

		if (ci.StartsHere)
		{
			if (_orientation == Orientation.Horizontal)
			{
				if ((r.Left <= mousePos.X) && (mousePos.X <= r.Left + bandSize))
				{
					if (!_calendar.IsRightToLeft)
                    {
						if (item.AllowChangeStart)
                        {
							layoutData.Result |= HitTestResult.ChangeStart;
						}
					}
					else
					{
						if (item.AllowChangeEnd)
						{
							layoutData.Result |= HitTestResult.ChangeEnd;
						}
					}
				}
			}
			else if ((r.Top <= mousePos.Y) && (mousePos.Y <= r.Top + bandSize))
			{
				if (item.AllowChangeStart)
				{
					layoutData.Result |= HitTestResult.ChangeStart;
				}
			}
		}

		if (ci.EndsHere)
		{
			if (_orientation == Orientation.Horizontal)
			{
				if ((r.Right - bandSize <= mousePos.X) && (mousePos.X <= r.Right))
				{
					if (!_calendar.IsRightToLeft)
					{
						if (item.AllowChangeEnd)
						{
							layoutData.Result |= HitTestResult.ChangeEnd;
						}
					}
					else
					{
						if (item.AllowChangeStart)
						{
							layoutData.Result |= HitTestResult.ChangeStart;
						}
					}
				}
			}
			else if ((r.Bottom - bandSize <= mousePos.Y) && (mousePos.Y <= r.Bottom))
			{
				if (item.AllowChangeEnd)
				{
					layoutData.Result |= HitTestResult.ChangeEnd;
				}
			}
		}

		// Tests the accumulated Result, so a start or end flag already set in the context before
		// this call also suppresses Move.
		if ((layoutData.Result & HitTestResult.ChangeStart) == 0 &&
			(layoutData.Result & HitTestResult.ChangeEnd) == 0)
		{
			// cannot change start or end
			if (item.AllowMove)
			{
				layoutData.Result |= HitTestResult.Move;
			}
			else
			{
				layoutData.Result |= HitTestResult.MoveNotAllowed;
			}
		}

		return true;
	}

    /// <summary>
    /// Writes the scroll-adjusted layout position into the item's LaneState, then raises the
    /// changed and moved events with the old lane. Returns true only when the lane actually
    /// changed; an unchanged lane or a missing LaneState fires nothing.
    /// </summary>
    protected virtual bool AssignListLane(ItemLayout2<ScheduledItemEntry> item)
    {
        int position = item.Position + _calendar.ItemScroll;
        LaneState data = item.Item.Data;
        if (data != null)
        {
            if (data.ListLane != position)
            {
                int oldListLane = data.ListLane;
                data.ListLane = position;

                Calendar.FireItemChanged(new Item[] { item.Item.Item });
                Calendar.FireItemMoved(item.Item.Item, oldListLane);
                return true;
            }
        }

        return false;
    }

	protected bool MatchItemBounds(Item item, ItemLayout2<ScheduledItemEntry> ci, ref Rectangle bounds)
	{
		if (AreSameItems(item, ci.Item.Item))
		{
			bounds = ci.RenderBounds;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Occurrences and exceptions compare by recurrence master and occurrence index, because
	/// separate objects can stand for the same occurrence. Plain items compare by reference, and a
	/// recurring item never matches a plain one.
	/// </summary>
	private static bool AreSameItems(Item first, Item second)
	{
		bool ofFirst = first.RecurrenceState == RecurrenceState.Occurrence ||
			first.RecurrenceState == RecurrenceState.Exception;

		bool ofSecond = second.RecurrenceState == RecurrenceState.Occurrence ||
			second.RecurrenceState == RecurrenceState.Exception;

		if (ofFirst != ofSecond)
			return false;
		if (!ofFirst) // both normal items => object equals
		{
			return object.ReferenceEquals(first, second);
		}

		// are both occurrences / exceptions
		return
			first.Recurrence.Master == second.Recurrence.Master
				&&
			first.OccurrenceIndex == second.OccurrenceIndex;
	}

	/// <summary>
	/// The below cue is tested before the above cue, so where the two rectangles overlap the point
	/// reports MoreItemsAfter. A hit sets ShouldStop and stores the header's start time as the
	/// date.
	/// </summary>
	protected bool HitTestOverflowCue(Point mousePos, HitTestContext layoutData,
		CellItem header)
	{
		if (!header.ContainsHiddenItemsAbove && !header.ContainsHiddenItemsBelow)
		{
			return false;
		}

		if (header.ContainsHiddenItemsBelow)
		{
			// bottom or right more items cue
			
			Image cue = GetCueImage(false);
			ContentAlignment alignment = GetCueAlignment(false);
			if (null != cue)
			{
				Rectangle render = CalculateImageRenderRect(
					header.RenderBounds, alignment, cue.Size);

				if (render.Contains(mousePos))
				{
					// test hit on bottom / right items more items cue
					layoutData.Result |= HitTestResult.MoreItemsAfter;
					layoutData.Date = header.StartTime;
					layoutData.Bounds = render;
					layoutData.ShouldStop = true;

					return true;
				}
			}
		}

		if (header.ContainsHiddenItemsAbove)
		{
			// top or left more items cue

			Image cue = GetCueImage(true);
			ContentAlignment alignment = GetCueAlignment(true);
			if (null != cue)
			{
				Rectangle render = CalculateImageRenderRect(
					header.RenderBounds, alignment, cue.Size);

				if (render.Contains(mousePos))
				{
					// test hit on top / left items more items cue
					layoutData.Result |= HitTestResult.MoreItemsBefore;
					layoutData.Date = header.StartTime;
					layoutData.Bounds = render;
					layoutData.ShouldStop = true;

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// With optimization on and the item starting in this cell, the item is rendered into a 32-bit
	/// ARGB bitmap kept in its cache, then drawn from there. The bitmap is rebuilt only when its
	/// size differs from the bounds. Items without a cache or not starting here are drawn directly.
	/// </summary>
	protected void PaintItem(Painter painter, 
		ItemLayout2<ScheduledItemEntry> item, Brush fillBrush)
	{
		Item target = item.Item.Item;
		Rectangle bounds = item.RenderBounds;

		bool drawn = false;
		if (_calendar.EnableOptimization && item.StartsHere)
		{
			ItemVisualCache cache = _calendar.GetItemCache(target);
			if (cache != null)
			{
				Rectangle whole = GetOptimizedBounds(bounds, target, item);
				Rectangle cachable = whole;
				// The cache check compares size only, by moving the rectangle to the origin, so a
				// moved item of unchanged size reuses its bitmap.
				cachable.Offset(-cachable.X, -cachable.Y);
				if (!cache.HasSameSize(cachable) &&
					cachable.Width > 0 && cachable.Height > 0)
				{
					Bitmap render = new Bitmap(
						cachable.Width, cachable.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

					Graphics gr = Graphics.FromImage(render);
					
					// don't get the target from the original painter
					// as it might be a printer DC, while the cache
					// must always be a Bitmap
					IxvoTran.Drawing.GdiGraphics g = 
						new IxvoTran.Drawing.GdiGraphics(gr);

					Rectangle newbounds = bounds;
					// Translates the item bounds into bitmap coordinates, relative to the
					// optimized area.
					newbounds.Offset(-whole.X, -whole.Y);

					Painter gp = 
						new Painter(g, painter.ImageList);

					if (!DrawUsingCustomDrawEvent(gp, item, newbounds))
					{
						DrawItem(gp, item, newbounds, fillBrush);
					}

					gr.Dispose();

					cache.Visuals = render;
				}

				// Still false when no bitmap could be built because the width or height is zero;
				// that case falls back to direct drawing.
				if (cache.HasSameSize(cachable))
				{
					painter.Target.DrawImage(cache.Visuals, whole.Location);
					drawn = true;
				}
			}
		}

		if (!drawn)
		{
			if (!DrawUsingCustomDrawEvent(painter, item, bounds))
			{
				DrawItem(painter, item, bounds, fillBrush);
			}
		}
	}

	/// <summary>
	/// Hook for subclasses to change the area that is cached and drawn; the base class uses the
	/// item bounds as they are.
	/// </summary>
	protected virtual Rectangle GetOptimizedBounds(
		Rectangle bounds, Item target, ItemLayout2<ScheduledItemEntry> item)
	{
		return bounds;
	}

	/// <summary>
	/// Returns true only when the bounds are not empty, the calendar will raise the custom draw
	/// event for this item, and the handler reports the drawing as done. The shadow pass passes
	/// true for the last argument, where this passes false.
	/// </summary>
	private bool DrawUsingCustomDrawEvent(Painter painter, ItemLayout2<ScheduledItemEntry> item, Rectangle bounds)
	{
		IGraphics gr = painter.Target;
		Item target = item.Item.Item;

		Style style = GetItemStyle(target);

		if (!bounds.IsEmpty)
		{
			if (_calendar.WillRaiseCustomDrawItemEvent(target))
			{
				int index = _calendar.Schedule.Items.IndexOf(target);
				TimeSpan start = target.StartTime.TimeOfDay;
				TimeSpan end = target.EndTime.TimeOfDay;
				return _calendar.RaiseCustomDrawItemEvent(
					CustomDrawElement, style, bounds, target.HeaderText, 
					gr, index, target.StartTime.Date, start, end, target, false);
			}
		}

		return false;
	}

	/// <summary>
	/// Pushes opacity when the style's value differs from 1, then clips to the bounds intersected
	/// with any existing clip. It draws with the item viewer when default rendering is enabled,
	/// then raises the draw-item event inside the same clip. Afterwards the clip and opacity are
	/// restored.
	/// </summary>
	protected virtual void DrawItem(
		Painter painter, ItemLayout2<ScheduledItemEntry> item, Rectangle bounds, Brush fillBrush)
	{
		IGraphics gr = painter.Target;
		Item target = item.Item.Item;

		Style style = GetItemStyle(target);
		
		float op = 0;
		bool pushedOpacity = false;

		if (style.Opacity != null)
		{
			op = style.Opacity.Value;
			pushedOpacity = op != 1;
			if (pushedOpacity)
			{
				gr.PushOpacity(op);
			}
		}

		Region original = gr.Clip;
		Region r = new Region(bounds);
		if (original != null)
		{
			r.Intersect(original);
		}

		gr.Clip = r;
		if (_calendar.ItemSettings.EnableDefaultRendering == State.Enabled)
		{
			IItemViewer p = null;
			// A viewer constructor registered for the item's runtime type is invoked through
			// reflection, with no arguments or with the painter. A missing constructor, or a
			// result that is not an IItemViewer, falls back to CreateItemViewer.
			ConstructorInfo info = ScheduleHelpers.GetItemViewerConstructor(target.GetType());
			if (info != null)
			{
				if (info.GetParameters().Length == 0)
				{
					p = info.Invoke(new object[] { }) as IItemViewer;
				}
				else
				{
					p = info.Invoke(new object[] { painter }) as IItemViewer;
				}
			}

			if (p == null)
			{
				p = CreateItemViewer(painter);
			}

			p.Draw(new ItemDrawContext(_calendar, target, gr, bounds, style, 
				IsAllDay, _orientation == Orientation.Horizontal, item.StartsHere, item.EndsHere, 
				Milestone, _calendar.ShouldPointToItem(target), fillBrush));
		}

		if (_calendar.WillRaiseDrawItemEvent(target))
		{
			int index = _calendar.Schedule.Items.IndexOf(target);
			TimeSpan start = target.StartTime.TimeOfDay;
			TimeSpan end = target.EndTime.TimeOfDay;
			_calendar.RaiseDrawItemEvent(
				CustomDrawElement, style, bounds, target.HeaderText, 
				painter.Target, index, target.StartTime.Date, start, end, target);
		}

		gr.Clip = original;
		r.Dispose();

		if (pushedOpacity)
		{
			gr.PopOpacity();
		}
	}

	protected virtual IItemViewer CreateItemViewer(Painter painter)
	{
		return new DefaultItemViewer(painter);
	}

	/// <summary>
	/// Chooses one of four style pairs by selection and by whether the item is pointed to; pointed
	/// styles apply only when extended styles are enabled. Each Style pairs the item's own style
	/// with the matching calendar default.
	/// </summary>
	protected Style GetItemStyle(Item target)
	{
		ItemSettings settings = _calendar.ItemSettings;
		Style style = null;
		if (_calendar.ItemSelection.Contains(target))
		{
			if (_calendar.ShouldPointToItem(target) && settings.UseExtendedStyles == State.Enabled)
			{
				style = new Style(target.PointedSelectedStyle, settings.PointedSelectedItemStyle);
			}
			else
			{
				style = new Style(target.SelectedStyle, settings.SelectedItemStyle);
			}
		}
		else
		{
			if (_calendar.ShouldPointToItem(target) && settings.UseExtendedStyles == State.Enabled)
			{
				style = new Style(target.PointedStyle, settings.PointedItemStyle);
			}
			else
			{
				style = new Style(target.Style, settings.Style);
			}
		}

		return style;
	}

	/// <summary>
	/// Skips items with HideShadow. A custom draw handler, called with the shadow flag set, can
	/// replace the default shadow.
	/// </summary>
	protected virtual void DrawItemShadow(Painter painter, ItemLayout2<ScheduledItemEntry> item)
	{
		IGraphics gr = painter.Target;
		Item target = item.Item.Item;
		Style style = GetItemStyle(target);
		Rectangle bounds = item.RenderBounds;

		if (target.HideShadow)
			return;

		bool drawn = false;
		if (!bounds.IsEmpty && _calendar.WillRaiseCustomDrawItemEvent(target))
		{
			int index = _calendar.Schedule.Items.IndexOf(target);
			TimeSpan start = target.StartTime.TimeOfDay;
			TimeSpan end = target.EndTime.TimeOfDay;
			drawn = _calendar.RaiseCustomDrawItemEvent(
				CustomDrawElement, style, bounds, target.HeaderText, 
				gr, index, target.StartTime.Date, start, end, target, true);
		}

		if (!drawn)
		{
			ItemSettings settings = _calendar.ItemSettings;
            painter.DrawShadow(item.RenderBounds, settings.ShadowStyle, settings.ShadowColor, settings.ShadowOffset);
        }
	}

	protected System.Drawing.ContentAlignment GetCueAlignment(bool isStart)
	{
		if (isStart)
		{
			if (_orientation == Orientation.Horizontal)
			{
                return _calendar.IsRightToLeft ?
                    ContentAlignment.TopRight : ContentAlignment.TopLeft;
            }
			else
			{
                return _calendar.IsRightToLeft ?
                    ContentAlignment.TopRight : ContentAlignment.TopLeft;
            }
		}
		else
		{
			if (_orientation == Orientation.Horizontal)
			{
				return _calendar.IsRightToLeft ?
					ContentAlignment.BottomLeft : ContentAlignment.BottomRight;
			}
			else
			{
				return _calendar.IsRightToLeft ?
					ContentAlignment.BottomLeft : ContentAlignment.BottomRight;
			}
		}
	}

	/// <summary>
	/// Looks up the four cue images by resource key on every call and returns the one for the
	/// requested edge, orientation and right-to-left setting. A missing image gives null, which
	/// callers skip.
	/// </summary>
	protected System.Drawing.Image GetCueImage(bool isStart)
	{
		Image leftCue = _calendar.Images[StringResources.GetString(8194)] as Image;
		Image topCue = _calendar.Images[StringResources.GetString(11367)] as Bitmap;
		Image rightCue = _calendar.Images[StringResources.GetString(11293)] as Bitmap;
		Image bottomCue = _calendar.Images[StringResources.GetString(11309)] as Bitmap;

		if (isStart)
		{
			return _orientation == Orientation.Horizontal ?
				bottomCue :
				_calendar.IsRightToLeft ? topCue : rightCue;
		}
		else
		{
			return _orientation == Orientation.Horizontal ?
				leftCue :
				_calendar.IsRightToLeft ? rightCue : topCue;
		}
	}

	/// <summary>
	/// Places an image of imageSize inside bounds according to the alignment, without clipping, so
	/// a larger image extends past bounds. Example: bounds (10,20,100,40) with a 16x16 image and
	/// BottomRight give (94,44,16,16).
	/// </summary>
	private static Rectangle CalculateImageRenderRect(Rectangle bounds, ContentAlignment alignment, Size imageSize)
	{
		Point p = bounds.Location;
		switch (alignment)
		{
			case ContentAlignment.BottomCenter:
			{
				p = new Point(
					bounds.Left + bounds.Width / 2 - imageSize.Width / 2,
					bounds.Bottom - imageSize.Height);
			}
			break;

			case ContentAlignment.BottomLeft:
			{
				p = new Point(bounds.Left, bounds.Bottom - imageSize.Height);
			}
			break;

			case ContentAlignment.BottomRight:
			{
				p = new Point(bounds.Right - imageSize.Width, bounds.Bottom - imageSize.Height);
			}
			break;

			case ContentAlignment.MiddleCenter:
			{
				p = new Point(
					bounds.Left + bounds.Width / 2 - imageSize.Width / 2,
					bounds.Top + bounds.Height / 2 - imageSize.Height / 2);
			}
			break;

			case ContentAlignment.MiddleLeft:
			{
				p = new Point(
					bounds.Left,
					bounds.Top + bounds.Height / 2 - imageSize.Height / 2);
			}
			break;

			case ContentAlignment.MiddleRight:
			{
				p = new Point(
					bounds.Right - imageSize.Width,
					bounds.Top + bounds.Height / 2 - imageSize.Height / 2);
			}
			break;

			case ContentAlignment.TopCenter:
			{
				p = new Point(
					bounds.Left + bounds.Width / 2 - imageSize.Width / 2,
					bounds.Top);
			}
			break;

			case ContentAlignment.TopLeft:
			{
				p = bounds.Location;
			}
			break;

			case ContentAlignment.TopRight:
			{
				p = new Point(bounds.Right - imageSize.Width, bounds.Top);
			}
			break;
		}

		return new Rectangle(p.X, p.Y, imageSize.Width, imageSize.Height);
	}

    /// <summary>
    /// Draws the below cue first and then the above cue, in the same order HitTestOverflowCue tests
    /// them.
    /// </summary>
    protected virtual void DrawOverflowCues(Painter painter, CellItem header)
	{
		if (!header.ContainsHiddenItemsAbove && !header.ContainsHiddenItemsBelow)
		{
			return;
		}

		if (header.ContainsHiddenItemsBelow)
		{
			Image cue = GetCueImage(false);
			ContentAlignment alignment = GetCueAlignment(false);
			
			if (null != cue)
			{
				DrawCue(painter, cue, 
					alignment, header.RenderBounds);
			}
		}

		if (header.ContainsHiddenItemsAbove)
		{
			Image cue = GetCueImage(true);
			ContentAlignment alignment = GetCueAlignment(true);
			
			if (null != cue)
			{
				DrawCue(painter, cue, 
					alignment, header.RenderBounds);
			}
		}
	}

	protected static void DrawCue(Painter painter, Image cue, 
		ContentAlignment alignment, Rectangle renderBounds)
	{
		if (null == cue) return;

		Rectangle r = CalculateImageRenderRect(renderBounds, alignment, cue.Size);
		painter.Target.DrawImage(cue, r);
	}

	protected Calendar Calendar
	{
		get { return _calendar; }
	}

	protected Orientation Orientation
	{
		get { return _orientation; }
	}

	protected bool Milestone
	{
		get { return _milestone; }
	}

	protected ItemLayoutBase Processor
	{
		get { return _processor; }
	}

	/// <summary>
	/// Element kind passed to the custom draw and draw-item events; subclasses can override it.
	/// </summary>
	protected virtual CustomDrawElements CustomDrawElement
	{
		get { return CustomDrawElements.CalendarItem; }
	}

	/// <summary>
	/// Passed to the item viewer as the all-day flag; the base renderer returns true.
	/// </summary>
	protected virtual bool IsAllDay
	{
		get { return true; }
	}

	Calendar _calendar;
	Orientation _orientation;
	bool _milestone;
	/// <summary>
	/// Layout engine created in the constructor and reconfigured by every Process call.
	/// </summary>
	ItemLayoutBase _processor;
}
