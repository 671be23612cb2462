/*
 * Drives a drag across calendar cells that selects or deselects a time range. The constructor
 * snapshots the calendar's selection. Each UpdateDrag call then rewrites the selection from the
 * first hit cell to the current one, picking add, replace or remove from the Control key, the
 * AllowMultiple setting and the select flag. Cancel puts the snapshot back and raises Canceled,
 * while Complete keeps the result and raises Completed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Scheduling.WinForms;

internal sealed class SelectionDragTool : CalendarTool
{
	private EventHandler onCanceled;
        
	private EventHandler onCompleted;
		
	private IxvoTran.Scheduling.WinForms.Calendar widget;
	private DateTime startFrom;
	private DateTime startTo;
	private DateTime endFrom;
	private DateTime endTo;

	/// <summary>
	/// Selection snapshot taken at construction; Cancel restores it to undo every change the drag
	/// made.
	/// </summary>
	private SelectionState initialState;
	/// <summary>
	/// First non-null resource hit during the drag; every range added or set is tied to it.
	/// </summary>
	private IxvoTran.Scheduling.Resource startResource;
	/// <summary>
	/// True makes the drag add or set ranges, false makes it remove them.
	/// </summary>
	private bool selected;

	public SelectionDragTool(IxvoTran.Scheduling.WinForms.Calendar w, bool select)
	{
		widget = w;

		startFrom = DateTime.MinValue;
		startTo = DateTime.MinValue;

		endFrom = DateTime.MinValue;
		endTo = DateTime.MinValue;

		selected = select;
		initialState = widget.Selection.Save();
	}
    
	public event EventHandler Canceled
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		add { EventHandler customDelegate = onCanceled;
                
			EventHandler eventHandler;
			// Lock-free subscribe: if another thread replaced the delegate between the read and
			// the CompareExchange, the loop retries so no handler is lost.
			do {
				eventHandler = customDelegate;
				EventHandler thisHandler = (EventHandler)Delegate.Combine(eventHandler, value);
				customDelegate = System.Threading.Interlocked.CompareExchange<EventHandler>(ref onCanceled, thisHandler, eventHandler);
			}
			while ((object)customDelegate != (object)eventHandler);
		}
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		remove { EventHandler customDelegate = onCanceled;
                
			EventHandler eventHandler;
			do {
				eventHandler = customDelegate;
				EventHandler thisHandler = (EventHandler)Delegate.Remove(eventHandler, value);
				customDelegate = System.Threading.Interlocked.CompareExchange<EventHandler>(ref onCanceled, thisHandler, eventHandler);
			}
			while ((object)customDelegate != (object)eventHandler);
		}
	}
    
	public event EventHandler Completed
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		add { EventHandler customDelegate = onCompleted;
                
			EventHandler eventHandler;
			do {
				eventHandler = customDelegate;
				EventHandler thisHandler = (EventHandler)Delegate.Combine(eventHandler, value);
				customDelegate = System.Threading.Interlocked.CompareExchange<EventHandler>(ref onCompleted, thisHandler, eventHandler);
			}
			while ((object)customDelegate != (object)eventHandler);
		}
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		remove { EventHandler customDelegate = onCompleted;
                
			EventHandler eventHandler;
			do {
				eventHandler = customDelegate;
				EventHandler thisHandler = (EventHandler)Delegate.Remove(eventHandler, value);
				customDelegate = System.Threading.Interlocked.CompareExchange<EventHandler>(ref onCompleted, thisHandler, eventHandler);
			}
			while ((object)customDelegate != (object)eventHandler);
		}
	}
    
	public void UpdateDrag(HitTestArgs e)
	{
		Selection sel = widget.Selection;

		// MinValue marks a drag that has not started, so the first call fixes the anchor cell.
		if (startFrom == DateTime.MinValue)
		{
			startFrom = e.Date;
			startTo = e.EndDate;
		}

		endFrom = e.Date;
		endTo = e.EndDate;
		if (startResource == null)
			startResource = e.Resource;

		// The pointer is still in the anchor cell, so only that cell's range is touched. When
		// selecting with Control held and multiple selection allowed, the range is added to the
		// existing selection; otherwise it replaces it.
		if (startFrom == endFrom)
		{
			if (IxvoTran.Scheduling.WinForms.Calendar.IsControlDown)
			{
				if (sel.AllowMultiple == State.Enabled)
				{
					if (selected)
						sel.Add(endFrom, endTo, startResource);
					else
						sel.Remove(endFrom, endTo);
				}
				else
				{
					if (selected)
						sel.Set(endFrom, endTo, startResource);
					else
						sel.Remove(endFrom, endTo);
				}
			}
			else
			{
				if (selected)
					sel.Set(endFrom, endTo, startResource);
				else
					sel.Remove(endFrom, endTo);
			}
		}
		else
		{
			if (sel.AllowMultiple == State.Enabled)
			{
				if (IxvoTran.Scheduling.WinForms.Calendar.IsControlDown)
				{
					// The range spans both cells whichever way the drag goes: an anchor of
					// 10:00–10:30 and a current cell of 11:00–11:30 give 10:00–11:30, while
					// dragging back to 9:00–9:30 gives 9:00–10:30.
					if (endFrom > startFrom)
					{
						if (selected)
							sel.Add(startFrom, endTo, startResource);
						else
							sel.Remove(startFrom, endTo);
					}
					else
					{
						if (selected)
							sel.Add(endFrom, startTo, startResource);
						else
							sel.Remove(endFrom, startTo);
					}
				}
				else
				{
					if (endFrom > startFrom)
					{
					  if (selected)
						sel.Set(startFrom, endTo, startResource);
					  else
						sel.Remove(startFrom, endTo);
					}
					else
					{
					  if (selected)
						sel.Set(endFrom, startTo, startResource);
					  else
						sel.Remove(endFrom, startTo);
					}
				}
			}
			else
			{
				// Without multiple selection, only the one day starting at the current cell is
				// selected or removed, and the anchor is ignored.
				if (selected)
					sel.Set(endFrom, endFrom + TimeSpanFactory.OneDay, startResource);
				else
					sel.Remove(endFrom, endFrom + TimeSpanFactory.OneDay);
			}
		}

		// Scrolls so the cell under the pointer stays in view as the drag moves.
		if (widget.EnsureVisibleSelection)
			widget.EnsureVisible(endFrom);
	}

	public void Cancel()
	{
		// Restore rebuilds the saved ranges with change notifications silenced.
		widget.Selection.Restore(initialState);

		if (onCanceled != null)
			onCanceled(this, EventArgs.Empty);
	}

	public void Complete(Point location)
	{
		// The selection is left as the last UpdateDrag made it.
		if (onCompleted != null)
			onCompleted(this, EventArgs.Empty);
	}
		
	/// <summary>
	/// The tool paints nothing of its own, which is why RequiresRedraw is always false.
	/// </summary>
	public void Draw(IGraphics dc)
	{
	}

	public bool RequiresRedraw
	{
		get { return false; }
	}

	public Cursor Cursor
	{
		get { return widget.Cursor; }
	}
}
