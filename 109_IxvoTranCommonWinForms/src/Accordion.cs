/*
 * Stacks AccordionItem controls top to bottom in a scrolling, non-wrapping flow panel and keeps
 * each one 25 pixels narrower than the panel. It listens to the IsExpandedChanged event of every
 * item it holds: the handler is attached in OnControlAdded and detached in OnControlRemoved, so
 * only items currently in Controls take part. When AllowMultipleExpands is false, expanding one
 * item collapses every other item.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    /// <summary>
    /// Contains and manages a set of <see cref="AccordionItem"/> controls.
    /// </summary>
    /// <remarks>
    /// Contained <see cref="AccordionItem"/> controls are automatically resized to fit the width of the Accordion.
    /// </remarks>
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
    public class Accordion : FlowLayoutPanel
    {
        /// <summary>
        /// Read only when an item expands, so switching it off does not collapse items that are
        /// already expanded.
        /// </summary>
        private bool allowMultipleExpands = true;

        /// <summary>
        /// Creates a new Accordion instance.
        /// </summary>
        public Accordion()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }

        /// <summary>
        /// Indicates whether several items can be expanded simultaneously.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowMultipleExpands
        {
            get
            {
                return this.allowMultipleExpands;
            }
            set
            {
                this.allowMultipleExpands = value;
            }
        }

        ///<inheritdoc/>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is AccordionItem item)
            {
                item.IsExpandedChanged += Item_IsExpandedChanged;
                // Example: a panel 300 pixels wide gives the item a width of 275, and OnResize
                // keeps the same offset afterwards.
                item.Width = Width - 25;
            }
        }

        ///<inheritdoc/>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (e.Control is AccordionItem item)
            {
                item.IsExpandedChanged -= Item_IsExpandedChanged;
            }
            base.OnControlRemoved(e);
        }

        private void Item_IsExpandedChanged(object? sender, System.EventArgs e)
        {
            if (sender is AccordionItem item)
            {
                if (item.IsExpanded && !AllowMultipleExpands)
                {
                    foreach (var control in Controls)
                    {
                        if (control is AccordionItem other && other != item)
                        {
                            // This raises the other item's IsExpandedChanged, which re-enters this
                            // handler, but because that item's IsExpanded is now false the handler
                            // does nothing, so there is no cascade.
                            other.IsExpanded = false;
                        }
                    }
                }
            }
        }

        ///<inheritdoc/>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            foreach (Control control in this.Controls)
            {
                if (control is AccordionItem)
                {
                    control.Width = Width - 25;
                }
            }
        }
    }
}
