namespace IxvoTran.Diagramming.Wpf.Fluent
{
	/// <summary>
	/// Provides a fluent-style API for setting VisioNode properties.
	/// </summary>
	public static class VisioNodeExtensions
	{
		/// <summary>
		/// Gets or sets the VisioContent that will draw the node.
		/// </summary>
		public static T Content<T>(this T visioNode, VisioContent value)
			where T : VisioNode
		{
			// Generic T preserves the concrete VisioNode subtype in a chain.
			visioNode.Content = value;
			return visioNode;
		}

	}
}
