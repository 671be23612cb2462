using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a control that allows dragging items to diagrams.
    /// The control displays a list of DiagramNode items. End-users
    /// can drag items from the NodeListView control to drop them
    /// on diagrams.
    /// </summary>
    public class NodeListView : ListBox
    {
        /// <summary>
        /// Occurs when a drag-and-drop operation successfully completes.
        /// In the event handler tou can obtain the source node - the
        /// item that was dragarded from the NodeListView, and the new
        /// node that was created on the diagram as a result of the
        /// operation.
        /// </summary>
        public event EventHandler<NodeListViewEventArgs> DragDropCompleted;

        DiagramNode draggedItem;

        /// <summary>
        /// Constructs instance of the class.
        /// </summary>
        public NodeListView()
        {
            DefaultStyleKey = typeof(NodeListView);
        }

        /// <summary>
        /// Always returning false means even DiagramNode items get a NodeListBoxItem, which is
        /// where pointer presses are hooked.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return false;
        }

        /// <summary>
        /// Creates the container used to display an item of the list.
        /// </summary>
        /// <returns>A list box item bound to this view.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // The container must know its list, because the container receives the press and
            // forwards it to ItemPressed.
            return new NodeListBoxItem() { nListView = this };
        }

        /// <summary>
        /// Initializes the visual elements for the given visual list item.
        /// More information available here
        /// https://msdn.microsoft.com/en-us/library/windows/apps/Microsoft.UI.Xaml.Controls.ItemsControl.PrepareContainerForItemOverride
        /// </summary>
        /// <param name="element">The element that is used to display the given item.</param>
        /// <param name="item">A list item to display.</param>
        protected override void PrepareContainerForItemOverride(
            DependencyObject element, object item)
        {
            ListBoxItem buttonItem = element as ListBoxItem;
            if (buttonItem != null)
            {
                base.PrepareContainerForItemOverride(element, item);
            }

            if (element is NodeListBoxItem)
            {
                ContentControl listItem = element as ContentControl;
                // The template and content are set by hand so each node is shown through
                // ItemTemplate.
                listItem.ContentTemplate = ItemTemplate;
                listItem.Content = item;
            }
        }

        internal void ItemPressed(PointerRoutedEventArgs args)
        {
            // Position is relative to the window, matching FindElement's host-coordinate hit test.
            int index = FindElement(args.GetPositionExt(null));
            if (index != -1)
            {
                SelectedIndex = index;
                // When the pressed item is not a DiagramNode this is null, and the release does
                // nothing.
                draggedItem = Items[index] as DiagramNode;
            }
            else
            {
                draggedItem = null;
            }
            // Capturing the pointer means the release reaches this list even when it happens over
            // a diagram.
            CapturePointer(args.Pointer);
        }

        private int FindElement(Point point)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // An item without a realized container gives null here; such an item is skipped,
                // as it cannot be under the pointer.
                UIElement child = (UIElement)ContainerFromIndex(i);
                if (child != null && VisualTreeHelper.FindElementsInHostCoordinates(point, child).FirstOrDefault() != null)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Occurs when a pointer is released over the list box.
        /// Drops the dragged item on the diagram under the pointer, if any.
        /// </summary>
        /// <param name="args">Event data for the event.</param>
        protected override void OnPointerReleased(PointerRoutedEventArgs args)
        {
            Pointer rp = args.Pointer;
            base.OnPointerReleased(args);
            // Capture is released before the early return, so a press that hit no item does not
            // hold the pointer.
            ReleasePointerCapture(rp);

            if (draggedItem == null)
                return;

            Point releasePoint = args.GetPositionExt(null);
            var element = VisualTreeHelper.FindElementsInHostCoordinates(releasePoint, this)
                                          .FirstOrDefault();

            // A drop counts only when the release falls outside this list; releasing over the list
            // does nothing.
            if (element == null)
            {
                var visualRoot = Utilities.GetRootVisual(Application.Current);
                var targetDiagram = VisualTreeHelper.FindElementsInHostCoordinates(
                    releasePoint, visualRoot).OfType<Diagram>().FirstOrDefault();

                if (targetDiagram != null)
                {
                    // Clone(false) produces the copy that is placed on the diagram; the template
                    // node itself stays in the list.
                    DiagramNode node = (DiagramNode)draggedItem.Clone(false);
                    if (node == null)
                        return;

                    // The release point in DocumentPlane coordinates becomes the node's top-left
                    // corner; the size is unchanged.
                    node.Bounds = new Microsoft.Maui.Graphics.RectF(args.ToDocumentPoint(targetDiagram.DocumentPlane), node.Bounds.Size);
                    targetDiagram.Items.Add(node);

                    // Raised after Add, so handlers see the node already on the diagram.
                    targetDiagram.RaiseCreated(node);

                    if (DragDropCompleted != null)
                    {
                        DragDropCompleted(this,
                            new NodeListViewEventArgs() { SourceNode = draggedItem, NewNode = node });
                    }
                }
            }
        }
    }

    internal class NodeListBoxItem : ListBoxItem
    {
        internal NodeListView nListView;

        /// <summary>
        /// Base handling runs before forwarding, so the list sees the press after the item's own
        /// handling.
        /// </summary>
        protected override void OnPointerPressed(PointerRoutedEventArgs args)
        {
            base.OnPointerPressed(args);
            nListView.ItemPressed(args);
        }
    }

    public class NodeListViewEventArgs : EventArgs
    {
        DiagramNode sourceNode;
        DiagramNode newNode;

        public DiagramNode SourceNode
        {
            get { return this.sourceNode; }
            set { this.sourceNode = value; }
        }

        public DiagramNode NewNode
        {
            get { return this.newNode; }
            set { this.newNode = value; }
        }
    }
}
