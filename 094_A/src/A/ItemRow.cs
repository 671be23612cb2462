/*
 * Pairs one Item with an optional Resource and a list of XTB<object, string> entries; the list
 * starts empty and callers fill it through Values.
 */
using IxvoTran.Scheduling;
using System.Collections.Generic;

namespace A
{
	internal class ItemRow
	{
		private Item item;
		private Resource resource;
		private List<XTB<object, string>> values;

		/// <summary>
		/// Chains to the two-argument constructor, so Resource stays null.
		/// </summary>
		public ItemRow(Item item)
			: this(item, null)
		{
		}

		public ItemRow(Item item, Resource resource)
		{
			this.item = item;
			this.resource = resource;
			this.values = new List<XTB<object, string>>();
		}

		public Item Item
		{
			get
			{
				return this.item;
			}
		}

		public Resource Resource
		{
			get
			{
				return this.resource;
			}
		}

		/// <summary>
		/// Returns the row's own list rather than a copy, so callers' changes alter this row.
		/// </summary>
		public List<XTB<object, string>> Values
		{
			get
			{
				return this.values;
			}
		}
	}
}
