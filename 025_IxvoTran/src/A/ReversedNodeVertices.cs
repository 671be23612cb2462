/*
 * Reversed vertex types that swap the in-link and out-link lists of their base classes, so code
 * walking OutLinks follows links against their diagram direction.
 */
using IxvoTran.Geometry2D;
using System.Windows;

namespace A
{
    internal class ReversedDiagramNodeVertex : DiagramNodeVertex
    {
        public ReversedDiagramNodeVertex()
        {
        }

        public override VT OutLinks
        {
            get
            {
                // Out-links here are the base's in-links, so a walk from this vertex reaches the
                // nodes that link to it.
                return base.InLinks;
            }
        }

        public override VT InLinks
        {
            get
            {
                return base.OutLinks;
            }
        }
    }

    /// <summary>
    /// Reversed-direction counterpart for VirtualNodeVertex vertices; in- and out-links are swapped.
    /// </summary>
    internal class ReversedVirtualNodeVertex : VirtualNodeVertex
    {
        public ReversedVirtualNodeVertex()
        {
        }

        public override VT OutLinks
        {
            get
            {
                return base.InLinks;
            }
        }

        public override VT InLinks
        {
            get
            {
                return base.OutLinks;
            }
        }
    }

}
