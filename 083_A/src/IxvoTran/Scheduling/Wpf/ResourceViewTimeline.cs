/*
 * Draws one header row of a resource view's timeline (top, middle or bottom, chosen by Type) as a
 * two-row Grid of bordered text cells and tick lines, hosted in the template's PART_ItemRowMain
 * border. RefreshCells steps across columns one bottom-timeline unit at a time, starting from the
 * horizontally scrolled position, and stops at Calendar.EndDate or the available width. The bottom
 * row labels every column; the top and middle rows start a cell only where Calendar.GetRoundedDate
 * yields a boundary and otherwise widen the previous cell. Cells are reused between refreshes,
 * surplus cells and columns are removed, and a current-time marker is positioned. Clicks on cells
 * forward the cell's date to the Calendar handler that matches Type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResourceViewTimeline : Control
	{
		/// <summary>
		/// Calendar and Type are registered without metadata, so they start as null and
		/// default(ResourceViewTimelineType). RefreshCells returns early while Calendar is null.
		/// </summary>
		public static readonly DependencyProperty CalendarProperty =
			DependencyProperty.Register("Calendar", typeof(Calendar), typeof(ResourceViewTimeline));

		public static readonly DependencyProperty TypeProperty =
			DependencyProperty.Register("Type", typeof(ResourceViewTimelineType),
			typeof(ResourceViewTimeline));

		/// <summary>
		/// Overrides DefaultStyleKey so that WPF looks up this control's theme style under the type
		/// itself; that style's template can provide the PART_ItemRowMain border.
		/// </summary>
		static ResourceViewTimeline()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ResourceViewTimeline),
				new FrameworkPropertyMetadata(typeof(ResourceViewTimeline)));
		}

		/// <summary>
		/// Builds the content grid before any template exists, so OnApplyTemplate only has to host
		/// it. The current-time indicator is the grid's first child and stays there across
		/// refreshes, while cells and lines are added after it.
		/// </summary>
		public ResourceViewTimeline()
		{
            lines = new List<Border>();
            cells = new List<Border>();
				
			itemRowMain = new Grid();

			currentTimeIndicator = new Border();
			// Right alignment and a right-only border make the visible part a one-pixel vertical
			// line, which RefreshCells places through Margin.Right. A z-index of 10 and spans of
			// int.MaxValue keep it above and across every cell and column a refresh adds.
			currentTimeIndicator.HorizontalAlignment = HorizontalAlignment.Right;
			currentTimeIndicator.Width = 20;
			currentTimeIndicator.BorderThickness = new Thickness(0, 0, 1, 0);
			currentTimeIndicator.Visibility = Visibility.Collapsed;
			ControlExtensions.SetElementZIndex(currentTimeIndicator, 10);
			ControlExtensions.SetGridRowSpan(currentTimeIndicator, int.MaxValue);
			Grid.SetColumnSpan(currentTimeIndicator, int.MaxValue);
			itemRowMain.Children.Add(currentTimeIndicator);
		}

        /// <summary>
        /// Parallel lists: cells[i] and lines[i] are created, placed in the same column and removed
        /// together, and their shared index is RefreshCells' cellIndex.
        /// </summary>
        List<Border> lines = null;
        List<Border> cells = null;
		Grid itemRowMain = null;
		Border part_ItemRowMain = null;
		Border currentTimeIndicator;
        /// <summary>
        /// Lets RefreshCells bind the indicator's brushes on its first call only. The settings they
        /// bind to are reached through Calendar, which is still null when the constructor runs.
        /// </summary>
        bool isFirstRun = true;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// If the template has no PART_ItemRowMain, the grid is never shown, although
			// RefreshCells still fills it.
			part_ItemRowMain = GetTemplateChild("PART_ItemRowMain") as Border;
			if (part_ItemRowMain != null)
			{
				part_ItemRowMain.Child = itemRowMain;
			}
		}

		internal void RefreshCells(DateTime start)
		{
            if (this.Calendar == null)
                return;

            if (lines == null)
                return;

            if (itemRowMain == null)
                return;

            // Every cell and line spans both rows, so exactly two rows are kept; any other count
            // is replaced.
            if (itemRowMain.RowDefinitions.Count != 2)
            {
                itemRowMain.RowDefinitions.Clear();

                for (int T = 0; T < 2; T++)
                {
                    itemRowMain.RowDefinitions.Add(new RowDefinition());
                }
            }

            ResourceViewSettings rSettings = Calendar.ResourceViewSettings;
            TimelineSettings bottomSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;
            TimelineSettings currentSettings = CurrentSettings;

            if (isFirstRun)
            {
                currentTimeIndicator.SetBinding(Border.BorderBrushProperty, new Binding("CalendarStyle.BorderBrush") { Source = CurrentSettings });
                currentTimeIndicator.SetBinding(Border.BackgroundProperty, new Binding("CalendarStyle.Background") { Source = CurrentSettings });
                isFirstRun = false;
            }

            int columnIndex = 0;
            double width = 0;
            // Example: with GroupRowHeader true, RowHeaderSize 120 and a Calendar ActualWidth of
            // 800, maxWidth is 680. With CellSize 40 the loop stops after 17 columns, because
            // width then reaches 680.
            double rowHeaderWidth = rSettings.GroupRowHeader? rSettings.RowHeaderSize: 0;
            double maxWidth = Math.Max(((FrameworkElement)Calendar).ActualWidth - rowHeaderWidth, 0);
            int cellIndex = 0;
            int cellSize = Calendar.ResourceViewSettings.CellSize;

            Border upperCell = null;
            // The scroll value is truncated to whole bottom steps. Example: hour units, UnitCount
            // 1 and scroll value 5.7 put displayedEndDate, the time of the first displayed column,
            // at start plus 5 hours.
            int hHalue = (int)Calendar.GetHScrollBar.Value;
            DateTime displayedEndDate = TimelineScaling.AddUnits(start, bottomSettings.Unit, bottomSettings.UnitCount * hHalue);

            DateTime currentTime = displayedEndDate;
            // Ticks per pixel for one bottom step. Example: one hour is 36,000,000,000 ticks, so
            // with CellSize 40 lPart is 900,000,000.
            long lPart = ((TimelineScaling.AddUnits(currentTime, bottomSettings.Unit, bottomSettings.UnitCount).Ticks - currentTime.Ticks) / cellSize);

            DateTime currentDate = currentTime;
            // Top and middle rows run the same search. Starting from start rounded with
            // DragMode.Start, the loop keeps the last DragMode.End result that does not pass the
            // first column's time, which gives the boundary in effect where the row begins.
            if (Type == ResourceViewTimelineType.Top)
            {
                currentDate = Calendar.GetRoundedDate(start, DragMode.Start, null, false, "UpdateDayItemRow");
                DateTime tempDate = currentDate;
                
                do
                {
                    tempDate = Calendar.GetRoundedDate(tempDate, DragMode.End, null, false, "UpdateDayItemRow");
                    if (tempDate <= currentTime)
                        currentDate = tempDate;
                }
                while (tempDate <= currentTime);
            }
            else if (Type == ResourceViewTimelineType.Middle)
            {
                currentDate = Calendar.GetRoundedDate(start, DragMode.Start, null, false, "UpdateDayItemRow");
                DateTime tempDate = currentDate;

                do
                {
                    tempDate = Calendar.GetRoundedDate(tempDate, DragMode.End, null, false, "UpdateDayItemRow");
                    if (tempDate <= currentTime)
                        currentDate = tempDate;
                }
                while (tempDate <= currentTime);
            }

            // Each pass covers one bottom column beginning at currentTime. The do-while always
            // builds at least one column, even when the start is already at or past EndDate or
            // maxWidth is 0.
            do
            {
                bool changeCurrentDate = false;
                DateTime tempDate = currentDate;

                // For upper rows, a column opens a new cell only when the pending boundary has
                // been reached. tempDate keeps the boundary that is being passed so it can label
                // the cell before currentDate moves to the next one.
                if (Type != ResourceViewTimelineType.Bottom)
                {
                    if (currentDate <= currentTime)
                    {
                        if (Type == ResourceViewTimelineType.Top)
                            currentDate = Calendar.GetRoundedDate(currentDate, DragMode.End, null, false, "UpdateDayItemRow");
                        else if (Type == ResourceViewTimelineType.Middle)
                            currentDate = Calendar.GetRoundedDate(currentDate, DragMode.End, null, false, "UpdateDayItemRow");

                        changeCurrentDate = true;
                    }
                }
                if (Type == ResourceViewTimelineType.Bottom || changeCurrentDate)
                {
                    Border newCell;
                    Border newLine;

                    // Reuses the existing cell/line pair at this index when one exists, and
                    // otherwise creates a pair and registers it in both the grid and the lists, so
                    // that indices stay aligned.
                    if (cellIndex < cells.Count)
                    {
                        newCell = cells[cellIndex];
                        ControlExtensions.SetGridColumn(newCell, columnIndex);

                        newLine = lines[cellIndex];
                        ControlExtensions.SetGridColumn(newLine, columnIndex);
                    }
                    else
                    {
                        newCell = CreateCell();
                        ControlExtensions.SetGridColumn(newCell, columnIndex);
                        itemRowMain.Children.Add(newCell);
                        cells.Add(newCell);

                        newLine = CreateLine();
                        ControlExtensions.SetGridColumn(newLine, columnIndex);
                        itemRowMain.Children.Add(newLine);
                        lines.Add(newLine);
                    }

                    // Cells draw only top and bottom borders; the vertical separators come from
                    // each line's left border.
                    newCell.BorderThickness = new Thickness(0, CurrentSettings.CalendarStyle.BorderThickness.Top, 0, CurrentSettings.CalendarStyle.BorderThickness.Bottom);
                    // Reused elements may still carry the span or negative margin from an earlier
                    // refresh, so both are reset before the new layout is applied.
                    newLine.SetValue(Grid.ColumnSpanProperty, 1);
                    newCell.SetValue(Grid.ColumnSpanProperty, 1);

                    newCell.Margin = new Thickness(0, 0, 0, 0);
                    newLine.Margin = new Thickness(0, 0, 0, 0);

                    cellIndex++;

                    // Bottom cells show and tag the column's own start time. The Tag is what the
                    // mouse handler later passes to Calendar.
                    if (Type == ResourceViewTimelineType.Bottom)
                    {
                        ((newCell.Child as TextBlock)).Text = currentTime.ToString(currentSettings.Format);
                        (newCell.Child as TextBlock).Tag = currentTime;
                    }
                    else
                    {
                        // Remembered so that following columns without a boundary can widen this
                        // cell.
                        upperCell = newCell;
                        (newCell.Child as TextBlock).Text = tempDate.ToString(currentSettings.Format);
                        (newCell.Child as TextBlock).Tag = tempDate;

                        // Pulls the cell and its line left so that they begin at the boundary time
                        // instead of at the column edge. Example: two-hour columns at 23:00 and
                        // 01:00, a midnight boundary and lPart for 40px give dw = 20, so the cell
                        // starts halfway into the 23:00 column. Long division makes dw whole
                        // pixels.
                        if (columnIndex > 0)
                        {
                            double dw = (currentTime.Ticks - tempDate.Ticks) / lPart;
                            if (ControlExtensions.GetGridColumn(newCell) > 0)
                            {
                                newCell.Margin = new Thickness(-dw, 0, 0, 0);
                            }
                            if (ControlExtensions.GetGridColumn(newLine) > 0)
                            {
                                newLine.Margin = new Thickness(-dw, 0, 0, 0);
                            }
                        }
                    }
                }
                else
                {
                    // No boundary in this column, so the current upper cell spans one more column.
                    if (Type != ResourceViewTimelineType.Bottom)
                        upperCell.SetValue(Grid.ColumnSpanProperty, (int)upperCell.GetValue(Grid.ColumnSpanProperty) + 1);
                }

                // Advances by the bottom timeline's step for every row type, so all three rows
                // share the same column grid.
                currentTime = TimelineScaling.AddUnits(currentTime, bottomSettings.Unit, bottomSettings.UnitCount);
                columnIndex++;
                width += cellSize;

                // Grows the grid by one column when needed, and otherwise resizes an existing
                // column only when its width differs from CellSize.
                if (itemRowMain.ColumnDefinitions.Count < columnIndex)
                {
                    itemRowMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(cellSize) });
                }
                else if (itemRowMain.ColumnDefinitions[columnIndex - 1].Width.Value != cellSize)
                {
                    itemRowMain.ColumnDefinitions[columnIndex - 1].Width = new GridLength(cellSize);
                }
            }
            while (currentTime < Calendar.EndDate && width < maxWidth);

            // Removes the pairs and columns left over from an earlier refresh that produced more
            // columns than this one.
            for (int i = cells.Count - 1; i >= cellIndex; i--)
            {
                itemRowMain.Children.Remove(cells[i]);
                cells.Remove(cells[i]);

                itemRowMain.Children.Remove(lines[i]);
                lines.Remove(lines[i]);
            }

            for (int i = itemRowMain.ColumnDefinitions.Count - 1; i >= columnIndex; i--)
            {
                itemRowMain.ColumnDefinitions.RemoveAt(i);
            }

            // Shown or hidden directly from the current row's ShowCurrentTime setting.
            currentTimeIndicator.Visibility = currentSettings.ShowCurrentTime ? Visibility.Visible : Visibility.Collapsed;

            if (currentSettings.ShowCurrentTime && currentTimeIndicator.Visibility == Visibility.Collapsed)
            {
                currentTimeIndicator.Visibility = Visibility.Visible;
            }
            else if (!currentSettings.ShowCurrentTime && currentTimeIndicator.Visibility == Visibility.Visible)
            {
                currentTimeIndicator.Visibility = Visibility.Collapsed;
            }

            if (currentTimeIndicator.Visibility == Visibility.Visible && DateTime.Now >= displayedEndDate)
            {
                Thickness posn = new Thickness(0,
                    currentSettings.CalendarStyle.BorderThickness.Top, 0,
                    currentSettings.CalendarStyle.BorderThickness.Bottom);

                double diff = (DateTime.Now - displayedEndDate).Ticks;

                double totalTicks = 0;
                foreach (ColumnDefinition cd in itemRowMain.ColumnDefinitions)
                {
                    totalTicks += cd.Width.Value;
                }
                
                if (diff >= 0)
                {
                    posn.Right = totalTicks - diff / lPart;
                    currentTimeIndicator.Margin = posn;
                }
                else
                    currentTimeIndicator.Visibility = Visibility.Collapsed;
            }
            else
                currentTimeIndicator.Visibility = Visibility.Collapsed;
		}

        /// <summary>
        /// Creates a vertical tick of TickSize height at the column's left edge, spanning both rows
        /// and bottom-aligned; its brush is bound to the current row's CalendarStyle.
        /// </summary>
        private Border CreateLine()
        {
            Border bottomLine = new Border();

            bottomLine.BorderThickness = new Thickness(1, 0, 0, 0);
            ControlExtensions.SetGridRow(bottomLine, 0);
            ControlExtensions.SetGridRowSpan(bottomLine, 2);
            bottomLine.Height = Calendar.ResourceViewSettings.TickSize;
            bottomLine.VerticalAlignment = VerticalAlignment.Bottom;
            bottomLine.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush") { Source = CurrentSettings.CalendarStyle });

            return bottomLine;
        }

        /// <summary>
        /// Creates a centred TextBlock inside a Border whose padding, background and text styling
        /// are bound to the current row's CalendarStyle. The Border spans both grid rows.
        /// </summary>
        private Border CreateCell()
        {
            TextBlock tb = new TextBlock();
            tb.TextAlignment = System.Windows.TextAlignment.Center;
            ControlExtensions.BindTextBlockStyle(tb, CurrentSettings.CalendarStyle);
            tb.SetBinding(TextBlock.PaddingProperty, new Binding("Padding") { Source = CurrentSettings.CalendarStyle });

            Border wrapper = new Border();
            wrapper.Child = tb;
            wrapper.SetBinding(Border.BackgroundProperty, new Binding("Background") { Source = CurrentSettings.CalendarStyle });

            // Attached only when the cell is created, so cells reused by later refreshes keep this
            // single handler.
            wrapper.MouseDown += new MouseButtonEventHandler(ItemRowHeaderItem_MouseDown);
            ControlExtensions.SetGridRowSpan(wrapper, 2);

            return wrapper;
        }

        /// <summary>
        /// Reports the clicked cell's bounds relative to Calendar, its tagged date, the button
        /// states and the click count to the Calendar handler for this row's Type.
        /// </summary>
        void ItemRowHeaderItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Border owner = sender as Border;
            Rect rect = ControlExtensions.GetBoundsRelativeTo(owner, Calendar);
            
            object tag = (owner.Child as TextBlock).Tag;
            // An untagged cell reports DateTime.MinValue.
            DateTime dtTag = tag == null ? DateTime.MinValue : (DateTime)tag;
            if (Type == ResourceViewTimelineType.Bottom)
            {
                Calendar.HandleTimelineBottomHeaderMouseDown(dtTag, rect, e.LeftButton, e.MiddleButton, e.RightButton, e.ClickCount);
            }
            if (Type == ResourceViewTimelineType.Middle)
            {
                Calendar.HandleTimelineMiddleHeaderMouseDown(dtTag, rect, e.LeftButton, e.MiddleButton, e.RightButton, e.ClickCount);
            }
            if (Type == ResourceViewTimelineType.Top)
            {
                Calendar.HandleTimelineTopHeaderMouseDown(dtTag, rect, e.LeftButton, e.MiddleButton, e.RightButton, e.ClickCount);
            }
        }

        /// <summary>
        /// Top and Middle pick their own settings, and any other Type falls back to the bottom
        /// settings.
        /// </summary>
        private TimelineSettings CurrentSettings
        {
            get
            {
                if(Type == ResourceViewTimelineType.Top)
                    return Calendar.ResourceViewSettings.TopTimelineSettings;
                else if(Type == ResourceViewTimelineType.Middle)
                    return Calendar.ResourceViewSettings.MiddleTimelineSettings;
                else
                    return Calendar.ResourceViewSettings.BottomTimelineSettings;
            }
        }

		public Calendar Calendar
		{
			get { return (Calendar)GetValue(CalendarProperty); }
			set { SetValue(CalendarProperty, value); }
		}

		public ResourceViewTimelineType Type
		{
			get { return (ResourceViewTimelineType)GetValue(TypeProperty); }
			set { SetValue(TypeProperty, value); }
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RotateTransformConverter : IValueConverter
	{
		/// <summary>
		/// The value must be a boxed bool. True gives a 270-degree rotation, which turns content to
		/// read bottom-to-top; false gives no rotation.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ((bool)value)
				return new RotateTransform()
				{
					Angle = 270
				};

			else
				return new RotateTransform()
				{
					Angle = 0
				};
		}

		/// <summary>
		/// One-way only: binding back through this converter throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
