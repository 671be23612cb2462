using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Diagramming.Silverlight.Lanes {
	/// <summary>
	/// Represents the column headers of the <see cref="LaneGrid"/> control.
	/// </summary>
	public class LaneGridHeaderPresenter : Control {

		/// <summary>
		/// Initializes a new instance of the LaneGridHeaderPresenter class.
		/// </summary>
		public LaneGridHeaderPresenter() {
			// Points the control at its default theme style keyed by this type, so the template
			// comes from the generic resources.
			this.DefaultStyleKey = typeof(LaneGridHeaderPresenter);
		}
	}
}
