/*
 * Lets the user drag to change how many timetable columns a calendar shows. The first UpdateDrag
 * records the mouse position and the current column size. Each drag move then recomputes a rounded
 * column count and width, which Draw uses to preview divider lines. Complete applies the count to
 * VisibleColumns and raises Completed, while Cancel only raises Canceled.
 * TimetableSettings.IsVertical picks the axis for sizes, mouse deltas and lines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Scheduling.WinForms;

internal sealed class ColumnResizeTool : CalendarTool
{
	public ColumnResizeTool(Calendar calendar)
	{
		this.calendar = calendar;
		this.active = false;
	}

	public bool RequiresRedraw
	{
		get
		{
			return true;
		}
	}

	public Cursor Cursor 
	{
		get 
		{
			if (calendar.TimetableSettings.IsVertical)
				return calendar.ColumnResizeCursorV;
			else
				return calendar.ColumnResizeCursorH;
		}
	}

	public void UpdateDrag(HitTestArgs args)
	{
		// The start point and size are captured only on the first call, so every later move is
		// measured from that same start.
		if (!active)
		{
			startPoint = args.Mouse;
			startSize = 0;

			if (calendar.TimetableSettings.IsVertical)
				startSize = calendar.Root.ContentsBounds.Width / calendar.CurrentColumnCount();
			else
				startSize = calendar.Root.ContentsBounds.Height / calendar.CurrentColumnCount();

			active = true;
		}

		endPoint = args.Mouse;
		Resize(false);
	}

	public void Cancel()
	{
		if (Canceled != null)
			Canceled(this, EventArgs.Empty);
	}

	public void Complete(Point e)
	{
		endPoint = e;
		Resize(true);

		if (Completed != null)
			Completed(this, EventArgs.Empty);
	}

	public void Draw(IxvoTran.Drawing.IGraphics g)
	{
		Rectangle r = calendar.Root.ContentsBounds;

		if (calendar.TimetableSettings.IsVertical)
		{
			// draw vertical columns

			for (int i = 1; i < columns; i++)
			{
				int x = (int)Math.Round(r.Left + i * width);
				g.DrawLine(Pens.Black, x, r.Top, x, r.Bottom);
			}
		}
		else
		{
			// draw horizontal columns

			for (int i = 1; i < columns; i++)
			{
				int y = (int)Math.Round(r.Top + i * width);
				g.DrawLine(Pens.Black, r.Left, y, r.Right, y);
			}
		}
	}

	private void Resize(bool redrawColumns)
	{	
		TimetableSettings settings = calendar.TimetableSettings;
		int newWidth;

		if (settings.IsVertical)
		{
			// In right-to-left layout a leftward drag widens columns, so the mouse delta is
			// negated.
			if (calendar.IsRightToLeft)
				newWidth = startSize + (startPoint.X - endPoint.X);
			else
				newWidth = startSize + (endPoint.X - startPoint.X);
		}
		else
		{
			newWidth = startSize + (endPoint.Y - startPoint.Y);
		}

		if (newWidth < settings.MinColumnSize)
			newWidth = settings.MinColumnSize;

		if (newWidth <= 0)
			columns = calendar.MaxColumns();
		else
		{
			if (settings.IsVertical)
				columns = (int)Math.Round((float)calendar.Root.ContentsBounds.Width / newWidth);
			else
				columns = (int)Math.Round((float)calendar.Root.ContentsBounds.Height / newWidth);
		}

		int max = calendar.MaxColumns();
		if (columns > max)
			columns = max;

		if (columns < 1)
			columns = 1;

		if (settings.IsVertical)
			width = (float)calendar.Root.ContentsBounds.Width / columns;
		else
			width = (float)calendar.Root.ContentsBounds.Height / columns;

		// Only Complete passes true, so drag moves update the preview without touching settings.
		if (redrawColumns)
			settings.VisibleColumns = columns;
	}

	public event System.EventHandler Completed;
	public event System.EventHandler Canceled;

	private Calendar calendar;
	private bool active;
	private int startSize;
	private Point startPoint;
	private float width;
	private int columns;
	private Point endPoint;
}
