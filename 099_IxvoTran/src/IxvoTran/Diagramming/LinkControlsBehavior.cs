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
	/// Links controls by drawing a line between them.
	/// </summary>
	public class LinkControlsBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkControlsBehavior"/> class
		/// for a specified diagram.
		/// </summary>
		public LinkControlsBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Creates a node of appropriate type.
		/// </summary>
		protected internal override DiagramNode CreateNode()
		{
			// The hosted control's type is read from Diagram.DefaultControlType each time a node
			// is created.
			return new ControlNode(Diagram, ControlNode.CreateControl(Diagram.DefaultControlType));
		}
	}
}
