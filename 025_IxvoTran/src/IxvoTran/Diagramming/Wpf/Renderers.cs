using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The renderers an application can set to draw the icons of the item manipulators (expand
	/// buttons, fold icons, page arrows, table scroll buttons) itself; null keeps the default
	/// drawing. Written from the manipulators that read them.
	/// </summary>
	public static class Renderers
	{
		/// <summary>Gets or sets the renderer of the expand buttons of nodes.</summary>
		public static ExpandIconRenderer ExpandIconRenderer { get; set; }

		/// <summary>Gets or sets the renderer of the fold icons of containers.</summary>
		public static FoldIconRenderer FoldIconRenderer { get; set; }

		/// <summary>Gets or sets the renderer of the page arrows of paged containers.</summary>
		public static PageIconRenderer PageIconRenderer { get; set; }

		/// <summary>Gets or sets the renderer of the scroll buttons of tables.</summary>
		public static ScrollIconRenderer ScrollIconRenderer { get; set; }
	}

	/// <summary>Draws the expand buttons of nodes.</summary>
	public abstract class ExpandIconRenderer
	{
		/// <summary>Gets or sets the size of the button; null keeps the default size.</summary>
		public double? Size { get; set; }

		/// <summary>Draws the button of the node in the rectangle; returns false to draw the default one.</summary>
		public abstract bool Render(DiagramNode node, DrawingContext graphics, Rect bounds);
	}

	/// <summary>Draws the fold icons of containers.</summary>
	public abstract class FoldIconRenderer
	{
		/// <summary>Gets or sets where the icon is placed in the caption.</summary>
		public AlignmentX Alignment { get; set; } = AlignmentX.Right;

		/// <summary>Draws the icon of the container in the rectangle; returns false to draw the default one.</summary>
		public abstract bool Draw(ContainerNode node, DrawingContext graphics, Rect bounds);
	}

	/// <summary>Draws the page arrows of paged containers.</summary>
	public abstract class PageIconRenderer
	{
		/// <summary>Draws the arrows of the container; returns false to draw the default ones.</summary>
		public abstract bool Render(PagedContainerNode node, DrawingContext graphics, Rect previous, Rect next);
	}

	/// <summary>Draws the scroll buttons of tables.</summary>
	public abstract class ScrollIconRenderer
	{
		/// <summary>Gets or sets the width of the buttons; null keeps the default width.</summary>
		public double? Width { get; set; }

		/// <summary>Draws the buttons of the table in the rectangle; returns false to draw the default ones.</summary>
		public abstract bool Render(TableNode table, DrawingContext graphics, Rect bounds);
	}
}
