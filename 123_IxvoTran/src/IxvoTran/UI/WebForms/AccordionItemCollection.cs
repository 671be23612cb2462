namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a collection of <see cref="AccordionItem"/> objects.
	/// </summary>
	public sealed class AccordionItemCollection : StateCollection<AccordionItem>
	{
		public AccordionItemCollection()
		{
		}

		/// <summary>
		/// Called when saved state is restored, to rebuild each item before its state is loaded;
		/// the index is ignored because every entry is an AccordionItem.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
			return new AccordionItem();
		}

        /// <summary>
        /// Returns the AccordionItem instance with the specified ID.
        /// </summary>
        /// <param name="id">ID of the AccordionItem that should be found.</param>
        /// <returns>AccordionItem instance with the specified ID.</returns>
        public AccordionItem this[string id]
        {
            get
            {
                // Linear search in collection order; with duplicate IDs the first match wins.
                foreach (AccordionItem item in this)
                {
                    if (item.ID == id)
                        return item;
                }
                // A missing ID yields null rather than an exception, so callers must check the
                // result.
                return null;
            }
        }

        /// <summary>
        /// Returns whether the collection contains an AccordionItem instance with the
        /// specified ID.
        /// </summary>
        /// <param name="id">Id that identifies the searched item.</param>
        /// <returns>True if the collection contains an AccordionItem instance with the
        /// specified ID; false otherwise.</returns>
        public bool ContainsID(string id)
        {
            // Uses the same string equality as the indexer, so a null id matches items whose ID is
            // null.
            foreach (AccordionItem item in this)
            {
                if (item.ID == id)
                    return true;
            }
            return false;
        }

	}
}
