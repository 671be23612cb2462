using System.Collections.Specialized;

using IxvoTran.UI.Wpf;
namespace A
{
    internal class LOV : DockContainer
    {
        public LOV()
        { ; }
        /// <summary>
        /// Every item change refreshes the parent window's header, so ParentWindow must be set
        /// before items change or this throws.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            parentWindow.BQ();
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
        /// New panels get this container's ParentWindow through PQ, so nested containers report to
        /// the same window.
        /// </summary>
        internal override DockElement EQ()
        {
            LOV panel = new LOV();
            PQ(panel);
            return panel;
        }

        internal override void PQ(DockElement element)
        {
            base.PQ(element);
            (element as LOV).ParentWindow = ParentWindow;
        }

        FloatWindow parentWindow;
    }
}
