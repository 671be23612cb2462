/*
 * Adds image rendering, layout rebuilding, in-place item editing, confirmation and custom-draw
 * event plumbing, text pattern formatting and grouped item queries to the Calendar control.
 * RebuildView picks the settings object for the current view, recreates gridHost and re-runs the
 * scroll state until the bounds settle, and the image and editing paths rely on that gridHost. An
 * in-place edit runs from OpenItemEditor to CommitInplaceEdit or CancelInplaceEdit. Along the way
 * it shares editing, itemEditor, editContext, changeItemCommand, hoveredItem and showTooltip. The
 * item queries read a set of grouped items that GetGroupedItems builds once and keeps in
 * dirtyItems until ClearGroupedItemsCache resets it.
 */
using IxvoTran.Drawing;
using IxvoTran.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

namespace IxvoTran.Scheduling.WinForms
{
	public partial class Calendar : Control, ISupportInitialize
	{
		/// <summary>
		/// Picks the element to paint. An unscaled visible-only render reuses gridHost as laid out.
		/// Any other case builds a fresh element with ElementFactory and gives it bounds r. The
		/// bitmap is r scaled and rounded up: r of 301x200 at scale 0.5 gives 151x100. Returns null
		/// if the Bitmap constructor throws, for example on a zero or oversized dimension.
		/// </summary>
		private Bitmap RenderImage(Rectangle r,
			bool visibleOnly, float scaleX, float scaleY)
		{
			ViewElement cl;
			if (visibleOnly)
			{
				if (scaleX == 1 && scaleY == 1)
					cl = gridHost;
				else
				{
					cl = ElementFactory.Create(
						calendarView, this, Rectangle.Empty, currentDate);
					cl.Bounds = r;
				}
			}
			else
			{
				// A full-content render gets a new element, which is handed the live grid's row
				// and column counts before its bounds are set to the full content rectangle.
				cl = ElementFactory.Create(
					calendarView, this, Rectangle.Empty, currentDate);
				cl.OnScroll(gridHost.RowCount, gridHost.ColumnCount);
				cl.Bounds = r;
			}


			Bitmap bmp;
			try
			{
				bmp = new Bitmap(
					(int)Math.Ceiling(r.Width * scaleX),
					(int)Math.Ceiling(r.Height * scaleY));
			}
			catch (Exception)
			{
				return null;
			}
			Graphics g = Graphics.FromImage(bmp);

			// The transform is applied before any drawing, so the fill and the element painting
			// below use unscaled view coordinates and still land at the scaled bitmap size.
			g.ScaleTransform(scaleX, scaleY);

			// The background is filled over r in logical coordinates so areas the elements leave
			// unpainted show the control's BackColor instead of transparent pixels.
			Brush b = new SolidBrush(BackColor);
			g.FillRectangle(b, r);
			b.Dispose();

			// The Graphics is disposed only after the children have painted into it. The bitmap
			// itself is returned to the caller, who owns it.
			cl.PaintChildren(new RenderContext(new IxvoTran.Drawing.GdiGraphics(g)));
			g.Dispose();

			return bmp;
		}

		/// <summary>
		/// Draws a bitmap containing the visible part on the calendar
		/// and scaled to specified dimensions.
		/// </summary>
		/// <param name="visibleOnly">Specifies whether to draw only
		/// the visible part of the calendar or the entire calendar.</param>
		/// <param name="desiredWidth">The width of the returned bitmap image.</param>
		/// <param name="desiredHeight">The height of the returned bitmap image.</param>
		/// <returns>A rendering of the calendar, or null if not enough memory.</returns>
		public Bitmap CreateImage(
			bool visibleOnly, int desiredWidth, int desiredHeight)
		{
			// Negative sizes are rejected. Zero is allowed and means keep the natural size, as the
			// scale step below shows.
			if (desiredWidth < 0)
			{
				object[] args = new object[] { desiredWidth, "desiredWidth", 0 };
				ScheduleHelpers.ThrowArgumentOutOfRange(
					"desiredWidth", MessageFormatter.Format(StringResources.GetString(24464), args));
			}
			if (desiredHeight < 0)
			{
				object[] args = new object[] { desiredHeight, "desiredHeight", 0 };
				ScheduleHelpers.ThrowArgumentOutOfRange(
					"desiredHeight", MessageFormatter.Format(StringResources.GetString(24464), args));
			}

			float scaleX = 1;
			float scaleY = 1;
			Rectangle r;

			if (visibleOnly)
				r = GetViewBounds();
			else
				r = GetFullContentBounds();

			// An empty view or content rectangle has nothing to draw, so null is returned before
			// any bitmap is allocated.
			if (r.Width == 0 || r.Height == 0)
				return null;

			// Scaling happens only when both sizes are non-zero, and each axis is scaled on its
			// own, so the aspect ratio can change. With r of 800x600, a request of 400x300 gives
			// 0.5 and 0.5. A request of 400x0 keeps 1 and 1 and renders at 800x600.
			if (desiredWidth != 0 && desiredHeight != 0)
			{
				scaleX = (float)desiredWidth / r.Width;
				scaleY = (float)desiredHeight / r.Height;
			}

			return RenderImage(r, visibleOnly, scaleX, scaleY);
		}

		/// <summary>
		/// Draws a bitmap containing the visible part on the calendar
		/// and scaled with specified scale factors.
		/// </summary>
		/// <param name="visibleOnly">Specifies whether to draw only
		/// the visible part of the calendar or the entire calendar.</param>
		/// <param name="scaleX">The horizontal scale factor.</param>
		/// <param name="scaleY">The vertical scale factor.</param>
		/// <returns>A rendering of the calendar, or null if not enough memory.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Any of the scale factors is zero or less.</exception>
		public Bitmap CreateImage(
			bool visibleOnly, float scaleX, float scaleY)
		{
			// Unlike the size overload, there is no empty-bounds check here. A zero-sized
			// rectangle reaches RenderImage, where the failing Bitmap constructor yields null.
			if (scaleX <= 0)
			{
				object[] args = new object[] { scaleX, "scaleX", 0 };
				ScheduleHelpers.ThrowArgumentOutOfRange(
					"scaleX", MessageFormatter.Format(StringResources.GetString(24291), args));
			}
			if (scaleY <= 0)
			{
				object[] args = new object[] { scaleY, "scaleY", 0 };
				ScheduleHelpers.ThrowArgumentOutOfRange(
					"scaleY", MessageFormatter.Format(StringResources.GetString(24291), args));
			}

			Rectangle r;

			if (visibleOnly)
				r = GetViewBounds();
			else
				r = GetFullContentBounds();

			return RenderImage(r, visibleOnly, scaleX, scaleY);
		}

