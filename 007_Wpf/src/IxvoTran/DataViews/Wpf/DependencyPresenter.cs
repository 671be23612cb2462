namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// The arrow of a dependency: from the end (or start) of one activity's bar to the start (or
	/// end) of the other's, as the dependency type says. <see cref="DesiredBounds"/> is where the
	/// dependencies panel places it.
	/// </summary>
	public class DependencyPresenter : FrameworkElement
	{
		private const double Step = 8;
		private Point[] points = new Point[0];

		public DependencyPresenter()
		{
			DesiredBounds = Rect.Empty;
			ToolTip = string.Empty;
			ToolTipOpening += (s, e) => ToolTip = new DependencyPopupContent(ViewModel, Type);
		}

		/// <summary>Gets the dependency shown.</summary>
		public IDependencyViewModel ViewModel { get; internal set; }

		/// <summary>Gets the bounds of the arrow in the overlay.</summary>
		internal Rect DesiredBounds { get; private set; }

		private DependencyType Type
		{
			get
			{
				Dependency model = ViewModel != null ? ViewModel.Model as Dependency : null;
				return model != null ? model.DependencyType : DependencyType.FinishToStart;
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			DependenciesPanel panel = VisualTreeHelper.GetParent(this) as DependenciesPanel;
			DependenciesOverlay overlay = panel != null ? ItemsControl.GetItemsOwner(panel) as DependenciesOverlay : null;
			ScheduleGrid grid = overlay != null ? overlay.Grid : null;
			if (ViewModel == null || ViewModel.From == null || ViewModel.To == null || grid == null || grid.ScrollViewer == null)
			{
				DesiredBounds = Rect.Empty;
				return new Size(0, 0);
			}

			Rect from = panel.GetActivityBounds(ViewModel.From, grid);
			Rect to = panel.GetActivityBounds(ViewModel.To, grid);
			DependencyType type = Type;
			bool fromEnd = type == DependencyType.FinishToStart || type == DependencyType.FinishToFinish;
			bool toStart = type == DependencyType.FinishToStart || type == DependencyType.StartToStart;

			// The line leaves one bar sideways, turns to the other's row and enters its bar from the
			// side the arrow points into; when the bars overlap it goes round between the rows.
			Point start = new Point(fromEnd ? from.Right : from.Left, from.Top + from.Height / 2);
			Point end = new Point(toStart ? to.Left : to.Right, to.Top + to.Height / 2);
			double exit = start.X + (fromEnd ? Step : -Step);
			double entry = end.X + (toStart ? -Step : Step);
			if (toStart ? exit <= entry : exit >= entry)
				points = new Point[] { start, new Point(exit, start.Y), new Point(exit, end.Y), end };
			else
			{
				double middle = (start.Y + end.Y) / 2;
				points = new Point[] { start, new Point(exit, start.Y), new Point(exit, middle), new Point(entry, middle), new Point(entry, end.Y), end };
			}

			Rect bounds = Rect.Empty;
			foreach (Point p in points)
				bounds.Union(p);
			bounds.Inflate(Step / 2, Step / 2);
			DesiredBounds = bounds;
			return bounds.Size;
		}

		protected override void OnRender(DrawingContext dc)
		{
			if (points.Length < 2 || DesiredBounds.IsEmpty)
				return;

			Vector offset = new Vector(-DesiredBounds.X, -DesiredBounds.Y);
			StreamGeometry line = new StreamGeometry();
			using (StreamGeometryContext g = line.Open())
			{
				g.BeginFigure(points[0] + offset, false, false);
				for (int i = 1; i < points.Length; i++)
					g.LineTo(points[i] + offset, true, false);
			}
			dc.DrawGeometry(null, ActivityPresenter.BarPen, line);

			// The arrow head points along the last segment.
			Point tip = points[points.Length - 1] + offset;
			double direction = tip.X >= points[points.Length - 2].X + offset.X ? 1 : -1;
			StreamGeometry head = new StreamGeometry();
			using (StreamGeometryContext g = head.Open())
			{
				g.BeginFigure(tip, true, true);
				g.LineTo(new Point(tip.X - direction * Step / 2, tip.Y - Step / 3), true, false);
				g.LineTo(new Point(tip.X - direction * Step / 2, tip.Y + Step / 3), true, false);
			}
			dc.DrawGeometry(ActivityPresenter.BarPen.Brush, null, head);
		}
	}
}
