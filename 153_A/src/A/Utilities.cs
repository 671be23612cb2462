using System.Xml.XPath;

namespace A
{
    /// <summary>
    /// Recursive function type that is used in Recurse method.
    /// </summary>
    /// <param name="node">The node being iterated by Recurse</param>
    /// <param name="param">The parameter passed to Recurse</param>
    /// <returns>Iteration should be stopped</returns>
    internal delegate bool RecurseFunction<T>(MWY node, T param);

    /// <summary>
    /// Interface allowing common access to different types of nodes.
    /// </summary>
    internal interface INodeAdapter
    {
        /// <summary>
        /// Whether the node has a subnode with the given name.
        /// </summary>
        /// <param name="name">The subnode to check.</param>
        /// <returns>True if the node has the given subnode.</returns>
        bool HasNode(string name);

        /// <summary>
        /// Gets the named subnode.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        object GetNode(string name);
    }
}