		/// <summary>
		/// Draws an unscaled bitmap of the calendar.
		/// </summary>
		/// <param name="visibleOnly">Specifies whether to draw only
		/// the visible part of the calendar or the entire calendar.</param>
		/// <returns>A rendering of the calendar, or null if not enough memory.</returns>
		public Bitmap CreateImage(
			bool visibleOnly)
		{
			// Zero for both sizes leaves both scales at 1, so the image is drawn at the view's or
			// content's own pixel size.
			return CreateImage(visibleOnly, 0, 0);
		}

		/// <summary>
		/// Ensures the control is using its latest layout
		/// </summary>
		/// <returns>True if the arrangement of the control changed</returns>
		public bool UpdateLayout()
		{
			// RefreshScrollers reports whether the arrangement changed. The buttons are updated whatever
			// that result was.
			bool result = RefreshScrollState();
			RefreshScrollBars();
			return result;
		}

		/// <summary>
		/// Ensures the control is using its latest arrangement.
		/// </summary>
		/// <returns>True if the arrangement of the control changed</returns>
		private bool RefreshScrollState()
		{
			// The return value reports whether the arrangement changed. RebuildView uses it to
			// decide whether to apply new bounds a second time.
			return scrollBars.RefreshScrollers();
		}

		/// <summary>
		/// Restore the original arrangement of the control.
		/// </summary>
		private void RefreshScrollBars()
		{
			scrollBars.UpdateNavigationButtons();
		}

		/// <summary>
		/// Updates the layout of the calendar.
		/// </summary>
		internal void RebuildView()
		{
			// While deferLaneUpdates is set, the rebuild is skipped entirely. The existing
			// gridHost and viewSettings stay in place until a later call.
			if (deferLaneUpdates)
				return;

			// Maps the active view to its settings object. A view value not listed here leaves
			// viewSettings as it was.
			switch(calendarView)
			{
				case CalendarView.MonthRange:
					viewSettings = this.MonthRangeSettings;
					break;
				case CalendarView.SingleMonth:
					viewSettings = this.MonthSettings;
					break;
				case CalendarView.WeekRange:
					viewSettings = this.WeekRangeSettings;
					break;
				case CalendarView.List:
					viewSettings = this.ListViewSettings;
					break;
				case CalendarView.Timetable:
					viewSettings = this.TimetableSettings;
					break;
				case CalendarView.ResourceView:
					viewSettings = this.ResourceViewSettings;
					break;
			}
			
			// The root element is recreated on every rebuild, so anything held only by the old
			// gridHost is dropped here.
			gridHost = ElementFactory.Create(
				calendarView, this, GetViewBounds(), currentDate);
		
			// when in views with spacebands, need to set the bounds after
			// calling RefreshScrollState in order for the HScroll/VScroll
			// to update correctly
			RefreshScrollState();
			gridHost.Bounds = GetViewBounds();
			
			// These views can gain or lose scrollbars once their content is measured. If the
			// second refresh reports a change, the view bounds have shrunk or grown, so the bounds
			// are applied once more and the scroll state refreshed again.
			if (calendarView == CalendarView.Timetable ||
				calendarView == CalendarView.ResourceView ||
				IsVirtualListView)
			{
				// if the scrollbars appeared, update the layout
				if (RefreshScrollState())
				{
					gridHost.Bounds = GetViewBounds();
					RefreshScrollState();
				}
			}
			// preserve the scrollbar position when the layout is recalculated
			int hPos = scrollBars.HScrollPos;
			int vPos = scrollBars.VScrollPos;
			// A virtual list scrolls along one axis only. A horizontal list zeroes the vertical
			// offset, and a vertical list zeroes the horizontal one.
			if (IsVirtualListView)
			{
				if (listViewSettings.Orientation == Orientation.Horizontal)
					vPos = 0;
				else
					hPos = 0;
			}
			gridHost.ScrollPosition = new Point(hPos, vPos);

			// Item caches are refreshed after the new element has its final bounds and scroll
			// position, then the navigation buttons are updated and the control repainted.
			UpdateAllItemCaches();
			RefreshScrollBars();

			Invalidate();
		}
		
		/// <summary>
		/// Hit-tests the mouse point against the current view. An item hit opens an editor for an
		/// existing item, so committing is false. A miss does nothing.
		/// </summary>
		internal void EditItemAt(Point mousePos)
		{
			HitTestContext hit = new HitTestContext();
			gridHost.HitTest(mousePos, hit);

			if (hit.Item != null)
			{
				// The band-free item bounds are relative to the view area, so they are shifted by
				// the view's location to get control coordinates for the editor.
				Rectangle r = hit.ItemBoundsNoBands;
				Point loc = GetViewBounds().Location;
				r.Offset(loc.X, loc.Y);

				OpenItemEditor(
					hit.Item, r, false);
			}
		}

		/// <summary>
		/// Without a tooltipTimer, neither path runs. With delayInplaceEdit, the point is kept in
		/// lastMousePoint and the timer is started so the edit happens later. Otherwise the editor
		/// opens at once.
		/// </summary>
		internal void QueueInplaceEdit(Point mousePos)
		{
			if (tooltipTimer == null)
				return;

			if (delayInplaceEdit)
			{
				lastMousePoint = mousePos;
				tooltipTimer.Enabled = true;
			}
			else
			{
				EditItemAt(mousePos);
			}
		}

		/// <summary>
		/// Stops a queued in-place edit by disabling the timer. It has no effect on an editor that
		/// is already open.
		/// </summary>
		internal void CancelPendingEdit()
		{
			if (tooltipTimer == null)
				return;

			tooltipTimer.Enabled = false;
		}

