// Members of Calendar that the view elements, layouts and drag tools of this part call but that
// stand in no Calendar file. Most are the names those callers give to members the other Calendar
// files hold under another name (theme, formats, custom drawing, text customization, grouping,
// hit-test resources, lane data, item modification); each forwards to that member. The rest are
// written from their callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	public partial class Calendar
	{
		#region Theme and formats

		/// <summary>
		/// Set to draw placeholder texts instead of the item header texts; never set by the control.
		/// </summary>
		internal static bool testingMode;

		private static readonly System.Globalization.Calendar gregorianCalendar = new GregorianCalendar();

		internal Theme GetCurrentTheme() { return GetTheme(); }
		internal Theme GetAppearance() { return GetTheme(); }
		internal Theme GetViewSettings() { return GetTheme(); }
		internal Theme GetEffectiveTheme() { return GetTheme(); }
		internal Theme GetDefaultSettings() { return GetTheme(); }
		internal Theme CalendarTheme { get { return GetTheme(); } }
		internal Theme StyleRef { get { return GetTheme(); } }

		internal DateTimeFormatInfo GetFormatInfo() { return GetDateTimeFormat(); }
		internal DateTimeFormatInfo GetDateTimeFormatInfo() { return GetDateTimeFormat(); }
		internal DateTimeFormatInfo CurrentDateTimeFormat() { return GetDateTimeFormat(); }
		internal System.Globalization.Calendar GetCalendarSystem() { return GetCalendar(); }
		internal System.Globalization.Calendar CurrentCalendar() { return GetCalendar(); }
		internal System.Globalization.Calendar GetSystemCalendar() { return GetCalendar(); }
		internal System.Globalization.Calendar GetGregorianCalendar() { return gregorianCalendar; }
		internal CultureInfo GetCulture() { return Culture; }

		internal int GetWeekNumber(DateTime date) { return GetWeekOfYear2(date); }
		internal int getWeekOfYear(DateTime date) { return GetWeekOfYear2(date); }

		/// <summary>
		/// The number of days from the day of first to the day of last (0 for the same day).
		/// </summary>
		internal int TotalDays(DateTime first, DateTime last)
		{
			return (int)(last.Date - first.Date).TotalDays;
		}

		#endregion

		#region Custom drawing

		internal bool HasCustomDraw() { return HasDrawingListeners(); }
		internal bool IsCustomDrawEnabled() { return HasDrawingListeners(); }
		internal bool HasCustomizedElementDrawing() { return HasDrawingListeners(); }
		internal bool HasCustomDrawBefore() { return HasDrawingListeners(); }
		internal bool HasCustomDrawListeners() { return HasDrawingListeners(); }

		internal bool HasPostDraw() { return HasDrawListeners(); }
		internal bool IsPostDrawEnabled() { return HasDrawListeners(); }
		internal bool HasCustomDrawAfter() { return HasDrawListeners(); }
		internal bool HasCustomizedElementPostDrawing() { return HasDrawListeners(); }
		internal bool IsAfterDrawEnabled() { return HasDrawListeners(); }
		internal bool IsPostCustomDrawEnabled() { return HasDrawListeners(); }

		internal bool HasCustomDraw(Item item) { return ShouldDrawItem(item); }
		internal bool HasCustomItemDrawer(Item item) { return ShouldDrawItem(item); }
		internal bool WillRaiseCustomDrawItemEvent(Item item) { return ShouldDrawItem(item); }
		internal bool WillRaiseDrawItemEvent(Item item) { return ShouldDrawItemElement(item); }
		internal bool HasDrawItemListeners() { return HasDrawingListeners(); }

		internal bool RaiseCustomDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			return CustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal bool RaiseCustomDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource resource)
		{
			return CustomDrawResourceElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item, resource);
		}

		internal bool RaiseCustomDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource[] resources)
		{
			return CustomDrawWithResources(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item, resources);
		}

		internal void RaiseCustomDrawElement(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item)
		{
			RaiseCustomDrawItemElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item);
		}

		internal bool RaiseDrawItem(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			return CustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal bool DrawCustomBefore(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			return CustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal bool CustomDrawElement(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource resource)
		{
			return CustomDrawResourceElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item, resource);
		}

		internal void RaisePostDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			RaiseCustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal void PostDrawElement(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			RaiseCustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal void RaiseAfterDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			RaiseCustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal void DrawCustomAfter(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			RaiseCustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal void RaisePostCustomDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			RaiseCustomDrawElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay);
		}

		internal void CustomPostDrawElement(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource resource)
		{
			RaiseCustomDrawResourceElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item, resource);
		}

		internal void RaiseCustomDrawAfter(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource[] resources)
		{
			RaiseCustomDrawWithResources(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item, resources);
		}

		internal bool RaiseCustomDrawItemEvent(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, bool forPrinting)
		{
			return DrawItemElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item, forPrinting);
		}

		internal void RaiseDrawItemEvent(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item)
		{
			RaiseCustomDrawItemElement(element, style, bounds, text, gfx, dayIndex, date, startOfDay, endOfDay, item);
		}

		internal bool DoItemCustomDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, Item item)
		{
			return RaiseDrawItem(element, style, bounds, text, gfx, item);
		}

		internal bool OnCustomDraw(CustomDrawElements element, Style style, Rectangle bounds, string text,
			IxvoTran.Drawing.IGraphics gfx, Item item)
		{
			return RaiseDrawItem(element, style, bounds, text, gfx, item);
		}

		internal void BeginRender() { RaiseBeginItemDrawing(); }
		internal void EndRender() { RaiseEndItemDrawing(); }
		internal void ResetLastRenderStart() { RaiseBeginItemDrawing(); }
		internal void EndLastRenderStart() { RaiseEndItemDrawing(); }

		internal bool ShouldPointToItem(Item item) { return IsTrackedItem(item); }

		#endregion

		#region Text customization

		internal string GetElementText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime)
		{
			return CustomizeElementText(element, text, number, date, startTime, endTime);
		}

		internal string GetElementText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime, Resource[] resources)
		{
			return CustomizeTextWithResources(element, text, number, date, startTime, endTime, resources);
		}

		internal string FormatElementText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime)
		{
			return CustomizeElementText(element, text, number, date, startTime, endTime);
		}

		internal string GetCustomText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime)
		{
			return CustomizeElementText(element, text, number, date, startTime, endTime);
		}

		internal string RaiseCustomizeText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime)
		{
			return CustomizeElementText(element, text, number, date, startTime, endTime);
		}

		internal string ExpandSpecialTokens(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime)
		{
			return CustomizeElementText(element, text, number, date, startTime, endTime);
		}

		internal string FormatText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime, Resource resource)
		{
			return CustomizeResourceText(element, text, number, date, startTime, endTime, resource);
		}

		internal string GetResourceElementText(CalendarTextElements element, string text, int number,
			DateTime date, TimeSpan startTime, TimeSpan endTime, Resource resource)
		{
			return CustomizeResourceText(element, text, number, date, startTime, endTime, resource);
		}

		internal string FormatWeekHeader(string pattern, int week, DateTime weekStart, DateTime weekEnd)
		{
			return FormatHeaderText(pattern, week, weekStart, weekEnd);
		}

		internal string GetResourceName(Resource resource) { return GetResourceDisplayName(resource); }
		internal string GetResourceText(Resource resource) { return GetResourceDisplayName(resource); }
		internal string GetResourceHeaderText(Resource resource) { return GetResourceDisplayName(resource); }
		internal string GetResourceTitle(Resource resource) { return GetResourceDisplayName(resource); }
		internal string drawResourceName(Resource resource) { return GetResourceDisplayName(resource); }

		#endregion

		#region Columns and grouping

		internal int CurrentColumnCount() { return GetClampedColumnCount(); }
		internal int GetRequestedColumnCount() { return GetClampedColumnCount(); }
		internal int MaxColumns() { return GetTotalColumnCount(); }
		internal int TimetableColumnCount { get { return GetTotalColumnCount(); } }
		internal int GetVisibleColumnCount() { return GetClampedWeekColumnCount(); }

		internal ICollection GetGroupResources() { return GetGroupCollection(); }
		internal IList CurrentResourceCollection { get { return GetGroupCollection() as IList; } }
		internal IList GetResources(GroupType type, Type resourceType) { return GetGroupCollectionOf(type, resourceType) as IList; }
		internal ICollection GetResourcesAtLevel(int level, Resource[] resources) { return GetCustomGroups(level, resources); }
		internal int GetGroupLevelCount() { return GetGroupingDepth(); }
		internal CustomBrushes GetCustomBrushes(Resource resource) { return GetResourceBrushes(resource); }

		internal List<ScheduledItemEntry> GetItemEntries(DateTime start, DateTime end, ResourceCollection2 resources)
		{
			return GetItemOccurrencesInGroup(start, end, resources);
		}

		internal List<ScheduledItemEntry> GetTimetableItems(DateTime start, DateTime end, Resource resource)
		{
			return GetItemOccurrences(start, end, resource);
		}

		internal List<ScheduledItemEntry> findResourceChain(DateTime start, DateTime end, Resource resource)
		{
			return GetItemOccurrences(start, end, resource);
		}

		internal bool IsResourceSelected(ResourceCollection2 resources) { return IsGroupResourcePath(resources); }
		internal bool IsResourceSelected(Resource resource) { return IsGroupResource(resource); }
		internal bool IsResourceSelectable(Resource resource) { return IsGroupResource(resource); }

		internal bool IsItemFilteredOut(Item item) { return !PassesItemFilter(item); }
		internal bool IsItemVisibleInResource(Item item, Resource resource) { return ItemHasResource(item, resource); }
		internal bool IsItemVisibleInContact(Item item, ResourceCollection2 resources) { return ItemHasAllResources(item, resources); }

		#endregion

		#region Hit testing

		internal void InitHitTest(HitTestContext context, Resource resource) { SetGroupResource(context, resource); }
		internal void fillResourceHit(HitTestContext context, Resource resource) { SetGroupResource(context, resource); }
		internal void SetHitResource(HitTestContext context, Resource resource) { SetGroupResource(context, resource); }
		internal void SetCurrentResource(HitTestContext context, Resource resource) { SetGroupResource(context, resource); }
		internal void SetHitResources(HitTestContext context, ResourceCollection2 resources) { SetGroupResourcePath(context, resources); }

		#endregion

		#region Item data and modification

		internal LaneState GetItemData(Item item) { return GetItemViewData(item); }
		internal LaneState GetLaneState(Item item) { return GetItemViewData(item); }
		internal LaneState Context(Item item) { return GetItemViewData(item); }
		internal LaneState GetTimetable(Item item) { return GetItemViewData(item); }
		internal ItemVisualCache GetItemCache(Item item) { return GetOrCreateItemCache(item); }

		internal bool CalculateExpandedTimeIndex(ItemAction action) { return CanPerformItemAction(action); }

		internal void BeginSchedulerUpdate() { BeginItemModification(); }
		internal void EndSchedulerUpdate() { EndItemModification(); }

		internal void ReplaceItem(Item item, DateTime oldStartTime, DateTime oldEndTime,
			ResourceCollection oldResources, bool resizeStart, bool resizeEnd)
		{
			RecordItemModification(item, oldStartTime, oldEndTime, oldResources, resizeStart, resizeEnd);
		}

		internal void ReassignListLane(Item item, int oldListLane) { RecordOldListLane(item, oldListLane); }
		internal void FireItemMoved(Item item, int oldListLane) { RaiseItemListLaneChanged(item, oldListLane); }
		internal void FireItemChanged(ICollection items) { AssignForcePriorities(items); }

		internal bool TimeIsFree(Item item, ref DateTime newStart, ref DateTime newEnd, ref int newLane,
			Resource[] resources, bool startTimeModified, bool endTimeModified, out bool allowChangeResource)
		{
			return ConfirmItemModifyWithResources(item, ref newStart, ref newEnd, ref newLane, resources,
				startTimeModified, endTimeModified, out allowChangeResource);
		}

		internal bool DateIntervalEditionDenied(DateTime start, DateTime end) { return IsRangeBlocked(start, end); }

		internal void AssignResourcePath(Item item, ResourceCollection2 resources, bool clear)
		{
			AssignResources(item, resources, clear);
		}

		/// <summary>
		/// After items were dropped in a free-drag list view, keeps each in the lane it was
		/// dropped in.
		/// </summary>
		internal void SnapItemToCurrentLane(ICollection items)
		{
			AssignForcePriorities(items);
			RefreshView(UpdateType.Layout, CellTypeFlags.ListLanes);
		}

		/// <summary>
		/// After a drag, lays out the resource rows again, since the lanes the items take may have
		/// changed in the dragged range.
		/// </summary>
		internal void AdjustResourceBands(DateTime start, DateTime end)
		{
			if (CurrentView == CalendarView.ResourceView)
				RefreshView(UpdateType.Layout, CellTypeFlags.ResourceRows);
		}

		/// <summary>
		/// Completes the creation of an item that was kept among the hidden items of the schedule
		/// while it was dragged: it moves into the schedule's items.
		/// </summary>
		internal void DeleteEmptyContainer(Item item)
		{
			if (activeSchedule.HiddenItems.Contains(item))
			{
				activeSchedule.HiddenItems.Remove(item);
				if (!activeSchedule.Items.Contains(item))
					activeSchedule.Items.Add(item);
			}
		}

		/// <summary>
		/// Drops the cached visuals of the items, whose colors may depend on resources that a drag
		/// changed.
		/// </summary>
		internal void EarlyColorEvalReset() { UpdateAllItemCaches(); }

		/// <summary>
		/// After a drag was cancelled and the resources of the item were put back, updates the
		/// grouping and the cached visuals of the item.
		/// </summary>
		internal void ReplaceResourceCollections(Item item)
		{
			UpdateGroupMembership(item);
			UpdateItemCache(item);
		}

		internal void AcceptItemEdit() { CommitInplaceEdit(); }
		internal void CancelItemEdit() { CancelInplaceEdit(); }
		internal void EditItemText(Point point) { EditItemAt(point); }

		#endregion

		#region View

		internal void DatesChanged(DateTime oldDate, DateTime newDate) { RaiseVisibleDateChanged(newDate, oldDate); }
		internal void Recalculate(UpdateType updateType, CellTypeFlags cellTypes) { RefreshView(updateType, cellTypes); }
		internal void InvalidateCalendar() { Invalidate(); }

		/// <summary>
		/// Clears the date selection; with invalidate set, the control is drawn again.
		/// </summary>
		internal void ClearSelection(bool invalidate)
		{
			selection.Reset();
			if (invalidate)
				Invalidate();
		}

		/// <summary>
		/// Hides the date and time tool tip shown over the control.
		/// </summary>
		internal void HideDateTimeToolTip()
		{
			if (toolTip != null)
				toolTip.Hide(this);
		}
		internal void print(System.Drawing.Printing.PrintDocument document) { PrepareDocumentPrint(document); }

		#endregion

		#region Written from callers: drag, printing, images

		/// <summary>
		/// Backs EnableDragCreate.
		/// </summary>
		private bool enableDragCreate;

		internal LaneState FindViewData(Item item) { return GetItemViewData(item); }

		/// <summary>
		/// Drops the keyboard-started item drag once it has ended either way and repaints.
		/// </summary>
		private void OnOperatorCompleted(object sender, EventArgs e)
		{
			if (activeDrag == sender)
				activeDrag = null;
			Invalidate();
		}

		private void OnOperatorCanceled(object sender, EventArgs e)
		{
			if (activeDrag == sender)
				activeDrag = null;
			Invalidate();
		}

		/// <summary>
		/// Converts a rectangle in screen pixels to the page units of a printer graphics.
		/// </summary>
		private RectangleF ConvertToPrinterUnits(Graphics printerGraphics, Rectangle r)
		{
			float screenDpi;
			using (Graphics screen = CreateGraphics())
				screenDpi = screen.DpiX;

			// Units per inch of the printer graphics' page unit.
			float unitsPerInch;
			switch (printerGraphics.PageUnit)
			{
				case GraphicsUnit.Pixel:
					unitsPerInch = printerGraphics.DpiX;
					break;
				case GraphicsUnit.Point:
					unitsPerInch = 72;
					break;
				case GraphicsUnit.Inch:
					unitsPerInch = 1;
					break;
				case GraphicsUnit.Document:
					unitsPerInch = 300;
					break;
				case GraphicsUnit.Millimeter:
					unitsPerInch = 25.4f;
					break;
				default:
					// Display: hundredths of an inch on printers.
					unitsPerInch = 100;
					break;
			}

			float f = unitsPerInch / screenDpi;
			return new RectangleF(r.X * f, r.Y * f, r.Width * f, r.Height * f);
		}

		/// <summary>
		/// Gets the bounds the whole content would take at the current row and column sizes:
		/// the visible rows and columns extrapolated over all of them, plus the parts of the view
		/// outside the grid (as the printing of an approximate screen does).
		/// </summary>
		private Rectangle GetFullContentBounds()
		{
			Rectangle view = GetViewBounds();
			if (gridHost == null)
				return view;

			Rectangle contents = gridHost.ContentsBounds;
			if (gridHost.VisibleRowCount <= 0 || gridHost.VisibleColumnCount <= 0)
				return view;

			float rowHeight = (float)contents.Height / gridHost.VisibleRowCount;
			float columnWidth = (float)contents.Width / gridHost.VisibleColumnCount;

			int width = view.Width - contents.Width + (int)Math.Ceiling(gridHost.ColumnCount * columnWidth);
			int height = view.Height - contents.Height + (int)Math.Ceiling(gridHost.RowCount * rowHeight);

			return new Rectangle(view.X, view.Y, Math.Max(width, view.Width), Math.Max(height, view.Height));
		}

		#endregion
	}
}
