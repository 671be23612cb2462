using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a list of items arranged in a layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class ElementCollection : List<IElement>
	{
		public ElementCollection() 
			: base()
		{ 
		}
		public ElementCollection(IEnumerable<IElement> collection) 
			: base(collection)
		{ 
		}
		public ElementCollection(int capacity)
			: base(capacity)
		{
		}

		public ElementCollection Clone()
		{
			// A shallow copy: the new list holds the same element references.
			return new ElementCollection(this);
		}
	}
}
