/*
 * Orders diagram items by ascending RuntimeIndex; items with equal indices compare as equal.
 */
using System.Collections;
using IxvoTran.Diagramming.Wpf;
#pragma warning disable

namespace A {
  internal class PYY : IComparer {
    public int Compare(object x, object y) {

      DiagramItem first = x as DiagramItem, second = y as DiagramItem;
      return first.RuntimeIndex - second.RuntimeIndex;
    }
  }
}
