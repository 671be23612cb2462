using System.Windows.Forms;
using System.ComponentModel;
using IxvoTran.Scheduling.DataBinding;

namespace IxvoTran.Scheduling.WinForms
{
	partial class Calendar
	{
		/// <summary>
		/// If the data source is SqlDataAdapter or OleDbDataAdapter
		/// saves the inserted rows in the data source.
		/// </summary>
		private void SaveDataSet(Component s)
		{
			// Nothing is saved unless the component is a data adapter.
			System.Data.Common.DataAdapter adapter = GetDataAdapter(s);
			if (adapter != null)
			{
				// Nothing is saved unless the data source is a DataSet, or a BindingSource over
				// one; a DataTable source is not written back here.
				System.Data.DataSet dataSource = GetDataSet();
				if (dataSource != null)
				{
					// Each inserted row raises RowUpdated during this call, and the handlers store
					// the key the database assigned.
					adapter.Update(dataSource);
				}
			}
		}

		/// <summary>
		/// If the data source is data set or binding source with data set data member.
		/// </summary>
		private System.Data.DataSet GetDataSet()
		{
			System.Data.DataSet result = null;

			// Any other kind of source, including a DataTable or a BindingSource over something
			// else, gives null.
			if (dataSourceValue as System.Data.DataSet != null)
			{
				result = dataSourceValue as System.Data.DataSet;
			}
			else if (dataSourceValue as System.Windows.Forms.BindingSource != null)
			{
				result = (dataSourceValue as System.Windows.Forms.BindingSource).DataSource as System.Data.DataSet;
			}

			return result;
		}

		/// <summary>
		/// Connects an adapter with its destination.
		/// </summary>
		private void RegisterDataAdapter(Component s, PropertyTracker engine)
		{
			System.Data.Common.DataAdapter adapter = GetDataAdapter(s);
			if (adapter != null)
			{
				// The tracker stored here supplies the key column when a later RowUpdated event
				// handles an insert on this adapter.
				adapterBindings.Add(adapter, engine);
				if (engine != null)
				{
					engine.DataAdapter = adapter;
				}

				// The RowUpdated event is declared on each provider's adapter, not on the
				// DataAdapter base, so it is subscribed per type; adapters of other types are
				// passed to AttachRowUpdated.
				if (adapter is System.Data.OleDb.OleDbDataAdapter)
				{
					(adapter as System.Data.OleDb.OleDbDataAdapter).RowUpdated +=	new System.Data.OleDb.OleDbRowUpdatedEventHandler(OnOleDbRowUpdated);
				}
				else if (adapter is System.Data.SqlClient.SqlDataAdapter)
				{
					(adapter as System.Data.SqlClient.SqlDataAdapter).RowUpdated +=	new System.Data.SqlClient.SqlRowUpdatedEventHandler(OnSqlRowUpdated);
				}
				else
				{
					AttachRowUpdated.Invoke(adapter);
				}
			}
		}

		/// <summary>
		/// Saves the IDENTITY field of a new row using the specified query.
		/// </summary>
		public void UpdateRow(System.Data.Common.DataAdapter adapter, System.Data.DataRow row, System.Data.Common.DbCommand identityQuery)
		{
			// Nothing has been registered yet, so there is no key column to fill.
			if (adapterBindings == null)
			{
				return;
			}

			// Adapters that were not registered are ignored, and the query is not run for them.
			if (adapterBindings.ContainsKey(adapter))
			{
				PropertyTracker engine = adapterBindings[adapter];
				if (engine != null)
					row[engine.IdField] = identityQuery.ExecuteScalar();
				else
					row[0] = identityQuery.ExecuteScalar();
				// Accepting the row marks it unchanged, so the key just stored is not sent back as
				// an edit.
				row.AcceptChanges();
			}
		}
		
		/// <summary>
		/// Handles adapter's row updated event to save the IDENTITY field of new rows.
		/// </summary>
		private void OnOleDbRowUpdated(object sender, System.Data.OleDb.OleDbRowUpdatedEventArgs e)
		{
			if (adapterBindings == null)
			{
				return;
			}

			// Only inserted rows receive a new key from the database; updated and deleted rows are
			// left alone.
			if (e.StatementType != System.Data.StatementType.Insert)
			{
				return;
			}

			System.Data.Common.DataAdapter adapter = sender as System.Data.Common.DataAdapter;
			// Adapters that were never registered through RegisterDataAdapter have no tracker, so
			// their rows are not touched.
			if (adapterBindings.ContainsKey(adapter))
			{
				PropertyTracker engine = adapterBindings[adapter];
				// The query runs on the connection the insert just used, which Update keeps open
				// while RowUpdated is raised.
				System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(StringResources.GetString(25262), e.Command.Connection);
				// With no tracker bound to this adapter, the key is written to the first column of
				// the table.
				if (engine != null)
					e.Row[engine.IdField] = cmd.ExecuteScalar();
				else
					e.Row[0] = cmd.ExecuteScalar();
				// Accepting the row marks it unchanged, so the key written here is not sent back
				// as an edit on the next Update.
				e.Row.AcceptChanges();
			}
		}

