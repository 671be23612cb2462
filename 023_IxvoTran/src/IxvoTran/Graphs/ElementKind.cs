/*
 * Declares four element kinds, numbered zero to three by default.
 */
namespace IxvoTran.Graphs
{
    internal enum ElementKind
    {
        First,
        Second,
        Third,
        Fourth,
    }
}
