using System.Windows;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The title and the frame of the two-dimensional charts, which their templates show.
	/// </summary>
	public abstract partial class Chart
	{
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
			"Title", typeof(string), typeof(Chart), new PropertyMetadata(null));
		public static readonly DependencyProperty TitleVisibilityProperty = DependencyProperty.Register(
			"TitleVisibility", typeof(Visibility), typeof(Chart), new PropertyMetadata(Visibility.Visible));
		public static readonly DependencyProperty TitleMarginProperty = DependencyProperty.Register(
			"TitleMargin", typeof(Thickness), typeof(Chart), new PropertyMetadata(new Thickness()));
		public static readonly DependencyProperty PlotAreaMarginProperty = DependencyProperty.Register(
			"PlotAreaMargin", typeof(Thickness), typeof(Chart), new PropertyMetadata(new Thickness()));
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
			"CornerRadius", typeof(CornerRadius), typeof(Chart), new PropertyMetadata(new CornerRadius()));

		/// <summary>
		/// Gets or sets the title shown above the plot area.
		/// </summary>
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public Visibility TitleVisibility
		{
			get { return (Visibility)GetValue(TitleVisibilityProperty); }
			set { SetValue(TitleVisibilityProperty, value); }
		}

		public Thickness TitleMargin
		{
			get { return (Thickness)GetValue(TitleMarginProperty); }
			set { SetValue(TitleMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the space between the chart's border and its plot area.
		/// </summary>
		public Thickness PlotAreaMargin
		{
			get { return (Thickness)GetValue(PlotAreaMarginProperty); }
			set { SetValue(PlotAreaMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the rounding of the chart's border.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// The frame of a two-dimensional chart: its border, the title on top, and the grid
		/// (inside the plot area margin) that holds the chart's canvases.
		/// </summary>
		internal static FrameworkElementFactory CreateFrame(FrameworkElementFactory grid)
		{
			FrameworkElementFactory border = new FrameworkElementFactory(typeof(System.Windows.Controls.Border));
			border.SetValue(System.Windows.Controls.Border.BackgroundProperty, new System.Windows.TemplateBindingExtension(BackgroundProperty));
			border.SetValue(System.Windows.Controls.Border.BorderBrushProperty, new System.Windows.TemplateBindingExtension(BorderBrushProperty));
			border.SetValue(System.Windows.Controls.Border.BorderThicknessProperty, new System.Windows.TemplateBindingExtension(BorderThicknessProperty));
			border.SetValue(System.Windows.Controls.Border.PaddingProperty, new System.Windows.TemplateBindingExtension(PaddingProperty));
			border.SetValue(System.Windows.Controls.Border.CornerRadiusProperty, new System.Windows.TemplateBindingExtension(CornerRadiusProperty));
			FrameworkElementFactory dock = new FrameworkElementFactory(typeof(System.Windows.Controls.DockPanel));
			FrameworkElementFactory title = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
			title.SetValue(System.Windows.Controls.DockPanel.DockProperty, System.Windows.Controls.Dock.Top);
			title.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
			title.SetValue(System.Windows.Controls.TextBlock.TextProperty, new System.Windows.TemplateBindingExtension(TitleProperty));
			title.SetValue(VisibilityProperty, new System.Windows.TemplateBindingExtension(TitleVisibilityProperty));
			title.SetValue(MarginProperty, new System.Windows.TemplateBindingExtension(TitleMarginProperty));
			dock.AppendChild(title);
			grid.SetValue(MarginProperty, new System.Windows.TemplateBindingExtension(PlotAreaMarginProperty));
			dock.AppendChild(grid);
			border.AppendChild(dock);
			return border;
		}
	}
}
