/*
 * Bit flags for inheritance operations, combined with bitwise OR; None sets no bit.
 */
namespace IxvoTran.UI
{
    [System.Flags]
    internal enum InheritanceOperation
    {
        Destroy = 1,

        Copy = 2,

        Merge = 4,

        All = 15,

        None = 0
    }
}
