using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Provides data about events related to <see cref="DockItem"/> class.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of the object and initializes its state.
        /// </summary>
        /// <param name="item">Related dock item.</param>
        public ItemEventArgs(DockItem item)
        {
            // Container is left null here and must be set separately by whoever raises the event.
            this.Item = item;
        }

        /// <summary>
        /// Gets or sets the related dock item.
        /// </summary>
        public DockItem Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// Gets or sets the current container.
        /// </summary>
        public DockWindowBase Container
        {
            // The container can differ from the item's original one, so handlers should read it
            // rather than assume where the item lives.
            get { return container; }
            set { container = value; }
        }

        /// <summary>
        /// Backing fields for Item and Container.
        /// </summary>
        private DockItem item;
        private DockWindowBase container;
    }

    /// <summary>
    /// Provides data about events related to creating content in the <see cref="DockItem"/> class.
    /// </summary>
    public class ItemContentEventArgs : ItemEventArgs
    {
        /// <summary>
        /// Creates instance of the object and initializes its state.
        /// </summary>
        /// <param name="item">Related dock item.</param>
        public ItemContentEventArgs(DockItem item)
            : base(item) { }

        /// <summary>
        /// Gets the value for empty content;
        /// </summary>
        public static object EmptyContent = new object();
    }
}
