/*
 * Adds the hosted XAML element to the diagram node state.
 */
namespace IxvoTran.Diagramming
{
    public class ControlNodeState : DiagramNodeState
	{
		internal Windows.UI.Xaml.FrameworkElement content;

		public ControlNodeState()
		{
		}
	}
}