		/// <summary>
		/// The committing flag marks an item that has just been created inside a composite
		/// operation.
		/// </summary>
		private void ShowItemEditor(Item item, bool committing)
		{
			Rectangle bounds = gridHost.FindItemBounds(item);
			Rectangle loc = GetViewBounds();
			bounds.Offset(loc.X, loc.Y);
			// When the item has no on-screen rectangle, no editor opens. A just-created item is
			// removed and its composite operation rolled back, while an existing item is left
			// untouched.
			if (bounds.Equals(Rectangle.Empty))
			{
				if (committing)
				{
					activeSchedule.Items.Remove(item);
					activeSchedule.CancelCompositeOperation();
				}
			}
			else
			{
				OpenItemEditor(item, bounds, committing);
			}
		}

		/// <summary>
		/// Sets up every piece of shared edit state. This method's order matters, because the
		/// commit and cancel paths read hoveredItem, showTooltip, changeItemCommand and editContext
		/// later.
		/// </summary>
		private void OpenItemEditor(Item item, Rectangle bounds, bool committing)
		{
			// Vertical list items can be very narrow, so the editor is widened to at least 50
			// pixels. A 30-pixel-wide item gets a 50-pixel editor.
			if (calendarView == CalendarView.List &&
				listViewSettings.ItemOrientation == Orientation.Vertical &&
				bounds.Width < 50)
				bounds.Width = 50;

			// Any editor still open is finished first, with its changes applied, so only one edit
			// is tracked at a time.
			if (itemEditor != null)
				EndInplaceEdit(true);

            Item itemToEdit = item;
            // For a new recurring item, the recurrence master is edited instead of the occurrence
            // that was clicked.
            if (committing &&
				itemToEdit.RecurrenceState != RecurrenceState.None)
				itemToEdit = itemToEdit.Recurrence.Master;
			
			// An ItemInplaceEditStarting handler can veto the edit. In that case nothing below
			// runs and no state changes.
			if (!ConfirmInplaceEditStart(itemToEdit))
				return;

			hoveredItem = itemToEdit;
			// showTooltip records whether this edit belongs to item creation. The commit path then
			// commits the composite operation and raises ItemCreated, and the cancel path removes
			// the item.
			showTooltip = committing;
			Style s = new Style(hoveredItem.Style, itemSettings.Style);
			HorizontalAlignment textAlign = HorizontalAlignment.Center;
			// Only the alignment bits of the header alignment are kept, and the vertical part is
			// ignored. Any value outside the nine listed cases keeps the Center default.
			switch (s.HeaderTextAlignment & TextAlignment.AlignmentFlag)
			{
				case TextAlignment.TopLeft:
				case TextAlignment.MiddleLeft:
				case TextAlignment.BottomLeft:
					textAlign = HorizontalAlignment.Left;
					break;
				case TextAlignment.TopCenter:
				case TextAlignment.MiddleCenter:
				case TextAlignment.BottomCenter:
					textAlign = HorizontalAlignment.Center;
					break;
				case TextAlignment.TopRight:
				case TextAlignment.MiddleRight:
				case TextAlignment.BottomRight:
					textAlign = HorizontalAlignment.Right;
					break;
			}

			// Shrinks the editor by one pixel on each side. For example, (10,10,100,20) becomes
			// (11,11,98,18), which keeps the item border visible around it.
			bounds.Inflate(-1, -1);
			Font font = s.HeaderFont;
			if (font == null)
				font = viewSettings.Style.HeaderFont;

			// An item type can name its own editor through ItemEditorAttribute. That editor is
			// used only if it implements IItemEditor, matched by full interface name, and has a
			// public parameterless constructor. Otherwise the built-in InplaceEditor is used.
			ItemEditorAttribute editorAttribute = Attribute.GetCustomAttribute(
				hoveredItem.GetType(), typeof(ItemEditorAttribute)) as ItemEditorAttribute;
			if (editorAttribute != null)
			{
				Type editorType = editorAttribute.GetEditorType();
				if (editorType != null && editorType.GetInterface(
					"IxvoTran.Scheduling.WinForms.IItemEditor") != null)
				{
					ConstructorInfo constructor =
						editorType.GetConstructor(Type.EmptyTypes);
					if (constructor != null)
					{
						itemEditor = constructor.Invoke(
							new object[] { }) as IItemEditor;
					}
				}
			}
			
			if (itemEditor == null)
				itemEditor = new InplaceEditor(this);

			// The change command is created before the editor starts, so the item's pre-edit state
			// is captured for CommitModificationState.
			editing = true;
			changeItemCommand = activeSchedule.CreateChangeCommand(hoveredItem);
			editContext = new ItemEditContext(this, hoveredItem, bounds,
				viewSettings.Layout == Orientation.Horizontal, textAlign, font);
			Control c = itemEditor as Control;
			// The editor is hosted as a child control, so it must derive from Control. The check
			// happens after editing and the change command have already been set.
			if (c == null)
				throw new Exception("The editor must derive from Control!");
			// Leaving the editor, for example by clicking elsewhere, ends the edit with the
			// changes applied.
			c.Leave += new System.EventHandler(OnItemEditorLeave);
			c.Bounds = bounds;
			Controls.Add(c);
			c.Show();
			itemEditor.StartEdit(editContext);
		}

		/// <summary>
		/// Leave handler on the hosted editor. It ends the edit with changes applied.
		/// </summary>
		private void OnItemEditorLeave(object sender, EventArgs e)
		{
			EndInplaceEdit(true);
		}

		/// <summary>
		/// Lets the editor write back or discard its value, then commits the change command when
		/// applying. A creation edit also commits its composite operation. This method does not
		/// reset editing, remove the editor control or clear hoveredItem.
		/// </summary>
		internal void EndInplaceEdit(bool applyChanges)
		{
			if (!editing)
				return;

			itemEditor.EndEdit(editContext, applyChanges);

			if (applyChanges)
			{
				if (changeItemCommand != null)
				{
					activeSchedule.CommitModificationState(changeItemCommand);
					// The command is cleared after committing, so a second call cannot commit it
					// again.
					changeItemCommand = null;

					if (showTooltip)
						activeSchedule.CommitCompositeOperation();
				}
			}
		}

