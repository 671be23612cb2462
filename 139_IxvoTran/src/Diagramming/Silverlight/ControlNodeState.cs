using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Stores the state of a control node.
	/// </summary>
	public class ControlNodeState : DiagramNodeState
	{
		/// <summary>
		/// Keeps the hosted element itself rather than a copy of its properties.
		/// </summary>
		internal FrameworkElement control;
	}
}
