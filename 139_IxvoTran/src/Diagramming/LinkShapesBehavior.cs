#if (!SILVERLIGHT)
using System.Windows.Threading;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A built-in behavior used to draw links between shapes in a diagram.
	/// </summary>
	public class LinkShapesBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Initializes a new instance of the LinkShapesBehavior class.
		/// </summary>
		/// <param name="diagram">The diagram the behavior is attached to</param>
		protected internal LinkShapesBehavior(Diagram diagram) : 
			base(diagram)
		{
		}

		/// <summary>
		/// Create a ShapeNode for use as origin or destination of the link.
		/// </summary>
		/// <returns>A ShapeNode instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			return new ShapeNode(Diagram);
		}
	}
}
