namespace IxvoTran.DataViews.Wpf
{
	using System.Collections.ObjectModel;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// A grid of rows of equal height under a row of column headers. The rows scroll by whole rows
	/// (the vertical offset of <see cref="ScrollViewer"/> counts rows) and are made only while
	/// visible.
	/// </summary>
	public class DataGrid : ItemsControl
	{
		public static readonly DependencyProperty RowHeightProperty = DependencyProperty.Register(
			"RowHeight", typeof(double), typeof(DataGrid), new FrameworkPropertyMetadata(24.0, (d, e) => ((DataGrid)d).Items.Refresh()));

		public DataGrid()
		{
			Columns = new ObservableCollection<GridColumn>();
			Columns.CollectionChanged += (s, e) => RefreshColumns();
			HeaderHeight = 54;
			ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(RowsPanelType));
			Template = CreateTemplate();
		}

		/// <summary>Gets the columns.</summary>
		public ObservableCollection<GridColumn> Columns { get; private set; }

		/// <summary>Gets or sets the height of the rows.</summary>
		public double RowHeight
		{
			get { return (double)GetValue(RowHeightProperty); }
			set { SetValue(RowHeightProperty, value); }
		}

		/// <summary>Gets or sets the height of the column headers.</summary>
		public double HeaderHeight { get; set; }

		/// <summary>Gets the scroll viewer of the rows.</summary>
		public ScrollViewer ScrollViewer { get; private set; }

		internal HeadersPresenter Headers { get; private set; }

		/// <summary>The panel that lays out the rows.</summary>
		internal virtual System.Type RowsPanelType
		{
			get { return typeof(TreeGridVirtualPanel); }
		}

		/// <summary>Makes the headers and rows again after the columns changed.</summary>
		internal void RefreshColumns()
		{
			if (Headers != null)
				Headers.Build(this);
			Items.Refresh();
		}

		private ControlTemplate CreateTemplate()
		{
			FrameworkElementFactory root = new FrameworkElementFactory(typeof(DockPanel));
			FrameworkElementFactory headers = new FrameworkElementFactory(typeof(HeadersPresenter), "PART_Headers");
			headers.SetValue(DockPanel.DockProperty, Dock.Top);
			root.AppendChild(headers);

			FrameworkElementFactory scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ScrollViewer");
			scrollViewer.SetValue(ScrollViewer.CanContentScrollProperty, true);
			scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
			scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
			root.AppendChild(CreateRowsArea(scrollViewer));
			return new ControlTemplate(typeof(DataGrid)) { VisualTree = root };
		}

		/// <summary>The part of the template below the headers: the rows' scroll viewer.</summary>
		internal virtual FrameworkElementFactory CreateRowsArea(FrameworkElementFactory scrollViewer)
		{
			return scrollViewer;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			ScrollViewer = GetTemplateChild("PART_ScrollViewer") as ScrollViewer;
			Headers = GetTemplateChild("PART_Headers") as HeadersPresenter;
			if (Headers != null)
				Headers.Build(this);
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new GridRow();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is GridRow;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			GridRow row = element as GridRow;
			if (row != null && row != item)
				row.Build(this, item);
		}
	}
}
