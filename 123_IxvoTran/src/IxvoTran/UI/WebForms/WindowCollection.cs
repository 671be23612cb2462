namespace IxvoTran.UI.WebForms
{
    using System.Collections.Generic;
    using System.Linq;

	/// <summary>
	/// Represents a collection of windows.
	/// </summary>
	public sealed class WindowCollection : IxvoTran.UI.WebForms.StateCollection<Window>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WindowCollection"/> class.
		/// </summary>
		public WindowCollection()
		{
		}

		/// <summary>
		/// Every restored state entry becomes a plain Window, whatever the index.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
			return new Window();
		}

		/// <summary>
		/// Gets the item with the specified id.
		/// </summary>
		/// <value>The window with this ID or <i>null</i> if no window with this ID is found.</value>
		public Window this[string id]
		{
            get
            {
                // Linear scan returning the first match, so with duplicate IDs later windows are
                // never found.
                foreach (Window window in this)
                {
                    // String equality is ordinal and case-sensitive; a null id matches a window
                    // whose ID is null.
                    if (window.ID == id)
                        return window;
                }

                return null;
            }
		}

        /// <summary>
        /// Retrieves a value indicating whether the collection contains window with a specified ID.
        /// </summary>
        /// <param name="id">The ID of the window.</param>
        /// <returns>
        /// True if the collection contains a window with the specified ID.
        /// </returns>
        public bool ContainsID(string id)
        {
            foreach (Window window in this)
            {
                if (window.ID == id)
                    return true;
            }

            return false;
        }

        internal IList<Window> GetOrderedWindows()
        {
            // Copying into a list leaves the collection itself unsorted.
            var windows = new List<Window>();
            foreach (Window window in this)
            {
                windows.Add(window);
            }
            // OrderBy is a stable sort, so windows with equal ZIndex keep their collection order;
            // the lowest ZIndex comes first.
            return windows.OrderBy(d => d.ZIndex).ToList();
        }
	}
}
