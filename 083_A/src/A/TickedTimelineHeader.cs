/*
 * Builds a horizontal strip of timeline header cells between two dates, one cell per unit step of
 * the timeline settings. Each cell is a one-pixel tick border followed by a text border whose
 * width is the cell's tick span divided by scale. Clicking a tick reports its start date, while
 * clicking a text cell reports a date interpolated from the click position, both through the
 * Clicked event. UpdateTexts applies CalendarStyle to the texts and ticks. SetTexts moves the text
 * of the cell under a given offset into a separate header border.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    internal class TickedTimelineHeader : StackPanel
    {
        #region Fields
        IxvoTran.Scheduling.Wpf.Calendar calendar;

        TimelineSettings timeline;

        /// <summary>
        /// Ticks per unit of width: each text cell's Width is spanTicks / scale.
        /// </summary>
        double scale;

        /// <summary>
        /// header and headerBorders gain one entry in the same iteration, so index i refers to the
        /// same cell in both lists; SetTexts depends on that pairing.
        /// </summary>
        List<TextBlock> header = new List<TextBlock>();

        List<Border> headerBorders = new List<Border>();

        /// <summary>
        /// The one-pixel tick lines, which are coloured later by UpdateTexts.
        /// </summary>
        List<Border> hBorders = new List<Border>();

        #endregion

        public TickedTimelineHeader(
            DateTime start,
            DateTime end,
            IxvoTran.Scheduling.Wpf.Calendar calendar,
            TimelineSettings timeline,
            double scale)
        {
            this.calendar = calendar;
            this.timeline = timeline;
            this.scale = scale;

            // Cells are built before any CalendarStyle is assigned, so the texts and ticks stay
            // unstyled until the CalendarStyle setter runs UpdateTexts.
            InitializeCells(start, end);

            this.HorizontalAlignment = HorizontalAlignment.Left;

            Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// Fills the cells with texts and other presenters.
        /// </summary>
        /// <param name="start">The lower bound for which the cells are created.</param>
        /// <param name="end">The upper bound for which the cells are created.</param>
        public void InitializeCells(DateTime start, DateTime end)
        {
            // Everything is cleared so a repeated call rebuilds from scratch. The new texts are
            // unstyled until UpdateTexts runs again.
            Children.Clear();
            header.Clear();
            headerBorders.Clear();
            hBorders.Clear();

            DateTime cts = start;
            // The start is snapped to a unit boundary before stepping, so the first unit can begin
            // before start. That is why cellStart below is clamped up to start.
            cts = TimelineScaling.W(cts, timeline.Unit, timeline.UnitCount);
            cts = TimelineScaling.K(cts, timeline.Unit, timeline.UnitCount);

            do
            {
                // Each unit's span is clamped to [start, end]. Because the loop is a do-while, it
                // runs at least once; when start >= end, the clamped span is not positive and no
                // cell is added.
                DateTime unitEnd = TimelineScaling.P(cts, timeline.Unit, timeline.UnitCount);
                DateTime cellStart = cts;
                if (cellStart < start)
                    cellStart = start;
                DateTime cellEnd = unitEnd;
                if (cellEnd > end)
                    cellEnd = end;

                long spanTicks = cellEnd.Ticks - cellStart.Ticks;
                // Skips cells whose clamped span is zero or negative. Example: an hour
                // (36,000,000,000 ticks) with scale 600,000,000 gives a text cell 60 wide.
                if (spanTicks / scale > 0)
                {
                    // A bottom-aligned tick 1 wide and 10 tall; its Background comes from
                    // CalendarStyle.LineBrush.
                    Border borderMajor = new Border()
                    {
                        Width = 1,
                        VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                        Height = 10,
                    };

                    hBorders.Add(borderMajor);

                    // The DateTime Tag makes OnCellMouseDown take its single-date branch for
                    // clicks on the tick.
                    Border rectMajor = new Border()
                    {
                        Child = borderMajor,
                        Tag = cellStart,
                        Width = 1,
                        Background = Brushes.Transparent
                    };

                    rectMajor.MouseLeftButtonDown +=
                            new MouseButtonEventHandler(OnCellMouseDown);
                    Children.Add(rectMajor);

                    TextBlock text = new TextBlock()
                    {
                        Text = cts.ToString(timeline.Format, calendar.JG()),
                    };

                    header.Add(text);

                    // The Pair Tag holds the clamped range and selects the interpolation branch in
                    // OnCellMouseDown.
                    Border border = new Border()
                    {
                        Child = text,
                        Width = spanTicks / scale,
                        Tag = new Pair<DateTime, DateTime>(cellStart, cellEnd),
                        Background = Brushes.Transparent,
                    };

                    border.MouseLeftButtonDown +=
                            new MouseButtonEventHandler(OnCellMouseDown);

                    headerBorders.Add(border);
                    Children.Add(border);
                }

                // Advances to the next unit; the loop stops once the next unit would begin at or
                // after end.
                cts = unitEnd;
            } while (cts < end);
        }

        /// <summary>
        /// Raises the Clicked event for the cell being clicked.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Arguments for the event.</param>
        private void OnCellMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks from any sender other than a Border are ignored.
            Border border = sender as Border;
            if (border == null)
                return;

            if (border.Tag is DateTime)
            {
                Rect r = Utilities.GetBounds(border, calendar);

                OnClicked(new DateEventArgs((DateTime)border.Tag,
                    r,
                    e.LeftButton,
                    e.MiddleButton,
                    e.RightButton,
                    e.ClickCount));
            }
            else if (border.Tag is Pair<DateTime, DateTime>)
            {
                Pair<DateTime, DateTime> range = border.Tag as Pair<DateTime, DateTime>;

                Rect r = Utilities.GetBounds(border, calendar);
                DateTime min = range.First;
                DateTime max = range.Second;
                Point p = e.GetPosition(border);
                DateTime date = min;

                // Example: for the range 10:00–11:00, a bounds width of 60 and a click at X 15,
                // the ratio is 0.25, giving 10:15. A zero width skips the division and reports
                // min.
                if (r.Width != 0)
                {
                    double ratio = p.X / r.Width;
                    date = min + new TimeSpan((long)((max.Ticks - min.Ticks) * ratio));
                }

                OnClicked(new DateEventArgs(date,
                    r,
                    e.LeftButton,
                    e.MiddleButton,
                    e.RightButton,
                    e.ClickCount));
            }
        }

        public void UpdateTexts()
        {
            // The left margin is forced to 0, while the other sides come from CalendarStyle.
            // CalendarStyle is read unguarded, so it has to be set before this runs.
            double margin = 0;

            Margin = new Thickness(
                margin,
                CalendarStyle.Margin.Top,
                CalendarStyle.Margin.Right,
                CalendarStyle.Margin.Bottom);

            for (int i = 0; i < header.Count; i++)
            {
                TextBlock text = header[i];
                text.FontFamily = CalendarStyle.FontFamily;
                text.FontSize = CalendarStyle.FontSize;
                text.FontStretch = CalendarStyle.FontStretch;
                text.FontStyle = CalendarStyle.FontStyle;
                text.FontWeight = CalendarStyle.FontWeight;
                text.TextAlignment = CalendarStyle.TextAlignment;
                text.HorizontalAlignment = CalendarStyle.HorizontalAlignment;
                text.VerticalAlignment = CalendarStyle.VerticalAlignment;
                text.Foreground = CalendarStyle.Foreground;
                text.Margin = CalendarStyle.ContentMargin;
            }

            // Only the tick lines are coloured here; the transparent cell borders keep their
            // Background.
            for (int i = 0; i < hBorders.Count; i++)
            {
                hBorders[i].Background = CalendarStyle.LineBrush;
            }
        }

        public List<TextBlock> HeaderTexts
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// The border are need to measure the texts and get the necessary dates to bound the
        /// event.
        /// </summary>
        public List<Border> HeaderBorders
        {
            get { return headerBorders; }
            set { headerBorders = value; }
        }

        /// <summary>
        /// Sums ActualWidth + 1 (the tick) per cell until the running right edge reaches start.
        /// That cell's text is hidden here and copied into the header parameter, and all other
        /// texts are made visible. Example: widths 60 and 60 with start 70 give x = 61, then 122,
        /// so header[1] is hidden and header.Width becomes 52.
        /// </summary>
        public void SetTexts(double start, Border header)
        {
            double x = 0;
            bool drawn = false;

            for (int i = 0; i < headerBorders.Count; i++)
            {
                // Only the first cell whose right edge reaches start is collapsed; every later
                // cell is forced visible.
                if (!drawn)
                {
                    x += headerBorders[i].ActualWidth + 1;

                    if (start <= x)
                    {
                        drawn = true;
                        this.header[i].Visibility = Visibility.Collapsed;
                        (header.Child as TextBlock).Text = this.header[i].Text;
                    }
                    else
                    {
                        this.header[i].Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    this.header[i].Visibility = Visibility.Visible;
                }
            }

            // since the width can be more than enough to contain the text,
            // we need to re-calc the width so it does not span throughout the
            // timeline.
            header.Width = x - start;
        }

        #region Clicked

        /// <summary>
        /// The backing delegate for the Clicked event, which adds and removes handlers explicitly.
        /// </summary>
        private EventHandler<DateEventArgs> clicked;
        protected virtual void OnClicked(DateEventArgs e)
        {
            if (clicked != null)
                clicked(this, e);
        }
        #endregion

        #region CalendarStyle
        CalendarStyle calendarStyle;
        public CalendarStyle CalendarStyle
        {
            get { return calendarStyle; }
            // Assigning a style restyles the current texts and ticks immediately.
            set { calendarStyle = value; UpdateTexts(); }
        }
        #endregion

        public event EventHandler<DateEventArgs> Clicked
        {
            add { clicked += value; }
            remove { clicked -= value; }
        }
    }
}
