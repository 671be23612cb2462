using System;
using System.CodeDom;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;
using IxvoTran.Common;
using IxvoTran.Scheduling.DataBinding;
using IxvoTran.Drawing;
using IxvoTran.Scheduling.WinForms.Design;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents a control for managing a collection of schedule items.
	/// </summary>
	/// <remarks>
	/// <para>This control can display a collection of <see cref="Item" />
	/// instances in different kinds of views. The following views are
	/// provided out of the box:</para>
	/// <list type="bullet">
	/// <item>
	/// <term>Month</term>
	/// <description>displays a collection of day columns where each convers
	/// one day of a month.</description>
	/// </item>
	/// <item>
	/// <term>Week</term>
	/// <description>displays a collection of day columns where each
	/// columns covers either a working or a non-working day.
	/// </description>
	/// </item>
	/// <item>
	/// <term>Timeline</term>
	/// <description>displays a single timeline that covers a specified
	/// interval. The timeline is divided into time slots of equal
	/// duration. The length of the slots can be specified by setting
	/// the <see cref="TimetableView.TimeScale" /> property to one of
	/// <see cref="TimeScale" /> enumeration values. The tracks can be
	/// arranged in contiuous rows or across a single row.
	/// </description>
	/// </item>
	/// <item>
	/// <term>Resource</term>
	/// <description>displays a collection of tracks, arranged in a number
	/// of continuous rows, with two timelines for each row. The second
	/// overview timeline can be customized to look different from the
	/// first one, but normally it covers a wider time interval than first.
	/// </description>
	/// </item>
	/// <item>
	/// <term>Year</term>
	/// <description>displays a collection of month cells, arranged in a
	/// number of continuous rows with a user-defined number of columns.
	/// </description>
	/// </item>
	/// <item>
	/// <term>Day</term>
	/// <description>displays a collection of day columns with customizable
	/// width, depending on the time interval covered by each day.
	/// </description>
	/// </item>
	/// <item>
	/// <term>List</term>
	/// <description>displays a single list of schedule items with support
	/// for user-defined header columns.</description>
	/// </item>
	/// </list>
	/// <para>The <see cref="DataSource" /> property can be used to specify
	/// a database table that holds item records.</para>
	/// </remarks>
	public partial class Calendar : Control, ISupportInitialize
	{
		/// <summary>
		/// Each event stores its subscribers in a private delegate field through explicit add and
		/// remove accessors.
		/// </summary>
		[Description("Occurs to allow custom drawing of calendar UI elements.")]
		public event EventHandler<DrawEventArgs> Draw
		{
			add { drawHandler += value; }
			remove { drawHandler -= value; }
		}

		[Description("Occurs to allow text customization of various calendar elements.")]
		public event EventHandler<CalendarTextEventArgs> CustomizeText
		{
			add { customTextHandler += value; }
			remove { customTextHandler -= value; }
		}

		[Description("Occurs before the ToolTip of an item is displayed.")]
		public event EventHandler<ItemTooltipEventArgs> ItemTooltipDisplaying
		{
			add { itemTooltipHandler += value; }
			remove { itemTooltipHandler -= value; }
		}

		[Description("Occurs before the ToolTip of a calendar element is displayed.")]
		public event EventHandler<TooltipEventArgs> TooltipDisplaying
		{
			add { tooltipHandler += value; }
			remove { tooltipHandler -= value; }
		}

		[Description("Occurs when the top timeline of a Resource view is clicked.")]
		public event EventHandler<DateEventArgs> ResourceViewTopTimelineClick
		{
			add { dateRangeSelectedHandler += value; }
			remove { dateRangeSelectedHandler -= value; }
		}

		[Description("Occurs when the middle timeline of a Resource view is clicked.")]
		public event EventHandler<DateEventArgs> ResourceViewMiddleTimelineClick
		{
			add { dateSelectedHandler += value; }
			remove { dateSelectedHandler -= value; }
		}

		[Description("Occurs when the bottom timeline of a Resource view is clicked.")]
		public event EventHandler<DateEventArgs> ResourceViewBottomTimelineClick
		{
			add { bottomTimelineClickHandler += value; }
			remove { bottomTimelineClickHandler -= value; }
		}

		[Description("Occurs when the header of a Resource view row is clicked.")]
		public event EventHandler<ResourceDateEventArgs> ResourceViewRowHeaderClick
		{
			add { resourceDateClickHandler += value; }
			remove { resourceDateClickHandler -= value; }
		}

		[Description("Occurs when an item is selected or deselected.")]
		public event EventHandler<ItemSelectionEventArgs> ItemSelectionChanged
		{
			add { itemSelectionChangedHandler += value; }
			remove { itemSelectionChangedHandler -= value; }
		}

		[Description("Occurs when an item is selected or deselected.")]
		public event EventHandler ItemSelectionComplete
		{
			add { itemSelectionCompleteHandler += value; }
			remove { itemSelectionCompleteHandler -= value; }
		}

		[Description("Occurs when an item is about to be selected.")]
		public event EventHandler<ItemConfirmEventArgs> ItemSelecting
		{
			add { itemCopyConfirmHandler += value; }
			remove { itemCopyConfirmHandler -= value; }
		}

		[Description("Occurs when an item is about to be deselected.")]
		public event EventHandler<ItemConfirmEventArgs> ItemDeselecting
		{
			add { itemDeselectingHandler += value; }
			remove { itemDeselectingHandler -= value; }
		}

		[Description("Occurs when the control has been scrolled horizontally.")]
		public event ScrollEventHandler HScroll
		{
			add { hScrollHandler += value; }
			remove { hScrollHandler -= value; }
		}

		[Description("Occurs when the control has been scrolled vertically.")]
		public event ScrollEventHandler VScroll
		{
			add { horizontalScrollHandler += value; }
			remove { horizontalScrollHandler -= value; }
		}

		[Description("Occurs at the end of a printing operation to enable users to continue printing the calendar with different view settings.")]
		public event EventHandler<ContinuePrintingEventArgs> ContinuePrinting
		{
			add { continuePrintingHandler += value; }
			remove { continuePrintingHandler -= value; }
		}

		internal event EventHandler ThemeChanged
		{
			add { printedHandler += value; }
			remove { printedHandler -= value; }
		}

		[Description("Occurs when the lane index of an item within a List view has changed.")]
		public event EventHandler<ItemListLaneChangedEventArgs> ItemListLaneChanged
		{
			add { itemListLaneChangedHandler += value; }
			remove { itemListLaneChangedHandler -= value; }
		}

		[Description("Occurs when one or more items have been modified interactively.")]
		public event EventHandler<ItemsEventArgs> ItemsModified
		{
			add { itemsHandler += value; }
			remove { itemsHandler -= value; }
		}

		public event EventHandler<CustomizeGroupingEventArgs> CustomizeGrouping
		{
			add { customizeGroupingHandler += value; }
			remove { customizeGroupingHandler -= value; }
		}

		public event EventHandler<ItemConfirmEventArgs> FilterItem
		{
			add { filterItemHandler += value; }
			remove { filterItemHandler -= value; }
		}

		/// <summary>
		/// Sets EvaluationExpired once more than 25 minutes have passed since startupTime. Nothing
		/// here sets the flag back to false, and the elapsed time uses local clock time.
		/// </summary>
		private static void CheckEvaluation()
		{
			if ((DateTime.Now - startupTime).TotalMinutes > 25d)
				EvaluationExpired = true;
		}

        /// <summary>
        /// Effects are applied in the order they appear in ItemEffects, once per call for the given
        /// drawing stage.
        /// </summary>
        internal void ApplyItemEffects(Item item, RenderInfo info, ItemDrawStage stage)
        {
            foreach (ItemEffect effect in itemEffects)
                effect.Render(item, info, stage);
        }

        /// <summary>
        /// Hidden from the designer and not serialized. The getter returns the control's own list,
        /// so changes made through it reach OnItemEffectsChanged.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<ItemEffect> ItemEffects => itemEffects;

        /// <summary>
        /// Old items are unhooked before new ones are hooked, so an effect that is removed stops
        /// triggering repaints. Either list may be null, depending on the kind of change.
        /// </summary>
        private void OnItemEffectsChanged(object source, NotifyCollectionChangedEventArgs<ItemEffect> args)
		{
            if (args.OldItems != null)
            {
                foreach (ItemEffect effect in args.OldItems)
                    effect.PropertyChanged -= OnItemEffectPropertyChanged;
            }

			if (args.NewItems != null)
            {
                foreach (ItemEffect effect in args.NewItems)
                    effect.PropertyChanged += OnItemEffectPropertyChanged;
            }

			// Any add or remove repaints the whole control, even when no item is visible.
			Invalidate();
		}

		/// <summary>
		/// A change to any property of any attached effect repaints the whole control.
		/// </summary>
		private void OnItemEffectPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
			Invalidate();
        }

		/// <summary>
		/// Rebuilds the bindings, passing true, and refreshes the items from the bound data.
		/// </summary>
		internal void RefreshData()
		{
			BuildBindings(true).Refresh();
		}

        /// <summary>
        /// Saves all item data modifications to the data source.
        /// </summary>
        /// <remarks>
        /// This method uses the data adapters, the data table and the
        /// mappings that have been associated with each of the supported
        /// item collections (reminders, styles, custom brushes,
        /// contacts, locations, resources, tasks, items, recurrences,
        /// recurrence exceptions). Note that if style or custom brush
        /// persistence is enabled and styles or custom brushes have been
        /// modified after the data binding was made, they will not be
        /// saved into the data source. Use <see cref="SaveToDataSource(Component, Component, Component, Component, Component, Component, Component, Component, Component, Component, Component, Component, Component)" />
        /// to update all table adapters explicitly. If any of the data
        /// bound collections lack a data adapter or table, the method
        /// simply skips that collection. For this method to work, the
        /// data adapters must have InsertCommand, UpdateCommand and
        /// DeleteCommand defined.
        /// </remarks>
		public void SaveToDataSource()
		{
			SaveToDataSource(null, null, null, null, null, null, null,
				null, null, null, null, null, null);
		}

        /// <summary>
        /// Saves item data to the data source using the specified table adapters.
        /// </summary>
        /// <param name="reminderTableAdapter">A table adapter for the table specified by <see cref="ReminderCollection.DataTable" />.</param>
        /// <param name="styleTableAdapter">A table adapter for the table specified by <see cref="StyleCollection.DataTable" />.</param>
        /// <param name="customBrushesTableAdapter">A table adapter for the table specified by <see cref="CustomBrushCollection.DataTable" />.</param>
        /// <param name="contactTableAdapter">A table adapter for the table specified by <see cref="ContactCollection.DataTable" />.</param>
        /// <param name="locationTableAdapter">A table adapter for the table specified by <see cref="LocationCollection.DataTable" />.</param>
        /// <param name="resourceTableAdapter">A table adapter for the table specified by <see cref="ResourceCollection.DataTable" />.</param>
        /// <param name="taskTableAdapter">A table adapter for the table specified by <see cref="TaskCollection.DataTable" />.</param>
        /// <param name="itemTableAdapter">A table adapter for the table specified by <see cref="ItemCollection.DataTable" />.</param>
        /// <param name="itemContactsTableAdapter">Not supported in version 4.3.</param>
        /// <param name="itemResourcesTableAdapter">Not supported in version 4.3.</param>
        /// <param name="recurrenceTableAdapter">A table adapter for the table specified by <see cref="RecurrenceCollection.DataTable" />.</param>
        /// <param name="recurrenceExceptionTableAdapter">A table adapter for the table specified by <see cref="RecurrenceExceptionCollection.DataTable" />.</param>
        /// <param name="recurrenceExceptionsTableAdapter">Not supported in version 4.3.</param>
        /// <remarks>
		/// This method uses the specified data adapters and different tables, which can differ from those for the
		/// DataSource, to retrieve the records to be modified. It can be usefull when multiple data sources are managed
		/// on the same schedule instance. Unused parameters must be passed as nulls. For this method to work, the data
		/// adapters must have InsertCommand, UpdateCommand and DeleteCommand defined. 
        /// </remarks>
		public void SaveToDataSource(Component reminderTableAdapter,
			Component styleTableAdapter, Component customBrushesTableAdapter,
			Component contactTableAdapter, Component locationTableAdapter,
			Component resourceTableAdapter, Component taskTableAdapter,
			Component itemTableAdapter, Component itemContactsTableAdapter,
			Component itemResourcesTableAdapter, Component recurrenceTableAdapter,
			Component recurrenceExceptionTableAdapter, Component recurrenceExceptionsTableAdapter)
		{
			// Kept outside the registration block so the constraint setting can be restored
			// after the save.
			DataSet dataSet = null;
			bool constrEnabled = false;

            try
            {

			    DataBinder processingHost = BuildBindings(false);

			    // Adapters are registered and constraints relaxed only when an item adapter is
			    // supplied. Without one, the other adapters passed in are never registered.
			    if (itemTableAdapter != null)
			    {
				    // A new map is made for every save and dropped in the finally block, so
				    // adapters from one call never carry over into the next.
				    adapterBindings = new Dictionary<DataAdapter, PropertyTracker>();

				    RegisterDataAdapter(reminderTableAdapter, cachedViewState6);
				    RegisterDataAdapter(styleTableAdapter, cachedViewState7);
				    RegisterDataAdapter(customBrushesTableAdapter, cachedViewState8);
				    RegisterDataAdapter(contactTableAdapter, cachedViewState3);
				    RegisterDataAdapter(locationTableAdapter, cachedViewState4);
				    RegisterDataAdapter(resourceTableAdapter, cachedViewState5);
				    RegisterDataAdapter(taskTableAdapter, cachedViewState2);
				    RegisterDataAdapter(itemTableAdapter, cachedViewState1);
				    RegisterDataAdapter(recurrenceTableAdapter, cachedViewState10);
				    RegisterDataAdapter(recurrenceExceptionTableAdapter, cachedViewState9);

				    // These adapters get no cached view state. They are not saved by
				    // processingHost.Save but by SaveDataSet afterwards.
				    RegisterDataAdapter(itemContactsTableAdapter, null);
				    RegisterDataAdapter(itemResourcesTableAdapter, null);
				    RegisterDataAdapter(recurrenceExceptionsTableAdapter, null);

				    dataSet = GetDataSet();
				    if (dataSet != null)
				    {
					    // Constraint checking is turned off while rows are written, so rows in
					    // related tables can be saved without relation checks failing part way.
					    // The previous setting is kept in constrEnabled and put back after the
					    // join-table adapters have run.
					    constrEnabled = dataSet.EnforceConstraints;
					    dataSet.EnforceConstraints = false;
				    }
			    }

			    // Updating mode is on only when an item adapter was supplied.
			    processingHost.SetUpdating(itemTableAdapter != null);

			    if (itemTableAdapter != null)
			    {
				    // The bound collections are saved first and the three extra adapters after
				    // them, in this fixed order.
				    processingHost.Save();
				    SaveDataSet(itemContactsTableAdapter);
				    SaveDataSet(itemResourcesTableAdapter);
				    SaveDataSet(recurrenceExceptionsTableAdapter);

				    if (dataSet != null)
					    dataSet.EnforceConstraints = constrEnabled;

                    dataSet = null;
			    }

			    // if we have exception items in EXCEPTION tables we should remove them from the control:
			    if (cachedViewState9 != null &&
				    cachedViewState9.Properties[StringResources.GetString(25232)] != null &&
				    cachedViewState9.Properties[StringResources.GetString(25232)].PropertyType == PropertyType.Reference)
			    {
				    ItemCollection destinationItems = cachedViewState1.DestinationItems as ItemCollection;

				    // The loop runs backwards so that RemoveAt does not shift the indexes still to
				    // be visited. An index found in DestinationItems is used to remove from
				    // SourceItems, so the two collections must have the same count and order.
				    for (var i = destinationItems.Count - 1; i >= 0; i--)
				    {
					    if (destinationItems[i].RecurrenceState == RecurrenceState.Exception)
						    cachedViewState1.SourceItems.RemoveAt(i);
				    }
			    }
            }
            finally
            {
		        // Runs even when saving throws, so the cached view states and the adapter map are
		        // always cleared before the next call.
		        ClearCachedViewStates();
                adapterBindings = null;

                if (dataSet != null)
                    dataSet.EnforceConstraints = constrEnabled;
            }
		}

		/// <summary>
		/// Returns null when the component is null, when it has no property with the looked-up
		/// name, or when that property's value is not a DataAdapter.
		/// </summary>
		private DataAdapter GetDataAdapter(Component component)
		{
			if (component == null)
				return null;

            // .NET adapters
            var dataAdapterProperty = component.GetType().GetProperty(
                StringResources.GetString(25266),
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);

            if (dataAdapterProperty == null)
                return null;

            // The property is read with no index arguments, so it must be a plain, non-indexed
            // property.
            return dataAdapterProperty.GetValue(component, null) as DataAdapter;
		}
	}
}
