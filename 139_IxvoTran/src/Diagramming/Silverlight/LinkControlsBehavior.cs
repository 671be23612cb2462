using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Allows the user to use the mouse to create a diagram control and places it on the diagram surface.
	/// The type of control created by the behavior is specified by the DefaultControlType property of the Diagram control.
	/// </summary>
	public class LinkControlsBehavior : LinkNodesBehavior {
	
		/// <summary>
		/// Initializes a new instance of the LinkControlsBehavior class.
		/// </summary>
		public LinkControlsBehavior(Diagram diagram)
			: base(diagram) {

		}

		/// <summary>
		///  Creates a control node.
		/// </summary>
		/// <returns>A <see cref="DiagramNode"/> object of type ControlNode.</returns>
		protected internal override DiagramNode CreateNode() {
			// The control type comes from the diagram's DefaultControlType at creation, so the
			// node matches the diagram's current setting.
			return new ControlNode(this.Diagram, ControlNode.InstantiateControl(Diagram.DefaultControlType));
		}
	}
}
