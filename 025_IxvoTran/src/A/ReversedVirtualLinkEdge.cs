/*
 * Edge over a GS item whose Origin and Destination swap those of VirtualLinkEdge; its fields and
 * other members stay unchanged.
 */
using IxvoTran.Geometry2D;
using System.Windows;

namespace A
{
    internal class ReversedVirtualLinkEdge : VirtualLinkEdge
    {
        public ReversedVirtualLinkEdge()
        {
        }

        public override TT Origin
        {
            get
            {
                return base.Destination;
            }
        }

        public override TT Destination
        {
            get
            {
                return base.Origin;
            }
        }
    }

}
