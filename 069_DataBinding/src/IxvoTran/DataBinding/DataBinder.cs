namespace IxvoTran.DataBinding
{
	using System.Collections.Generic;

	/// <summary>
	/// Manages data flow among object collections.
	/// </summary>
	public class DataBinder
	{
		private List<DataSourceTracker> dataSources;
		private bool keepInSync;

		/// <summary>
		/// Initializes a new instance of the DataBinder class.
		/// </summary>
		/// <param name="keepInSync">Indicates where to track changes in data sources.</param>
		public DataBinder(bool keepInSync)
		{
			this.keepInSync = keepInSync;
			dataSources = new List<DataSourceTracker>();
		}
		/// <summary>
		/// Adds a data source to the array of sources.
		/// </summary>
		/// <param name="dataSource">The object that contains the data.</param>
		/// <param name="dataMember">A string that specifies a member of dataSource that is used to populate the collection.</param>
		/// <returns>DataSourceTracker instance that tracks the data in the collection.</returns>
		public DataSourceTracker AddDataSource(object dataSource, string dataMember)
		{
			return AddDataSource(dataSource, dataMember, true);
		}
		/// <summary>
		/// Adds a data source to the array of sources.
		/// </summary>
		/// <param name="dataSource">The object that contains the data.</param>
		/// <param name="dataMember">A string that specifies a member of dataSource that is used to populate the collection.</param>
		/// <returns>DataSourceTracker instance that tracks the data in the collection.</returns>
		public DataSourceTracker AddDataSource(object dataSource, string dataMember, bool append)
		{
			// CreateTracker returns null when no list can be resolved from dataSource and
			// dataMember; such sources are silently not registered.
			DataSourceTracker tracker = DataSourceTracker.CreateTracker(dataSource, dataMember, this, keepInSync);
			if (tracker != null)
			{
				// Order matters because every pass walks trackers front to back; inserting at the
				// front makes this tracker load before all earlier ones.
				if (append)
					dataSources.Add(tracker);
				else
					dataSources.Insert(0, tracker);
			}

			return tracker;
		}
		public void DataBind()
		{
			DataBind(null);
		}
		public void DataBind(object param)
		{
			LoadSourceData(param);
		}
		/// <summary>
		/// Copies the data from source collections to the bound property values.
		/// </summary>
		/// <param name="param">Caller-specific parameter passed to the data binding handler.</param>
		public void LoadSourceData(object param)
		{
			// Trackers are read in list order, so a tracker referenced by a relation must have
			// been added before the tracker that uses it, or its target items will not exist yet.
			foreach (DataSourceTracker tracker in dataSources)
				tracker.ReadSourceItems(param);
		}
		/// <summary>
		/// Copies the data from the bound property values to the target collections.
		/// </summary>
		/// <param name="delayManyToMany">Indicates whether to complete ManyToMany
		/// binding later, after the own-side collections are loaded.</param>
		public void LoadTargetData(bool delayManyToMany)
		{
			// When delayManyToMany is true, many-to-many rows are only queued here and are written
			// by WriteDelayedTables after every tracker has stored its items.
			foreach (DataSourceTracker tracker in dataSources)
				tracker.ReadTargetItems(delayManyToMany);
		}
		/// <summary>
		/// Must follow LoadTargetData(true); each tracker's queue is discarded after flushing, so a
		/// second call does nothing.
		/// </summary>
		public void WriteDelayedTables()
		{
			foreach (DataSourceTracker tracker in dataSources)
				tracker.FlushDelayedUpdates();
		}
	}
}