		internal void CommitInplaceEdit()
		{
			if (!editing)
				return;

			// The editor's current text is offered to ItemInplaceEditEnding handlers. A veto turns
			// the commit into a cancel, which for a newly created item removes it.
			if (!ConfirmInplaceEditEnd(hoveredItem, itemEditor.Text))
			{
				CancelInplaceEdit();
			}
			else
			{
				// editing is cleared before anything else. A Leave raised while the editor is
				// being removed then reaches EndInplaceEdit and returns at once.
				editing = false;
			    editContext = null;
			    activeSchedule.CommitModificationState(changeItemCommand);
				changeItemCommand = null;

				if (showTooltip)
				{
					activeSchedule.CommitCompositeOperation();
				}

				if (showTooltip)
				{
					// Creation edits raise ItemCreated and relayout a virtual list so the new item
					// is placed. Every committed edit then raises ItemInplaceEdited, while
					// hoveredItem is still set.
					OnItemCreated(new ItemEventArgs(hoveredItem));
					RefreshVirtualLayout();
				}
				OnItemInplaceEdited(new ItemEventArgs(hoveredItem));

				Control c = itemEditor as Control;
				if (c != null)
				{
					// The Leave handler is detached before the editor is removed, so a later focus
					// change on the discarded editor is not routed back here.
					c.Leave -= new EventHandler(OnItemEditorLeave);
					if (Controls.Contains(c))
						Controls.Remove(c);
					c.Hide();
				}
				
				try
				{
				// Focus is returned to the calendar. A SecurityException from Focus is swallowed
				// so the teardown below still runs.
				Focus();
				}
				catch (System.Security.SecurityException)
				{
				}
				Invalidate();

			    // The editor and item references are cleared last, because the events above still
			    // pass hoveredItem.
			    itemEditor = null;
			    hoveredItem = null;
			}
		}
		
		internal void CancelInplaceEdit()
		{
			if (!editing)
				return;

			editing = false;
			try
			{
				Focus();
			}
			catch (System.Security.SecurityException)
			{
			}
			// The pending change command is dropped without being committed, so the item is not
			// recorded as modified.
			changeItemCommand = null;

			// A cancelled creation removes the new item and rolls back its composite operation. A
			// cancelled edit of an existing item only raises ItemModificationCanceled.
			if (showTooltip)
			{
				activeSchedule.Items.Remove(hoveredItem);
				activeSchedule.CancelCompositeOperation();
				OnItemCreationCanceled(new ItemEventArgs(hoveredItem));
				Invalidate();
			}
			else
				OnItemModificationCanceled(new ItemEventArgs(hoveredItem));

			Control c = itemEditor as Control;
			if (c != null)
			{
				if (Controls.Contains(c))
					Controls.Remove(c);
				c.Hide();
			}
			itemEditor = null;
			    hoveredItem = null;
		}

		/// <summary>
		/// SetToolTip is only called when the text differs from what is already set.
		/// </summary>
		private void SetHintText(string str)
		{
			if (toolTip.GetToolTip(this) != str)
				toolTip.SetToolTip(this, str);
		}

		/// <summary>
		/// Like the other Confirm helpers below, this builds event args, raises the matching event
		/// and returns the handlers' Confirm answer.
		/// </summary>
		private bool ConfirmItemDelete(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemDeleting(ce);
			return ce.Confirm;
		}

		private int ConfirmRecurringDelete(Item item)
		{
			RecurringItemConfirmEventArgs ce = new RecurringItemConfirmEventArgs(item);
			OnRecurringItemDeleting(ce);

			// Encodes the handler's answer as 2 for the whole series, 1 for this occurrence only
			// and 0 for neither. ConfirmAll wins when both flags are set.
			return ce.ConfirmAll ?
				2 :
				ce.ConfirmOccurrence ?
					1 :
					0;
		}

		private bool ConfirmInplaceEditStart(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemInplaceEditStarting(ce);
			return ce.Confirm;
		}

		private bool ConfirmInplaceEditEnd(Item item, string newText)
		{
			ItemEditConfirmEventArgs ce = new ItemEditConfirmEventArgs(item, newText);
			OnItemInplaceEditEnding(ce);
			return ce.Confirm;
		}

		private bool ConfirmItemCreate(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemCreating(ce);
			return ce.Confirm;
		}

		private bool ConfirmItemPaste(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemPasting(ce);
			return ce.Confirm;
		}

		private bool ConfirmItemClone(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemCloning(ce);
			return ce.Confirm;
		}

		/// <summary>
		/// The single resource is wrapped in a one-element array even when it is null. Handlers may
		/// adjust the proposed start, end and list lane, and those values are copied back through
		/// the ref parameters whether or not the change is confirmed.
		/// </summary>
		internal bool ConfirmItemModify(
			Item item, ref DateTime newStart, ref DateTime newEnd, ref int newLane, Resource res, 
			bool startTimeModified, bool endTimeModified)
		{
			ItemModifyConfirmEventArgs me = new ItemModifyConfirmEventArgs(
				item, newStart, newEnd, newLane, new Resource[]{ res }, startTimeModified, endTimeModified);
			OnItemModifying(me);

			newStart = me.NewStartTime;
			newEnd = me.NewEndTime;
			newLane = me.NewListLane;

			return me.Confirm;
		}

		/// <summary>
		/// Same as ConfirmItemModify, but it takes the full resource array and also reports whether
		/// handlers allow the item's resources to change.
		/// </summary>
		internal bool ConfirmItemModifyWithResources(
			Item item, ref DateTime newStart, ref DateTime newEnd, ref int newLane, Resource[] resources,
			bool startTimeModified, bool endTimeModified, out bool allowChangeResource)
		{
			ItemModifyConfirmEventArgs me = new ItemModifyConfirmEventArgs(
				item, newStart, newEnd, newLane, resources, startTimeModified, endTimeModified);
			OnItemModifying(me);

			newStart = me.NewStartTime;
			newEnd = me.NewEndTime;
			newLane = me.NewListLane;
			allowChangeResource = me.AllowChangeResource;

			return me.Confirm;
		}


