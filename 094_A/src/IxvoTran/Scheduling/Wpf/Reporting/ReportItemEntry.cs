/*
 * Holds one report row made of an item, an optional resource (null when built from the item alone)
 * and a list of object-string pairs that starts empty.
 */
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
	internal class ReportItemEntry
	{
		public ReportItemEntry(Item item)
			: this(item, null)
		{
		}

		public ReportItemEntry(Item item, Resource resource)
		{
			this.item = item;
			this.resource = resource;
			values = new System.Collections.Generic.List<Pair<object, string>>();
		}

		public Item Item
		{
			get
			{
				return item;
			}
		}

		public Resource Resource
		{
			get
			{
				return resource;
			}
		}

		/// <summary>
		/// Returns the same list instance on every call, so pairs that callers add stay in this
		/// entry.
		/// </summary>
		public System.Collections.Generic.List<Pair<object, string>> Values
		{
			get
			{
				return values;
			}
		}

		Item item;
		Resource resource;
		System.Collections.Generic.List<Pair<object, string>> values;
	}
}
