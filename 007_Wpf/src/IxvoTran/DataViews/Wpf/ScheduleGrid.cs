namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The timeline side of a chart: one <see cref="ScheduleColumn"/> whose header shows the timeline
	/// and whose rows hold the bars, with the dependency arrows over the rows.
	/// </summary>
	public class ScheduleGrid : DataGrid
	{
		public ScheduleGrid()
		{
			Columns.Add(new ScheduleColumn { Grid = this });
		}

		/// <summary>Gets the chart the grid belongs to.</summary>
		public BaseChart Chart { get; internal set; }

		/// <summary>Gets the time column.</summary>
		public ScheduleColumn Column
		{
			get { return (ScheduleColumn)Columns[0]; }
		}

		/// <summary>Gets the overlay that draws the dependencies over the rows.</summary>
		public DependenciesOverlay Overlay { get; private set; }

		/// <summary>Gets the panel of the rows, once the grid shows rows.</summary>
		internal ScheduleRowPanel RowsPanel { get; set; }

		internal override System.Type RowsPanelType
		{
			get { return typeof(ScheduleRowPanel); }
		}

		/// <summary>
		/// Gets the bounds of an activity's row, relative to the top of the rows.
		/// </summary>
		internal Rect eq(IActivityViewModel activity)
		{
			return new Rect(0, activity.Index * RowHeight, ActualWidth, RowHeight);
		}

		internal override FrameworkElementFactory CreateRowsArea(FrameworkElementFactory scrollViewer)
		{
			scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
			FrameworkElementFactory area = new FrameworkElementFactory(typeof(Grid));
			area.AppendChild(scrollViewer);
			FrameworkElementFactory overlay = new FrameworkElementFactory(typeof(DependenciesOverlay), "PART_Overlay");
			// The arrows stay clear of the vertical scroll bar.
			overlay.SetValue(MarginProperty, new Thickness(0, 0, SystemParameters.VerticalScrollBarWidth, 0));
			area.AppendChild(overlay);
			return area;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			Overlay = GetTemplateChild("PART_Overlay") as DependenciesOverlay;
			if (ScrollViewer != null)
				ScrollViewer.ScrollChanged += (s, e) => InvalidateOverlay();
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new ScheduleGridRow();
		}

		/// <summary>Draws the timeline, the bars and the arrows again after the timeline changed.</summary>
		internal void InvalidateTimeline()
		{
			if (Headers != null)
				foreach (UIElement header in Headers.Children)
					if (header is ScheduleColumnHeader)
						((ScheduleColumnHeader)header).InvalidateTimeline();
			if (RowsPanel != null)
			{
				RowsPanel.InvalidateVisual();
				foreach (UIElement row in RowsPanel.Children)
				{
					ScheduleGridCell cell = ((GridRow)row).Child as ScheduleGridCell;
					if (cell != null)
						cell.Child.InvalidateArrange();
				}
			}
			InvalidateOverlay();
		}

		/// <summary>Places the dependency arrows again after rows moved.</summary>
		internal void InvalidateOverlay()
		{
			if (Overlay != null)
				Overlay.InvalidateArrows();
		}
	}
}
