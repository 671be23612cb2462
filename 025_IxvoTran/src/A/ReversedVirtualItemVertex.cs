namespace A {
	/// <summary>
	/// Reversed-direction VirtualItemVertex: in-links and out-links are swapped.
	/// </summary>
	internal class ReversedVirtualItemVertex : VirtualItemVertex {

		public ReversedVirtualItemVertex() {
			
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
