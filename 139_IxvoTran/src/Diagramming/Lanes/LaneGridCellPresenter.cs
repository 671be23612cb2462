using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Renders a LaneGridCellPresenter diagram node.
	/// </summary>
	public class LaneGridCellPresenter : Control
	{
		/// <summary>
		/// Creates a new LaneGridCellPresenter instance.
		/// </summary>
		public LaneGridCellPresenter()
			: base()
		{
			// Makes the control take its template from the default style keyed to this type.
			this.DefaultStyleKey = typeof(LaneGridCellPresenter);
		}
	}
}
