using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The bands at the edges of an item by which it is resized (ItemSettings.ResizeBandSize
	/// sets their size).
	/// Written for the designer metadata (IxvoTran.Scheduling.Wpf.Design), which names it; the
	/// items of the calendar built here take their resize bands from the lane layout, not from it.
	/// </summary>
	public class ResizeBands : Control
	{
	}
}
