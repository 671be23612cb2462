/*
 * Two factories that keep all of their base class's lookup, caching and finalizing logic. They
 * change only the concrete node and link types produced, by overriding the protected creation
 * hooks.
 */
using System.Collections;
using System.Collections.Generic;

using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// Factory for reversed layouts; creates reversed nodes and links.
    /// </summary>
    internal class ReversedFactory : StraightFactory
    {
        public ReversedFactory(IEnumerable elements)
            : base(elements)
        {
        }

        /// <summary>
        /// The base CreateNode(object, ...) calls this hook when it needs a fresh node, so a
        /// reversed node is built in its place.
        /// </summary>
        protected override FCNode CreateNode()
        {
            return new ReversedFCNode();
        }

        protected override FCLink CreateLink()
        {
            return new ReversedFCLink();
        }
    }

    internal class ReversedVirtualFactory : VirtualFactory
    {
        public ReversedVirtualFactory(IEnumerable items)
            : base(items)
        {
        }

        /// <summary>
        /// The virtual base factory calls this hook for each new node, so a reversed virtual node
        /// is built in its place.
        /// </summary>
        protected override VirtualFCNode CreateNode()
        {
            return new ReversedVirtualFCNode();
        }

        protected override VirtualFCLink CreateLink()
        {
            return new ReversedVirtualFCLink();
        }
    }
}
