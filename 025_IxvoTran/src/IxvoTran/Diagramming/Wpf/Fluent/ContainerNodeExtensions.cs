namespace IxvoTran.Diagramming.Wpf.Fluent
{
	using System.Windows.Media;

	/// <summary>
	/// Provides extension methods for a container node.
	/// </summary>
	public static class ContainerNodeExtensions
	{
		/// <summary>
		/// Gets or sets the Pen used to highlight the container.
		/// </summary>		
		public static T HighlightPen<T>(this T containerNode, System.Windows.Media.Pen value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.HighlightPen = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the size of the margins between the diagram node's bounds and the bounds of its child nodes.
		/// </summary>
		public static T Margin<T>(this T containerNode, double value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			// This takes one double, so it sets the same margin value on all sides.
			containerNode.Margin = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the minimum dimensions of the container.
		/// </summary>
		public static T MinimumSize<T>(this T containerNode, System.Windows.Size value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.MinimumSize = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the text label of the node caption.
		/// </summary>		
		public static IxvoTran.Diagramming.Wpf.ContainerNode Caption(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, string value)
		{
			// This helper is not generic and returns ContainerNode, so chains on derived container
			// types continue with only ContainerNode members.
			containerNode.Caption = value;
			return containerNode;
		}

        /// <summary>
        /// Gets or sets the brush that is used to draw the node caption text.
        /// </summary>
        public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionBrush(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, System.Windows.Media.Brush value)
        {
            // This is non-generic like Caption, so the chain continues typed as ContainerNode.
            containerNode.CaptionBrush = value;
            return containerNode;
        }

        /// <summary>
        /// Gets or sets the brush that is used to draw the node caption text.
        /// </summary>
        public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionBrush(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, System.Windows.Media.Color color)
        {
            // A new SolidColorBrush is made on each call.
            containerNode.CaptionBrush = new System.Windows.Media.SolidColorBrush(color);
            return containerNode;
        }

        /// <summary>
        /// Gets or sets the brush that is used to draw the node caption text.
        /// </summary>
        public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionBrush(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle)
        {
            // The float angle widens to double and is in degrees. 0 runs color1 to color2 left to
            // right.
            containerNode.CaptionBrush = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
            return containerNode;
        }

		/// <summary>
		/// Gets or sets the node caption height.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionHeight(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, double value)
		{
			containerNode.CaptionHeight = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the brush that defines the background of the node caption.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionBackBrush(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, System.Windows.Media.Brush value)
		{
			// This is non-generic, so the result is typed as ContainerNode.
			containerNode.CaptionBackBrush = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the brush that defines the background of the node caption.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionBackBrush(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, System.Windows.Media.Color color)
		{
			containerNode.CaptionBackBrush = new System.Windows.Media.SolidColorBrush(color);
			// A new brush is made on each call, so containers do not share one brush object.
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the brush that defines the background of the node caption.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionBackBrush(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle)
		{
			containerNode.CaptionBackBrush = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
			// The gradient angle is in degrees, with the same rules as the other gradient
			// overloads.
			return containerNode;
		}

		/// <summary>
		/// A reference to a StringFormat object that determines text style
		/// for the node's caption.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.ContainerNode CaptionFormat(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, IxvoTran.Diagramming.Wpf.StringFormat value)
		{
			// The StringFormat is assigned as it is passed, with no copy made here.
			containerNode.CaptionFormat = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this container node should be rendered in folded or expanded state.
		/// </summary>
		public static T Folded<T>(this T containerNode, bool value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			// Folded sets the current state and Foldable sets whether folding is allowed. Each
			// helper writes only its own property.
			containerNode.Folded = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the container can be folded and unfolded.
		/// </summary>
		public static T Foldable<T>(this T containerNode, bool value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.Foldable = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the container node size is adjusted so
		/// no empty area is left and no children node is cropped.
		/// </summary>
		public static T AutoShrink<T>(this T containerNode, bool value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.AutoShrink = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the shape of the node.
		/// </summary>
		public static IxvoTran.Diagramming.Wpf.ContainerNode Shape(this IxvoTran.Diagramming.Wpf.ContainerNode containerNode, IxvoTran.Diagramming.Wpf.SimpleShape value)
		{
			// This is non-generic and returns ContainerNode. TableNode's Shape helper keeps T
			// instead.
			containerNode.Shape = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets the radius of the rounded corners of this shape.
		/// </summary>
		public static T CornerRadius<T>(this T containerNode, double value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.CornerRadius = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets whether a drag-and-drop operation can add child items to this node.
		/// </summary>
		public static T AllowAddChildren<T>(this T containerNode, bool value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.AllowAddChildren = value;
			return containerNode;
		}

		/// <summary>
		/// Gets or sets whether drag-and-drop operation can remove child items of this node.
		/// </summary>
		public static T AllowRemoveChildren<T>(this T containerNode, bool value) where T : IxvoTran.Diagramming.Wpf.ContainerNode
		{
			containerNode.AllowRemoveChildren = value;
			return containerNode;
		}
	}
}
