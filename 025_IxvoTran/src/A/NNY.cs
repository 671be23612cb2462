/*
 * Orders diagram items by ascending RuntimeIndex.
 */
namespace A
{
	using System.Collections;
	using IxvoTran.Diagramming.Wpf;
    internal class NNY : IComparer
    {
        public NNY()
        {

        }
        //just sort according to runtime id
        public int Compare(object x, object y)
        {
            DiagramItem first = x as DiagramItem,
                        second = y as DiagramItem;

            // Arguments that are not DiagramItem become null and throw NullReferenceException
            // here.
            return first.RuntimeIndex - second.RuntimeIndex;
        }
    }
}
