/*
 * Orders DiagramItems by ascending RuntimeIndex; ZQQ uses it as the key comparer for its group
 * list, and items with equal indices compare as 0.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class ItemRuntimeIndexComparer : System.Collections.IComparer
    {
        public ItemRuntimeIndexComparer()
        {
        }
        public int Compare(object x, object y)
        {
            DiagramItem firstItem = x as DiagramItem;
            DiagramItem secondItem = y as DiagramItem;
            return firstItem.RuntimeIndex - secondItem.RuntimeIndex;
        }
    }
}
