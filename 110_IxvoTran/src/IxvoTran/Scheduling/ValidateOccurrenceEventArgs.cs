using System;

namespace IxvoTran.Scheduling
{


    /// <summary>
    /// Provides data for the OccurrenceValidation event.
    /// </summary>
    public class ValidateOccurrenceEventArgs : EventArgs
    {
        internal ValidateOccurrenceEventArgs(Item item, int index)
        {
            // Ignore starts false, so an occurrence is kept unless a handler sets it.
            this.item = item;
            this.index = index;
            this.ignore = false;
        }

        /// <summary>Gets the original item the occurrence is built upon.</summary>
        public Item Item
        {
            get { return item; }
        }

        /// <summary>Gets the index of the occurrence within the recurrence rule.</summary>
        public int RecurrenceIndex
        {
            get { return index; }
        }

        /// <summary>
        /// Gets or sets if the generated occurrence should be ignored, i.e. excluded 
        /// from the recurrence rule.
        /// </summary>
        public bool Ignore
        {
            // Handlers set this to true to drop this occurrence without changing the item or the
            // rule.
            get { return ignore; }
            set { ignore = value; }
        }


        private Item item;
        private int index;
        private bool ignore;
    }


}
