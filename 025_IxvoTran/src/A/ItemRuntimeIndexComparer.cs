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
            DiagramItem diagramItem = x as DiagramItem;
            DiagramItem diagramItem2 = y as DiagramItem;
            // Subtraction could overflow only for extreme indices. Non-DiagramItem arguments end
            // in a NullReferenceException.
            return diagramItem.RuntimeIndex - diagramItem2.RuntimeIndex;
        }
    }
}
