// DataBinder of the Calendar stands in no part; written from its callers (Calendar.DataBindings.cs, .EventsAndDataSource.cs,
// .Data.cs): the set of bindings between the data source and the schedule, over the DataBinder of
// IxvoTran.DataBinding.
using System.Collections.Generic;
using IxvoTran.Scheduling.DataBinding;

namespace IxvoTran.Scheduling.WinForms
{
	internal sealed class DataBinder
	{
		private readonly IxvoTran.DataBinding.DataBinder engine;
		private readonly List<PropertyTracker> trackers = new List<PropertyTracker>();
		private bool updating;

		/// <summary>
		/// With keepInSync set, later changes of the source lists are followed.
		/// </summary>
		public DataBinder(bool keepInSync)
		{
			engine = new IxvoTran.DataBinding.DataBinder(keepInSync);
		}

		/// <summary>
		/// Adds a binding of the member of the data source; returns null when no member is given or
		/// the source holds no list by that member.
		/// </summary>
		public PropertyTracker AddSimpleBinding(object dataSource, string dataMember)
		{
			if (dataSource == null || string.IsNullOrEmpty(dataMember))
				return null;

			IxvoTran.DataBinding.DataSourceTracker tracker = engine.AddDataSource(dataSource, dataMember);
			if (tracker == null)
				return null;

			PropertyTracker result = new PropertyTracker(tracker);
			trackers.Add(result);
			return result;
		}

		/// <summary>
		/// Creates the schedule objects from the rows of every binding, in the order the bindings
		/// were added. The converter is handed to the bindings as their parameter.
		/// </summary>
		public void Load(IValueConverter converter)
		{
			engine.LoadSourceData(converter);
		}

		/// <summary>
		/// Reads the rows again into the schedule objects.
		/// </summary>
		public void Refresh()
		{
			engine.LoadSourceData(null);
		}

		/// <summary>
		/// Sets whether a save writes the rows through the data adapters of the bindings.
		/// </summary>
		public void SetUpdating(bool updating)
		{
			this.updating = updating;
		}

		/// <summary>
		/// Writes the schedule objects back to the rows of every binding, the many-to-many rows
		/// after all the others.
		/// </summary>
		public void Save()
		{
			if (!updating)
			{
				foreach (PropertyTracker tracker in trackers)
					tracker.DataAdapter = null;
			}
			engine.LoadTargetData(true);
			engine.WriteDelayedTables();
		}
	}
}