		/// <summary>
		/// Only a virtual list needs its layout and scrollbars recomputed when an item is added.
		/// </summary>
		internal void RefreshVirtualLayout()
		{
			if (IsVirtualListView)
				UpdateLayout();
		}

		internal void RaiseItemModified(Item item, DateTime oldStart, DateTime oldEnd, 
			ResourceCollection oldRes, bool startTimeMod, bool endTimeMod)
		{
			ItemModifiedEventArgs me = new ItemModifiedEventArgs(
				item, oldStart, oldEnd, oldRes, startTimeMod, endTimeMod);
			OnItemModified(me);
		}

		internal void RaiseItemCreated(Item item)
		{
			ItemEventArgs e = new ItemEventArgs(item);
			OnItemCreated(e);
		}

		internal void RaiseItemModificationCanceled(Item item)
		{
			ItemEventArgs e = new ItemEventArgs(item);
			OnItemModificationCanceled(e);
		}

		internal bool HasItemDrawingListeners()
		{
			return itemDrawingHandler != null;
		}

		/// <summary>
		/// Proxy items are never passed to ItemDrawing handlers. Every other item is eligible once
		/// a handler is attached.
		/// </summary>
		internal bool ShouldDrawItem(Item item)
		{
			if (item is ProxyItem)
				return false;

			return itemDrawingHandler != null;
		}

		/// <summary>
		/// Returns true when an ItemDrawing handler marked the element as handled, so the caller
		/// can skip its own drawing. False means draw normally.
		/// </summary>
		internal bool DrawItemElement(CustomDrawElements element, Style style,
			Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx, 
			int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, bool forPrinting)
		{
			// Without a license, once the evaluation has expired, the item element kinds listed
			// are not passed to handlers and fall back to default drawing.
			if (!IsLicensed)
				if (element == CustomDrawElements.CalendarItem ||
					element == CustomDrawElements.TimetableItem ||
					element == CustomDrawElements.ResourceViewItem)
				{
					if (EvaluationExpired)
						return false;
				}

			// The element must be one of the flags enabled in customDraw. For example, with
			// customDraw set to CalendarItem and TimetableItem, a ResourceViewItem element returns
			// false even if a handler is attached.
			if (((long)element & (long)customDraw) > 0 && itemDrawingHandler != null)
			{
				DrawEventArgs e = new DrawEventArgs(element, style, bounds, 
					text, gfx, dayIndex, date, startOfDay, endOfDay,
					item, (Resource[])null, IsTrackedItem(item),
					forPrinting);

				OnItemDrawing(e);
				return e.Handled;
			}
			else return false;
		}

		internal void RaiseBeginItemDrawing()
		{
			OnBeginItemDrawing(EventArgs.Empty);
		}

		internal void RaiseEndItemDrawing()
		{
			OnEndItemDrawing(EventArgs.Empty);
		}

		internal bool HasDrawingListeners()
		{
			return drawingHandler != null;
		}

		internal bool HasDrawListeners()
        {
			return drawHandler != null;
		}

		/// <summary>
		/// Proxy items are never offered to Draw handlers. Other items are, once a Draw handler is
		/// attached.
		/// </summary>
		internal bool ShouldDrawItemElement(Item item)
		{
			if (item is ProxyItem)
				return false;

			return drawHandler != null;
		}

		/// <summary>
		/// Forwards to CustomDrawWithResources with no item or resource. Like the other CustomDraw
		/// overloads, it raises the Drawing event before default painting and returns whether the
		/// handler took over.
		/// </summary>
		internal bool CustomDrawElement(CustomDrawElements element, Style style,
		    Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
		    int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			return this.CustomDrawResourceElement(element, style, bounds, text, gfx,
				dayIndex, date, startOfDay, endOfDay, null, null);
		}

		/// <summary>
		/// Forwards to RaiseCustomDrawWithResources with no item or resource. The Raise overloads
		/// fire the Draw event and return nothing.
		/// </summary>
		internal void RaiseCustomDrawElement(CustomDrawElements element, Style style,
			Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
			int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay)
		{
			this.RaiseCustomDrawResourceElement(element, style, bounds, text, gfx,
				dayIndex, date, startOfDay, endOfDay, null, null);
		}

		internal bool CustomDrawItemElement(
		    CustomDrawElements element, Style style, 
		    Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
		    int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
		    Item item)
		{
			return this.CustomDrawResourceElement(element, style, bounds, text,
				gfx, dayIndex, date, startOfDay, endOfDay,
				item, null);
		}

		internal void RaiseCustomDrawItemElement(
		    CustomDrawElements element, Style style, 
		    Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
		    int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
		    Item item)
		{
			this.RaiseCustomDrawResourceElement(element, style, bounds, text, gfx,
				dayIndex, date, startOfDay, endOfDay, item, null);
		}

		internal bool CustomDrawResourceElement(
			CustomDrawElements element, Style style, 
			Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx, 
			int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay, 
			Item item, Resource resource)
		{
			// A single resource becomes a one-element array, and a null resource becomes a null
			// array rather than an array holding null.
			Resource[] resources = (resource != null) ? new Resource[] { resource } : null;
			return CustomDrawWithResources(element, style, bounds, text,  gfx, 
				dayIndex, date, startOfDay, endOfDay, item, resources);
		}

		internal void RaiseCustomDrawResourceElement(CustomDrawElements element, Style style,
		    Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
		    int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
		    Item item, Resource resource)
		{
			Resource[] resources = (resource != null) ? new Resource[] { resource } : null;
			RaiseCustomDrawWithResources(element, style, bounds, text, gfx,
				dayIndex, date, startOfDay, endOfDay, item, resources);
		}

