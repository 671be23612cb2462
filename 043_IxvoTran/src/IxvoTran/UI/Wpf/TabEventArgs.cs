/*
 * Bundles the item, its TabItem, the mouse event and the owning TabControl for a tab event; all
 * four are set once in the constructor and exposed read-only.
 */
using System;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf
{
    public class TabEventArgs : EventArgs
    {
        private object item;
        private TabItem tab;
        private MouseEventArgs e;
        private TabControl control;

        /// <summary>
        /// No argument is checked, so nulls pass through to the getters.
        /// </summary>
        public TabEventArgs(object obj, TabItem tab, MouseEventArgs e, TabControl control)
        {
            item = obj;
            this.tab = tab;
            this.e = e;
            this.control = control;
        }

        public object Item
        {
            get { return item; }
        }

        public TabItem TabItem
        {
            get { return tab; }
        }

        public MouseEventArgs MouseEventArgs
        {
            get { return e; }
        }

        public TabControl Control
        {
            get { return control; }
        }
    }
}
