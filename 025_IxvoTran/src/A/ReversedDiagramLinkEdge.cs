/*
 * Presents a DiagramLink in the opposite direction: Origin and Destination swap, and so do the two
 * anchor flags, while the stored link and its points stay as they are.
 */
using IxvoTran.Geometry2D;
using System.Windows;

namespace A
{
    internal class ReversedDiagramLinkEdge : DiagramLinkEdge
    {
        public ReversedDiagramLinkEdge()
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

        public override bool OriginAnchored
        {
            get
            {
                // Origin here is the link's destination, so its anchor flag reads
                // DestinationAnchor.
                return this.Link.DestinationAnchor != -1;
            }
        }

        public override bool DestinationAnchored
        {
            get
            {
                return this.Link.OriginAnchor != -1;
            }
        }
    }

}
