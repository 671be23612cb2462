/*
 * Declares internal phase and rank enums and a node-matching predicate delegate.
 */
using IxvoTran.Graphs;

namespace Layout
{
    internal enum Phase
    {
        Alpha,
        Beta,
        Gamma,
        Delta
    }

    /// <summary>
    /// A predicate matching a node.
    /// </summary>
    internal delegate bool NodePredicate<T>(NodeCollection<T>.Node2 node);

    internal enum Rank
    {
        /// <summary>
        /// Ranks start at 1, so default(Rank) is 0, which is no named member.
        /// </summary>
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4
    }
}
