namespace A {
	/// <summary>
	/// Reversed-direction QEF: in-links and out-links are swapped.
	/// </summary>
	internal class EHF : QEF {

		public EHF() {
			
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
