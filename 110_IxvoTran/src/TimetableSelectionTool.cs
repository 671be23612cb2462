/*
 * Builds a time-range selection in a timetable while the pointer drags. Each UpdateDrag maps the
 * hit date to a cell, or to a snapped interval when snapping is on. The first call fixes an
 * anchor, and later calls set, add or remove the span between the anchor and the current point in
 * the calendar's Selection. The selection saved at construction is restored by Cancel, and
 * Complete only raises its event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed class TimetableSelectionTool : CalendarTool
{
	public TimetableSelectionTool(Calendar calendar, bool setSelection)
	{
		m_calendar = calendar;

		// DateTime.MinValue marks that no anchor exists yet. UpdateDrag checks m_anchorStart for
		// this.
		m_start = DateTime.MinValue;
		m_end = DateTime.MinValue;
		m_anchorStart = DateTime.MinValue;
		m_anchorEnd = DateTime.MinValue;

		m_setSelection = setSelection;
		m_anchorResource = null;

		m_origSelection = calendar.Selection.Save();
	}

	/// <summary>
	/// The time is rounded down to a multiple of SnapInterval counted from midnight. For example, a
	/// 15-minute interval turns 10:37 into 10:30.
	/// </summary>
	private DateTime SnapDate(DateTime origDate)
	{
		TimetableSettings settings = m_calendar.TimetableSettings;

		if (settings.EnableSnapping != State.Enabled)
			return origDate;

		TimeSpan ts = origDate.TimeOfDay;
		long l = ts.Ticks;
		long si = settings.SnapInterval.Ticks;
		long r = l % si;

		origDate -= new TimeSpan(r);
		return origDate;
	}

	public void UpdateDrag(HitTestArgs res)
	{
		Selection selection = m_calendar.Selection;
		TimetableSettings tSettings =
			m_calendar.TimetableSettings;

		DateTime start = res.Date;
		DateTime end = res.Date + tSettings.CellTime;

		if (tSettings.EnableSnapping == State.Enabled)
		{
			start = SnapDate(res.ExactDate);
			end = start + tSettings.SnapInterval;
		}

		m_start = start;
		m_end = end;

		if (m_anchorResource == null)
			m_anchorResource = res.Resource;

		// The first call fixes the anchor. With Ctrl held, m_setSelection chooses between adding
		// or setting and removing; without Ctrl, the range is always set.
		if (m_anchorStart == DateTime.MinValue)
		{
			m_anchorStart = start;
			m_anchorEnd = end;

			if (Calendar.IsControlDown)
			{
				if (selection.AllowMultiple == State.Enabled)
				{
					if (m_setSelection)
						selection.Add(start, end, m_anchorResource);
					else
						selection.Remove(start, end);
				}
				else
				{
					if (m_setSelection)
						selection.Set(start, end, m_anchorResource);
					else
						selection.Remove(start, end);
				}
			}
			else
				selection.Set(start, end, m_anchorResource);
		}
		else
		{
			// The range stretches to cover the anchor only when multiple selection is allowed;
			// otherwise just the current cell is used. For example, an anchor of 9:00–9:30 and a
			// current cell of 10:00–10:30 give 9:00–10:30, and dragging up to 8:00–8:30 gives
			// 8:00–9:30.
			DateTime sel_start = m_start;
			if (selection.AllowMultiple == State.Enabled &&
				sel_start > m_anchorStart)
				sel_start = m_anchorStart;

			DateTime sel_end = m_end;
			if (selection.AllowMultiple == State.Enabled &&
				sel_end < m_anchorEnd)
				sel_end = m_anchorEnd;

			if (selection.AllowMultiple == State.Enabled)
			{
				if (Calendar.IsControlDown)
				{
					if (m_setSelection)
						selection.Add(sel_start, sel_end, m_anchorResource);
					else
						selection.Remove(sel_start, sel_end);
				}
				else
				{
					if (m_setSelection)
						selection.Set(sel_start, sel_end, m_anchorResource);
					else
						selection.Remove(sel_start, sel_end);
				}
			}
			else
			{
				if (m_setSelection)
					selection.Set(sel_start, sel_end, m_anchorResource);
				else
					selection.Remove(sel_start, sel_end);
			}
		}

		if (m_calendar.EnsureVisibleSelection)
			m_calendar.EnsureVisible(res.Date);
	}

	public void Cancel()
	{
		m_calendar.Selection.Restore(m_origSelection);

		if (Canceled != null)
			Canceled(this, EventArgs.Empty);
	}

	public void Complete(Point location)
	{
		if (Completed != null)
			Completed(this, EventArgs.Empty);
	}

	public void Draw(IxvoTran.Drawing.IGraphics graphics)
	{
	}

	public bool RequiresRedraw
	{
		get { return false; }
	}

	public Cursor Cursor
	{
		get { return m_calendar.Cursor; }
	}

	public event EventHandler Canceled;

	public event EventHandler Completed;

	private Calendar m_calendar;
	private DateTime m_start;
	private DateTime m_end;
	private DateTime m_anchorStart;
	private DateTime m_anchorEnd;
	private SelectionState m_origSelection;
	private Resource m_anchorResource;
	private bool m_setSelection;
}
