/*
 * Walks calendar layout elements and calls Arrange on each one whose kind has its matching
 * CalendarFeatures flag set in the mask given to the constructor. Each Visit method tests one
 * flag, so a single pass can arrange several kinds at once while skipping the rest.
 */
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling.Wpf;

internal class FlagInvoker : ILayoutVisitor
{
	/// <summary>
	/// Fixed at construction. Each Visit method ANDs it with one flag, so a mask of CellLayout and
	/// RowLayout arranges only those two kinds, and an empty mask arranges nothing.
	/// </summary>
	private CalendarFeatures reason;

	public FlagInvoker(CalendarFeatures ir)
	{
		reason = ir;
	}

	public void VisitCellLayout(CellInfo ci)
	{
		// A nonzero AND result means the CellLayout bit is present in the mask.
		if ((reason & CalendarFeatures.CellLayout) > 0)
			ci.Arrange();
	}

	public void VisitRowLayout(PaddingDay pd)
	{
		if ((reason & CalendarFeatures.RowLayout) > 0)
			pd.Arrange();
	}

	public void VisitColumnLayout(MonthLayout ml)
	{
		if ((reason & CalendarFeatures.ColumnLayout) > 0)
			ml.Arrange();
	}

	public void VisitItemLayout(ResourceWeekRow rwr)
	{
		if ((reason & CalendarFeatures.ItemLayout) > 0)
			rwr.Arrange();
	}

	public void VisitGroupLayout(ResourceWeekGroup rwg)
	{
		if ((reason & CalendarFeatures.GroupLayout) > 0)
			rwg.Arrange();
	}

	public void VisitHeaderLayout(MonthRangeView mrv)
	{
		if ((reason & CalendarFeatures.HeaderLayout) > 0)
			mrv.Arrange();
	}

	public void VisitTaskLayout(ListViewCellGroup lcg)
	{
		if ((reason & CalendarFeatures.TaskLayout) > 0)
			lcg.Arrange();
	}

	public void VisitTimetableLayout(TimetablePresenter tp)
	{
		if ((reason & CalendarFeatures.TimetableLayout) > 0)
			tp.Arrange();
	}

	public void VisitDayLayout(AllDayHost adh)
	{
		if ((reason & CalendarFeatures.DayLayout) > 0)
			adh.Arrange();
	}

	public void VisitMonthLayout(ResourceRow2 rr)
	{
		if ((reason & CalendarFeatures.MonthLayout) > 0)
			rr.Arrange();
	}

	public void VisitWeekLayout(ResourceRow rr)
	{
		if ((reason & CalendarFeatures.WeekLayout) > 0)
			rr.Arrange();
	}

	public void VisitResourceLayout(ListColumnCell lcc)
	{
		if ((reason & CalendarFeatures.ResourceLayout) > 0)
			lcc.Arrange();
	}
}
