using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

/// <summary>
/// Represents a sensed timeline area.
/// </summary>
internal class TimelineHeaderPanel : StackPanel
{
	#region Events
	/// <summary>
	/// Occurs when the time element is clicked.
	/// </summary>
	public event EventHandler<DateEventArgs> Clicked;
	#endregion

	#region Fields
	/// <summary>
	/// The collection of headers.
	/// </summary>
	private List<TextBlock> headerTexts = new List<TextBlock>();

	/// <summary>
	/// The border headers.
	/// </summary>
	private List<Border> headerBorders = new List<Border>();

	/// <summary>
	/// The line borders.
	/// </summary>
	private List<Border> lineBorders = new List<Border>();

	/// <summary>
	/// The calendar style.
	/// </summary>
	private CalendarStyle calendarStyle;

	/// <summary>
	/// The calendar.
	/// </summary>
	private Calendar calendar;

	/// <summary>
	/// The timeline settings.
	/// </summary>
	private TimelineSettings settings;

	/// <summary>
	/// The time element box.
	/// </summary>
	private double timeElementBox;
	#endregion

	#region Ctor
	/// <summary>
	/// Creates a new <see cref="TimelineHeaderPanel"/> instance.
	/// </summary>
	/// <param name="start">The start.</param>
	/// <param name="end">The end.</param>
	/// <param name="calendar">The calendar.</param>
	/// <param name="settings">The timeline settings.</param>
	/// <param name="timeElementBox">The time element box.</param>
	public TimelineHeaderPanel(DateTime start, DateTime end, Calendar calendar, TimelineSettings settings, double timeElementBox)
	{
		this.calendar = calendar;
		this.settings = settings;
		this.timeElementBox = timeElementBox;
		BuildHeaders(start, end);

		HorizontalAlignment = HorizontalAlignment.Left;
		Orientation = Orientation.Horizontal;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Recreates the timeline.
	/// </summary>
	public void BuildHeaders(DateTime start, DateTime end)
	{
		Children.Clear();
		headerTexts.Clear();
		headerBorders.Clear();
		lineBorders.Clear();

		DateTime current = start;
		// Snapping to a unit boundary and stepping back one unit makes the first header begin at
		// or before start, so a partial leading header is still shown.
		current = TimelineScaling.RoundUpToUnit(current, settings.Unit, settings.UnitCount);
		current = TimelineScaling.SubtractUnits(current, settings.Unit, settings.UnitCount);

		do
		{
			// Each pass covers one step of UnitCount units; from and to clamp that step to the
			// visible start and end.
			DateTime next = TimelineScaling.AddUnits(current, settings.Unit, settings.UnitCount);

			DateTime from = current;
			if (from < start)
				from = start;
			DateTime to = next;
			if (to > end)
				to = end;

			// Steps whose clamped span is zero or negative produce no header and no line.
			if (((to) - (from)).Ticks / (timeElementBox) > 0)
			{
				// create a line
				Border border = new Border()
				{
					Width = 1,
					VerticalAlignment = VerticalAlignment.Bottom,
					Height = 10
				};
				// Lines are kept apart so ApplyStyle can paint them with the line brush.
				lineBorders.Add(border);
				// The transparent holder makes the one pixel line clickable; its tag carries a
				// single date.
				Border borderHolder = new Border()
				{
					Child = border,
					Width = 1,
					Tag = from,
					Background = Brushes.Transparent
				};

				// Line holders and text borders share one handler, which tells them apart by the
				// tag type.
				borderHolder.MouseLeftButtonDown += OnHeaderMouseLeftButtonDown;
				Children.Add(borderHolder);

				TextBlock textBlock = new TextBlock()
				{
					Text = current.ToString(settings.Format, calendar.GetFormatInfo())
				};
				headerTexts.Add(textBlock);
				// The text border carries the clamped range so a click can be mapped to a time
				// within it.
				Border clickBorder = new Border()
				{
					Child = textBlock,
					Width = ((to) - (from)).Ticks / (timeElementBox),
					Tag = new Pair<DateTime, DateTime>(from, to),
					Background = Brushes.Transparent
				};
				clickBorder.MouseLeftButtonDown += OnHeaderMouseLeftButtonDown;

				headerBorders.Add(clickBorder);
				Children.Add(clickBorder);
			}
			current = next;
		}
		while (current < end);
	}

	/// <summary>
	/// Handles the MouseLeftButtonDown event of the clickBorder control.
	/// </summary>
	private void OnHeaderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		Border border = sender as Border;
		if ((border) == null)
			return;

		// A line holder reports its own date exactly.
		if ((border).Tag is DateTime)
		{
			Rect bounds = ControlExtensions.GetBoundsRelativeTo(border, calendar);
			OnClicked(new DateEventArgs((DateTime)(border).Tag, bounds, (e).LeftButton, (e).MiddleButton, (e).RightButton, (e).ClickCount));
		}
		else if ((border).Tag is Pair<DateTime, DateTime>)
		{
			Pair<DateTime, DateTime> range = (border).Tag as Pair<DateTime, DateTime>;
			Rect bounds = ControlExtensions.GetBoundsRelativeTo(border, calendar);
			DateTime start = range.First;
			DateTime end = range.Second;

			Point position = (e).GetPosition(border);
			DateTime date = start;
			// A zero width header has no position to interpolate, so the range start is reported.
			if ((bounds.Width) != 0)
			{
				// Click position maps linearly into the range, e.g. x 30 on a 120 wide header over
				// one hour gives 15 minutes after start.
				double ratio = position.X / (bounds.Width);
				date = start + new TimeSpan((long)((end.Ticks - start.Ticks) * ratio));
			}

			OnClicked(new DateEventArgs(date, bounds, (e).LeftButton, (e).MiddleButton, (e).RightButton, (e).ClickCount));
		}
	}

