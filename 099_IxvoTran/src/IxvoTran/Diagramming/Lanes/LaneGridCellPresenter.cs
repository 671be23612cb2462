/*
 * A templated control with no logic of its own; its appearance comes from the default style keyed
 * by its type.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Controls;

namespace IxvoTran.Diagramming.Lanes
{
	public class LaneGridCellPresenter
		: Control
	{
		public LaneGridCellPresenter()
		{
			DefaultStyleKey = typeof(LaneGridCellPresenter);
		}
	}
}
