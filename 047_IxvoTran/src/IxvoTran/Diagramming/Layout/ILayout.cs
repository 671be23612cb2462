// Missing from 047: the interface every public layout implements (Layout.cs), written from its
// implementer as 025's and 139's copies of it stand for their platforms.
namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Arranges diagram items.
	/// </summary>
	public interface ILayout
	{
		bool Arrange(Diagram diagram);

		LayoutNode LayoutNode { get; set; }

		LayoutLink LayoutLink { get; set; }
	}
}
