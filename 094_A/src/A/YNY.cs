/*
 * Pairs a scheduling item with an optional resource and keeps a list of XRY<object, string>
 * entries that starts empty; Values returns that same list, so callers add entries to it directly.
 */
using System.Collections.Generic;
using IxvoTran.Scheduling;


namespace A
{
	internal class YNY
	{
		private IxvoTran.Scheduling.Item item;

		private IxvoTran.Scheduling.Resource resource;

		private List<XRY<object, string>> values;

		/// <summary>
		/// Leaves the resource null, so code reading Resource must handle a missing value.
		/// </summary>
		public YNY(IxvoTran.Scheduling.Item item) : this(item, (IxvoTran.Scheduling.Resource)null)
		{
		}

		public YNY(IxvoTran.Scheduling.Item item, IxvoTran.Scheduling.Resource resource)
		{
			this.item = item;

			this.resource = resource;

			this.values = new List<XRY<object, string>>();
		}



		public IxvoTran.Scheduling.Item Item
		{
			get
			{
				return item;
			}
		}

		public IxvoTran.Scheduling.Resource Resource {
			get
			{
				return resource;
			}
		}

		public List<XRY<object, string>> Values {
			get
			{
				return values;
			}
		}



	}

}
