/*
 * Holds a scheduling Item, an optional Resource and a list of UEA entries that starts empty and
 * that callers fill through Values.
 */
using IxvoTran.Scheduling;
using System.Collections.Generic;

namespace A
{
	class SEA
	{
		/// <summary>
		/// Resource stays null when built this way.
		/// </summary>
		public SEA(Item item): this(item, null)
		{			
		}

		public SEA(Item item, Resource resource)
		{
			this.item = item;
			this.resource = resource;
			values = new List<UEA<object, string>>();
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
		/// Returns the list itself, so callers' changes show up here.
		/// </summary>
		public List<UEA<object, string>> Values
		{
			get
			{
				return values;
			}
		}

		Item item;
		Resource resource;
		List<UEA<object, string>> values;
	}
}
