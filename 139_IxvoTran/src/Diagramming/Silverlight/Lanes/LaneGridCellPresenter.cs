using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Diagramming.Silverlight.Lanes {
	/// <summary>
	/// Represents the row cells of the <see cref="LaneGrid"/> control.
	/// </summary>
	public class LaneGridCellPresenter : Control {

		/// <summary>
		/// Initializes a new instance of the LaneGridCellPresenter class.
		/// </summary>
		public LaneGridCellPresenter() {
			// Points the control at its default theme style keyed by this type.
			this.DefaultStyleKey = typeof(LaneGridCellPresenter);
		}
	}
}
