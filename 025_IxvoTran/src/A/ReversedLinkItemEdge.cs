/*
 * Link edge seen backward: Origin and Destination, and their anchored flags, are swapped, while
 * the wrapped link and its points stay as they are.
 */
namespace A {
	internal class ReversedLinkItemEdge : LinkItemEdge {

		public ReversedLinkItemEdge() {
			
		}

		public override WI Origin {
			get {
				return base.Destination;
			}
		}

		public override WI Destination {
			get {
				return base.Origin;
			}
		}

		public override bool OriginAnchored {
			get {
				return Link.DestinationAnchor != -1;
			}
		}

		public override bool DestinationAnchored {
			get {
				return Link.OriginAnchor != -1;
			}
		}

	}

}
