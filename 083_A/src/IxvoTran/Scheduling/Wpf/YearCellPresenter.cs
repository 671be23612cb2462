namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows a year: its month cells in a grid and the items over them.
	/// Written for the designer metadata (IxvoTran.Scheduling.Wpf.Design), which names it; the
	/// calendar built here has no year view (Views/YearRangeElement.cs, which creates it, is left
	/// out of the build).
	/// </summary>
	public class YearCellPresenter : CellGridPresenter
	{
		internal YearCellPresenter(Calendar calendar, CalendarViewBase year)
			: base(calendar, year)
		{
		}
	}
}
