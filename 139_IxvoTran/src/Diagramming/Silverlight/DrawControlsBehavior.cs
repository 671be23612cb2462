using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Allows the user to use the mouse to create a diagram control and places it on the diagram surface.
	/// The type of control created by the behavior is specified by the DefaultControlType property of the <see cref="Diagram"/> control.
	/// </summary>
	public class DrawControlsBehavior : DrawNodesBehavior {
		/// <summary>
		/// Initializes a new instance of the DrawControlsBehavior class.
		/// </summary>
		public DrawControlsBehavior(Diagram diagram)
			: base(diagram) {
		}

		/// <summary>
		///  Creates a control node.
		/// </summary>
		/// <returns>A <see cref="DiagramNode"/> object of type <see cref="ControlNode"/>.</returns>
		protected internal override DiagramNode CreateNode() {
			// Instantiates whatever control type the diagram's DefaultControlType names at draw
			// time, so changing that property affects only controls drawn afterwards.
			return new ControlNode( this.Diagram, ControlNode.InstantiateControl(this.Diagram.DefaultControlType));
		}
	}
}
