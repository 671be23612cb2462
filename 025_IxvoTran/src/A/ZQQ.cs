/*
 * A FrameworkElement that hosts the diagram's visuals as its own visual children. They are kept in
 * the visuals list, whose order is the drawing order. JQ rebuilds every item's VisualZIndex in
 * several passes, sorts the list with BQQ, and reorders the children to match. Measure and arrange
 * go to each child. P, a TQQ, is added when the diagram is neither licensed nor in design mode,
 * and it is removed during measure once the diagram is licensed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class ZQQ : FrameworkElement
    {
        /// <summary>
        /// Wraps ProcessItem and is handed to KNQ so the z-index passes recurse into child items.
        /// </summary>
        private ZVQ itemVisitor;

        /// <summary>
        /// Stamped on each item as ZIndexPass; pass K handles only top-level items, and passes
        /// numbered 2 or higher also recurse into children.
        /// </summary>
        private SF currentPass;

        private BQQ visualComparer;

        private Diagram diagram;

        /// <summary>
        /// Pre-incremented before use; UpdateZIndices resets it to 0, so the first index given out
        /// is 1.
        /// </summary>
        private int zIndexCounter = -1;

        /// <summary>
        /// Keyed by RuntimeIndex through ItemRuntimeIndexComparer, so group members come out in runtime order. Two items
        /// with equal RuntimeIndex count as one key.
        /// </summary>
        private SortedList groupItems = new SortedList(new ItemRuntimeIndexComparer());

        /// <summary>
        /// Backs GetVisualChild and VisualChildrenCount, so it must match the attached visual
        /// children exactly.
        /// </summary>
        private ArrayList visuals = new ArrayList();

        internal readonly TQQ P = new TQQ();

        internal ZQQ(Diagram diagram)
        {
            this.diagram = diagram;
            visualComparer = new BQQ(diagram);
            itemVisitor = new ZVQ(ProcessItem);
            // P is attached only when both IsLicensed and IsDesignMode are false.
            if (diagram.IsLicensed || diagram.IsDesignMode)
                return;
            QQ(P);
        }

        /// <summary>
        /// Removes the visual from both the list and the visual tree so the two stay in step.
        /// </summary>
        internal void SQ(Visual visual)
        {
            visuals.Remove(visual);
            RemoveVisualChild(visual);
        }

        /// <summary>
        /// A new visual is appended and draws on top until the next JQ sort. Unless loading is in
        /// progress, a parentless item is first handed to KSV, then measured against the diagram
        /// bounds and arranged at its desired size.
        /// </summary>
        internal void QQ(Visual visual)
        {
            visuals.Add(visual);
            AddVisualChild(visual);
            UIElement uIElement = visual as UIElement;
            if (uIElement != null && !diagram.NowLoading)
            {
                DiagramItem diagramItem = uIElement as DiagramItem;
                if (diagramItem != null && diagramItem.Parent == null)
                    diagramItem.KSV(diagram);
                uIElement.Measure(diagram.Bounds.Size);
                uIElement.Arrange(new Rect(uIElement.DesiredSize));
            }
        }

        internal bool VQ(Visual visual)
        {
            return visuals.Contains(visual);
        }

        /// <summary>
        /// The list is cleared only after the loop, because changing it inside foreach would throw.
        /// </summary>
        internal void NQ()
        {
            foreach (Visual item in visuals)
                RemoveVisualChild(item);
            visuals.Clear();
        }

        /// <summary>
        /// With the counter at 4, the item gets index 5 and the counter becomes 5; later passes
        /// overwrite earlier indices with larger ones.
        /// </summary>
        private void AssignZIndex(DiagramItem item)
        {
            item.ZIndexPass = currentPass;
            int num = zIndexCounter + 1;
            zIndexCounter = num;
            item.VisualZIndex = num;
        }

        /// <summary>
        /// In pass K, only top-level items are handled, through DNQ with AssignZIndex; every other
        /// pass assigns the item directly.
        /// </summary>
        private void ProcessItem(DiagramItem item)
        {
            if (currentPass == SF.K)
            {
                if (item.TopLevel)
                    item.DNQ(AssignZIndex);
            }
            else
                AssignZIndex(item);
            if ((int)currentPass >= 2)
            {
                // With SortGroupsByZ, the group members collected by KNQ are indexed in
                // RuntimeIndex order, and the list is cleared for the next item.
                if (diagram.SortGroupsByZ)
                {
                    ZVQ groupVisitor = new ZVQ(CollectGroupItem);
                    item.KNQ(groupVisitor);
                    foreach (DiagramItem key in groupItems.Keys)
                        AssignZIndex(key);
                    groupItems.Clear();
                }
                else
                    item.KNQ(itemVisitor);
            }
        }

        private void UpdateZIndices()
        {
            // Every item is reset to -1 and pass V first, so no stale index survives.
            zIndexCounter = 0;
            DiagramItemCollection items = diagram.Items;
            foreach (DiagramItem diagramItem in items)
            {
                diagramItem.VisualZIndex = -1;
                diagramItem.ZIndexPass = SF.V;
            }
            currentPass = SF.K;
            int i = 0;
            int count = items.Count;
            while (i < count)
            {
                ProcessItem(items[i]);
                i++;
            }
            // Each later pass hands out larger indices, so the stacking from bottom to top is: all
            // items, selected items' master chains, selected items, the active item's chain, and
            // the active item.
            if (diagram.SelectionOnTop)
            {
                currentPass = SF.W;
                foreach (DiagramItem selectedItem in diagram.Selection.Items)
                    ProcessWithParents(selectedItem, null);
                currentPass = SF.J;
                foreach (DiagramItem selectedItem in diagram.Selection.Items)
                    ProcessItem(selectedItem);
                currentPass = SF.O;
                if (diagram.ActiveItem != null)
                    ProcessWithParents(diagram.ActiveItem, null);
                currentPass = SF.U;
                if (diagram.ActiveItem != null)
                    ProcessItem(diagram.ActiveItem);
            }
        }

        /// <summary>
        /// The parent is processed before the item, so a master gets a lower index than its node;
        /// if A is B's master, B recurses to A, A is indexed, and then B is. The visited list stops
        /// cycles.
        /// </summary>
        private void ProcessWithParents(DiagramItem item, List<DiagramItem> visited)
        {
            if (item == null)
                return;
            if (visited == null)
                visited = new List<DiagramItem>();
            if (visited.Contains(item))
                return;
            visited.Add(item);
            ProcessWithParents(GetParentItem(item), visited);
            ProcessItem(item);
        }

        /// <summary>
        /// Only a DiagramNode yields a parent, its MasterItem; anything else returns null and ends
        /// the recursion.
        /// </summary>
        private static DiagramItem GetParentItem(DiagramItem item)
        {
            DiagramNode diagramNode = item as DiagramNode;
            if (diagramNode != null)
                return diagramNode.MasterItem;
            return null;
        }

        private void CollectGroupItem(DiagramItem item)
        {
            // The indexer assignment means adding an existing key again overwrites it instead of
            // throwing.
            this.groupItems[item] = null;
        }

        internal void JQ()
        {
            // Runtime indices must be current before z-indices are rebuilt, because ItemRuntimeIndexComparer ordering
            // depends on them.
            diagram.UpdateRuntimeIndices();
            UpdateZIndices();
            visualComparer.K = diagram.IsLicensed;
            // Sorts only the list; the child order in the visual tree is updated below.
            visuals.Sort(0, visuals.Count, visualComparer);
            try
            {
                // Invokes a non-public instance method by name through reflection. If that throws,
                // each visual is detached and re-added in the sorted list order.
                typeof(ZQQ).InvokeMember(EZQ.K(17528), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod, null, this, null);
            }
            catch
            {
                int i = 0;
                int count = visuals.Count;
                while (i < count)
                {
                    Visual visual = visuals[i] as Visual;
                    RemoveVisualChild(visual);
                    AddVisualChild(visual);
                    i++;
                }
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // If the diagram has no visual parent, the bounds are returned without measuring any
            // children.
            if (System.Windows.Media.VisualTreeHelper.GetParent(diagram) == null)
                return diagram.Bounds.Size;
            // KM is set and RFQ is called on every item before the children are measured.
            diagram.KM = true;
            foreach (DiagramItem current in diagram.Items)
                current.RFQ();
            Size childSize = availableSize;
            foreach (Visual visual in visuals)
            {
                UIElement uIElement = visual as UIElement;
                if (uIElement != null)
                    uIElement.Measure(childSize);
            }
            // Once the diagram is licensed, P is detached during the next measure pass.
            if (diagram.IsLicensed && this.visuals.Contains(this.P))
                SQ(P);
            return diagram.Bounds.Size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (System.Windows.Media.VisualTreeHelper.GetParent(diagram) == null)
                return diagram.Bounds.Size;
            // IRQ runs before any child is arranged.
            diagram.IRQ();
            foreach (Visual visual in visuals)
            {
                UIElement uIElement = visual as UIElement;
                if (uIElement != null)
                {
                    // P is placed at the top-left of the diagram bounds at its desired size; every
                    // other child is arranged through DiagramItem.EFQ.
                    if (!diagram.IsLicensed && !diagram.IsDesignMode && uIElement == P)
                    {
                        uIElement.Arrange(new Rect(diagram.Bounds.TopLeft, P.DesiredSize));
                    }
                    else
                    {
                        DiagramItem.EFQ(uIElement);
                    }
                }
            }
            return diagram.Bounds.Size;
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.visuals[index] as Visual;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return visuals.Count;
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {

        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {

        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {

        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Redraws P only in the state where the constructor attaches it.
        /// </summary>
        internal void DQ()
        {
            if (!diagram.IsLicensed && !diagram.IsDesignMode)
                P.InvalidateVisual();
        }

        internal Diagram Diagram
        {
            get
            {
                return diagram;
            }
        }
    }
}
