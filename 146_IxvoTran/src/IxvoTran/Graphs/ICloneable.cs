/*
 * Declares a Clone method that returns object, so callers must cast.
 */
namespace IxvoTran.Graphs
{
    public interface ICloneable
    {
        object Clone();
    }
}
