using System;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Event data for an accordion event; holds one item, set once in the constructor, and exposes
    /// no setter, so handlers cannot swap it.
    /// </summary>
    public class AccordionItemEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the AccordionItemEventArgs class.
        /// </summary>
        public AccordionItemEventArgs(AccordionItem accordionItem)
        {
            // Stored as passed, with no null check.
            this.accordionItem = accordionItem;
        }

        /// <summary>
        /// Gets the accordion item, which is subject of the event.
        /// </summary>
        public AccordionItem AccordionItem
        {
            get { return accordionItem; }
        }

        private AccordionItem accordionItem;
    }
}
