using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;


using IxvoTran.Diagramming.Serialization;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Stores the state of a ControlNode.
	/// </summary>
	public class ControlNodeState : DiagramNodeState
	{
		/// <summary>
        ///  Internal field; do not use.
		/// The control rendering the state of the node that the snapshot
		/// represents.
		/// </summary>
		internal FrameworkElement control;
	}
}
