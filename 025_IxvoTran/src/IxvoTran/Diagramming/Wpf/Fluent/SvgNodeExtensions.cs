using IxvoTran.Svg;

namespace IxvoTran.Diagramming.Wpf.Fluent
{
	/// <summary>
	/// Provides a fluent-style API for setting SvgNode properties.
	/// </summary>
	public static class SvgNodeExtensions
	{
		/// <summary>
		/// Gets or sets the SvgContent object that will draw the node.
		/// </summary>
		public static T Content<T>(this T svgNode, SvgContent value)
			where T : SvgNode
		{
			// Generic T preserves the concrete SvgNode subtype across chained calls.
			svgNode.Content = value;
			return svgNode;
		}

		/// <summary>
		/// Gets or sets the alignment of the SVG content within the node.
		/// </summary>
		public static T ContentAlign<T>(this T svgNode, ImageAlign value)
			where T : SvgNode
		{
			svgNode.ContentAlign = value;
			return svgNode;
		}

		/// <summary>
		/// Gets or sets the URI of the SVG file that will be loaded
		/// in this content object.
		/// </summary>
		public static T SvgUrl<T>(this T svgNode, string value)
			where T : SvgNode
		{
			// Only the URL string is stored here; no loading or validation is done in this method.
			svgNode.SvgUrl = value;
			return svgNode;
		}

	}
}
