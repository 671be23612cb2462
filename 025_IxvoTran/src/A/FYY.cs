/*
 * Hosts the diagram's visuals as children of one element, keeping its own list in the same order
 * as the visual children. ZY numbers every item's VisualZIndex in a series of passes, optionally
 * lifting the selection and the active item, sorts the list with AYY and then reorders the visual
 * children to match. Measure and arrange delegate to the items and size the element to the diagram
 * bounds. While the diagram is unlicensed and not in design mode, an EYY notice is a child, kept
 * last by the sort and dropped on a measure after the diagram reports a license.
 */
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace A {
  internal class FYY : FrameworkElement {
    private FLY itemVisitor;
    private BG currentPass;
    private AYY visualComparer;
    private Diagram diagram;
    /// <summary>
    /// Incremented before each use, so after AssignZIndices resets it to 0 the first item numbered
    /// gets 1.
    /// </summary>
    private int zIndexCounter = -1;

    #region Fields

    /// <summary>
    /// Keyed by item and ordered by RuntimeIndex through PYY; the values are unused.
    /// </summary>
    private SortedList collectedItems = new SortedList(new PYY());
    private ArrayList visuals = new ArrayList();
    internal readonly EYY J = new EYY();

    #endregion

    #region Constructor

    internal FYY(Diagram owner) {

      diagram = owner;
      visualComparer = new AYY(owner);

      // Child items walked with this visitor come back through ProcessItem.
      this.itemVisitor = new FLY(new SLY(ProcessItem));

      if (!owner.IsLicensed) {
        if (!owner.IsDesignMode) {
          YY(J);
        }
      }
    }

    #endregion

    #region Other methods

    internal void BY(Visual visual) {

      visuals.Remove(visual);
      RemoveVisualChild(visual);
    }

    /// <summary>
    /// Adds to the list and the visual tree together, which GetVisualChild and VisualChildrenCount
    /// rely on.
    /// </summary>
    internal void YY(Visual visual) {

      visuals.Add(visual);
      AddVisualChild(visual);

      UIElement element = visual as UIElement;
      if (element != null) {

        // While the diagram is loading, attachment and layout are skipped; otherwise a parentless
        // item is attached to the diagram and the element is measured against the diagram size and
        // arranged at the origin.
        if (!diagram.NowLoading) {
          DiagramItem item = element as DiagramItem;
          if (item != null) {
            if (item.Parent == null) {
              item.EBL(diagram);
            }
          }

          element.Measure(diagram.Bounds.Size);
          element.Arrange(new Rect(element.DesiredSize));
        }
      }
    }

    internal bool LY(Visual visual) {

      return visuals.Contains(visual);
    }

    internal void NY() {

      foreach (Visual visual in visuals) {

        RemoveVisualChild(visual);
      }
      visuals.Clear();
    }

    private void AssignZIndex(DiagramItem item) {

      item.ZIndexPass = currentPass;
      item.VisualZIndex = ++zIndexCounter;
    }

    /// <summary>
    /// In the first pass only top-level items are handed to PNY with AssignZIndex; in later passes
    /// the item itself takes the next number. From pass H on, child items are numbered too: with
    /// SortGroupsByZ they are collected and numbered in RuntimeIndex order, otherwise they are
    /// visited back through this method.
    /// </summary>
    private void ProcessItem(DiagramItem item) {

      if (currentPass == BG.O) {

        if (item.TopLevel) {

          item.PNY(new NV(AssignZIndex));
        }
      }
      else {

        AssignZIndex(item);
      }

      if (currentPass >= BG.H) {

        if (diagram.SortGroupsByZ) {

          FLY collector = new FLY(new SLY(CollectItem));
          item.SNY(collector);
          foreach (DiagramItem collected in collectedItems.Keys) {

            AssignZIndex(collected);
          }
          collectedItems.Clear();
          return;
        }
        else {

          item.SNY(this.itemVisitor);
        }
      }
    }

    /// <summary>
    /// Renumbering gives an item a value above every earlier one: if items got 1 to 3 and the first
    /// is selected under SelectionOnTop, it ends with 4 after the W pass and 5 after the K pass,
    /// ignoring any masters or children numbered along the way.
    /// </summary>
    private void AssignZIndices() {

      zIndexCounter = 0;

      DiagramItemCollection items = diagram.Items;
      foreach (DiagramItem item in items) {

        item.VisualZIndex = -1;
        item.ZIndexPass = BG.P;
      }

      currentPass = BG.O;
      for (int i = 0, count = items.Count; i < count; i++) {

        ProcessItem(items[i]);
      }

      if (diagram.SelectionOnTop) {

        currentPass = BG.W;
        foreach (DiagramItem selected in diagram.Selection.Items) {

          ProcessWithParents(selected, null);
        }

        currentPass = BG.K;
        foreach (DiagramItem selected in diagram.Selection.Items) {

          ProcessItem(selected);
        }

        currentPass = BG.U;
        if (diagram.ActiveItem != null) {

          ProcessWithParents(diagram.ActiveItem, null);
        }

        currentPass = BG.I;
        if (diagram.ActiveItem != null) {

          ProcessItem(diagram.ActiveItem);
        }
      }
    }

    /// <summary>
    /// Numbers masters before the item, so the item lands above its master; the visited list stops
    /// a cycle of MasterItem links.
    /// </summary>
    private void ProcessWithParents(DiagramItem item, List<DiagramItem> visited) {

      if (item == null) {
        return;
      }

      if (visited == null) {
        visited = new List<DiagramItem>();
      }

      if (visited.Contains(item)) {
        return;
      }

      visited.Add(item);
      ProcessWithParents(GetParentItem(item), visited);

      ProcessItem(item);
    }

    private static DiagramItem GetParentItem(DiagramItem item)
    {
      DiagramNode n = item as DiagramNode;
      if (n != null)
        return n.MasterItem;

      return null;
    }

    private void CollectItem(DiagramItem item) {

      collectedItems[item] = null;
    }

    /// <summary>
    /// Runtime indices are refreshed first because PYY orders collected items by them, and O is set
    /// so the comparer pins the notice only while unlicensed.
    /// </summary>
    internal void ZY() {

      diagram.UpdateRuntimeIndices();
      AssignZIndices();

      visualComparer.O = diagram.IsLicensed;
      visuals.Sort(0, visuals.Count, visualComparer);

      try {

        // Calls a private instance method by name through reflection; if that throws, each visual
        // is removed and re-added in sorted order so the visual tree takes the list's order.
        typeof(FYY).InvokeMember(VEY.O(17528), System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, this, null);
      }
      catch {

        int i = 0;
        for (int count = visuals.Count; i < count; i++) {

          Visual visual = visuals[i] as Visual;

          RemoveVisualChild(visual);
          AddVisualChild(visual);
        }
      }
    }

    #endregion

    #region Overrides

    protected override Size MeasureOverride(Size availableSize) {

      // Without a visual parent for the diagram, nothing is measured and the bounds size is
      // returned.
      if (VisualTreeHelper.GetParent(diagram) == null) {
        return diagram.Bounds.Size;
      }
      
      diagram.OO = true;

      foreach (DiagramItem item in diagram.Items) {
        item.JGY();
      }

      Size constraint = availableSize;

      foreach (Visual visual in visuals) {

        UIElement element = visual as UIElement;
        if (element != null) {

          element.Measure(constraint);
        }
      }

      // The notice stays until the diagram is licensed and is then removed on the next measure.
      if (diagram.IsLicensed && this.visuals.Contains(J)) {

        BY(J);
      }

      return diagram.Bounds.Size;
    }

    protected override Size ArrangeOverride(Size arrangeSize) {

      if (VisualTreeHelper.GetParent(diagram) == null) {
        return diagram.Bounds.Size;
      }
      
      diagram.XHY();
      foreach (Visual visual in visuals) {

        UIElement element = visual as UIElement;
        if (element != null) {

          // The notice is pinned to the diagram's top-left corner at its desired size; every other
          // element is arranged by DiagramItem.GGY.
          if (!diagram.IsLicensed && !diagram.IsDesignMode && element == J) {
            element.Arrange(new Rect(diagram.Bounds.TopLeft, J.DesiredSize));
          }
          else {

            DiagramItem.GGY(element);
          }
        }
      }

      return diagram.Bounds.Size;
    }

    /// <summary>
    /// Child order is the list order, which ZY sorts.
    /// </summary>
    protected override Visual GetVisualChild(int index) {

      return visuals[index] as Visual;
    }

    protected override int VisualChildrenCount {

      get {
        return visuals.Count;
      }
    }

    protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e) {
    }

    protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e) {
    }

    protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e) {
    }

    protected override void OnPreviewMouseUp(System.Windows.Input.MouseButtonEventArgs e) {
    }

    #endregion

    /// <summary>
    /// Redraws the notice so its font size is recomputed, only while it is shown.
    /// </summary>
    internal void OY() {

      if (!diagram.IsLicensed && !diagram.IsDesignMode) {
        
        J.InvalidateVisual();
      }
    }

    internal Diagram Diagram {
      get { return diagram; }
    }
  }
}
