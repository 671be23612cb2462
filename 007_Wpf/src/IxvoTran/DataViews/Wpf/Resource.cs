using System.Collections.Generic;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The built-in resource data item.
	/// </summary>
	public class Resource : ModelBase
	{
		string title;
		string description;
		List<ResourceAllocation> allocations = new List<ResourceAllocation>();

		public string Title
		{
			get { return title; }
			set { SetProperty(ref title, value); }
		}

		public string Description
		{
			get { return description; }
			set { SetProperty(ref description, value); }
		}

		/// <summary>
		/// Gets the allocations of the resource.
		/// </summary>
		public List<ResourceAllocation> Allocations
		{
			get { return allocations; }
		}
	}
}
