/*
 * Holds a snapshot of a diagram selection: the selected items, nodes and links, plus one active
 * item. It contains no logic. The constructor leaves all four fields null, and the setters store
 * the given references without checking that they agree with each other.
 */
namespace A
{
    using IxvoTran.Diagramming.Wpf;

    internal class SelectionState
    {
        private DiagramItemCollection selectedItems;
        private DiagramNodeCollection selectedNodes;
        private DiagramLinkCollection selectedLinks;
        /// <summary>
        /// The active item is stored separately and is not required to appear in SelectedItems.
        /// </summary>
        private DiagramItem activeItem;

        // Methods
        public SelectionState()
        {
        }

        // Properties
        public DiagramItemCollection SelectedItems
        {
            get
            {
                return selectedItems;
            }
            set
            {
                selectedItems = value;
            }
        }

        public DiagramNodeCollection SelectedNodes
        {
            get
            {
                return selectedNodes;
            }
            set
            {
                selectedNodes = value;
            }
        }

        public DiagramLinkCollection SelectedLinks
        {
            get
            {
                return selectedLinks;
            }
            set
            {
                selectedLinks = value;
            }
        }

        public DiagramItem ActiveItem
        {
            get
            {
                return activeItem;
            }
            set
            {
                activeItem = value;
            }
        }
    }
}
