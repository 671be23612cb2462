using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The time ranges the user selected in the calendar, and the resource (contact, location,
	/// task or other resource) of the cells they were selected in.
	/// </summary>
	public sealed class Selection
	{
		internal Selection()
		{
			ranges = new TimeRanges();
		}

		/// <summary>
		/// Replaces the selection with the range from start to end in the cells of the resource.
		/// </summary>
		public void Set(DateTime start, DateTime end, Resource resource)
		{
			ranges.Clear();
			ranges.Add(start, end);
			Resource = resource;
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Clears the selection.
		/// </summary>
		public void Clear()
		{
			ranges.Clear();
			Resource = null;
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets whether the date lies in a selected range.
		/// </summary>
		public bool Contains(DateTime date)
		{
			return ranges.Contains(date);
		}

		/// <summary>
		/// Gets the selected ranges as pairs of start and end dates.
		/// </summary>
		public IList<DateTime> TimeRanges
		{
			get { return ranges.Ranges; }
		}

		/// <summary>
		/// Gets the resource of the selected cells.
		/// </summary>
		public Resource Resource { get; private set; }

		/// <summary>
		/// Gets the contact of the selected cells, or null.
		/// </summary>
		public Contact Contact
		{
			get { return Resource as Contact; }
		}

		/// <summary>
		/// Gets the location of the selected cells, or null.
		/// </summary>
		public Location Location
		{
			get { return Resource as Location; }
		}

		/// <summary>
		/// Gets the task of the selected cells, or null.
		/// </summary>
		public Task Task
		{
			get { return Resource as Task; }
		}

		/// <summary>
		/// Raised when the selection changes.
		/// </summary>
		public event EventHandler Changed;

		private readonly TimeRanges ranges;
	}
}
