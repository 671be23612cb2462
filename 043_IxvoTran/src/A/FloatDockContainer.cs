/*
 * Dock container used inside a FloatWindow. Every change to its items makes the owning window
 * recompute its header visibility, and clones keep the same owning window.
 */
using System.Collections.Specialized;

using IxvoTran.UI.Wpf;
namespace A
{
    internal class FloatDockContainer : DockContainer
    {
        public FloatDockContainer()
        { ; }
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // ParentWindow must be assigned before the items first change, because it is used here
            // without a null check.
            base.OnItemsChanged(e);
            parentWindow.UpdateHeaderVisibility();
        }
        
        public FloatWindow ParentWindow
        {
            get
            {
                return parentWindow;
            }
            set
            {
                parentWindow = value;
            }
        }

        /// <summary>
        /// New panels get this container's ParentWindow through CopyFrom, so nested containers report to
        /// the same window.
        /// </summary>
        internal override DockElement CreateClone()
        {
            FloatDockContainer panel = new FloatDockContainer();
            CopyFrom(panel);
            return panel;
        }

        /// <summary>
        /// Copies the base state, then the ParentWindow reference; the target has to be a
        /// FloatDockContainer for the cast to succeed.
        /// </summary>
        internal override void CopyFrom(DockElement element)
        {
            base.CopyFrom(element);
            (element as FloatDockContainer).ParentWindow = ParentWindow;
        }

        FloatWindow parentWindow;
    }
}
