/*
 * VirtualItemEdge with Origin and Destination swapped. Its Points, bounds and opposite-end lookup
 * still use the unswapped fields.
 */
namespace A {
	internal class ReversedVirtualItemEdge : VirtualItemEdge {

		public ReversedVirtualItemEdge() {
			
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

	}

}
