namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows a month: its day cells in week rows and the items over them.
	/// </summary>
	public class MonthCellPresenter : CellGridPresenter
	{
		internal MonthCellPresenter(Calendar calendar, MonthLayout month)
			: base(calendar, month)
		{
		}
	}
}
