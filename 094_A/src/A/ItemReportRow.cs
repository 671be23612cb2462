/*
 * Pairs an item with an optional resource and an initially empty list of entries that callers fill
 * after construction.
 */
using IxvoTran.Scheduling;
using System.Collections.Generic;

namespace A
{
    class ItemReportRow
    {
		private Item item;
		private Resource resource;
		private List<FFO<object, string>> values;

		/// <summary>
		/// Passes a null resource, so Resource returns null for rows built from an item alone.
		/// </summary>
		public ItemReportRow(Item item) : this(item, null)
		{
		}

		public ItemReportRow(Item item, Resource resource)
		{
			this.item = item;
			this.resource = resource;
			values = new List<FFO<object, string>>();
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
		/// Returns the row's own list rather than a copy, so entries added here stay with the row.
		/// </summary>
		public List<FFO<object, string>> Values
		{
			get
			{
				return values;
			}
		}
	}
}
