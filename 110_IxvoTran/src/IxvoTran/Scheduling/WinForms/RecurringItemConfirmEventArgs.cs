namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides data for the events of a <see cref="Calendar"/> object that confirm changes to recurring items.
	/// </summary>
	public class RecurringItemConfirmEventArgs : ItemEventArgs
	{
		private bool confirmOccurrence;
		private bool confirmAll;

		/// <summary>
		/// Defaults confirm only the current occurrence, so a handler that changes nothing leaves
		/// the series untouched.
		/// </summary>
		internal RecurringItemConfirmEventArgs(Item item)
			: base(item)
		{
            this.confirmOccurrence = true;
            this.confirmAll = false;
		}

        /// <summary>
		/// Indicates whether current occurrence will be modified.
		/// </summary>
        public bool ConfirmOccurrence
        {
            get { return confirmOccurrence; }
            set { confirmOccurrence = value; }
        }

        /// <summary>
        /// Indicates whether entire series will be modified.
        /// </summary>
        public bool ConfirmAll
        {
            get { return confirmAll; }
            set { confirmAll = value; }
        }
	}
}
