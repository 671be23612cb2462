using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Allows the user to use the mouse to create a container node and place it on the diagram canvas.
	/// </summary>
	public class DrawContainersBehavior : DrawNodesBehavior {
		/// <summary>
		/// Initializes a new instance of the DrawContainersBehavior class.
		/// </summary>
		protected internal DrawContainersBehavior(Diagram diagram)
			: base(diagram) {

		}

		/// <summary>
		///  Creates a container node.
		/// </summary>
		/// <returns>A <see cref="DiagramNode"/> object of type <see cref="ContainerNode"/>.</returns>
		protected internal override DiagramNode CreateNode() {
			// Each drag produces a fresh ContainerNode bound to this behavior's diagram; the base
			// class handles placement and sizing.
			return new ContainerNode(this.Diagram);
		}
	}
}
