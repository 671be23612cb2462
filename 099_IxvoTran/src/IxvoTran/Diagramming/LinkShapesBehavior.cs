using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Links shapes by drawing a line between them.
	/// </summary>
	public class LinkShapesBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkShapesBehavior"/> class
		/// for a specified diagram.
		/// </summary>
		protected internal LinkShapesBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Creates a node of appropriate type.
		/// </summary>
		protected internal override DiagramNode CreateNode()
		{
			// Nodes drawn on empty space by this behavior are shape nodes.
			return new ShapeNode(Diagram);
		}
	}
}
