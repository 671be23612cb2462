using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The base of elements that draw a DiagramNode in their OnRender; the node is set through
	/// the Node property (e.g. bound in a node template), the redraw follows its changes.
	/// Written from its one caller, the designer metadata (029), which hides it from the
	/// toolbox; it stands in no part. ItemRenderer's OnItemPropertyChanged, which nothing else calls, is
	/// the Node property's callback: it moves the redraw handlers to the new node.
	/// </summary>
	public class NodeRenderer : ItemRenderer
	{
		/// <summary>
		/// Identifies the <see cref="Node"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NodeProperty = DependencyProperty.Register(
			"Node", typeof(DiagramNode), typeof(NodeRenderer), new FrameworkPropertyMetadata(null, OnItemPropertyChanged));

		/// <summary>
		/// Gets or sets the node this element renders.
		/// </summary>
		public DiagramNode Node
		{
			get { return (DiagramNode)GetValue(NodeProperty); }
			set { SetValue(NodeProperty, value); }
		}

		/// <summary>
		/// Gets the rendered node.
		/// </summary>
		public override DiagramItem Item
		{
			get { return Node; }
		}
	}
}
