using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// A single line across the whole width of a page, 
	/// which indicates a page break at that location.
	/// </summary>
	[System.ComponentModel.Description("A single line across the whole width of a page, "+
		"which indicates a page break at that location.")]
	public class PageBreak : ReportItem
	{
		#region PageBreak()
		public PageBreak()
		{

		}
		#endregion

		#region PageBreak(PageBreak page)
		/// <summary>
		/// Initializes a new instance of PageBreak class 
		/// with the values of another one.
		/// </summary>
		internal PageBreak(PageBreak page)
			: base(page)
		{

		}
		#endregion

		#region void Render(Rect rect, RenderTargetContext device)
		/// <summary>
		/// Renders the report element on a specified device, within the specified rectangle.
		/// </summary>
		/// <param name="rect">Rectangle, relative to its parent, where the report element is rendered.</param>
		/// <param name="device">Device on which the report element is rendered.</param>
		internal override void Render(Rect rect, RenderTargetContext device)
		{
		}
		#endregion

		#region override ReportItem CopyFor(RenderContext rule)
		/// <summary>
		/// Resets the report element to its initial state.
		/// </summary>
		/// <returns>A report element in its initial state that is not linked to any value sources.</returns>
		internal override ReportItem CopyFor(RenderContext rule)
		{
			// A page break carries no data or fonts, so copying ignores the scope entirely.
			return new PageBreak(this);
		}
		#endregion

		#region override LayoutNode BeginLayout (LayoutNode prev)
		/// <summary>
		/// Assembles all report elements in the row and breaks them into rows.
		/// </summary>
		/// <param name="prev">Links the row to the previous one in the page.</param>
		/// <returns>An assembly of the current row, linked to the previous one.</returns>
		internal override LayoutNode BeginLayout(LayoutNode prev)
		{
			// A collapsed break is skipped completely and forces no new page, whereas Hidden still
			// breaks.
			if (Visibility == Visibility.Collapsed)
				return null;
			// The break draws nothing itself; its effect comes only from this layout node.
			return new PageBreakLayout(this, prev);
		}
		#endregion
	}
}