		/// <summary>
		/// Handles adapter's row updated event to save the IDENTITY field of new rows.
		/// </summary>
		private void OnSqlRowUpdated(object sender, System.Data.SqlClient.SqlRowUpdatedEventArgs e)
		{
			if (adapterBindings == null)
			{
				return;
			}

			// Only inserted rows receive a new key from the database; updated and deleted rows are
			// left alone.
			if (e.StatementType != System.Data.StatementType.Insert)
			{
				return;
			}

			System.Data.Common.DataAdapter adapter = sender as System.Data.Common.DataAdapter;
			if (adapterBindings.ContainsKey(adapter))
			{
				PropertyTracker engine = adapterBindings[adapter];
				System.Data.DataColumn col = null;
				if (engine != null) 
					col = e.Row.Table.Columns[engine.IdField];
				else
					col = e.Row.Table.Columns[0];

				// Writing to a column whose ReadOnly flag is set throws, and a key column may be
				// read-only, so the flag is cleared for the key assignment and put back once the
				// row has been accepted.
				bool readOnly = col.ReadOnly;
				col.ReadOnly = false;

				// The query runs on the connection the insert just used, which Update keeps open
				// while RowUpdated is raised.
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(StringResources.GetString(28266), e.Command.Connection);
				// With no tracker bound to this adapter, the key is written to the first column of
				// the table.
				if (engine != null) 
					e.Row[engine.IdField] = cmd.ExecuteScalar();
				else
					e.Row[0] = cmd.ExecuteScalar();
				// Accepting the row marks it unchanged, so the key written here is not treated as
				// an edit to send back on the next Update.
				e.Row.AcceptChanges();

				col.ReadOnly = readOnly;
			}
		}

		/// <summary>
		/// Loads the scheduler with the data provided by the data connectors.
		/// </summary>
		public void LoadFromDataSource()
		{
			// Loads with no value converter.
			LoadFromDataSource(null);
		}

		/// <summary>
		/// Loads the scheduler with the data provided by the data connectors.
		/// </summary>
		/// <param name="converter">an interface that will be used to convert types.</param>
		public void LoadFromDataSource(IValueConverter converter)
		{
			// Load fills the cached view states that the steps below read, so it has to run first.
			BuildBindings(false).Load(converter);

			// Masters and exceptions are linked to their recurrence before the item loop, because
			// that loop reads item.Recurrence on exception items.
			if (cachedViewState10 != null)
				foreach (Recurrence recurrence in cachedViewState10.DestinationItems)
				{
					recurrence.MasterInternal.RecurrenceState = RecurrenceState.Master;
					recurrence.MasterInternal.RecurrenceInternal = recurrence;

					foreach (RecurrenceException exc in recurrence.Exceptions)
					{
						exc.Item.RecurrenceState = RecurrenceState.Exception;
						exc.Item.RecurrenceInternal = recurrence;
					}
				}

			// Plain items and recurrence masters go into Schedule.Items; exception items are not
			// added there and are only attached to their recurrence.
			foreach (Item item in cachedViewState1.DestinationItems as ItemCollection)
			{
				if (item.RecurrenceState == RecurrenceState.None)
				{
					Schedule.Items.Add(item);
				}
				else if (item.RecurrenceState == RecurrenceState.Master)
				{
					Schedule.Items.Add(item);

					Recurrence recurr = item.Recurrence;
					// Clearing the field makes the Recurrence setter start from null, as it would
					// for a recurrence assigned to a fresh item.
					item.RecurrenceInternal = null;
					item.Recurrence = recurr;
				}
				else if (item.RecurrenceState == RecurrenceState.Exception)
				{
					Recurrence recurrence = item.Recurrence;
					// The occurrence index loaded with the item chooses which occurrence of the
					// recurrence it replaces.
					item.SetOccurrence(recurrence, item.OccurrenceIndex);
					// IsExceptionDeleted decides from cachedViewState9 whether the exception is
					// marked as deleted or as changed.
					recurrence.MarkException(item, 
						IsExceptionDeleted(cachedViewState9.DestinationItems, item));

				}
			}

			// The cached view states serve this one load only and are dropped once the items are
			// in the schedule.
			ClearCachedViewStates();
		}

