using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// A wrapper class for an item or a resource, containing prepared field values which are used for reporting.
	/// </summary>
	internal class FieldCollectionWrapper
    {
		private Item _item;
		private Resource _resource;
		private List<FieldValuePair<object, string>> _values;

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldCollectionWrapper"/> class for an item.
		/// </summary>
		/// <param name="item">The item from which the field values will be extracted.</param>
		public FieldCollectionWrapper(Item item) : this(item, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldCollectionWrapper"/> class for a resourced item.
		/// </summary>
		/// <param name="item">The item from which the field values will be extracted.</param>
		/// <param name="resource">The resource from which the field values will be extracted.</param>
		public FieldCollectionWrapper(Item item, Resource resource)
		{
			_item = item;
			// This stays null when the item-only constructor is used, so readers of Resource must
			// allow for an item with no resource.
			_resource = resource;
			// The list starts empty. Values hands out this same instance, not a copy, so pairs
			// that callers add to it are what reports later read.
			_values = new List<FieldValuePair<object, string>>();
		}

		/// <summary>
		/// Gets the item for which the field values are extracted.
		/// </summary>
		public Item Item
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Gets the resource for which the field values are extracted.
		/// </summary>
		public Resource Resource
		{
			get
			{
				return _resource;
			}
		}

		/// <summary>
		/// Gets the prepared raw and display values of item or resource fields for reporting.
		/// </summary>
		public List<FieldValuePair<object, string>> Values
		{
			get
			{
				return _values;
			}
		}
	}
}
