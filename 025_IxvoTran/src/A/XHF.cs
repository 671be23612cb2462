namespace A {
	/// <summary>
	/// Reversed GT link: origin and destination are swapped.
	/// </summary>
	internal class XHF : VHF {

		public XHF() {
			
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
