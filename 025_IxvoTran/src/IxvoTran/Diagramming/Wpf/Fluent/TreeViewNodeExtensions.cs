using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf.Fluent
{
	/// <summary>
	/// Provides a fluent-style API for setting TreeViewNode properties.
	/// </summary>
	public static class TreeViewNodeExtensions
	{
		/// <summary>
		/// Gets or sets image that will be drawn next to node's text when node is contracted.
		/// </summary>
		/// <remarks>
		/// Note that ImageSource must be frozen when working in a multi-threaded environment.
		/// </remarks>
		public static T CaptionImage<T>(this T treeViewNode, ImageSource value)
			where T : TreeViewNode
		{
			// The ImageSource is stored as given; freezing it for multi-threaded use is left to
			// the caller.
			treeViewNode.CaptionImage = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets node's caption text when in contracted state.
		/// </summary>
		public static TreeViewNode Caption(this TreeViewNode treeViewNode, string value)
		{
			// Not generic: any later calls in the chain see only TreeViewNode.
			treeViewNode.Caption = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets whether to parse the node's caption for markup symbols.
		/// </summary>
		public static TreeViewNode EnableStyledText(this TreeViewNode treeViewNode, bool value)
		{
			treeViewNode.EnableStyledText = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets the height of the caption area.
		/// </summary>
		public static TreeViewNode CaptionHeight(this TreeViewNode treeViewNode, double value)
		{
			// Passed through unchanged; no check is made here for negative or zero heights.
			treeViewNode.CaptionHeight = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets the vertical scrollbar's position.
		/// </summary>
		public static T ScrollPosition<T>(this T treeViewNode, double value)
			where T : TreeViewNode
		{
			// The value is handed to the node as is; no range is checked here.
			treeViewNode.ScrollPosition = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets a StringFormat used to draw and measure item captions.
		/// </summary>
		public static TreeViewNode TextFormat(this TreeViewNode treeViewNode, StringFormat value)
		{
			treeViewNode.TextFormat = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets the brush used to paint the node's caption.
		/// </summary>
		public static TreeViewNode CaptionBrush(this TreeViewNode treeViewNode, Brush value)
		{
			treeViewNode.CaptionBrush = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets the brush used to paint the node's caption.
		/// </summary>
		public static TreeViewNode CaptionBrush(this TreeViewNode treeViewNode, Color color)
		{
			// A new SolidColorBrush is created on every call, so nodes set this way never share a
			// brush instance.
			treeViewNode.CaptionBrush = new SolidColorBrush(color);
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets the brush used to paint the node's caption.
		/// </summary>
		public static TreeViewNode CaptionBrush(this TreeViewNode treeViewNode, 
			Color color1, Color color2, float angle)
		{
			// The angle is in degrees, as taken by LinearGradientBrush; for example, 90 runs the
			// gradient from color1 at the top to color2 at the bottom.
			treeViewNode.CaptionBrush = new LinearGradientBrush(color1, color2, angle);
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets node's connection style - straight lines or tree-like lines.
		/// </summary>
		public static T ConnectionStyle<T>(this T treeViewNode, TreeViewConnectionStyle value)
			where T : TreeViewNode
		{
			treeViewNode.ConnectionStyle = value;
			return treeViewNode;
		}

		/// <summary>
		/// Gets or sets the shape used to draw the node.
		/// </summary>
		public static TreeViewNode Shape(this TreeViewNode treeViewNode, SimpleShape value)
		{
			treeViewNode.Shape = value;
			return treeViewNode;
		}

	}
}
