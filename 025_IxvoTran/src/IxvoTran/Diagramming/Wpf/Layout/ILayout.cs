/*
 * Arranges a plain or data-bound diagram; two properties hold node and link arrangement delegates.
 */
namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Arranges diagram items.
	/// </summary>
	public interface ILayout
	{
		bool Arrange(Diagram diagram);

		bool Arrange(DataBoundDiagram diagram);

		LayoutNode LayoutNode { get; set; }

		LayoutLink LayoutLink { get; set; }
	}
}
