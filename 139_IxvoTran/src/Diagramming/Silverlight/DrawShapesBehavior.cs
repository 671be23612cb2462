using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Allows the user to use the mouse to create a <see cref="ShapeNode"/> and place it on the diagram canvas.
	/// </summary>
	public class DrawShapesBehavior : DrawNodesBehavior {

		/// <summary>
		/// Initializes a new instance of the DrawShapesBehavior class.
		/// </summary>
		protected internal DrawShapesBehavior(Diagram diagram)
			: base(diagram) {

		}

		/// <summary>
		///  Creates a shape node.
		/// </summary>
		/// <returns>A <see cref="DiagramNode"/> object of type <see cref="ShapeNode"/>.</returns>
		protected internal override DiagramNode CreateNode() {
			// Returns a plain ShapeNode; the diagram's defaults decide its shape and styling.
			return new ShapeNode(this.Diagram);
		}
	}
}
