namespace IxvoTran.DataViews.Wpf
{
	using System.Windows.Controls;

	/// <summary>
	/// The rows panel of the grids: a virtualizing stack panel that scrolls by rows and makes only
	/// the visible rows, so a chart's tree grid and schedule grid scroll row for row together.
	/// </summary>
	public class TreeGridVirtualPanel : VirtualizingStackPanel
	{
	}
}