		/// <summary>
		/// The shared end of the CustomDraw chain. It applies the same evaluation and customDraw
		/// flag checks as DrawItemElement, but raises Drawing through drawingHandler and returns
		/// the handler's Handled flag.
		/// </summary>
		internal bool CustomDrawWithResources(
			CustomDrawElements element, Style style, 
			Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
			int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource[] resources)
		{
			if (!IsLicensed)
				if (element == CustomDrawElements.CalendarItem ||
					element == CustomDrawElements.TimetableItem ||
					element == CustomDrawElements.ResourceViewItem)
				{
					if (EvaluationExpired)
						return false;
				}

			if (((long)element & (long)customDraw) > 0 && drawingHandler != null)
			{
				DrawEventArgs e = new DrawEventArgs(element, style, bounds,
					text, gfx, dayIndex, date, startOfDay, endOfDay,
					item, resources, IsTrackedItem(item));

				OnDrawing(e);
				return e.Handled;
			}
			else return false;
		}

		/// <summary>
		/// Raises Draw after the fact through drawHandler, under the same evaluation and flag
		/// checks. Nothing is returned, so it cannot suppress drawing.
		/// </summary>
		internal void RaiseCustomDrawWithResources(CustomDrawElements element, Style style,
			Rectangle bounds, string text, IxvoTran.Drawing.IGraphics gfx,
			int dayIndex, DateTime date, TimeSpan startOfDay, TimeSpan endOfDay,
			Item item, Resource[] resources)
		{
			if (!IsLicensed)
				if (element == CustomDrawElements.CalendarItem ||
					element == CustomDrawElements.TimetableItem ||
					element == CustomDrawElements.ResourceViewItem)
				{
					if (EvaluationExpired)
						return;
				}

			if (((long)element & (long)customDraw) > 0 && drawHandler != null)
			{
				OnDraw(new DrawEventArgs(element, style, bounds, text,
					gfx, dayIndex, date, startOfDay, endOfDay,
					item, resources, IsTrackedItem(item)));
			}
		}

		/// <summary>
		/// Skips the evaluation check and fills the day fields with fixed values: index 0, the
		/// item's start time as date, and TimeSpan.MinValue for both bounds. The item is
		/// dereferenced, so it must not be null.
		/// </summary>
		internal bool RaiseDrawItem(
			CustomDrawElements element, Style style, Rectangle bounds,
			string text, IxvoTran.Drawing.IGraphics gfx, Item item)
		{
			if (((long)element & (long)customDraw) > 0)
			{
				if (drawHandler != null)
				{
					DrawEventArgs e = new DrawEventArgs(element, style, bounds,
						text, gfx, 0, item.StartTime, TimeSpan.MinValue, TimeSpan.MinValue,
						item, (Resource[])null, IsTrackedItem(item));
					OnDraw(e);
					return e.Handled;
				}
			}
			return false;
		}

		internal string CustomizeElementText(
			CalendarTextElements element, string text, int number,
			DateTime datetime, TimeSpan st, TimeSpan end)
		{
			return CustomizeTextWithResources(element, text, number,
				datetime, st, end, null);
		}

		internal string CustomizeResourceText(
			CalendarTextElements element, string text, int number,
			DateTime datetime, TimeSpan st, TimeSpan et, Resource resource)
		{
			Resource[] resources = (resource != null) ? new Resource[] { resource } : null;
			return CustomizeTextWithResources(element, text, number, datetime,
				st, et, resources);
		}

		/// <summary>
		/// Without a CustomizeText handler, the text is returned unchanged. With one, whatever the
		/// handler leaves in e.Text is returned, which may differ from the original.
		/// </summary>
		internal string CustomizeTextWithResources(
			CalendarTextElements element, string text, int number,
			DateTime datetime, TimeSpan st, TimeSpan et, Resource[] resources)
		{
			if (customTextHandler != null)
			{
				CalendarTextEventArgs e = new CalendarTextEventArgs(
					element, text, number, datetime, st, et, resources);

				OnCustomizeText(e);
				return e.Text;
			}
			return text;
		}

		private bool ConfirmItemSelect(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemSelecting(ce);
			return ce.Confirm;
		}

		private bool ConfirmItemDeselect(Item item)
		{
			ItemConfirmEventArgs ce = new ItemConfirmEventArgs(item);
			OnItemDeselecting(ce);
			return ce.Confirm;
		}

