using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a collection of <see cref="TabPage" /> instances.
	/// </summary>
	public sealed class TabCollection :
		StateCollection<TabPage>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TabCollection" /> class.
		/// </summary>
		public TabCollection()
		{
		}

		/// <summary>
		/// Implements <see cref="StateCollection{T}.CreateKnownType" /> method.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
			// The index is ignored: every restored entry is created as a TabPage.
			return new TabPage();
		}

		/// <summary>
		/// Gets the tab page with a specified ID.
		/// </summary>
		/// <param name="id">The ID of the tab page to get.</param>
		/// <returns>The tab page with the specified ID.</returns>
		public TabPage this[string id]
		{
			get
			{
				// Linear search in collection order; if several pages share an ID, the first one
				// wins. Returns null when no page matches.
				foreach (TabPage p in this)
				{
					if (p.ID == id)
						return p;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds an element to the <see cref="TabCollection" />.
		/// </summary>
		/// <param name="item">
		/// The item to add to the <see cref="TabCollection" />.
		/// </param>
		/// <returns>The index at which the element has been added.</returns>
		public override int Add(TabPage item)
		{
			// TabIndex is set to the index returned by the list, so it matches the insertion slot
			// only until pages are removed or reordered.
			int nEntry = ((IList)this).Add(item);
		
			item.TabIndex = nEntry;
			// Only a null title gets a default, so an empty string is kept. The first page added
			// untitled becomes "Tab #0".
			if (item.Title == null)
				item.Title = "Tab #" + nEntry.ToString();

			return nEntry;
		}
	
		/// <summary>
		/// Gets the collection entries ordered by their position.
		/// </summary>
		/// <returns>
		/// The collection entries ordered by their position.
		/// </returns>
		internal IList<TabPage> GetOrderedTabs()
		{
			List<TabPage> pages = new List<TabPage>();

			foreach (TabPage page in this)
				pages.Add(page);

			// Returns a new list, so changes to it do not affect the collection. OrderBy is
			// stable: pages with equal TabIndex keep their collection order.
			return pages.OrderBy(p => p.TabIndex).ToList<TabPage>();
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains an item with a specified ID.
		/// </summary>
		/// <param name="id">The ID to search for.</param>
		/// <returns>true if the collection contains an item with the specified ID; otherwise, false.</returns>
		public bool ContainsID(string id)
		{
			// Uses the same ordinal ID comparison as the string indexer, so a true result here
			// means the indexer finds a page.
			foreach (TabPage page in this)
				if (page.ID == id)
					return true;

			return false;
		}
	}
}
