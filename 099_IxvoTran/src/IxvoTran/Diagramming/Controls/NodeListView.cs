/*
 * A ListView that shows a palette of diagram nodes and lets the user drag one onto the target
 * DiagramView. Two collections are kept in step: nodes holds the DiagramNode instances and
 * draggedNodes holds their DraggedNode entries, which are the ItemsSource; every add, insert and
 * remove changes both at the same index. Selection is recorded in selectedIndex by the
 * ItemSelected handler. HandlePointerDown, HandlePointerMove and HandlePointerUp are meant to be
 * called in that order: down records the start point, move starts a drag once the pointer passes a
 * threshold, and up calls DoDragDrop to place a copy of the node on the diagram.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using IxvoTran.Common;
using System.ComponentModel;

namespace IxvoTran.Diagramming.Controls
{
    // Xamarin.Forms' view and thickness, not the model's image (Image is the image source in this
    // flavour) and IxvoTran.Diagramming.Thickness.
    using Image = Xamarin.Forms.Image;
    using Thickness = Xamarin.Forms.Thickness;

    public class NodeListView : ListView
    {
        /// <summary>
        /// Binds the list to draggedNodes with the shared template, so changes to that collection
        /// decide what is shown.
        /// </summary>
        public NodeListView()
        {
            HasUnevenRows = true;
            IsGroupingEnabled = false;

            isListSuspended = false;
            draggedNodes = new ObservableCollection<DraggedNode>();
            nodes = new List<DiagramNode>();

            this.ItemTemplate = defaultTemplate;
            this.ItemsSource = draggedNodes;

            this.ItemSelected += OnListViewTap;
            this.SelectionMode = ListViewSelectionMode.None;
        }

        public DiagramView Target
        {
            get => target;
            set => target = value;
        }

        public MeasureUnit MeasureUnit
        {
            get => measureUnit;
            set
            {
                // Null and Percent are ignored and the previous unit stays. The unit feeds
                // Constants.GetPixel in AgainstIconSize.
                if (value == null || value == Diagramming.MeasureUnit.Percent)
                    return;

                measureUnit = value;
            }
        }

        public Size IconSize
        {
            get => iconSize;
            set
            {
                if (iconSize == value)
                    return;

                iconSize = value;
            }
        }

        public Size IconMargin
        {
            get => iconMargin;
            set
            {
                if (iconMargin == value)
                    return;

                iconMargin = value;
            }
        }

        /// <summary>
        /// The size given to a dropped node, centred on the drop point; it is backed by autoSize.
        /// </summary>
        public Size DefaultNodeSize
        {
            get => autoSize;
            set => autoSize = value;
        }

        public int NodesCount
        {
            get => draggedNodes.Count;
        }

        /// <summary>
        /// While suspended, RefreshItemsSource does nothing, so several additions cause a single
        /// rebind when ResumeLayout runs.
        /// </summary>
        public void SuspendLayout()
        {
            isListSuspended = true;
        }

        /// <summary>
        /// Clears the flag even if SuspendLayout was called more than once, so a nested batch ends
        /// any outer one.
        /// </summary>
        public void ResumeLayout()
        {
            isListSuspended = false;
            RefreshItemsSource();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DoDragDrop(object item, Point location)
        {
            if (Target == null)
                return;

            // On this platform, and on the others when it comes from HandlePointerUp or the UWP
            // drop, the item arrives as the list entry, so a copy of its node is dropped and the
            // template stays in the list.
            if (Device.RuntimePlatform == sw.jou(61186) || item is DraggedNode)
                item = (item as DraggedNode).Node.Clone(false) as DiagramNode;

            // Otherwise item must already be a DiagramNode. If it is not, node is null and the
            // next steps fail.
            DiagramNode node = item as DiagramNode;
            bool drop = true;

            // On the two platforms tested here, location is relative to this list, so it is moved
            // into Target coordinates by subtracting the scaled offset between their absolute
            // positions. Example: Target at absolute X 300, list at X 0, scaleRatio 1 and
            // location.X 350 give p.X 50.
            Point p = location;
            if (Device.RuntimePlatform == sw.jou(61190) ||
                Device.RuntimePlatform == sw.jou(61198))
                p = new Point(location.X - (GetAbsPosition(Target) - GetAbsPosition(this)) * scaleRatio,
                    location.Y - (GetAbsPositionY(Target) - GetAbsPositionY(this)) * scaleRatio);

            if (drop && IsPointInDiagram(p))
            {
                // p is converted into diagram coordinates before the node is sized, so scrolling
                // or zoom of the diagram is handled by the diagram itself.
                Point loc = Target.Diagram.GetCorrespondingDiagramPoint(p);
                // Centres the node on the drop point: loc (100, 80) with a 40 by 40 default size
                // gives bounds (80, 60, 40, 40).
                Rectangle _bounds = new Rectangle(loc.X - DefaultNodeSize.Width / 2, loc.Y - DefaultNodeSize.Height / 2,
                    DefaultNodeSize.Width, DefaultNodeSize.Height);
                node.Bounds = _bounds.ToRectF();

                // The event args carry the original location, not p or the diagram point.
                NodeEventArgs dndevent = new NodeEventArgs(node, location.ToPointF());
                Target.Diagram.RaiseNodeDragDrop(dndevent);

                // Handlers may set Cancel to keep the node out of the diagram; NodeDropped is
                // still raised afterwards in both cases.
                NodeValidationEventArgs validation = new NodeValidationEventArgs(node);
                Target.Diagram.RaiseNodeDropValidated(validation);
                if (!validation.Cancel)
                {
                    Target.Diagram.AppendNode(node);
                }
                Target.Diagram.RaiseNodeDropped(dndevent);

                Target.Diagram.Invalidate(drop ? node.GetRepaintRect(false) : RectangleF.Zero);
            }
            else
            {
                // Points outside the diagram raise NodeDropCancelled instead, and the node is not
                // appended.
                Target.Diagram.RaiseNodeDropCancelled(new NodeEventArgs(node, location.ToPointF()));
            }

            // Raised for both a drop and a cancellation, with item already replaced by the copy
            // when a copy was made.
            OnDragComplete(new DragEventArgs(item, location));
        }

        public void AddNode(DiagramNode node)
        {
            AddNode(node, "");
        }

        /// <summary>
        /// Appends to both collections so their indices stay equal; the entry uses IconSize. Each
        /// call rebinds the list unless layout is suspended.
        /// </summary>
        public void AddNode(DiagramNode node, string label)
        {
            nodes.Add(node);
            draggedNodes.Add(new DraggedNode(this, node, IconSize, label));
            RefreshItemsSource();
        }

        /// <summary>
        /// Suspends around the loop so the list is rebound once at the end rather than once per
        /// node.
        /// </summary>
        public void AddNodes(DiagramNodeCollection nodes)
        {
            SuspendLayout();
            foreach (DiagramNode node in nodes)
            {
                AddNode(node);
            }
            ResumeLayout();
        }

        /// <summary>
        /// Nodes past the end of labels get an empty label and extra labels are ignored: three
        /// nodes with two labels leave the third with "".
        /// </summary>
        public void AddNodes(DiagramNodeCollection nodes, string[] labels)
        {
            SuspendLayout();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (i < labels.Length)
                    AddNode(nodes[i], labels[i]);
                else
                    AddNode(nodes[i]);
            }
            ResumeLayout();
        }

        public void AddNodes(DiagramNode[] nodes, string[] labels)
        {
            SuspendLayout();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (i < labels.Length)
                    AddNode(nodes[i], labels[i]);
                else
                    AddNode(nodes[i]);
            }
            ResumeLayout();
        }

        /// <summary>
        /// Builds the entry with DefaultNodeSize and no label. An index outside 0 to Count makes
        /// List.Insert throw before draggedNodes is touched.
        /// </summary>
        public void InsertNode(int index, DiagramNode node)
        {
            nodes.Insert(index, node);
            draggedNodes.Insert(index, new DraggedNode(this, node, DefaultNodeSize));
            RefreshItemsSource();
        }

        public void InsertNode(int index, DiagramNode node, string label)
        {
            nodes.Insert(index, node);
            draggedNodes.Insert(index, new DraggedNode(this, node, IconSize, label));
            RefreshItemsSource();
        }

        /// <summary>
        /// An out-of-range index is ignored without raising NodeRemoved.
        /// </summary>
        public void RemoveNodeAt(int index)
        {
            if (index < 0 || index >= draggedNodes.Count)
                return;

            bool isSelected = index == selectedIndex;
            int src = selectedIndex;
            // Captured before removal so the event can still report the node.
            DiagramNode removed = nodes[index];

            nodes.RemoveAt(index);
            draggedNodes.RemoveAt(index);
            RefreshItemsSource();

            // A removed selected item keeps the selection at the same index, clamped to the new
            // last item: selected 4 of 5 becomes 3, and removing the only item gives -1. A removal
            // before the selection shifts it down, so selected 3 with index 1 removed becomes 2.
            if (isSelected)
            {
                src = Math.Min(src, draggedNodes.Count - 1);
            }
            else if (index < src)
            {
                src--;
            }
            selectedIndex = src;

            // The event reports the index the node had before removal.
            OnNodeRemoved(new DiagramNodeEventArgs(removed, index));
        }

        /// <summary>
        /// Contains and IndexOf use the list's equality, so only the first matching entry is
        /// removed.
        /// </summary>
        public void RemoveNode(DiagramNode node)
        {
            if (nodes.Contains(node))
                RemoveNodeAt(nodes.IndexOf(node));
        }

        public void ClearNodes()
        {
            // Copied first so the events fire after both collections are empty; they report the
            // original positions 0 to n-1.
            List<DiagramNode> removed = new List<DiagramNode>(nodes);
            nodes.Clear();
            draggedNodes.Clear();
            RefreshItemsSource();
            for (int i = 0; i < removed.Count; i++)
                OnNodeRemoved(new DiagramNodeEventArgs(removed[i], i));
        }

        /// <summary>
        /// No range check here; a bad index throws from the collection indexer.
        /// </summary>
        public DiagramNode GetNodeAt(int index)
        {
            return GetItemAt(index).Node;
        }

        public DraggedNode GetItemAt(int index)
        {
            return draggedNodes[index];
        }

        /// <summary>
        /// Setting ItemsSource to null and back forces the ListView to rebuild its cells from
        /// draggedNodes.
        /// </summary>
        public void RefreshItemsSource()
        {
            if (isListSuspended)
                return;

            this.ItemsSource = null;
            this.ItemsSource = draggedNodes;
        }

        /// <summary>
        /// SelectedItemIndex -1 means nothing is selected, and the event then carries a null node.
        /// </summary>
        void OnListViewTap(object sender, SelectedItemChangedEventArgs e)
        {
            selectedIndex = e.SelectedItemIndex;

            DiagramNode node = selectedIndex == -1 ? null : draggedNodes[selectedIndex].Node;
            OnNodeSelected(new DiagramNodeEventArgs(node, selectedIndex));
        }

        /// <summary>
        /// Sums Bounds.X up the parent chain and stops at the first parent that is not a
        /// VisualElement.
        /// </summary>
        double GetAbsPosition(VisualElement view)
        {
            return view.Bounds.X + (view.Parent as VisualElement != null ? GetAbsPosition(view.Parent as VisualElement) : 0);
        }

        double GetAbsPositionY(VisualElement view)
        {
            return view.Bounds.Y + (view.Parent as VisualElement != null ? GetAbsPositionY(view.Parent as VisualElement) : 0);
        }

        /// <summary>
        /// The point must already be in Target's own coordinates: it is tested against a rectangle
        /// at the origin sized by Target's bounds times scaleRatio.
        /// </summary>
        bool IsPointInDiagram(Point point)
        {
            Rectangle bounds = (this.Target as DiagramView).Bounds;
            Rectangle targetbounds = new Rectangle(0, 0, bounds.Width * scaleRatio, bounds.Height * scaleRatio);
            return targetbounds.Contains(point);
        }

        /// <summary>
        /// Gives the icon area inside an entry: IconSize divided by the unit's pixel factor, inset
        /// by IconMargin on each side. With a factor of 2, width 40 becomes 20, minus 2 times 2
        /// gives 16.
        /// </summary>
        Rectangle AgainstIconSize(int index)
        {
            var dst = draggedNodes[index].Bounds;
            int width = (int)(IconSize.Width / Constants.GetPixel(MeasureUnit));
            int height = (int)(IconSize.Height / Constants.GetPixel(MeasureUnit));

            return new Rectangle(dst.X + IconMargin.Width, dst.Y + IconMargin.Height,
                width - 2 * IconMargin.Width, height - 2 * IconMargin.Height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandlePointerDown(object sender, Point location)
        {
            // Resets the drag state, so a new press always starts without a dragged node.
            pointerDownPos = location;
            draggedNode = null;
            pointerMove = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandlePointerMove(object sender, Point location)
        {
            // Once a drag has started, further moves are ignored until pointer up clears the flag.
            if (pointerMove == true)
                return;

            if (this.SelectedItem == null)
                return;

            // The dragged entry comes from selectedIndex, so a drag needs an item to be selected
            // first.
            if (draggedNode == null)
                draggedNode = draggedNodes[selectedIndex];

            const int deltaX = 10;

            // One platform needs 40 units of horizontal movement, the others 10. Because && binds
            // tighter than ||, vertical movement also counts only on platforms other than the two
            // named: there, 30 units of horizontal movement does not start a drag but 45 does.
            int diffx = Device.RuntimePlatform == sw.jou(61190) ? 40 : deltaX;
            if (Math.Abs(pointerDownPos.X - location.X) > diffx ||
                (Device.RuntimePlatform != sw.jou(61190) && Device.RuntimePlatform != sw.jou(61198))
                && Math.Abs(pointerDownPos.Y - location.Y) > diffx)
            {
                pointerMove = true;

                Target.Diagram.IsDragging = true;

                OnDragStarting(new DragEventArgs(draggedNode, location));
            }
            else return;
        }

        // scale ratio is a parameter used in the drag-drop operation
        // on the Diagram widget
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandlePointerUp(object sender, Point location, double ratio = 1)
        {
            // Stored before DoDragDrop because both the coordinate conversion and IsPointInDiagram
            // read it; it stays in effect for later drops.
            scaleRatio = ratio;
            if (pointerMove)
            {
                if (draggedNode != null)
                {
                    // draggedNode is a DraggedNode, so DoDragDrop drops a clone and the palette
                    // entry stays.
                    DoDragDrop(draggedNode, location);
                    Target.Diagram.IsDragging = false;
                }
            }
            // The drag state is reset whether or not a drop happened.
            pointerDownPos = Point.Zero;

            draggedNode = null;
            this.pointerMove = false;
        }

        public event EventHandler<DiagramNodeEventArgs> NodeSelected;
        protected virtual void OnNodeSelected(DiagramNodeEventArgs e)
        {
            NodeSelected?.Invoke(this, e);
        }

        public event EventHandler<DiagramNodeEventArgs> NodeRemoved;
        protected virtual void OnNodeRemoved(DiagramNodeEventArgs e)
        {
            NodeRemoved?.Invoke(this, e);
        }

        public event EventHandler<DragEventArgs> DragStarting;
        internal virtual void OnDragStarting(DragEventArgs e)
        {
            DragStarting?.Invoke(this, e);
        }

        public event EventHandler<DragEventArgs> DragComplete;
        public virtual void OnDragComplete(DragEventArgs e)
        {
            DragComplete?.Invoke(this, e);
        }

        /// <summary>
        /// nodes and draggedNodes always hold the same count in the same order.
        /// </summary>
        DiagramView target;
        ObservableCollection<DraggedNode> draggedNodes;
        List<DiagramNode> nodes;
        MeasureUnit measureUnit;
        Point pointerDownPos;
        DraggedNode draggedNode;
        bool isListSuspended;
        bool pointerMove;
        /// <summary>
        /// -1 means no selection.
        /// </summary>
        int selectedIndex = -1;
        Size iconMargin = new Size(2, 2);
        Size iconSize = new Size(40, 40);
        Size autoSize = new Size(40, 40);
        /// <summary>
        /// 1 means no scaling until HandlePointerUp supplies a ratio.
        /// </summary>
        double scaleRatio = 1;

        /// <summary>
        /// Shared by every NodeListView; each cell is a rounded frame holding an image and a label,
        /// bound by path to the DraggedNode it shows, with the label text passed through a format
        /// string.
        /// </summary>
        static DataTemplate defaultTemplate = new DataTemplate(() =>
        {
            Frame frame = new Frame();
            frame.CornerRadius = 4;
            frame.SetBinding(VisualElement.BackgroundColorProperty, sw.jou(61202));
            frame.Padding = new Thickness(4, 2);
            frame.SetBinding(View.MarginProperty, sw.jou(61282));

            StackLayout stack = new StackLayout();
            stack.Orientation = StackOrientation.Horizontal;

            Image image = new Image();
            image.Aspect = Aspect.AspectFit;
            image.SetBinding(VisualElement.WidthRequestProperty, sw.jou(61289));
            image.SetBinding(VisualElement.HeightRequestProperty, sw.jou(61300));
            image.SetBinding(Image.SourceProperty, sw.jou(61248));
            stack.Children.Add(image);

            Label label = new Label();
            label.HorizontalTextAlignment = TextAlignment.Start;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.Padding = new Thickness(0);
            label.Margin = new Thickness(0);
            label.SetBinding(Label.TextProperty, sw.jou(61255), BindingMode.Default, null, sw.jou(61261));
            stack.Children.Add(label);

            frame.Content = stack;
            return new ViewCell { View = frame };
        });
    }
}
