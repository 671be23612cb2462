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
	/// Links containers by drawing a line between them.
	/// </summary>
	public class LinkContainersBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkContainersBehavior"/> class
		/// for a specified diagram.
		/// </summary>
		protected internal LinkContainersBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Creates a node of appropriate type.
		/// </summary>
		protected internal override DiagramNode CreateNode()
		{
			// Nodes drawn on empty space by this behavior are containers.
			return new ContainerNode(Diagram);
		}
	}
}