		/// <summary>
		/// Gets or sets the data source that is providing data for this control.
		/// </summary>
		[AttributeProvider(typeof(IListSource))]
		[Category("Data")]
		[DefaultValue(null)]
		public object DataSource
		{
			get { return dataSourceValue; }
			set 
			{ 
				// Every map is given the same source, so each member name is resolved against it;
				// a map assigned later picks up the source in its own setter.
				dataSourceValue = value;
				itemsPropertyMap.DataSource = value;
				endDateProperties.DataSource = value;
				contactsPropertyMap.DataSource = value;
				descriptionProperties.DataSource = value;
				resourceProperties.DataSource = value;
				locationProperties.DataSource = value;
				contactProperties.DataSource = value;
				categoryProperties.DataSource = value;
				recurrencesPropertyMap.DataSource = value;
				recurrenceExceptionsPropertyMap.DataSource = value;
			}
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the items will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string ItemsDataMember
		{
			get { return itemsDataMember; }
			set 
			{ 
				itemsDataMember = value;
				// The stored member and the map's member are kept equal, so that a map assigned
				// later gets the same table.
				itemsPropertyMap.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map item values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList ItemsDataPropertyMap
		{
			get { return itemsPropertyMap; }
			set
			{
				// A null map is ignored and the current map is kept, so the property never holds
				// null.
				if (value == null)
					return;
				itemsPropertyMap = value;
				// A new map takes over the current source and member, so it makes no difference
				// whether it is assigned before or after DataSource and ItemsDataMember.
				itemsPropertyMap.DataSource = dataSourceValue;
				itemsPropertyMap.DataMember = itemsDataMember;
			}
		}

		private bool ShouldSerializeItemsDataPropertyMap()
		{
			// The designer writes the map into generated code only when it holds at least one
			// binding.
			return itemsPropertyMap.Count > 0;
		}

		private void ResetItemsDataPropertyMap()
		{
			// Reset empties the existing map instead of replacing it, so the source and member it
			// holds are kept.
			itemsPropertyMap.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the tasks will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string TasksDataMember
		{
			get { return endDateMember; }
			set 
			{ 
				endDateMember = value;
				// The stored member and the map's member are kept equal, so that a map assigned
				// later gets the same table.
				endDateProperties.DataMember = value;
			}
		}
		
		/// <summary>
		/// Gets the object used to map task values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList TasksDataPropertyMap
		{
			get { return endDateProperties; }
			set
			{
				if (value == null)
					return;
				// A new map takes over the current source and member, so it makes no difference
				// whether it is assigned before or after DataSource and TasksDataMember.
				endDateProperties = value;
				endDateProperties.DataSource = dataSourceValue;
				endDateProperties.DataMember = endDateMember;
			}
		}

		private bool ShouldSerializeTasksDataPropertyMap()
		{
			return endDateProperties.Count > 0;
		}

		private void ResetTasksDataPropertyMap()
		{
			endDateProperties.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the contacts will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string ContactsDataMember
		{
			get { return contactsDataMember; }
			set 
			{ 
				contactsDataMember = value;
				contactsPropertyMap.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map contact values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList ContactsDataPropertyMap
		{
			get { return contactsPropertyMap; }
			set
			{
				if (value == null)
					return;
				contactsPropertyMap = value;
				contactsPropertyMap.DataSource = dataSourceValue;
				contactsPropertyMap.DataMember = contactsDataMember;
			}
		}

		private bool ShouldSerializeContactsDataPropertyMap()
		{
			return contactsPropertyMap.Count > 0;
		}

		private void ResetContactsDataPropertyMap()
		{
			contactsPropertyMap.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the locations will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string LocationsDataMember
		{
			get { return descriptionMember; }
			set 
			{ 
				descriptionMember = value;
				descriptionProperties.DataMember = value;
			}
		}
		
		/// <summary>
		/// Gets the object used to map location values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList LocationsDataPropertyMap
		{
			get { return descriptionProperties; }
			set
			{
				if (value == null)
					return;
				descriptionProperties = value;
				descriptionProperties.DataSource = dataSourceValue;
				descriptionProperties.DataMember = descriptionMember;
			}
		}

		private bool ShouldSerializeLocationsDataPropertyMap()
		{
			return descriptionProperties.Count > 0;
		}

		private void ResetLocationsDataPropertyMap()
		{
			descriptionProperties.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the resources will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string ResourcesDataMember
		{
			get { return resourceMember; }
			set 
			{ 
				resourceMember = value;
				resourceProperties.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map resource values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList ResourcesDataPropertyMap
		{
			get { return resourceProperties; }
			set
			{
				if (value == null)
					return;
				resourceProperties = value;
				resourceProperties.DataSource = dataSourceValue;
				resourceProperties.DataMember = resourceMember;
			}
		}

		private bool ShouldSerializeResourcesDataPropertyMap()
		{
			return resourceProperties.Count > 0;
		}

		private void ResetResourcesDataPropertyMap()
		{
			// The property getter returns resourceProperties, so this clears the same map as the
			// other reset methods clear theirs.
			ResourcesDataPropertyMap.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the reminders will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string RemindersDataMember
		{
			get { return contactMember; }
			set 
			{ 
				contactMember = value;
				contactProperties.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map reminder values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList RemindersDataPropertyMap
		{
			get { return contactProperties; }
			set
			{
				if (value == null)
					return;
				contactProperties = value;
				contactProperties.DataSource = dataSourceValue;
				contactProperties.DataMember = contactMember;
			}
		}

		private bool ShouldSerializeRemindersDataPropertyMap()
		{
			return contactProperties.Count > 0;
		}

		private void ResetRemindersDataPropertyMap()
		{
			contactProperties.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the styles will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string StylesDataMember
		{
			get { return locationMember; }
			set 
			{ 
				locationMember = value;
				locationProperties.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map style values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList StylesDataPropertyMap
		{
			get { return locationProperties; }
			set
			{
				if (value == null)
					return;
				locationProperties = value;
				locationProperties.DataSource = dataSourceValue;
				locationProperties.DataMember = locationMember;
			}
		}

		private bool ShouldSerializeStylesDataPropertyMap()
		{
			return locationProperties.Count > 0;
		}

		private void ResetStylesDataPropertyMap()
		{
			locationProperties.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the brushes will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string CustomBrushesDataMember
		{
			get { return categoryMember; }
			set 
			{ 
				categoryMember = value;
				categoryProperties.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map brush values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList CustomBrushesDataPropertyMap
		{
			get { return categoryProperties; }
			set
			{
				if (value == null)
					return;
				categoryProperties = value;
				categoryProperties.DataSource = dataSourceValue;
				categoryProperties.DataMember = categoryMember;
			}
		}

		private bool ShouldSerializeCustomBrushesDataPropertyMap()
		{
			return categoryProperties.Count > 0;
		}

		private void ResetCustomBrushesDataPropertyMap()
		{
			categoryProperties.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the recurrences will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string RecurrencesDataMember
		{
			get { return recurrencesDataMember; }
			set
			{
				recurrencesDataMember = value;
				recurrencesPropertyMap.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map recurrence values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList RecurrencesDataPropertyMap
		{
			get { return recurrencesPropertyMap; }
			set
			{
				if (value == null)
					return;
				recurrencesPropertyMap = value;
				recurrencesPropertyMap.DataSource = dataSourceValue;
				recurrencesPropertyMap.DataMember = recurrencesDataMember;
			}
		}

		private bool ShouldSerializeRecurrencesDataPropertyMap()
		{
			return recurrencesPropertyMap.Count > 0;
		}

		private void ResetRecurrencesDataPropertyMap()
		{
			recurrencesPropertyMap.Clear();
		}

		/// <summary>
		/// Gets or sets a string that specifies a table in the DataSource from which the 
		/// recurrence exceptions will be loaded.
		/// </summary>
		/// <remarks>If the DataSource property is set to a DataSet, then DataMember specifies a particular
		/// data table in the DataSet to bind to. DataMember only needs to be specified if the DataSource
		/// is a DataSet, as it ignores DataMember when DataSource is a binding manager, or a DataTable.</remarks>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, " +
			"Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string RecurrenceExceptionsDataMember
		{
			get { return recurrenceExceptionsDataMember; }
			set
			{
				recurrenceExceptionsDataMember = value;
				recurrenceExceptionsPropertyMap.DataMember = value;
			}
		}

		/// <summary>
		/// Gets the object used to map recurrence exception values from the data source.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(BoundPropertyListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoundPropertyList RecurrenceExceptionsDataPropertyMap
		{
			get { return recurrenceExceptionsPropertyMap; }
			set
			{
				if (value == null)
					return;
				recurrenceExceptionsPropertyMap = value;
				recurrenceExceptionsPropertyMap.DataSource = dataSourceValue;
				recurrenceExceptionsPropertyMap.DataMember = recurrenceExceptionsDataMember;
			}
		}

		private bool ShouldSerializeRecurrenceExceptionsDataPropertyMap()
		{
			return recurrenceExceptionsPropertyMap.Count > 0;
		}

		private void ResetRecurrenceExceptionsDataPropertyMap()
		{
			recurrenceExceptionsPropertyMap.Clear();
		}
	}
}
