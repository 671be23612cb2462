using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf.Fluent
{
	/// <summary>
	/// Provides a fluent-style API for setting ShapeNode properties.
	/// </summary>
	public static class ShapeNodeExtensions
	{
		/// <summary>
		/// Gets or sets the predefined shape that will be used to draw this node.
		/// </summary>
		public static T Shape<T>(this T shapeNode, Shape value)
			where T : ShapeNode
		{
			// Generic T keeps the concrete ShapeNode subtype, so subtype-only extensions can
			// follow in the same chain.
			shapeNode.Shape = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets diagram item's visual rotation angle in degrees.
		/// </summary>
		public static T ShapeOrientation<T>(this T shapeNode, double value)
			where T : ShapeNode
		{
			// The value is passed through unchanged; any normalisation of the angle is left to
			// ShapeNode itself.
			shapeNode.ShapeOrientation = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether to flip the shape horizontally when flipping is allowed.
		/// </summary>
		public static T FlipX<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.FlipX = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether to flip the shape vertically when flipping is allowed.
		/// </summary>
		public static T FlipY<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.FlipY = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether the node can be flipped along each axis.
		/// </summary>
		public static T AllowFlip<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			// FlipX and FlipY only take effect while flipping is allowed, so the order of these
			// calls in a chain does not matter.
			shapeNode.AllowFlip = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether to rotate the node's text when the shape is rotated.
		/// </summary>
		public static T RotateText<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.RotateText = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether to rotate the node's image when the shape is rotated.
		/// </summary>
		public static T RotateImage<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.RotateImage = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets the node's image.
		/// </summary>
		/// <remarks>
		/// Note that the image must be frozen to support multi-threaded usage.
		/// </remarks>
		public static ShapeNode Image(this ShapeNode shapeNode, ImageSource value)
		{
			// This overload returns ShapeNode rather than T, so a chain that reaches it loses any
			// derived node type from here on.
			shapeNode.Image = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets the node's image alignment.
		/// </summary>
		public static ShapeNode ImageAlign(this ShapeNode shapeNode, ImageAlign value)
		{
			// Returns ShapeNode rather than T, so a chain that reaches it continues as a plain
			// ShapeNode.
			shapeNode.ImageAlign = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether this node is transparent.
		/// </summary>
		public static T Transparent<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.Transparent = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets the format used when drawing node's text.
		/// </summary>
		public static T TextFormat<T>(this T shapeNode, StringFormat value)
			where T : ShapeNode
		{
			shapeNode.TextFormat = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether to parse node's text for markup symbols.
		/// </summary>
		public static ShapeNode EnableStyledText(this ShapeNode shapeNode, bool value)
		{
			// Not generic: the chain continues typed as ShapeNode from here.
			shapeNode.EnableStyledText = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether to layout the text in a polygon or fit it in the bounds.
		/// </summary>
		public static T PolygonalTextLayout<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.PolygonalTextLayout = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets node's text orientation in degrees. Can be a value between -180 and 180.
		/// </summary>
		public static T TextRotationAngle<T>(this T shapeNode, double value)
			where T : ShapeNode
		{
			// No range check is made here; the -180 to 180 range stated above is not enforced by
			// this method.
			shapeNode.TextRotationAngle = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets the node's custom drawing callback.
		/// </summary>
		public static ShapeNode CustomDraw(this ShapeNode shapeNode, CustomDraw value)
		{
			// Returns ShapeNode rather than T, so members only on a derived node type cannot
			// follow this call in the chain.
			shapeNode.CustomDraw = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether the image should be clipped at the boundaries of the shapenode.
		/// </summary>
		public static T ClipImage<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.ClipImage = value;
			return shapeNode;
		}

		/// <summary>
		/// Gets or sets whether the text should be clipped at the boundaries of the shapenode.
		/// </summary>
		public static T ClipText<T>(this T shapeNode, bool value)
			where T : ShapeNode
		{
			shapeNode.ClipText = value;
			return shapeNode;
		}

	}
}
