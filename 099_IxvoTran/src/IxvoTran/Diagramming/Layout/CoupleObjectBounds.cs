/*
 * Pairs an object with the Rect it occupies; as a struct, assigning it copies both fields.
 */
namespace IxvoTran.Diagramming.Layout
{
    internal struct CoupleObjectBounds
    {
        public object customer;
        public Windows.Foundation.Rect bounds;


        public CoupleObjectBounds(object customer, Windows.Foundation.Rect bounds)
        {
            this.customer = customer;
            this.bounds = bounds;
        }
    }
}
