/*
 * Fluent setters for SvgNode. Each one writes one property and returns the same node, so the
 * derived node type carries through a chain.
 */
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Svg;

namespace IxvoTran.Diagramming.Fluent
{
	#region SvgNodeExtensions

	public static class SvgNodeExtensions
	{
		public static T Content<T>(this T svgNode, SvgContent value) where T : SvgNode
		{
			svgNode.Content = value;
			return svgNode;
		}

		public static T ContentAlign<T>(this T svgNode, ImageAlign value) where T : SvgNode
		{
			svgNode.ContentAlign = value;
			return svgNode;
		}

		/// <summary>
		/// The URL string is stored as given. Nothing is loaded or checked here.
		/// </summary>
		public static T SvgUrl<T>(this T svgNode, string value) where T : SvgNode
		{
			svgNode.SvgUrl = value;
			return svgNode;
		}
	}

	#endregion
}