		/// <summary>
		/// Expands a header pattern. %w is the week number, %% is a literal percent sign, and
		/// %s[fmt] or %e[fmt] is ws or we formatted with fmt and trimmed. For example, "Week %w
		/// (%s[dd])" with week 5 and ws on the 3rd gives "Week 5 (03)".
		/// </summary>
		internal string FormatHeaderText(string pattern, int week, 
			DateTime ws, DateTime we)
		{
			StringBuilder sb = new StringBuilder();
			bool special = false;
			bool catchStart = false;
			bool catchEnd = false;
			bool customFormat = false;
			string format = "";
            string s = pattern;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// After %s or %e, characters up to the first '[' are skipped. The format text is
				// then collected until ']'. An unclosed bracket drops the rest of the pattern.
				if (catchStart || catchEnd)
				{
					if (customFormat)
					{
						// read until finish
						if (c == ']')
						{
							if (catchStart)
								sb.Append(ws.ToString(format, dateTimeFormatInfo).Trim());
							else
								sb.Append(we.ToString(format, dateTimeFormatInfo).Trim());

							catchStart = false;
							catchEnd = false;
							customFormat = false;
							format = "";
						}
						else
						{
							format = $"{format}{c}";
						}
					}
					else
					{
						if (c == '[')
						{
							customFormat = true;
							format = "";
						}
					}
				}
				else
				{
					if (c == '%')
					{
						if (special)
						{
							sb.Append("%");
							special = false;
						}
						else
							special = true;
						continue;
					}
					// An unknown letter after % is dropped together with the %. A trailing %
					// produces nothing.
					if (special)
					{
						switch (c)
						{
							case 'w': sb.Append(week.ToString()); break;
							case 's': catchStart = true; break;
							case 'e': catchEnd = true; break;
							default: break;
						}
						special = false;
					}
					else sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Uses the same pattern grammar as FormatHeaderText. Here %h and %d insert the item's
		/// header and description, and %s[fmt] or %e[fmt] format its start and end times. %f, %g
		/// and unknown letters produce nothing.
		/// </summary>
		internal string FormatItemText(Item item, string pattern)
		{
			StringBuilder sb = new StringBuilder();
			bool special = false;
			bool catchStart = false;
			bool catchEnd = false;
			bool customFormat = false;
			string format = "";
			foreach (char c in pattern)
			{
				if (catchStart || catchEnd)
				{
					if (customFormat)
					{
						// read until finish
						if (c == ']')
						{
							if (catchStart)
								sb.Append(item.StartTime.ToString(format, dateTimeFormatInfo).Trim());
							else
								sb.Append(item.EndTime.ToString(format, dateTimeFormatInfo).Trim());

							catchStart = false;
							catchEnd = false;
							customFormat = false;
							format = "";
						}
						else
						{
							format = $"{format}{c}";
						}
					}
					else
					{
						if (c == '[')
						{
							customFormat = true;
							format = "";
						}
					}
				}
				else
				{
					if (c == '%')
					{
						if (special)
						{
							sb.Append("%");
							special = false;
						}
						else
							special = true;
						continue;
					}
					if (special)
					{
						switch (c)
						{
							case 'h': sb.Append(item.HeaderText); break;
							case 'd': sb.Append(item.DescriptionText); break;
							case 's': catchStart = true; break;
							case 'e': catchEnd = true; break;
							case 'f': break;
							case 'g': break;
							default: break;
						}
						special = false;
					}
					else sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// The tracked item is kept wrapped in a RecurrenceKey. IsTrackedItem compares through that
		/// key's Equals, and GetTrackedItem returns the key's TrueItem.
		/// </summary>
		internal void SetTrackedItem(Item item)
		{
			if (item == null)
				hoverRenderer = null;
			else
				hoverRenderer = new RecurrenceKey(item);
		}

		internal Item GetTrackedItem()
		{
			if (hoverRenderer == null)
				return null;
			else
				return hoverRenderer.TrueItem;
		}

		/// <summary>
		/// A null item, or no tracked item, is never a match.
		/// </summary>
		internal bool IsTrackedItem(Item item)
		{
			if (hoverRenderer == null)
				return false;

			if (item == null)
				return false;

			return hoverRenderer.Equals(item);
		}

		#region Whole-model caching

		/// <summary>
		/// Setting the cache to null makes the next GetGroupedItems call rebuild the set from the
		/// current schedule.
		/// </summary>
		private void ClearGroupedItemsCache()
        {
			dirtyItems = null;
		}

		/// <summary>
		/// Returns null when grouping is off, and callers then use AllItems. Otherwise it builds
		/// the set once and reuses it until the cache is cleared. Recurrence masters are always
		/// included. Non-recurring items are included when they match at least one grouped contact,
		/// location, resource or task. Items in any other recurrence state are left out.
		/// </summary>
		private HashSet<Item> GetGroupedItems()
		{
			// The cache is keyed only on the groupType field. A change of grouping or of the
			// grouped collections needs ClearGroupedItemsCache to take effect.
			if (groupType == GroupType.None)
				return null;

			if (dirtyItems == null)
			{
				dirtyItems = new HashSet<Item>();
				// A group type without a case here leaves the cached set empty.
				switch (groupType)
				{
					// grouping/filtering per specific resource type
					case GroupType.GroupByContacts:
					case GroupType.FilterByContacts:
						{
							foreach (Item item in activeSchedule.Items)
							{
								if (item.RecurrenceState == RecurrenceState.Master)
								{
									dirtyItems.Add(item);
									continue;
								}

								if (item.RecurrenceState == RecurrenceState.None)
								{
									foreach (Contact resource in contacts)
									{
										if (item.Contacts.Contains(resource))
										{
											dirtyItems.Add(item);
											break;
										}
									}
								}
							}
							break;
						}
					case GroupType.GroupByLocations:
					case GroupType.FilterByLocations:
						{
							foreach (Item item in activeSchedule.Items)
							{
								if (item.RecurrenceState == RecurrenceState.Master)
								{
									dirtyItems.Add(item);
									continue;
								}

								if (item.RecurrenceState == RecurrenceState.None)
								{
									foreach (Location resource in locations)
									{
										if (item.Location == resource)
										{
											dirtyItems.Add(item);
											break;
										}
									}
								}
							}
							break;
						}
					case GroupType.GroupByResources:
					case GroupType.FilterByResources:
						{
							foreach (Item item in activeSchedule.Items)
							{
								if (item.RecurrenceState == RecurrenceState.Master)
								{
									dirtyItems.Add(item);
									continue;
								}

								if (item.RecurrenceState == RecurrenceState.None)
								{
									foreach (Resource resource in resources)
									{
										if (item.Resources.Contains(resource))
										{
											dirtyItems.Add(item);
											break;
										}
									}
								}
							}
							break;
						}
					case GroupType.GroupByTasks:
					case GroupType.FilterByTasks:
						{
							foreach (Item item in activeSchedule.Items)
							{
								if (item.RecurrenceState == RecurrenceState.Master)
								{
									dirtyItems.Add(item);
									continue;
								}

								if (item.RecurrenceState == RecurrenceState.None)
								{
									foreach (Task resource in tasks)
									{
										if (item.Task == resource)
										{
											dirtyItems.Add(item);
											break;
										}
									}
								}
							}
						}
                        break;
                }
            }

			return dirtyItems;
		}

		/// <summary>
		/// Each wrapper records the item's position in the list returned by GetItemsForResource,
		/// from 0 upwards.
		/// </summary>
		internal List<ScheduledItemEntry> GetItemOccurrences(
			DateTime start, DateTime end, Resource res)
		{
			List<Item> items = GetItemsForResource(start, end, res);
			List<ScheduledItemEntry> wrappers = new List<ScheduledItemEntry>();

			for (int i = 0; i < items.Count; i++)
				wrappers.Add(new ScheduledItemEntry(this, items[i], res, i));
			
			return wrappers;
		}

		/// <summary>
		/// Each wrapper records the item's position in the group's item list, from 0 upwards.
		/// </summary>
		internal List<ScheduledItemEntry> GetItemOccurrencesInGroup(
			DateTime start, DateTime end, ResourceCollection2 key)
		{
			List<Item> items = GetItemsForGroup(start, end, key);
			List<ScheduledItemEntry> wrappers = new List<ScheduledItemEntry>();

			for (int i = 0; i < items.Count; i++)
				wrappers.Add(new ScheduledItemEntry(this, items[i], key, i));

			return wrappers;
		}

		internal List<Item> GetItemsForResource(
			DateTime start, DateTime end, Resource res)
		{
			System.Globalization.Calendar cal = GetCalendar();
			IEnumerable<Item> source = null;
			// When grouping is active, the cached grouped set plus the schedule's hidden items is
			// searched. Otherwise AllItems is searched.
			HashSet<Item> groupedEvents = GetGroupedItems();
			if (groupedEvents != null)
			{
				source = groupedEvents.Concat(activeSchedule.HiddenItems);
			}
            else
			{
				source = activeSchedule.AllItems;
			}
			// A null resource means no filtering by resource, only by period.
			if (res == null)
				return ItemQueries.GetItemListInPeriod(
					source, start, end, cal);

			// The filter follows RealGroupType. The resource is cast to the matching type, and a
			// resource of another type arrives at the filter as null.
			switch (this.RealGroupType)
			{
				case GroupType.GroupByContacts:
					return ItemQueries.FilterListByContact(
						source, start, end, res as Contact, cal);
				case GroupType.GroupByResources:
					return ItemQueries.FilterListByResource(
						source, start, end, res, cal);
				case GroupType.GroupByLocations:
					return ItemQueries.FilterListByLocation(
						source, start, end, res as Location, cal);
				case GroupType.GroupByTasks:
					return ItemQueries.FilterListByTask(
						source, start, end, res as Task, cal);
				default:
					return ItemQueries.GetItemListInPeriod(
						source, start, end, cal);
			}
		}

		internal List<Item> GetItemsForGroup(
			DateTime start, DateTime end, ResourceCollection2 key)
		{
			System.Globalization.Calendar cal = GetCalendar();
			IEnumerable<Item> source = null;
			HashSet<Item> groupedEvents = GetGroupedItems();
			if (groupedEvents != null)
			{
				source = groupedEvents.Concat(activeSchedule.HiddenItems);
			}
			else
			{
				source = activeSchedule.AllItems;
			}
			if (key == null)
				return ItemQueries.GetItemListInPeriod(
					source, start, end, cal);
			// A one-resource key is filtered by the resource's runtime type, with Contact,
			// Location and Task checked before the general Resource filter. Keys with zero or
			// several resources use the multi-resource filter.
			Resource[] res = key.Resources;
			if (res.Length == 1)
			{
				Resource resource = res[0];
				Contact ca = resource as Contact;
				if (ca != null)
					return ItemQueries.FilterListByContact(
						source, start, end, ca, cal);
				Location l = resource as Location;
				if (l != null)
					return ItemQueries.FilterListByLocation(
						source, start, end, l, cal);
                Task t = resource as Task;
				if (t != null)
					return ItemQueries.FilterListByTask(
						source, start, end, t, cal);

				return ItemQueries.FilterListByResource(
					source, start, end, resource, cal);

			}
			else
			{
				return ItemQueries.FilterListByResources(
					source, start, end, key.Resources, cal);
			}
		}

		/// <summary>
		/// Returns the items in the calendar model that are between
		/// the specified DateTimes.
		/// </summary>
		/// <param name="from">The start of the range.</param>
		/// <param name="to">The end of the range.</param>
		/// <returns>The sorted items.</returns>
		public List<Item> GetSortedItems(DateTime from, DateTime to)
		{
			// The items are copied into a new list before sorting, so the schedule's own
			// collection is not reordered.
			List<Item> items =  new List<Item>(activeSchedule.GetAllItems(from, to));
			items.Sort(CompareItemsByLane);
			return items;
        }

		internal ICollection GetGroupCollection()
		{
			return GetGroupCollectionOf(RealGroupType, contactType);
		}

		/// <summary>
		/// For resource grouping, a non-null type narrows the resources collection to a typed list
		/// of that type. Other group types return their collection as is, and unlisted types return
		/// null.
		/// </summary>
		internal ICollection GetGroupCollectionOf(GroupType type, Type same)
		{
			switch (type)
			{
				// grouping/filtering per specific resource type
				case GroupType.GroupByContacts:
					return contacts;
				case GroupType.GroupByResources:
					return same != null ?
						ScheduleHelpers.ToTypedList<Resource>(resources, same) : resources;
				case GroupType.GroupByLocations:
					return locations;
				case GroupType.GroupByTasks:
					return tasks;
			}
			return null;
		}

		/// <summary>
		/// Starts from the standard groups for the level and copies them into a list passed to
		/// CustomizeGrouping, along with the parent resources. If GroupByResources is empty after
		/// the event, the standard collection is returned.
		/// </summary>
		internal ICollection GetCustomGroups(int groupLevel, Resource[] resources)
		{
			ICollection standard = GetGroupsByLevel(groupLevel);

			if (standard == null)
				return null;


			List<Resource> expansion =
				new List<Resource>();

			foreach (Resource res in standard)
			{
				expansion.Add(res);
			}

			CustomizeGroupingEventArgs args =
				new CustomizeGroupingEventArgs(resources, expansion);
			OnCustomizeGrouping(args);
			if (args.GroupByResources.Count == 0)
			{
				return standard;
			}
			return args.GroupByResources;
		}

		/// <summary>
		/// Level 0 is the primary grouping, and levels 1 and 2 are secondary and tertiary. Those
		/// two return null unless the matching Real group type is set. Any other level also returns
		/// null.
		/// </summary>
		internal ICollection GetGroupsByLevel(int i)
		{
			switch (i)
			{
				case 0: return GetGroupCollectionOf(this.GroupType, contactType);
				case 1:
					{
						if (RealSecondaryGroupType != GroupType.None)
							return GetGroupCollectionOf(SecondaryGroupType, customSecondaryGroupType);
						else return null;
					}
				case 2: 
					{
						if (RealTertiaryGroupType != GroupType.None)
							return GetGroupCollectionOf(TertiaryGroupType, customTertiaryGroupType);
						else return null;
					}
			}
			return null;
		}

		#endregion




	}
}
