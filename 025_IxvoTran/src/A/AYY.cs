/*
 * Orders the visuals of a diagram's document plane so that an ascending sort puts them in drawing
 * order: item visuals by VisualZIndex, then visuals with no item, then selection visuals, with the
 * notice element last. FYY.ZY sets O and sorts its visual list with this comparer.
 */
using System.Collections;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
#pragma warning disable

namespace A {
  internal class AYY : IComparer {
    private Diagram diagram;
    /// <summary>
    /// When false and the diagram is not in design mode, the notice element is pinned to the end of
    /// the order.
    /// </summary>
    internal bool O;
    internal AYY(Diagram diagram) {

      this.diagram = diagram;
    }

    public int Compare(object x, object y) {

      return CompareVisuals(x, y);
    }

    /// <summary>
    /// Builds a text key from the runtime type name, a fixed separator and the MNY value of the
    /// item, or of the adorned item for an adorner; the key part is null when neither applies.
    /// </summary>
    internal static string I(object P) {

      DiagramItem item = P as DiagramItem;
      string key = item == null ? null : item.MNY();
      if (key == null) {

        AdornerVisual adorner = P as AdornerVisual;
        if (adorner != null) {

          key = adorner.Item.MNY();
        }
      }
      return P.GetType().Name + VEY.O(28443) + key;
    }

    private int CompareVisuals(object first, object second) {

      if (first == second) {

        return 0;
      }
      
      if (!this.O && !this.diagram.IsDesignMode) {
        object notice = ((FYY)this.diagram.DocumentPlane).J;
        if (first == notice) {
          return 1;
        }
        if (second == notice) {
          return -1;
        }
      }

      // A visual that is not an item itself is mapped to its owning item through
      // Diagram.GetDiagramItem.
      DiagramItem firstItem = first as DiagramItem ?? Diagram.GetDiagramItem(first as DependencyObject),
                 secondItem = second as DiagramItem ?? Diagram.GetDiagramItem(second as DependencyObject);
      if (firstItem == secondItem && firstItem != null) {

        // Among the visuals of one item, adorners go after everything else, visual copies go
        // before, and the item itself goes before its remaining visuals.
        if (first is AdornerVisual) {
          return 1;
        }
        if (second is AdornerVisual) {
          return -1;
        }

        DependencyObject firstObject = first as DependencyObject;
        if (firstObject != null && (bool)firstObject.GetValue(Diagram.IsVisualCopyProperty)) {
          return -1;
        }

        DependencyObject secondObject = second as DependencyObject;
        if (secondObject != null && (bool)secondObject.GetValue(Diagram.IsVisualCopyProperty)) {
          return 1;
        }

        return firstItem == first ? -1 : secondItem == second ? 1 : 0;
      }

      if (firstItem is Selection) {
        return 1;
      }
      if (secondItem is Selection) {
        return -1;
      }

      if (firstItem == null && secondItem == null) {
        return 0;
      }
      if (firstItem == null) {
        return 1;
      }
      if (secondItem == null) {
        return -1;
      }

      return firstItem.VisualZIndex - secondItem.VisualZIndex;
    }
  }
}
