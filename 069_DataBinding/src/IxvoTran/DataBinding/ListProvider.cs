/*
 * Wraps one IList as a virtual property provider: reading any property name returns that same
 * list, and writing leaves it unchanged.
 */
using System.Collections;

namespace IxvoTran.DataBinding
{
	internal class ListProvider : IVirtualPropertyProvider
	{
		private readonly IList list;

		public ListProvider(IList list)
		{
			this.list = list;
		}

		public object GetValue(string propertyName)
		{
			return list;
		}

		public void SetValue(string propertyName, object value)
		{
		}
	}
}
