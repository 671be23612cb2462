// The property map of the scheduling control's data binding. Joined from IxvoTran.DataBinding
// (069_DataBinding/src/IxvoTran/DataBinding/BoundPropertyList.cs), which it derives from; the
// scheduling control also keeps in it the class of the objects it creates from the data.
using System;
using System.ComponentModel;

namespace IxvoTran.Scheduling.DataBinding
{
	/// <summary>
	/// Holds the mappings between the members of a data source and the members of the schedule
	/// objects created from it.
	/// </summary>
	public class BoundPropertyList : IxvoTran.DataBinding.BoundPropertyList
	{
		public BoundPropertyList()
		{
		}

		/// <summary>
		/// Gets or sets the class of the objects created from the rows; null selects the built-in
		/// class (Appointment for items).
		/// </summary>
		[DefaultValue(null)]
		public Type DestinationItemType
		{
			get { return destinationItemType; }
			set { destinationItemType = value; }
		}

		private Type destinationItemType;
	}
}
