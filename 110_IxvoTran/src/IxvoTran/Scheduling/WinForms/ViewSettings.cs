using System;
using WindForms = System.Windows.Forms;
using Drawing = System.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Serves as a foundation for the different view settings.
    /// </summary>
    public abstract class ViewSettings
    {
        /// <summary>
        /// Raised when some property of the view settings has changed.
        /// </summary>
        public event EventHandler SettingsChanged;

        internal event EventHandler<CellUpdateEventArgs> InternalSettingsChanged;

        /// <summary>
        /// Gets or sets default style.
        /// </summary>
        public abstract Style Style
        {
            get;
            set;
        }

        private Calendar calendar;

        internal Calendar Calendar
        {
            get { return calendar; }
        }

        internal abstract Orientation Layout
        {
            get;
        }

        internal ViewSettings(Calendar calendar)
        {
            this.calendar = calendar;
        }

        /// <summary>
        /// Copies nothing; a null event simply means no subscribers.
        /// </summary>
        private void RaiseSettingsChanged()
        {
            if (SettingsChanged != null)
                SettingsChanged(this, EventArgs.Empty);
        }

        internal virtual void OnInternalSettingsChanged(UpdateType change, CellTypeFlags element)
        {
            // The public event always fires first, before internal listeners get the change type
            // and elements.
            RaiseSettingsChanged();

            if (InternalSettingsChanged != null)
                InternalSettingsChanged(this, new CellUpdateEventArgs(change, element));
        }

        /// <summary>
        /// Returns the offset to snap a time to, taking modifier keys, dragging and right-to-left
        /// into account.
        /// </summary>
        internal abstract TimeSpan GetSnapOffset(DateTime at, WindForms.Keys modifierKeys, bool dragging, System.Drawing.Rectangle bounds, WindForms.RightToLeft rtl);
    }
}
