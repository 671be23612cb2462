using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	public partial class Calendar : Control, ISupportInitialize
	{
		/// <summary>
		/// Each event below is stored in its own private delegate field, and the matching event's
		/// add and remove accessors are the only code shown that changes it. A field stays null
		/// until the first handler is added, and becomes null again when the last one is removed,
		/// so any code that raises an event must check for null first.
		/// </summary>
		private EventHandler<ItemEventArgs> itemDeletedHandler;
		/// <summary>
		/// The "Starting", "Ending", "Creating", "Pasting", "Cloning" and "Modifying" fields use
		/// confirm argument types, while their follow-up events use plain item arguments. Keep each
		/// pair's argument types in step with the event declarations further down.
		/// </summary>
		private EventHandler<ItemConfirmEventArgs> itemInplaceEditStartingHandler;
		private EventHandler<ItemEditConfirmEventArgs> itemInplaceEditEndingHandler;
		private EventHandler<ItemEventArgs> itemInplaceEditedHandler;
		private EventHandler<ItemConfirmEventArgs> itemCreatingHandler;
		private EventHandler<ItemEventArgs> itemCreatedHandler;
		private EventHandler<ItemConfirmEventArgs> itemPastingHandler;
		private EventHandler<ItemEventArgs> itemPastedHandler;
		private EventHandler<ItemConfirmEventArgs> itemCloningHandler;
		private EventHandler<ItemEventArgs> itemClonedHandler;
		private EventHandler<ItemModifyConfirmEventArgs> itemModifyingHandler;
		private EventHandler<ItemModifiedEventArgs> itemModifiedHandler;
		private EventHandler<ItemEventArgs> itemModificationCanceledHandler;
		private EventHandler<ItemEventArgs> itemCreationCanceledHandler;
		private EventHandler<DateEventArgs> monthHeaderClickHandler;
		private EventHandler<DateEventArgs> monthWeekHeaderClickHandler;
		private EventHandler<DateEventArgs> monthRangeHeaderClickHandler;
		private EventHandler<DateEventArgs> listViewHeaderClickHandler;
		private EventHandler<DateEventArgs> weekRangeHeaderClickHandler;
		private EventHandler<DateEventArgs> timetableColumnHeaderClickHandler;
		/// <summary>
		/// The drawing delegates are invoked during painting, so handlers added here run on every
		/// drawing pass that raises them.
		/// </summary>
		private EventHandler<DrawEventArgs> itemDrawingHandler;
		/// <summary>
		/// BeginItemDrawing and EndItemDrawing use the non-generic EventHandler and carry no item
		/// data, unlike the other drawing events.
		/// </summary>
		private EventHandler beginItemDrawingHandler;
		private EventHandler endItemDrawingHandler;
		private EventHandler<DrawEventArgs> drawingHandler;

		/// <summary>
		/// Occurs when the user deletes a schedule item.
		/// </summary>
		[Description("Occurs when the user deletes a schedule item.")]
		public event EventHandler<ItemEventArgs> ItemDeleted
		{
			// Adding uses delegate combination, which appends to the invocation list. Adding the
			// same handler twice makes it run twice per raise, and adding null leaves the list
			// unchanged.
			add { itemDeletedHandler += value; }
			// Removing takes out the last matching occurrence only. If the handler was never
			// added, the list is left as it was and no exception is thrown.
			remove { itemDeletedHandler -= value; }
		}

		/// <summary>
		/// Occurs when in-place editing of item's text is about to begin.
		/// </summary>
		[Description("Occurs when in-place editing of item's text is about to begin.")]
		public event EventHandler<ItemConfirmEventArgs> ItemInplaceEditStarting
		{
			// The same append semantics apply to every accessor that follows: each one combines
			// into or removes from its own field, and nothing else is touched.
			add { itemInplaceEditStartingHandler += value; }
			remove { itemInplaceEditStartingHandler -= value; }
		}

		/// <summary>
		/// Occurs when in-place editing of item's text is about to be accepted.
		/// </summary>
		[Description("Occurs when in-place editing of item's text is about to be accepted.")]
		public event EventHandler<ItemEditConfirmEventArgs> ItemInplaceEditEnding
		{
			add { itemInplaceEditEndingHandler += value; }
			remove { itemInplaceEditEndingHandler -= value; }
		}

		/// <summary>
		/// Occurs when item's text is in-place edited.
		/// </summary>
		[Description("Occurs when item's text is in-place edited.")]
		public event EventHandler<ItemEventArgs> ItemInplaceEdited
		{
			add { itemInplaceEditedHandler += value; }
			remove { itemInplaceEditedHandler -= value; }
		}

		/// <summary>
		/// Occurs when the user is about to create a new schedule item.
		/// </summary>
		[Description("Occurs when the user is about to create a new schedule item.")]
		public event EventHandler<ItemConfirmEventArgs> ItemCreating
		{
			add { itemCreatingHandler += value; }
			remove { itemCreatingHandler -= value; }
		}

		/// <summary>
		/// Occurs when a schedule item is created by the user.
		/// </summary>
		[Description("Occurs when a schedule item is created by the user.")]
		public event EventHandler<ItemEventArgs> ItemCreated
		{
			add { itemCreatedHandler += value; }
			remove { itemCreatedHandler -= value; }
		}

		/// <summary>
		/// Occurs when an item is about to be pasted from the clipboard.
		/// </summary>
		[Description("Occurs when an item is about to be pasted from the clipboard.")]
		public event EventHandler<ItemConfirmEventArgs> ItemPasting
		{
			add { itemPastingHandler += value; }
			remove { itemPastingHandler -= value; }
		}

		/// <summary>
		/// Occurs when an item is pasted from the clipboard.
		/// </summary>
		[Description("Occurs when an item is pasted from the clipboard.")]
		public event EventHandler<ItemEventArgs> ItemPasted
		{
			add { itemPastedHandler += value; }
			remove { itemPastedHandler -= value; }
		}

		/// <summary>
		/// Occurs when the user is about to clone an item interactively.
		/// </summary>
		[Description("Occurs when the user is about to clone an item interactively.")]
		public event EventHandler<ItemConfirmEventArgs> ItemCloning
		{
			add { itemCloningHandler += value; }
			remove { itemCloningHandler -= value; }
		}

		/// <summary>
		/// Occurs when the user has cloned an item interactively.
		/// </summary>
		[Description("Occurs when the user has cloned an item interactively.")]
		public event EventHandler<ItemEventArgs> ItemCloned
		{
			add { itemClonedHandler += value; }
			remove { itemClonedHandler -= value; }
		}

		/// <summary>
		/// Occurs when the user moves or resizes a schedule item, which would change the item's scheduled start or end date and time.
		/// </summary>
		[Description("Occurs when the user moves or resizes a schedule item, which would change the item's scheduled start or end date and time.")]
		public event EventHandler<ItemModifyConfirmEventArgs> ItemModifying
		{
			// ItemModifying uses ItemModifyConfirmEventArgs, while ItemModified uses
			// ItemModifiedEventArgs. These two types differ from the plain item arguments used by
			// the other event pairs.
			add { itemModifyingHandler += value; }
			remove { itemModifyingHandler -= value; }
		}

		/// <summary>
		/// Occurs when a schedule item is moved or resized by the user.
		/// </summary>
		[Description("Occurs when a schedule item is moved or resized by the user.")]
		public event EventHandler<ItemModifiedEventArgs> ItemModified
		{
			add { itemModifiedHandler += value; }
			remove { itemModifiedHandler -= value; }
		}

		/// <summary>
		/// Occurs when an item modification is canceled by the user.
		/// </summary>
		[Description("Occurs when an item modification is canceled by the user.")]
		public event EventHandler<ItemEventArgs> ItemModificationCanceled
		{
			// ItemModificationCanceled and ItemCreationCanceled are stored in separate fields, so
			// a handler on one is not called for the other.
			add { itemModificationCanceledHandler += value; }
			remove { itemModificationCanceledHandler -= value; }
		}

		/// <summary>
		/// Occurs when an interactive item creation is canceled by the user.
		/// </summary>
		[Description("Occurs when an interactive item creation is canceled by the user.")]
		public event EventHandler<ItemEventArgs> ItemCreationCanceled
		{
			add { itemCreationCanceledHandler += value; }
			remove { itemCreationCanceledHandler -= value; }
		}

		/// <summary>
		/// Occurs when the header of a Month view is clicked.
		/// </summary>
		[Description("Occurs when the header of a Month view is clicked.")]
		public event EventHandler<DateEventArgs> MonthHeaderClick
		{
			// All header-click events share DateEventArgs but are kept in distinct fields, one per
			// view or header kind. A handler added to one view's header event never fires for
			// another view's header.
			add { monthHeaderClickHandler += value; }
			remove { monthHeaderClickHandler -= value; }
		}

		/// <summary>
		/// Occurs when a cell in the week header is clicked.
		/// </summary>
		[Description("Occurs when a cell in the week header is clicked.")]
		public event EventHandler<DateEventArgs> MonthWeekHeaderClick
		{
			add { monthWeekHeaderClickHandler += value; }
			remove { monthWeekHeaderClickHandler -= value; }
		}

		/// <summary>
		/// Occurs when the header of a MonthRange view is clicked.
		/// </summary>
		[Description("Occurs when the header of a MonthRange view is clicked.")]
		public event EventHandler<DateEventArgs> MonthRangeHeaderClick
		{
			add { monthRangeHeaderClickHandler += value; }
			remove { monthRangeHeaderClickHandler -= value; }
		}

		/// <summary>
		/// Occurs when the header of a List view is clicked.
		/// </summary>
		[Description("Occurs when the header of a List view is clicked.")]
		public event EventHandler<DateEventArgs> ListViewHeaderClick
		{
			add { listViewHeaderClickHandler += value; }
			remove { listViewHeaderClickHandler -= value; }
		}

		/// <summary>
		/// Occurs when the header of a WeekRange view is clicked.
		/// </summary>
		[Description("Occurs when the header of a WeekRange view is clicked.")]
		public event EventHandler<DateEventArgs> WeekRangeHeaderClick
		{
			add { weekRangeHeaderClickHandler += value; }
			remove { weekRangeHeaderClickHandler -= value; }
		}

		/// <summary>
		/// Occurs when the header of a Timetable column is clicked.
		/// </summary>
		[Description("Occurs when the header of a Timetable column is clicked.")]
		public event EventHandler<DateEventArgs> TimetableColumnHeaderClick
		{
			add { timetableColumnHeaderClickHandler += value; }
			remove { timetableColumnHeaderClickHandler -= value; }
		}

		/// <summary>
		/// Occurs to allow custom drawing of calendar items before the default rendering done by the control.
		/// </summary>
		[Description("Occurs to allow custom drawing of calendar items before the default rendering done by the control.")]
		public event EventHandler<DrawEventArgs> ItemDrawing
		{
			// ItemDrawing and Drawing share DrawEventArgs but are stored separately. Per the
			// descriptions, ItemDrawing concerns items and Drawing concerns other calendar
			// elements.
			add { itemDrawingHandler += value; }
			remove { itemDrawingHandler -= value; }
		}

		/// <summary>
		/// Raised before the items are drawn in the current drawing pass.
		/// </summary>
		[Description("Raised before the items are drawn in the current drawing pass.")]
		public event EventHandler BeginItemDrawing
		{
			// BeginItemDrawing and EndItemDrawing are separate lists, so a handler that needs both
			// notifications must be added to each one.
			add { beginItemDrawingHandler += value; }
			remove { beginItemDrawingHandler -= value; }
		}

		/// <summary>
		/// Raised after the items are drawn in the current drawing pass.
		/// </summary>
		[Description("Raised after the items are drawn in the current drawing pass.")]
		public event EventHandler EndItemDrawing
		{
			add { endItemDrawingHandler += value; }
			remove { endItemDrawingHandler -= value; }
		}

		/// <summary>
		/// Raised to allow custom drawing of calendar elements before the default rendering done by the control.
		/// </summary>
		[Description("Raised to allow custom drawing of calendar elements before the default rendering done by the control.")]
		public event EventHandler<DrawEventArgs> Drawing
		{
			add { drawingHandler += value; }
			remove { drawingHandler -= value; }
		}
	}
}
