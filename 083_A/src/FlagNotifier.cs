/*
 * Walks the same calendar layout elements as FlagInvoker and filters them by the same
 * CalendarFeatures mask. Instead of arranging a selected element, it passes the element to
 * collect, which calls into that element's parent. Each visited type must therefore be usable as
 * an ICalendarLayout.
 */
using IxvoTran.Scheduling;
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling.Wpf;

internal class FlagNotifier : ILayoutVisitor
{
	/// <summary>
	/// Fixed at construction. An element is handled only when its own flag is set here; a zero mask
	/// skips every element.
	/// </summary>
	private CalendarFeatures reason;

	public FlagNotifier(CalendarFeatures ir)
	{
		reason = ir;
	}

	public void VisitCellLayout(CellInfo ci)
	{
		if ((reason & CalendarFeatures.CellLayout) > 0)
			collect(ci);
	}

	public void VisitRowLayout(PaddingDay pd)
	{
		if ((reason & CalendarFeatures.RowLayout) > 0)
			collect(pd);
	}

	public void VisitColumnLayout(MonthLayout ml)
	{
		if ((reason & CalendarFeatures.ColumnLayout) > 0)
			collect(ml);
	}

	public void VisitItemLayout(ResourceWeekRow rwr)
	{
		if ((reason & CalendarFeatures.ItemLayout) > 0)
			collect(rwr);
	}

	public void VisitGroupLayout(ResourceWeekGroup rwg)
	{
		if ((reason & CalendarFeatures.GroupLayout) > 0)
			collect(rwg);
	}

	public void VisitHeaderLayout(MonthRangeView mrv)
	{
		if ((reason & CalendarFeatures.HeaderLayout) > 0)
			collect(mrv);
	}

	public void VisitTaskLayout(ListViewCellGroup lcg)
	{
		if ((reason & CalendarFeatures.TaskLayout) > 0)
			collect(lcg);
	}

	public void VisitTimetableLayout(TimetablePresenter tp)
	{
		if ((reason & CalendarFeatures.TimetableLayout) > 0)
			collect(tp);
	}

	public void VisitDayLayout(AllDayHost adh)
	{
		if ((reason & CalendarFeatures.DayLayout) > 0)
			collect(adh);
	}

	public void VisitMonthLayout(ResourceRow2 rr)
	{
		if ((reason & CalendarFeatures.MonthLayout) > 0)
			collect(rr);
	}

	public void VisitWeekLayout(ResourceRow rr)
	{
		if ((reason & CalendarFeatures.WeekLayout) > 0)
			collect(rr);
	}

	public void VisitResourceLayout(ListColumnCell lcc)
	{
		if ((reason & CalendarFeatures.ResourceLayout) > 0)
			collect(lcc);
	}

	/// <summary>
	/// Elements whose Parent is null are skipped. For the others, the parent's IsAncestorOf is
	/// called with the element.
	/// </summary>
	private void collect(ICalendarLayout change)
	{
		if (change.Parent != null)
			change.Parent.IsAncestorOf(change);
	}
}
