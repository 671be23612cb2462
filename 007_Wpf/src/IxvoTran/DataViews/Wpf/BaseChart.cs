namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Base of the activity and resource charts: from the bound activities, dependencies, resources
	/// and allocations it makes the project view model, and shows its rows in a tree grid beside a
	/// schedule grid whose timeline starts at <see cref="TimelineStart"/>. Shift and the mouse wheel
	/// move the timeline.
	/// </summary>
	public abstract class BaseChart : Control
	{
		public static readonly DependencyProperty ActivitiesSourceProperty = RegisterSource("ActivitiesSource");
		public static readonly DependencyProperty DependenciesSourceProperty = RegisterSource("DependenciesSource");
		public static readonly DependencyProperty ResourcesSourceProperty = RegisterSource("ResourcesSource");
		public static readonly DependencyProperty AllocationsSourceProperty = RegisterSource("AllocationsSource");

		public static readonly DependencyProperty TimelineStartProperty = RegisterTimeline("TimelineStart", typeof(DateTime), DateTime.Today);
		public static readonly DependencyProperty UnitWidthProperty = RegisterTimeline("UnitWidth", typeof(double), 30.0);
		public static readonly DependencyProperty TimelineProperty = RegisterTimeline("Timeline", typeof(TimelineSettings), null);
		public static readonly DependencyProperty RowHeightProperty = DependencyProperty.Register(
			"RowHeight", typeof(double), typeof(BaseChart), new FrameworkPropertyMetadata(24.0, (d, e) => ((BaseChart)d).ApplyRowHeight()));

		private static DependencyProperty RegisterSource(string name)
		{
			return DependencyProperty.Register(name, typeof(IEnumerable), typeof(BaseChart),
				new FrameworkPropertyMetadata(null, (d, e) => ((BaseChart)d).CreateProject()));
		}

		private static DependencyProperty RegisterTimeline(string name, Type type, object defaultValue)
		{
			return DependencyProperty.Register(name, type, typeof(BaseChart),
				new FrameworkPropertyMetadata(defaultValue, (d, e) => ((BaseChart)d).ApplyTimeline()));
		}

		private readonly Dictionary<string, string> paths = new Dictionary<string, string>();
		private IValueConverter valueConverter;

		protected BaseChart()
		{
			Template = CreateTemplate();
		}

		/// <summary>Gets or sets the activity data items (Activity, or any item read through the activity paths).</summary>
		public IEnumerable ActivitiesSource
		{
			get { return (IEnumerable)GetValue(ActivitiesSourceProperty); }
			set { SetValue(ActivitiesSourceProperty, value); }
		}

		/// <summary>Gets or sets the dependency data items (IDependency, or read through the From and To paths).</summary>
		public IEnumerable DependenciesSource
		{
			get { return (IEnumerable)GetValue(DependenciesSourceProperty); }
			set { SetValue(DependenciesSourceProperty, value); }
		}

		/// <summary>Gets or sets the resource data items.</summary>
		public IEnumerable ResourcesSource
		{
			get { return (IEnumerable)GetValue(ResourcesSourceProperty); }
			set { SetValue(ResourcesSourceProperty, value); }
		}

		/// <summary>Gets or sets the allocation data items (ResourceAllocation, or read through the allocation paths).</summary>
		public IEnumerable AllocationsSource
		{
			get { return (IEnumerable)GetValue(AllocationsSourceProperty); }
			set { SetValue(AllocationsSourceProperty, value); }
		}

		/// <summary>Gets or sets the time at the timeline's left edge; by default the start of the earliest activity.</summary>
		public DateTime TimelineStart
		{
			get { return (DateTime)GetValue(TimelineStartProperty); }
			set { SetValue(TimelineStartProperty, value); }
		}

		/// <summary>Gets or sets the width in pixels of one timeline unit.</summary>
		public double UnitWidth
		{
			get { return (double)GetValue(UnitWidthProperty); }
			set { SetValue(UnitWidthProperty, value); }
		}

		/// <summary>Gets or sets the timeline unit (a day when not set).</summary>
		public TimelineSettings Timeline
		{
			get { return (TimelineSettings)GetValue(TimelineProperty); }
			set { SetValue(TimelineProperty, value); }
		}

		/// <summary>Gets or sets the height of the rows.</summary>
		public double RowHeight
		{
			get { return (double)GetValue(RowHeightProperty); }
			set { SetValue(RowHeightProperty, value); }
		}

		/// <summary>Gets or sets the binding paths of an activity data item's name, start, end and duration.</summary>
		public string ActivityNamePath { get { return GetPath("ActivityName"); } set { SetPath("ActivityName", value); } }
		public string ActivityStartPath { get { return GetPath("ActivityStart"); } set { SetPath("ActivityStart", value); } }
		public string ActivityEndPath { get { return GetPath("ActivityEnd"); } set { SetPath("ActivityEnd", value); } }
		public string ActivityDurationPath { get { return GetPath("ActivityDuration"); } set { SetPath("ActivityDuration", value); } }

		/// <summary>Gets or sets the binding paths of an allocation data item's start and duration.</summary>
		public string AllocationStartPath { get { return GetPath("AllocationStart"); } set { SetPath("AllocationStart", value); } }
		public string AllocationDurationPath { get { return GetPath("AllocationDuration"); } set { SetPath("AllocationDuration", value); } }

		/// <summary>Gets or sets the binding paths of a dependency data item's activities.</summary>
		public string DependencyFromPath { get { return GetPath("From"); } set { SetPath("From", value); } }
		public string DependencyToPath { get { return GetPath("To"); } set { SetPath("To", value); } }

		/// <summary>Gets or sets the converter of the values read and written through the paths.</summary>
		public IValueConverter ValueConverter
		{
			get { return valueConverter; }
			set
			{
				valueConverter = value;
				CreateProject();
			}
		}

		/// <summary>Gets the project the chart shows.</summary>
		internal ProjectViewModel Project { get; private set; }

		/// <summary>Gets the table side of the chart.</summary>
		public TreeGrid TreeGrid { get; private set; }

		/// <summary>Gets the timeline side of the chart.</summary>
		public ScheduleGrid ScheduleGrid { get; private set; }

		/// <summary>
		/// Gets the time and the data item (an activity, allocation or resource) at a point of the
		/// chart's timeline side, or null for a point outside it.
		/// </summary>
		public ChartHitTestResult HitTest(Point point)
		{
			if (ScheduleGrid == null || ScheduleGrid.ScrollViewer == null)
				return null;
			ScrollViewer viewer = ScheduleGrid.ScrollViewer;
			Point p = TranslatePoint(point, viewer);
			if (p.X < 0 || p.Y < 0 || p.X > viewer.ViewportWidth || p.Y > viewer.ActualHeight)
				return null;

			ChartHitTestResult result = new ChartHitTestResult { Time = ScheduleGrid.Column.TimeAt(p.X) };
			for (DependencyObject hit = viewer.InputHitTest(p) as DependencyObject; hit != null && result.DataItem == null; hit = VisualTreeHelper.GetParent(hit))
			{
				if (hit is ActivityPresenter)
					result.DataItem = ((ActivityPresenter)hit).Activity.Model;
				else if (hit is AllocationPresenter)
					result.DataItem = ((AllocationPresenter)hit).Allocation.Model;
				else if (hit is GridRow)
					result.DataItem = ModelOf(((GridRow)hit).Item);
			}
			return result;
		}

		/// <summary>Makes the bars of a schedule row for its item.</summary>
		internal abstract IEnumerable<UIElement> CreatePresenters(object item);

		/// <summary>Makes the rows of both grids again from the project.</summary>
		internal abstract void RefreshRows();

		/// <summary>The dependencies the overlay draws: none, unless a chart shows them.</summary>
		internal virtual IEnumerable DependenciesShown
		{
			get { return null; }
		}

		private static object ModelOf(object item)
		{
			if (item is IActivityViewModel) return ((IActivityViewModel)item).Model;
			if (item is IResourceViewModel) return ((IResourceViewModel)item).Model;
			return item;
		}

		private string GetPath(string name)
		{
			string path;
			return paths.TryGetValue(name, out path) ? path : null;
		}

		private void SetPath(string name, string path)
		{
			paths[name] = path;
			CreateProject();
		}

		/// <summary>
		/// Makes the project view model of the bound items and shows it.
		/// </summary>
		private void CreateProject()
		{
			// The project is made once the chart has its grids, and again when a source or path changes.
			if (TreeGrid == null)
				return;
			if (Project != null)
			{
				Project.InvalidateActivityIndexes -= OnInvalidateIndexes;
				Project.Changed -= OnInvalidateIndexes;
			}

			Project = new ProjectViewModel(ActivitiesSource, DependenciesSource, ResourcesSource, AllocationsSource,
				ActivityNamePath, ActivityStartPath, ActivityEndPath, ActivityDurationPath, null, null,
				null, null, null, AllocationStartPath, AllocationDurationPath, null, null,
				DependencyFromPath, DependencyToPath, valueConverter);
			Project.InvalidateActivityIndexes += OnInvalidateIndexes;
			Project.Changed += OnInvalidateIndexes;

			// Without a start of its own, the timeline begins a unit before the earliest activity.
			if (DependencyPropertyHelper.GetValueSource(this, TimelineStartProperty).BaseValueSource == BaseValueSource.Default)
			{
				TimelineSettings timeline = Timeline ?? new TimelineSettings();
				DateTime first = Project.ProjectStart ?? (Project.Activities.Any() ? Project.Activities.Min(a => a.StartTime) : DateTime.Today);
				SetCurrentValue(TimelineStartProperty, first.Floor(timeline.Unit, timeline.UnitCount).Advance(timeline.Unit, -timeline.UnitCount));
			}

			if (ScheduleGrid != null && ScheduleGrid.Overlay != null)
				ScheduleGrid.Overlay.ItemsSource = DependenciesShown;
			RefreshRows();
		}

		private void OnInvalidateIndexes(object sender, EventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(RefreshRows));
		}

		/// <summary>Shows the same rows in both grids.</summary>
		internal void ShowRows(IEnumerable rows)
		{
			if (TreeGrid == null)
				return;
			TreeGrid.ItemsSource = rows;
			ScheduleGrid.ItemsSource = rows;
			ScheduleGrid.InvalidateOverlay();
		}

		private void ApplyTimeline()
		{
			if (ScheduleGrid == null)
				return;
			ScheduleColumn column = ScheduleGrid.Column;
			column.Start = TimelineStart;
			column.UnitWidth = UnitWidth > 0 ? UnitWidth : 30;
			column.Timeline = Timeline ?? new TimelineSettings();
			ScheduleGrid.InvalidateTimeline();
		}

		private void ApplyRowHeight()
		{
			if (TreeGrid == null)
				return;
			TreeGrid.RowHeight = RowHeight;
			ScheduleGrid.RowHeight = RowHeight;
		}

		private static ControlTemplate CreateTemplate()
		{
			FrameworkElementFactory root = new FrameworkElementFactory(typeof(Grid), "PART_Root");
			FrameworkElementFactory tree = new FrameworkElementFactory(typeof(TreeGrid), "PART_TreeGrid");
			root.AppendChild(tree);
			FrameworkElementFactory splitter = new FrameworkElementFactory(typeof(GridSplitter));
			splitter.SetValue(Grid.ColumnProperty, 1);
			splitter.SetValue(WidthProperty, 4.0);
			splitter.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
			root.AppendChild(splitter);
			FrameworkElementFactory schedule = new FrameworkElementFactory(typeof(ScheduleGrid), "PART_ScheduleGrid");
			schedule.SetValue(Grid.ColumnProperty, 2);
			root.AppendChild(schedule);
			return new ControlTemplate(typeof(BaseChart)) { VisualTree = root };
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			Grid root = (Grid)GetTemplateChild("PART_Root");
			root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(250) });
			root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			root.ColumnDefinitions.Add(new ColumnDefinition());

			TreeGrid = (TreeGrid)GetTemplateChild("PART_TreeGrid");
			ScheduleGrid = (ScheduleGrid)GetTemplateChild("PART_ScheduleGrid");
			ScheduleGrid.Chart = this;
			TreeGrid.ExpandedChanged += (s, e) => RefreshRows();
			TreeGrid.ApplyTemplate();
			ScheduleGrid.ApplyTemplate();

			// The grids scroll row for row together; the timeline's scroll bar moves both.
			TreeGrid.ScrollViewer.ScrollChanged += OnScrollChanged;
			ScheduleGrid.ScrollViewer.ScrollChanged += OnScrollChanged;
			ScheduleGrid.PreviewMouseWheel += OnScheduleMouseWheel;

			ApplyRowHeight();
			ApplyTimeline();
			CreateProject();
		}

		private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			ScrollViewer other = sender == TreeGrid.ScrollViewer ? ScheduleGrid.ScrollViewer : TreeGrid.ScrollViewer;
			if (other.VerticalOffset != e.VerticalOffset)
				other.ScrollToVerticalOffset(e.VerticalOffset);
		}

		private void OnScheduleMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0)
				return;
			TimelineSettings timeline = Timeline ?? new TimelineSettings();
			TimelineStart = TimelineStart.Advance(timeline.Unit, (e.Delta > 0 ? -3 : 3) * timeline.UnitCount);
			e.Handled = true;
		}
	}
}
