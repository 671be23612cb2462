/*
 * Names four sides, with default values Left 0, Top 1, Right 2, Bottom 3.
 */
namespace IxvoTran.Graphs
{
    internal enum Side
    {
        Left, 
        Top, 
        Right, 
        Bottom
    }
}
