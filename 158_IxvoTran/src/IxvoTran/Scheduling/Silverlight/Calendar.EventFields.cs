/*
 * Exposes the Calendar control's public events as explicit events, each backed by its own private
 * delegate field in this partial class. A handler subscribed through an event's add accessor is
 * combined into that event's field. Unsubscribing through remove takes it back out, so each field
 * holds the current invocation list for its event. The events fall into groups: item creating,
 * cloning and modifying, where a confirm-style argument type sits beside a completed form; rebuild
 * notifications; cell presenter creation; and header or timeline clicks that carry a date.
 */
using System;

using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using IxvoTran.Licensing;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Represents a calendar control.
	/// </summary>
	public partial class Calendar : UserControl
	{
		/// <summary>
		/// Each field starts null and goes back to null once its last handler is removed, so code
		/// that invokes one of these delegates has to check for null first.
		/// </summary>
		private EventHandler<ItemEventArgs> itemHandlerTwo;
		private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerThree;
		private EventHandler<ItemEventArgs> itemCreatedHandler;
		private EventHandler<ItemPresenterEventArgs> itemPresenterCreatedHandler;
		private EventHandler plainHandlerTwo;
		private EventHandler plainHandlerThree;
		private EventHandler<CellPresenterEventArgs> cellPresenterCreatedHandler;
		private EventHandler<CellPresenterCreatingEventArgs> cellPresenterCreatingHandler;
		private EventHandler<ItemConfirmEventArgs> itemCloningHandler;
		private EventHandler<ItemEventArgs> itemClonedHandler;
		private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerFive;
		private EventHandler<ItemModifyConfirmEventArgs> itemModifyConfirmHandler;
		private EventHandler<ItemModifiedEventArgs> itemModifiedHandler;
		private EventHandler<ItemEventArgs> itemHandlerFive;
		private EventHandler<ItemEventArgs> itemCreationCanceledHandler;
		private EventHandler<DateEventArgs> dateHandlerThree;
		private EventHandler<DateEventArgs> dateHandlerFour;
		private EventHandler<DateEventArgs> dateHandlerFive;
		private EventHandler<DateEventArgs> dateHandlerSix;
		private EventHandler<DateEventArgs> dateHandlerSeven;
		private EventHandler<DateEventArgs> dateHandlerEight;
		private EventHandler<DateEventArgs> dateHandlerNine;
		private EventHandler<DateEventArgs> dateHandlerTen;
		private EventHandler<DateEventArgs> dateHandlerEleven;

		/// <summary>
		/// Adding the same handler twice puts it in the list twice, so it runs twice per raise.
		/// Remove drops one occurrence at a time, the last one added.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemInplaceEdited
		{
			add { itemHandlerTwo += value; }
			remove { itemHandlerTwo -= value; }
		}

		/// <summary>
		/// ItemCreating, ItemStartModifying and ItemCloning take ItemConfirmEventArgs, an argument
		/// type distinct from the ones used by their completed counterparts.
		/// </summary>
		public event EventHandler<ItemConfirmEventArgs> ItemCreating
		{
			add { itemConfirmHandlerThree += value; }
			remove { itemConfirmHandlerThree -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemCreated
		{
			add { itemCreatedHandler += value; }
			remove { itemCreatedHandler -= value; }
		}

		public event EventHandler<ItemPresenterEventArgs> ItemPresenterCreated
		{
			add { itemPresenterCreatedHandler += value; }
			remove { itemPresenterCreatedHandler -= value; }
		}

		/// <summary>
		/// Rebuilding and Rebuilt use the plain EventHandler signature, so handlers receive only a
		/// sender and an EventArgs.
		/// </summary>
		public event EventHandler Rebuilding
		{
			add { plainHandlerTwo += value; }
			remove { plainHandlerTwo -= value; }
		}

		public event EventHandler Rebuilt
		{
			add { plainHandlerThree += value; }
			remove { plainHandlerThree -= value; }
		}

		public event EventHandler<CellPresenterEventArgs> CellPresenterCreated
		{
			add { cellPresenterCreatedHandler += value; }
			remove { cellPresenterCreatedHandler -= value; }
		}

		/// <summary>
		/// The creating and created events for cell presenters use different argument types:
		/// CellPresenterCreatingEventArgs and CellPresenterEventArgs.
		/// </summary>
		public event EventHandler<CellPresenterCreatingEventArgs> CellPresenterCreating
		{
			add { cellPresenterCreatingHandler += value; }
			remove { cellPresenterCreatingHandler -= value; }
		}

		public event EventHandler<ItemConfirmEventArgs> ItemCloning
		{
			add { itemCloningHandler += value; }
			remove { itemCloningHandler -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemCloned
		{
			add { itemClonedHandler += value; }
			remove { itemClonedHandler -= value; }
		}

		public event EventHandler<ItemConfirmEventArgs> ItemStartModifying
		{
			add { itemConfirmHandlerFive += value; }
			remove { itemConfirmHandlerFive -= value; }
		}

		/// <summary>
		/// ItemModifying has its own argument type, ItemModifyConfirmEventArgs, separate from the
		/// ItemConfirmEventArgs of ItemStartModifying.
		/// </summary>
		public event EventHandler<ItemModifyConfirmEventArgs> ItemModifying
		{
			add { itemModifyConfirmHandler += value; }
			remove { itemModifyConfirmHandler -= value; }
		}

		public event EventHandler<ItemModifiedEventArgs> ItemModified
		{
			add { itemModifiedHandler += value; }
			remove { itemModifiedHandler -= value; }
		}

		/// <summary>
		/// Removing a handler that was never added leaves the field unchanged and raises no error.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemModificationCanceled
		{
			add { itemHandlerFive += value; }
			remove { itemHandlerFive -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemCreationCanceled
		{
			add { itemCreationCanceledHandler += value; }
			remove { itemCreationCanceledHandler -= value; }
		}

		/// <summary>
		/// The click events from here to the end of the class all share DateEventArgs. Each still
		/// has its own field, so subscribers to one event never receive another event's clicks.
		/// </summary>
		public event EventHandler<DateEventArgs> MonthHeaderClick
		{
			add { dateHandlerThree += value; }
			remove { dateHandlerThree -= value; }
		}

		public event EventHandler<DateEventArgs> MonthWeekHeaderClick
		{
			add { dateHandlerFour += value; }
			remove { dateHandlerFour -= value; }
		}

		public event EventHandler<DateEventArgs> MonthRangeHeaderClick
		{
			add { dateHandlerFive += value; }
			remove { dateHandlerFive -= value; }
		}

		public event EventHandler<DateEventArgs> ListViewHeaderClick
		{
			add { dateHandlerSix += value; }
			remove { dateHandlerSix -= value; }
		}

		public event EventHandler<DateEventArgs> WeekRangeHeaderClick
		{
			add { dateHandlerSeven += value; }
			remove { dateHandlerSeven -= value; }
		}

		public event EventHandler<DateEventArgs> TimetableColumnHeaderClick
		{
			add { dateHandlerEight += value; }
			remove { dateHandlerEight -= value; }
		}

		/// <summary>
		/// The three resource view timeline events are kept apart the same way, with top, middle
		/// and bottom mapped to dateHandlerNine, dateHandlerTen and dateHandlerEleven.
		/// </summary>
		public event EventHandler<DateEventArgs> ResourceViewTopTimelineClick
		{
			add { dateHandlerNine += value; }
			remove { dateHandlerNine -= value; }
		}

		public event EventHandler<DateEventArgs> ResourceViewMiddleTimelineClick
		{
			add { dateHandlerTen += value; }
			remove { dateHandlerTen -= value; }
		}

		/// <summary>
		/// Subscribing a null handler leaves dateHandlerEleven as it was, because combining with
		/// null returns the other delegate.
		/// </summary>
		public event EventHandler<DateEventArgs> ResourceViewBottomTimelineClick
		{
			add { dateHandlerEleven += value; }
			remove { dateHandlerEleven -= value; }
		}
	}

}
