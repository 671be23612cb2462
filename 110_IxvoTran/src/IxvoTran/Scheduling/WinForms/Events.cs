using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents the event arguments send to the CustomizeGrouping event 
	/// of the Calendar component.
	/// </summary>
	public class CustomizeGroupingEventArgs : System.EventArgs
	{
		/// <summary>
		/// Both values are kept as passed by the caller, with no copy made.
		/// </summary>
		Resource[] parents;
		System.Collections.Generic.List<Resource> groupBy;

		internal CustomizeGroupingEventArgs(Resource[] parents, 
			System.Collections.Generic.List<Resource> children)
		{
			this.parents = parents;
			this.groupBy = children;
		}

		/// <summary>
		/// Gets an array of selected elements in the parent level of the grouping
		/// to which the new child resources will be assigned after the grouping
		/// operation finishes if the user doesn't change the resources to group by.
		/// </summary>
		public Resource[] Parents
		{
			get
			{
				return parents;
			}
		}

		/// <summary>
		/// Gets the list of resources to group by after the function returns.
		/// </summary>
		/// <remarks>
		/// By changing the items of this collection you can modify the new child
		/// resources created in the grouping level.
		/// </remarks>		
		public System.Collections.Generic.List<Resource> GroupByResources
		{
			get
			{
				return groupBy;
			}
		}
	}

	/// <summary>
	/// Represents event arguments send to the Calendar.DateChanged event.
	/// </summary>
	public class DateChangedEventArgs : System.EventArgs
	{
		System.DateTime newDate;
		System.DateTime prevDate;

		/// <summary>
		/// Argument order is the new date first, then the previous one.
		/// </summary>
		internal DateChangedEventArgs(System.DateTime newDate, System.DateTime prevDate)
		{
			this.newDate = newDate;
			this.prevDate = prevDate;
		}

		/// <summary>
		/// Gets the new date that will be set to the Calendar.Date property.
		/// </summary>
		public System.DateTime NewDate
		{
			get
			{
				return newDate;
			}
		}

		/// <summary>
		/// Gets the old date from a Calendar.
		/// </summary>
		public System.DateTime PreviousDate
		{
			get
			{
				return prevDate;
			}
		}
	}
}
