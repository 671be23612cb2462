/*
 * Names the four kinds of change a collection can report, numbered 0 to 3 in order.
 */
namespace IxvoTran.Scheduling
{
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Reset,
    }
}
