/*
 * Assigns Visio content to a VisioNode and returns the node, keeping its derived type for
 * chaining.
 */
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Fluent
{
	#region VisioNodeExtensions

	public static class VisioNodeExtensions
	{
		public static T Content<T>(this T visioNode, VisioContent value) where T : VisioNode
		{
			visioNode.Content = value;
			return visioNode;
		}
	}

	#endregion
}
