using System;
using System.Collections.Specialized;
using System.Web.UI;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Contains arguments for the CreatingAreaElement event.
	/// </summary>
	public class CreatingAreaElementEventArgs : EventArgs
	{
		DiagramItem item;
		/// <summary>
		/// Created once per instance, so Attributes never returns null; page code adds entries to
		/// this same dictionary rather than replacing it.
		/// </summary>
		StringDictionary list = new StringDictionary();

		/// <summary>
		/// Gets the attributes dictionary for the area element's HTML tag.
		/// </summary>
		public StringDictionary Attributes
		{
			get { return list; }
		}

		/// <summary>
		/// Gets the diagram item for which the area element is being created.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		/// <summary>
		/// Internal, so handlers can read Item but only this assembly assigns it.
		/// </summary>
		internal void SetItem(DiagramItem i)
		{
			item = i;
		}
	}
}
