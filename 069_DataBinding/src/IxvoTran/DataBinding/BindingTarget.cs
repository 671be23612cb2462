using System.Collections;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Implemented by target items that are told when one of their bound collections has been
	/// filled.
	/// </summary>
	public interface BindingTarget
	{
		void CollectionLoaded(IList items);

		/// <summary>
		/// Also carries the source collection the items were loaded from.
		/// </summary>
		void CollectionLoaded(IList items, IList sourceItems);
	}
}
