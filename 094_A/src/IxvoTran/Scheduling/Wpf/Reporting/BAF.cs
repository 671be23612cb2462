/*
 * Holds an Item, an optional Resource and a WAF<object, string> list that starts empty and is
 * filled by callers.
 */
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
	internal class BAF
	{
		Item item;
		Resource resource;
		List<WAF<object, string>> values;

		/// <summary>
		/// Resource is left null here, so readers must allow for it.
		/// </summary>
		public BAF(Item item) : this(item, null)
		{
		}

		public BAF(Item item, Resource resource)
		{
			this.item = item;
			this.resource = resource;
			this.values = new List<WAF<object, string>>();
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
		/// Returns the stored list itself, so additions show up in this object.
		/// </summary>
		public List<WAF<object, string>> Values
		{
			get
			{
				return this.values;
			}
		}

	}
}
