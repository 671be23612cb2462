/*
 * Vertex with OutLinks and InLinks swapped, so traversals follow links against their direction.
 */
namespace A {
	internal class ReversedNodeItemVertex : DEF {

		public ReversedNodeItemVertex() {
			
		}

		public override BI OutLinks {
			get {
				return base.InLinks;
			}
		}

		public override BI InLinks {
			get {
				return base.OutLinks;
			}
		}

	}

}
