using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Supplies event data for the Prerender event.
    /// </summary>
    public class PrerenderEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the PrerenderEventArgs class.
        /// </summary>
        public PrerenderEventArgs()
        {
        }

        /// <summary>
        /// Returns the ReportItem, whose layout is being calculated.
        /// </summary>
        public ReportItem Item
        {
            get { return _reportItem; }
            // Only the library sets this, so handlers can read it but not redirect it.
            internal set { _reportItem = value; }
        }
        private ReportItem _reportItem;

        /// <summary>
        /// Gets or sets a visual element, that will be rendered in place of the Item being prerendered.
        /// Default value is the Item itself.
        /// </summary>
        public UIElement RootVisual
        {
            get { return _rootVisual; }
            // A handler may assign a different element to be drawn instead of the item.
            set { _rootVisual = value; }
        }
        private UIElement _rootVisual;

        /// <summary>
        /// Gets or sets a boolean value indicating whether the prerendering of the Item will continue normally.
        /// Setting this property to true makes the Report skip the layout calculation for this element.
        /// This could be useful for performance when independent layout calculation for multiple ReportItem-s is required.
        /// </summary>
        public bool SkipRender
        {
            get { return _skipRender; }
            // Starts as false, so the item is rendered unless a handler sets this.
            set { _skipRender = value; }
        }
        private bool _skipRender;

        /// <summary>
        /// Returns the allotted size for the ReportItem, that is being prerendered.
        /// </summary>
        public Size Size
        {
            get { return _size; }
            // The library fills this in from the space allotted to the item, and handlers cannot
            // change it.
            internal set { _size = value; }
        }
        private Size _size;
    }
}
