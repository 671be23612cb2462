using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	/// <summary>
	/// Presents the charts of a worksheet's drawing: the theme's template shows the chart's frame
	/// and, when selected, its handles, so a chart is selected, moved and resized like a picture.
	/// Written from its caller (DrawingPresenter); no part holds it. The chart's plot itself would
	/// come from the chart adapters (left out, see the README).
	/// </summary>
	public class ChartPresenter : InteractiveObjectPresenter
	{
		static ChartPresenter()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ChartPresenter),
				new FrameworkPropertyMetadata(typeof(ChartPresenter)));
		}

		internal ChartPresenter(WorksheetView view)
			: base(view)
		{
		}

		internal override bool CanPresent(InteractiveObject obj)
		{
			return obj is Chart;
		}
	}
}
