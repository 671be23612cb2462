/*
 * Turns a mouse drag over a calendar into selection changes, either selecting or deselecting
 * depending on the flag given at construction. The constructor snapshots the current selection,
 * each UpdateDrag call applies the range between the drag's first hit and the current hit, and
 * Cancel restores the snapshot. Complete and Cancel only raise their events; the tool draws
 * nothing and keeps the calendar's cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling.WinForms;

internal sealed class CalendarDragSelector : CalendarTool
{
	public CalendarDragSelector(Calendar calendar, bool select)
	{
      this.calendar = calendar;
      // DateTime.MinValue means no drag update has happened yet; UpdateDrag tests
      // lastSelectionStart against it to detect the first call.
      lastSelectionStart = DateTime.MinValue;
      lastSelectionEnd = DateTime.MinValue;
      lastMouseDateStart = DateTime.MinValue;
      lastMouseDateEnd = DateTime.MinValue;
      this.select = select;
      this.initialSelection = calendar.Selection.Save();
	}

    public void UpdateDrag(HitTestArgs ht)
    {
      Selection sel = calendar.Selection;
      // Start and end are the same instant, so each hit contributes a single point to the range.
      DateTime start = ht.ExactDate;
      DateTime end = ht.ExactDate;

      lastMouseDateStart = start;
      lastMouseDateEnd = end;

      // The resource path is taken from the first hit only and reused for the rest of the drag.
      if (resourcePath == null)
        resourcePath = ht.ResourcePath;

      if (lastSelectionStart == DateTime.MinValue)
      {
        // -- first time --

        lastSelectionStart = start;
        // These are set only on the first call, so they anchor every later range.
        lastSelectionEnd = end;

        // don't use union selection on first selection start
        if (Calendar.IsControlDown)
        {
          if (sel.AllowMultiple == State.Enabled)
          {
            // select
            if (select)
              sel.AddResourceChain(start, end, resourcePath);

            // deselect
            else
              sel.Remove(start, end);
          }
          else
          {
            // select
            if (select)
              sel.SetResourceChain(start, end, resourcePath);

            // deselect
            else
              sel.Remove(start, end);
          }
        }
        else
        {
          // Without Control, the first step replaces the selection whatever the select flag is.
          sel.SetResourceChain(start, end, resourcePath);
        }
      }
      else
      {
        // With multiple selection enabled, the range spans anchor and mouse: anchor 10:00, mouse
        // 12:00 gives 10:00–12:00; mouse 9:00 gives 9:00–10:00.
        DateTime rangeStart = lastMouseDateStart;
        if (sel.AllowMultiple == State.Enabled && rangeStart > lastSelectionStart)
          rangeStart = lastSelectionStart;

        DateTime rangeEnd = lastMouseDateEnd;
        if (sel.AllowMultiple == State.Enabled && rangeEnd < lastSelectionEnd)
          rangeEnd = lastSelectionEnd;

        // use union selection from now on
        if (sel.AllowMultiple == State.Enabled)
        {
          // Control adds to or removes from the existing selection; otherwise the range replaces
          // it.
          if (Calendar.IsControlDown)
          {
            // select
            if (select)
              sel.AddResourceChain(rangeStart, rangeEnd, resourcePath);

            // deselect
            else
              sel.Remove(rangeStart, rangeEnd);
          }
          else
          {
            // select
            if (select)
              sel.SetResourceChain(rangeStart, rangeEnd, resourcePath);

            // deselect
            else
              sel.Remove(rangeStart, rangeEnd);
          }
        }
        else
        {
          // select
          if (select)
            sel.SetResourceChain(rangeStart, rangeEnd, resourcePath);

          // deselect
          else
            sel.Remove(rangeStart, rangeEnd);
        }
      }

      // Scrolls to the hit's Date, not its ExactDate.
      if (calendar.EnsureVisibleSelection)
        calendar.EnsureVisible(ht.Date);
    }

	public void Cancel()
	{
      calendar.Selection.Restore(initialSelection);

      if (Canceled != null)
        Canceled(this, EventArgs.Empty);
    }

    public void Complete(Point at)
    {
      // The point is ignored; the selection already holds the last update.
      if (Completed != null)
        Completed(this, EventArgs.Empty);
    }

    public void Draw(IxvoTran.Drawing.IGraphics g)
    {
    }

    public bool RequiresRedraw
    {
      get
      {
        return false;
      }
    }

    public System.Windows.Forms.Cursor Cursor
    {
      get
      {
        return calendar.Cursor;
      }
    }

    public event EventHandler Canceled;

    public event EventHandler Completed;

    private Calendar calendar;
    private DateTime lastSelectionStart;
    private DateTime lastSelectionEnd;
    private DateTime lastMouseDateStart;
    private DateTime lastMouseDateEnd;
    private SelectionState initialSelection;
    private ResourceCollection2 resourcePath;
    private bool select;
}