	/// <summary>
	/// Raises the <see cref="Clicked"/> event.
	/// </summary>
	protected virtual void OnClicked(DateEventArgs e)
	{
		// Copied to a local so a handler removed between the check and the call does not cause a
		// null call.
		EventHandler<DateEventArgs> handler = Clicked;
		if (handler != null)
			handler(this, e);
	}

	/// <summary>
	/// Applies the settings for the timeline's text.
	/// </summary>
	public void ApplyStyle()
	{
		// Left margin is forced to zero so the strip stays aligned with the timeline start.
		Margin = new Thickness(0, (calendarStyle.Margin.Top), (calendarStyle.Margin.Right), (calendarStyle.Margin.Bottom));

		for (int i = 0; i < headerTexts.Count; i++)
		{
			TextBlock textBlock = headerTexts[i];
			textBlock.FontFamily = (calendarStyle.FontFamily);
			textBlock.FontSize = (calendarStyle.FontSize);
			textBlock.FontStretch = (calendarStyle.FontStretch);
			textBlock.FontStyle = (calendarStyle.FontStyle);
			textBlock.FontWeight = (calendarStyle.FontWeight);
			textBlock.TextAlignment = (calendarStyle.TextAlignment);
			(textBlock).HorizontalAlignment = (calendarStyle.HorizontalAlignment);
			(textBlock).VerticalAlignment = (calendarStyle.VerticalAlignment);
			textBlock.Foreground = (calendarStyle.Foreground);
			(textBlock).Margin = (calendarStyle.ContentMargin);
		}

		for (int i = 0; i < lineBorders.Count; i++)
		{
			lineBorders[i].Background = (calendarStyle.LineBrush);
		}
	}
	#endregion

	#region Properties
	/// <summary>
	/// Gets or sets the header texts.
	/// </summary>
	/// <value>The header texts.</value>
	public List<TextBlock> HeaderTexts
	{
		get
		{
			return headerTexts;
		}
		set
		{
			headerTexts = value;
		}
	}

	/// <summary>
	/// Gets or sets the header borders.
	/// </summary>
	/// <value>The header borders.</value>
	public List<Border> HeaderBorders
	{
		get
		{
			return headerBorders;
		}
		set
		{
			headerBorders = value;
		}
	}

	/// <summary>
	/// Gets or sets the calendar style.
	/// </summary>
	/// <value>The calendar style.</value>
	public CalendarStyle CalendarStyle
	{
		get
		{
			return calendarStyle;
		}
		set
		{
			calendarStyle = value;
			// Style is applied at once on assignment; ApplyStyle reads calendarStyle without a
			// null check, so null must not be assigned.
			ApplyStyle();
		}
	}
	#endregion

	/// <summary>
	/// Recalculates each time header width.
	/// </summary>
	/// <param name="offset">The horizontal offset.</param>
	/// <param name="overlay">The border that shows the text of the partially visible header.</param>
	public void FitHeaderToWidth(double offset, Border overlay)
	{
		// Each header is counted with one extra pixel for the line holder before it.
		double total = 0;
		bool found = false;

		for (int i = 0; i < headerBorders.Count; i++)
		{
			if (!found)
			{
				total += (headerBorders[i].ActualWidth) + 1;

				// The first header whose right edge reaches the offset is the partially scrolled
				// one; its text moves to the overlay so the label stays readable.
				if (offset <= total)
				{
					found = true;
					// Headers after the found one, and those before it, remain visible; only the
					// partial one is hidden.
					headerTexts[i].Visibility = Visibility.Collapsed;
					((overlay).Child as TextBlock).Text = (headerTexts[i].Text);
				}
				else
					headerTexts[i].Visibility = Visibility.Visible;
			}
			else
				headerTexts[i].Visibility = Visibility.Visible;
		}

		(overlay).Width = (total) - offset;
	}
}
