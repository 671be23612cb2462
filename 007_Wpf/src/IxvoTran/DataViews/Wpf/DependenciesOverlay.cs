namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// Lies over the rows of a schedule grid and draws an arrow for each dependency of the project
	/// (its items), laid out by a <see cref="DependenciesPanel"/>.
	/// </summary>
	public class DependenciesOverlay : ItemsControl
	{
		public DependenciesOverlay()
		{
			ClipToBounds = true;
			Focusable = false;
			ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DependenciesPanel)));
			Template = new ControlTemplate(typeof(DependenciesOverlay)) { VisualTree = new FrameworkElementFactory(typeof(ItemsPresenter)) };
		}

		/// <summary>Gets the schedule grid the overlay lies on.</summary>
		internal ScheduleGrid Grid
		{
			get { return TemplatedParent as ScheduleGrid; }
		}

		/// <summary>Places the arrows again, after rows scrolled or bars moved.</summary>
		internal void InvalidateArrows()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				UIElement presenter = ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
				if (presenter == null)
					continue;
				presenter.InvalidateMeasure();
				presenter.InvalidateVisual();
				UIElement panel = VisualTreeHelper.GetParent(presenter) as UIElement;
				if (panel != null)
					panel.InvalidateArrange();
			}
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new DependencyPresenter();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is DependencyPresenter;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			DependencyPresenter presenter = element as DependencyPresenter;
			if (presenter != null && item is IDependencyViewModel)
				presenter.ViewModel = (IDependencyViewModel)item;
		}
	}
}
