// The bound property of the scheduling control's data binding. Joined from IxvoTran.DataBinding
// (069_DataBinding/src/IxvoTran/DataBinding/BoundProperty.cs), which it derives from: the
// scheduling files name its type with this namespace's PropertyType and its relation tracker
// with PropertyTracker, the wrapper of the DataSourceTracker they bind through.
using System;

namespace IxvoTran.Scheduling.DataBinding
{
	/// <summary>
	/// Maps a member of the data source to a member of the schedule objects.
	/// </summary>
	public class BoundProperty : IxvoTran.DataBinding.BoundProperty
	{
		public BoundProperty(string sourceMember, string targetMember, PropertyType propertyType)
			: base(sourceMember, targetMember, (IxvoTran.DataBinding.PropertyType)propertyType)
		{
		}

		public BoundProperty(string sourceMember, string targetMember, PropertyType propertyType, string manyToManyTable)
			: base(sourceMember, targetMember, (IxvoTran.DataBinding.PropertyType)propertyType, manyToManyTable)
		{
		}

		internal BoundProperty(IxvoTran.DataBinding.BoundProperty other)
			: base(other.SourceMember, other.TargetMember, other.PropertyType, other.ManyToManyTable)
		{
		}

		/// <summary>
		/// Gets or sets the kind of the mapping.
		/// </summary>
		public new PropertyType PropertyType
		{
			get { return (PropertyType)base.PropertyType; }
			set { base.PropertyType = (IxvoTran.DataBinding.PropertyType)value; }
		}

		/// <summary>
		/// Gets or sets the binding of the objects a reference or many-to-many member points to.
		/// </summary>
		internal new PropertyTracker Tracker
		{
			get { return tracker; }
			set
			{
				tracker = value;
				base.Tracker = value != null ? value.Engine : null;
			}
		}

		private PropertyTracker tracker;
	}
}
