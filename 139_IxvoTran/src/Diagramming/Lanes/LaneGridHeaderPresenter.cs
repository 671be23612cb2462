/*
 * A control with no logic of its own; its look comes from the default style keyed to its own type.
 */
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Printing;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Diagramming.Lanes
{
    public class LaneGridHeaderPresenter : Control
    {
        public LaneGridHeaderPresenter()
        {
            this.DefaultStyleKey = typeof(LaneGridHeaderPresenter);
		}
	}
}
