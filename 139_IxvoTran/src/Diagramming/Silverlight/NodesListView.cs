namespace IxvoTran.Diagramming.Silverlight
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// A list container that passes left-button presses to its owning NodeListView, which starts
    /// the drag.
    /// </summary>
    class NodeListBoxItem : ListBoxItem
    {
        /// <summary>
        /// Assigned in GetContainerForItemOverride. It must be set before any mouse press reaches
        /// OnMouseLeftButtonDown.
        /// </summary>
        internal NodeListView listBox;

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            listBox.HandleMouseDown(e);
        }
    }

    /// <summary>
    /// Represents a ListBox control that can drag items out of itself.
    /// Items are expected to be DiagramNode instances.
    /// </summary>
    public class NodeListView : ListBox
    {
        private DiagramNode draggedNode;

        /// <summary>
        /// Initializes a new instance of the NodeListView class.
        /// </summary>
        public NodeListView()
        {
            this.DefaultStyleKey = typeof(NodeListView);
        }

        /// <summary>
        /// Returns a value indicating whether the specified element is its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>true if the specified item is its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Returning false wraps every item, nodes included, in a NodeListBoxItem, so clicks on
            // any item reach HandleMouseDown.
            return false;
        }

        /// <summary>
        /// Returns an instance of the NodeListBoxItem control.
        /// </summary>
        /// <returns>A new instance of the NodeListBoxItem control.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            NodeListBoxItem item = new NodeListBoxItem();
            item.listBox = this;

            return item;
        }

        /// <summary>
        /// Prepares an item container for display.
        /// </summary>
        /// <param name="element">The container element being prepared.</param>
        /// <param name="item">The data item being displayed in the container element.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element is ListBoxItem)
                base.PrepareContainerForItemOverride(element, item);

            // Shows the node itself as content through the list's ItemTemplate.
            if (element is NodeListBoxItem)
            {
                ContentControl lbi = (ContentControl)element;
                lbi.ContentTemplate = base.ItemTemplate;
                lbi.Content = item;
            }
        }

        /// <summary>
        /// Processes a NodeListBoxItem.MouseButtonDown event.
        /// </summary>
        internal void HandleMouseDown(MouseButtonEventArgs e)
        {
            SetRootCursor(Cursors.Hand);

            // Passing null gets root-relative coordinates, which match the host coordinates that
            // FindElementsInHostCoordinates expects.
            int index = PointToIndex(e.GetPosition(null));

            if (-1 == index)
            {
                draggedNode = null;
            }
            else
            {
                this.SelectedIndex = index;
                draggedNode = this.Items[index] as DiagramNode;
            }

            // Capturing the mouse delivers the button release to this list even when it happens
            // over a diagram.
            this.CaptureMouse();
        }

        private int PointToIndex(Point point)
        {
            // Returns the first item whose container is hit, or -1 when none is.
            for (int i = 0, count = Items.Count; i < count; i++)
            {
                UIElement element = (UIElement)ItemContainerGenerator.ContainerFromIndex(i);
                if (null == element) continue;

                UIElement fe = VisualTreeHelper
                    .FindElementsInHostCoordinates(point, element)
                    .FirstOrDefault();

                if (null != fe) return i;
            }

            return -1;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // The cursor and capture are restored before any early return, so a press that hit no
            // item still cleans up.
            SetRootCursor(null);
            ReleaseMouseCapture();

            if (null == draggedNode) return;

            Point mouse = e.GetPosition(null);

            bool ownHit = null != VisualTreeHelper
                .FindElementsInHostCoordinates(mouse, this)
                .FirstOrDefault();

            // A drop back over the list itself creates nothing.
            if (!ownHit)
            {
                // Find all Diagram objects under the mouse
                IEnumerable<Diagram> hits = VisualTreeHelper
                    .FindElementsInHostCoordinates(mouse, Application.Current.RootVisual)
                    .OfType<Diagram>();

                // Remember top-level Diagram object
                Diagram topmost = hits.FirstOrDefault();

                if (null != topmost)
                {
                    // A clone is added, so the palette item stays in the list and can be dropped
                    // again.
                    DiagramNode toAdd = (DiagramNode)draggedNode.Clone(false);

                    // Set location on the newly dropped node
                    toAdd.Bounds = new Rect(e.GetPosition(topmost.DocumentPlane), toAdd.Size);

                    // Add node to top-level Diagram also
                    topmost.Items.Add(toAdd);

                    // notify that the node has been created
                    topmost.RaiseCreated(toAdd);

                    if (null != DragDropCompleted)
                        DragDropCompleted(
							this, 
							new NodeListViewEventArgs() { SourceNode = draggedNode, NewNode = toAdd });
                }
            }
        }

        private void SetRootCursor(Cursor c)
        {
            FrameworkElement fe = Application.Current.RootVisual as FrameworkElement;

            if (null != fe)
                fe.Cursor = c;
        }

        /// <summary>
        /// Occurs when the user drops an item in an external Diagram object.
        /// </summary>
        public event EventHandler<NodeListViewEventArgs> DragDropCompleted;
    }

    /// <summary>
    /// Provides data for the NodeListView.DragDropCompleted event.
    /// </summary>
    public class NodeListViewEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the node being dragged in the current 
        /// drag and drop operation.
        /// </summary>
        public DiagramNode SourceNode { get; set; }

        /// <summary>
        /// Gets or sets the node created for the dropped item.
        /// </summary>
        public DiagramNode NewNode { get; set; }
    }
}
