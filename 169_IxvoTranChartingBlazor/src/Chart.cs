using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Dynamic;
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using Component = IxvoTran.Charting.Components.Component;
using FontStyle = IxvoTran.Drawing.FontStyle;
using IGraphics = IxvoTran.Drawing.IGraphics;
using Panel = IxvoTran.Charting.Components.Panel;
using Orientation = IxvoTran.Charting.Components.Orientation;

#nullable enable

namespace IxvoTran.Charting.Blazor
{
	/// <summary>
	/// Base class for all charts, which contains the chart title, subtitle, plot, series and legend.
	/// </summary>
	public abstract class Chart : Dashboard
	{
		private Plot plot;
		private Panel plotPanel;
		private ImageComponent plotImageComp;
		private bool showZoomWidgets;
		private Panel zoomWidgetsPanel;
		private string? dateTimeFormat;

		private LegendRenderer legendRenderer = new LegendRenderer();
	
		/// <summary>
		/// Gets the series renderer.
		/// </summary>
		/// <value>The series renderer.</value>
		protected abstract SeriesRenderer SeriesRenderer { get; }

		/// <summary>
		/// Initializes an instance of the Chart class.
		/// </summary>
		protected Chart()
		{
			plot = CreatePlot();

			Theme = new Theme(new SolidBrush(Colors.LightGreen), new SolidBrush(Colors.Black), 2, DashStyle.Solid);

			titleComp = new TextComponent();
			titleComp.HorizontalAlignment = LayoutAlignment.Center;
			LayoutPanel.Children.Add(titleComp);

			subtitleComp = new TextComponent();
			subtitleComp.StyleHint = TextStyleHint.Subtitle;
			subtitleComp.HorizontalAlignment = LayoutAlignment.Center;
			LayoutPanel.Children.Add(subtitleComp);

			var chartPanel = new GridPanel();
			chartPanel.Margin = new Margins(10);
			ChartPanel = chartPanel;

			plotPanel = new SimplePanel();
			plotPanel.HorizontalAlignment = LayoutAlignment.Center;
			plotPanel.VerticalAlignment = LayoutAlignment.Center;
			
			plotImageComp = new ImageComponent();
			plotImageComp.ImageAlign = ImageAlign.Stretch;
			plotImageComp.Visibility = Visibility.Collapsed;
			plotPanel.Children.Add(plotImageComp);

			plotPanel.Children.Add(plot);
			
			zoomWidgetsPanel = new StackPanel
			{
				Orientation = Orientation.Horizontal,
				HorizontalAlignment = LayoutAlignment.Far,
				Margin = new Margins(4)
			};
			zoomWidgetsPanel.Visibility = Visibility.Collapsed;
			var resetButton = new ButtonComponent
			{
				Margin = new Margins(0, 0, 0, 0),
				ToolTip = "Reset zoom",
				Content = new BorderComponent
				{
					BorderBrush = new SolidBrush(Colors.LightSteelBlue),
					BorderThickness = 1,
					Width = 20,
					Height = 20,
					CornerRadiusBottomLeft = 0,
					CornerRadiusBottomRight = 0,
					CornerRadiusTopLeft = 0,
					CornerRadiusTopRight = 0,
					Content = new CustomComponent
					{
						DrawCallback = (g, b) =>
						{
							g.FillRectangle(new SolidBrush(Color.FromRgba(0, 0, 0, 50)), b);
							b = b.Inflate(-3, -3);
							var xPen = new Pen(Colors.Black, 3);
							g.DrawLine(xPen, b.Left, b.Top, b.Right, b.Bottom);
							g.DrawLine(xPen, b.Right, b.Top, b.Left, b.Bottom);
						}
					}
				}
			};
			resetButton.Clicked += (a, b) => this.ResetZoom();
			resetButton.Visibility = Visibility.Collapsed;
			zoomWidgetsPanel.Children.Add(resetButton);
			var zoomOutButton = new ButtonComponent
			{
				ToolTip = "Zoom out",
				Content = new BorderComponent
				{
					BorderBrush = new SolidBrush(Colors.LightSteelBlue),
					BorderThickness = 1,
					Width = 20,
					Height = 20,
					CornerRadiusBottomLeft = 0,
					CornerRadiusBottomRight = 0,
					CornerRadiusTopLeft = 0,
					CornerRadiusTopRight = 0,
					Content = new CustomComponent
					{
						DrawCallback = (g, b) =>
						{
							g.FillRectangle(new SolidBrush(Color.FromRgba(0, 0, 0, 50)), b);
							b = b.Inflate(-3, -3);
							g.DrawLine(new Pen(Colors.Black, 3), b.Left, b.Center.Y, b.Right, b.Center.Y);
						}
					}
				}
			};
			zoomOutButton.Clicked += (a, b) => this.ZoomOut();
			zoomWidgetsPanel.Children.Add(zoomOutButton);
			plotPanel.Children.Add(zoomWidgetsPanel);

			if (plot is Plot2D p2d)
			{
				p2d.ZoomChanged += (sender, e) =>
				{
					if (p2d.IsZoomed)
					{
						resetButton.Visibility = Visibility.Visible;
						var bc = zoomOutButton.Content as BorderComponent;
						bc.CornerRadiusTopLeft = bc.CornerRadiusBottomLeft = 0;
					}
					else
					{
						resetButton.Visibility = Visibility.Collapsed;
						var bc = zoomOutButton.Content as BorderComponent;
						bc.CornerRadiusTopLeft = bc.CornerRadiusBottomLeft = 0;
					}
				};
			}

			ChartPanel.Children.Add(plotPanel);

			LayoutPanel.Children.Add(ChartPanel);

			legendRenderer.Margin = new Margins(10);
			RootPanel.Children.Add(legendRenderer);

			Padding = new Thickness(5);

			DataBoundSeries = new List<Series>();
		}

		/// <summary>
		/// Initializes an instance of the Chart class.
		/// </summary>
		/// <param name="renderer">The series renderer.</param>
		protected Chart(SeriesRenderer renderer) : this()
		{
			plot.SeriesRenderers.Add(renderer);
			legendRenderer.Content.Add(renderer);
		}

		/// <summary>
		/// Gets the plot of the chart.
		/// </summary>
		/// <value>The plot.</value>
		public Plot Plot => plot;

		/// <summary>
		/// Gets the panel that contains the plot and the plot image.
		/// </summary>
		/// <value>The plot panel.</value>
		public Panel PlotPanel => plotPanel;

		private List<Series> dataBoundSeries;

		/// <summary>
		/// Gets a list of series that are bound to an external data source.
		/// </summary>
		/// <value>The data bound series.</value>
		protected List<Series> DataBoundSeries
		{
			get => dataBoundSeries;
			set => dataBoundSeries = value;
		}

		/// <summary>
		/// Gets or sets the panel that holds the plot panel.
		/// </summary>
		/// <value>The chart panel.</value>
		public GridPanel ChartPanel { get; set; }

		internal TextComponent titleComp { get; set; }

		internal TextComponent subtitleComp { get; set; }

		/// <summary>
		/// Creates the plot that should be used by the chart. 
		/// Override this method in derived classes to create specialized plot.
		/// </summary>
		/// <returns>An instance of <see cref="Plot"/></returns>
		protected virtual Plot CreatePlot() => new Plot2D();

		/// <summary>
		/// Zooms out of the chart by a factor.
		/// </summary>
		public virtual void ZoomOut()
		{
		}

		/// <summary>
		/// Resets the chart to its initial (unzoomed) state. Has no effect if the chart is already unzoomed.
		/// </summary>
		public virtual void ResetZoom()
		{
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the title of the chart.
		/// </summary>
		/// <value>The title.</value>
		[DefaultValueAttribute("")]
#endif
		[Parameter]
		public string Title
		{
			get => titleComp.Text;
			set => titleComp.Text = value;
		}

		/// <summary>
		/// Gets or sets the distance between the chart title and other elements of the chart.
		/// </summary>
		/// <value>The title margin.</value>
		[Parameter]
		public Margins TitleMargin
		{
			get => titleComp.Margin;
			set => titleComp.Margin = value;
		}

		private bool ShouldSerializeTitleMargin() => TitleMargin != null;

		private void ResetTitleMargin() => TitleMargin = null;

#if !ROSLYN
		/// <summary>
		/// Gets or sets the title font name.
		/// </summary>
		/// <value>The title font name.</value>
		[DefaultValueAttribute("Open Sans")]
#endif
		[Parameter]
		public string TitleFontName
		{
			get => titleComp.FontName;
			set => titleComp.FontName = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the title font size.
		/// </summary>
		/// <value>The title font size.</value>
		[DefaultValueAttribute(10d)]
#endif
		[Parameter]
		public double? TitleFontSize
		{
			get => titleComp.FontSize;
			set => titleComp.FontSize = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the title font style.
		/// </summary>
		/// <value>The title font style.</value>
		[DefaultValueAttribute(FontStyle.Regular)]
#endif
		[Parameter]
		public FontStyle? TitleFontStyle
		{
			get => titleComp.FontStyle;
			set => titleComp.FontStyle = value;
		}

		/// <summary>
		/// Gets or sets the title brush.
		/// </summary>
		/// <value>The title brush.</value>
		[Parameter]
		public Brush TitleBrush
		{
			get => titleComp.TextBrush;
			set => titleComp.TextBrush = value;
		}

		private bool ShouldSerializeTitleBrush() => TitleBrush != null;

		private void ResetTitleBrush() => TitleBrush = null;

#if !ROSLYN
		/// <summary>
		/// Gets or sets the subtitle of the chart.
		/// </summary>
		/// <value>The subtitle.</value>
		[DefaultValueAttribute("")]
#endif
		[Parameter]
		public string Subtitle
		{
			get => subtitleComp.Text;
			set => subtitleComp.Text = value;
		}

		/// <summary>
		/// Gets or sets the distance between the chart subtitle and other elements of the chart.
		/// </summary>
		/// <value>The subtitle margin.</value>
		[Parameter]
		public Margins SubtitleMargin
		{
			get => subtitleComp.Margin;
			set => subtitleComp.Margin = value;
		}

		private bool ShouldSerializeSubtitleMargin() => SubtitleMargin != null;

		private void ResetSubtitleMargin() => SubtitleMargin = null;

#if !ROSLYN
		/// <summary>
		/// Gets or sets the subtitle font name.
		/// </summary>
		/// <value>The subtitle font name.</value>
		[DefaultValueAttribute("Open Sans")]
#endif
		[Parameter]
		public string SubtitleFontName
		{
			get => subtitleComp.FontName;
			set => subtitleComp.FontName = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the subtitle font size.
		/// </summary>
		/// <value>The subtitle font size.</value>
		[DefaultValueAttribute(10d)]
#endif
		[Parameter]
		public double? SubtitleFontSize
		{
			get => subtitleComp.FontSize;
			set => subtitleComp.FontSize = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the subtitle font style.
		/// </summary>
		/// <value>The subtitle font style.</value>
		[DefaultValueAttribute(FontStyle.Regular)]
#endif
		[Parameter]
		public FontStyle? SubtitleFontStyle
		{
			get => subtitleComp.FontStyle;
			set => subtitleComp.FontStyle = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the subtitle brush.
		/// </summary>
		/// <value>The subtitle brush.</value>
		[DefaultValueAttribute(null)]
#endif
		[Parameter]
		public Brush SubtitleBrush
		{
			get => subtitleComp.TextBrush;
			set => subtitleComp.TextBrush = value;
		}

		private bool ShouldSerializeSubtitleBrush() => SubtitleBrush != null;

		private void ResetSubtitleBrush() => SubtitleBrush = null;

#if !ROSLYN
		/// <summary>
		/// Gets or sets an image to be used for the chart background.
		/// </summary>
		/// <value>The plot image.</value>
		[DefaultValueAttribute(null)]
#endif
		[Parameter]
		public Microsoft.Maui.Graphics.IImage PlotImage
		{
			get => plotImageComp.Image;
			set
			{
				plotImageComp.Image = value;
				plotImageComp.Visibility = (value != null) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets whether the PlotImage is automatically sized to match the size of the chart.
		/// </summary>
		/// <value><c>true</c> if PlotImage is auto-sized; otherwise, <c>false</c>.</value>
		[DefaultValueAttribute(false)]
#endif
		[Parameter]
		public bool PlotImageAutoSize
		{
			get => plotImageComp.AutoSize;
			set => plotImageComp.AutoSize = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the alignment of the plot image.
		/// </summary>
		/// <value>How the plot image is rendered.</value>
		[DefaultValueAttribute(ImageAlign.Stretch)]
#endif
		[Parameter]
		public ImageAlign PlotImageAlign
		{
			get => plotImageComp.ImageAlign;
			set => plotImageComp.ImageAlign = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the title of the chart's legend.
		/// </summary>
		/// <value>The title of the legend.</value>
		[DefaultValueAttribute("")]
#endif
		[Parameter]
		public string LegendTitle
		{
			get => legendRenderer.Title;
			set => legendRenderer.Title = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets whether to display the title of the legend.
		/// </summary>
		/// <value>The title of the legend.</value>
		[DefaultValueAttribute(true)]
#endif
		[Parameter]
		public bool ShowLegendTitle
		{
			get => legendRenderer.ShowTitle;
			set => legendRenderer.ShowTitle = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the distance between items in the legend.
		/// </summary>
		/// <value>The legend spacing.</value>
		[DefaultValueAttribute(5d)]
#endif
		[Parameter]
		public double LegendSpacing
		{
			get => legendRenderer.Spacing;
			set => legendRenderer.Spacing = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the horizontal alignment of the chart's legend.
		/// </summary>
		/// <value>The legend horizontal alignment.</value>
		[DefaultValueAttribute(LayoutAlignment.Near)]
#endif
		[Parameter]
		public LayoutAlignment LegendHorizontalAlignment
		{
			get => legendRenderer.HorizontalAlignment;
			set => legendRenderer.HorizontalAlignment = value;
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the vertical alignment of the chart's legend.
		/// </summary>
		/// <value>The legend vertical alignment.</value>
		[DefaultValueAttribute(LayoutAlignment.Near)]
#endif
		[Parameter]
		public LayoutAlignment LegendVerticalAlignment
		{
			get => legendRenderer.VerticalAlignment;
			set => legendRenderer.VerticalAlignment = value;
		}

		/// <summary>
		/// Gets or sets the distance between the chart's legend and the other elements in chart.
		/// </summary>
		/// <value>The legend margin.</value>
		[Parameter]
		public Margins LegendMargin { get => legendRenderer.Margin; set => legendRenderer.Margin = value; }

		private bool ShouldSerializeLegendMargin() => LegendMargin != null;

		private void ResetLegendMargin() => LegendMargin = null;

#if !ROSLYN
		/// <summary>
		/// Gets or sets whether to show the legend of the chart.
		/// </summary>
		/// <value><c>true</c> to show the legend of the chart; otherwise, <c>false</c>.</value>
		[DefaultValueAttribute(false)]
#endif
		[Parameter]
		public bool ShowLegend
		{
			get => legendRenderer.Visibility == Visibility.Visible;
			set => legendRenderer.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Gets the chart's legend.
		/// </summary>
		/// <value>The legend.</value>
		public LegendRenderer LegendRenderer => legendRenderer;

#if !ROSLYN
		/// <summary>
		/// Gets or sets whether the zoom widgets are shown over the plot.
		/// </summary>
		///  <value><c>true</c> to show the zoom widgets; otherwise, <c>false</c>.</value>
		[DefaultValueAttribute(false)]
#endif
		[Parameter]
		public bool ShowZoomWidgets
		{
			get => showZoomWidgets;
			set
			{
				if (showZoomWidgets == value) return;

				showZoomWidgets = value;
				zoomWidgetsPanel.Visibility = showZoomWidgets ? Visibility.Visible : Visibility.Collapsed;
				plotPanel.InvalidateLayout();
			}
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets the X, Y, Z and inner labels to be shown around the data points of the chart.
		/// </summary>
		/// <value>The labels to be shown.</value>
		[DefaultValueAttribute(LabelKinds.All)]
#endif
		[Parameter]
		public LabelKinds ShowDataLabels
		{
			get => SeriesRenderer.ShowDataLabels;
			set
			{
				if (SeriesRenderer.ShowDataLabels == value) return;

				SeriesRenderer.ShowDataLabels = value;
			}
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets if data labels should be highlighted similarly to their respective data points.
		/// </summary>
		/// <value>Whether data labels should be highlighted.</value>
		[DefaultValueAttribute(true)]
#endif
		[Parameter]
		public bool ShowHighlight
		{
			get => SeriesRenderer.ShowHighlight;
			set
			{
				if (SeriesRenderer.ShowHighlight == value) return;

				SeriesRenderer.ShowHighlight = value;
			}
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets whether to display the specified by you tooltips after each plotted data point.
		/// </summary>
		/// <value>Whether to show tooltips.</value>
		[DefaultValueAttribute(true)]
#endif
		[Parameter]
		public bool ShowToolTips
		{
			get => SeriesRenderer.ShowToolTips;
			set
			{
				if (SeriesRenderer.ShowToolTips == value) return;

				SeriesRenderer.ShowToolTips = value;
			}
		}

#if !ROSLYN
		/// <summary>
		/// Gets or sets whether users can interactively move legend of the chart.
		/// </summary>
		/// <value>Whether allow move legend.</value>
		[DefaultValueAttribute(true)]
#endif
		[Parameter]
		public bool AllowMoveLegend
		{
			get => legendRenderer != null && legendRenderer.AllowMove;
			set
			{
				if (legendRenderer != null)
					legendRenderer.AllowMove = value;
			}
		}

		private static string? GetField(IList<string>? collection, int index)
		{
			if (collection == null || collection.Count <= index) return null;
			return collection[index];
		}

		// Called by the Dashboard class to create series from data.
		internal override void CreateSeriesFromData()
		{
			DataBoundSeries.Clear();
			if (DataSource == null)
				return;

			if (xDataFields == null ||
				(xDataFields.Count != 1 &&
				 xDataFields.Count != (yDataFields?.Count ?? 0)))
				throw new InvalidOperationException("Invalid data fields");

			int count = Math.Max(xDataFields.Count, yDataFields?.Count ?? 0);
			bool isXml = DataSource is XDocument;

			for (int i = 0; i < count; ++i)
			{
				if (isXml)
				{
					XmlSeries series = new XmlSeries(
						(XDocument)DataSource, 
						xDataFields.Count > i ? xDataFields[i] : xDataFields[0],
						GetField(yDataFields, i),
						GetField(zDataFields, i),
						GetField(innerLabelsDataFields, i), 
						GetField(outerLabelsDataFields, i),
						GetField(toolTipsDataFields, i), 
						GetField(xAxisLabelsDataFields, i),
						GetField(yAxisLabelsDataFields, i),
						GetField(zAxisLabelsDataFields, i)
					);
					DataBoundSeries.Add(series);
				}
				else
				{
					var series = new DataBoundSeries(DataSource)
					{
						XDataField = xDataFields.Count > i ? xDataFields[i] : xDataFields[0],
						YDataField = GetField(yDataFields, i),
						ZDataField = GetField(zDataFields, i),
						InnerLabelsDataField = GetField(innerLabelsDataFields, i),
						OuterLabelsDataField = GetField(outerLabelsDataFields, i),
						ToolTipsDataField = GetField(toolTipsDataFields, i),
						XAxisLabelsDataField = GetField(xAxisLabelsDataFields, i),
						YAxisLabelsDataField = GetField(yAxisLabelsDataFields, i),
						ZAxisLabelsDataField = GetField(zAxisLabelsDataFields, i),
						DateTimeFormat = DateTimeFormat
					};
					DataBoundSeries.Add(series);
				}
			}
			dataBoundSeriesCreated = true;
		}

		/// <summary>
		/// Gets or sets the format string for converting element of type <see cref="DateTime"/> in textual representation.
		/// </summary>
		/// <value>The format string that is used when converting element of type <see cref="DateTime"/>.</value>
		[Parameter]
		public string? DateTimeFormat
		{
			get => dateTimeFormat;
			set => dateTimeFormat = value;
		}

		private object? dataSource;

#if !ROSLYN
		/// <summary>
		/// Gets or sets the collection that provides data to plot.
		/// </summary>
		/// <value>The collection that provides data.</value>
		[DefaultValueAttribute(null)]
#endif
		public object? DataSource
		{
			get => dataSource;
			set
			{
				if (dataSource == value) return;

				dataSource = value;
				dataBoundSeriesCreated = false;
			}
		}

		private ObservableCollection<string>? xDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the X values of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the X values.</value>
		public ObservableCollection<string> XDataFields
		{
			get
			{
				if (xDataFields == null)
					xDataFields = NewDataFields();
				return xDataFields;
			}
			set
			{
				if (xDataFields == value) return;

				if (xDataFields != null)
					xDataFields.CollectionChanged -= DataFieldsChanged;

				xDataFields = value;
				xDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeXDataFields() => xDataFields != null && xDataFields.Count >  0;

		private void ResetXDataFields() => xDataFields = null;

		private ObservableCollection<string>? yDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the Y values of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the Y values.</value>
		public ObservableCollection<string> YDataFields
		{
			get
			{
				if (yDataFields == null)
					yDataFields = NewDataFields();
				return yDataFields;
			}
			set
			{
				if (yDataFields == value) return;

				if (yDataFields != null)
					yDataFields.CollectionChanged -= DataFieldsChanged;

				yDataFields = value;
				yDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeYDataFields() => yDataFields != null && yDataFields.Count > 0;

		private void ResetYDataFields() => yDataFields = null;

		private ObservableCollection<string>? zDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the Z values of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the Z values.</value>
		public ObservableCollection<string> ZDataFields
		{
			get
			{
				if (zDataFields == null)
					zDataFields = NewDataFields();
				return zDataFields;
			}
			set
			{
				if (zDataFields == value) return;

				if (zDataFields != null)
					zDataFields.CollectionChanged -= DataFieldsChanged;

				zDataFields = value;
				zDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeZDataFields() => zDataFields != null && zDataFields.Count > 0;

		private void ResetZDataFields() => zDataFields = null;

		private ObservableCollection<string>? innerLabelsDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the text to be displayed inside the data points of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the text to be displayed inside the data points.</value>
		public ObservableCollection<string> InnerLabelsDataFields
		{
			get
			{
				if (innerLabelsDataFields == null)
					innerLabelsDataFields = NewDataFields();
				return innerLabelsDataFields;
			}
			set
			{
				if (innerLabelsDataFields == value) return;

				if (innerLabelsDataFields != null)
					innerLabelsDataFields.CollectionChanged -= DataFieldsChanged;

				innerLabelsDataFields = value;
				innerLabelsDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeInnerLabelsDataFields() => innerLabelsDataFields != null && innerLabelsDataFields.Count > 0;

		private void ResetInnerLabelsDataFields() => innerLabelsDataFields = null;

		private ObservableCollection<string>? outerLabelsDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the text to be displayed outside the data points of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the text to be displayed outside the data points.</value>
		public ObservableCollection<string> OuterLabelsDataFields
		{
			get
			{
				if (outerLabelsDataFields == null)
					outerLabelsDataFields = NewDataFields();
				return outerLabelsDataFields;
			}
			set
			{
				if (outerLabelsDataFields == value) return;

				if (outerLabelsDataFields != null)
					outerLabelsDataFields.CollectionChanged -= DataFieldsChanged;

				outerLabelsDataFields = value;
				outerLabelsDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeOuterLabelsDataFields() => outerLabelsDataFields != null && outerLabelsDataFields.Count > 0;

		private void ResetOuterLabelsDataFields() => outerLabelsDataFields = null;

		private ObservableCollection<string>? toolTipsDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the tooltip of the data points of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the tooltips of the data points.</value>
		public ObservableCollection<string> ToolTipsDataFields
		{
			get
			{
				if (toolTipsDataFields == null)
					toolTipsDataFields = NewDataFields();
				return toolTipsDataFields;
			}
			set
			{
				if (toolTipsDataFields == value) return;

				if (toolTipsDataFields != null)
					toolTipsDataFields.CollectionChanged -= DataFieldsChanged;

				toolTipsDataFields = value;
				toolTipsDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeToolTipsDataFields() => toolTipsDataFields != null && toolTipsDataFields.Count > 0;

		private void ResetToolTipsDataFields() => toolTipsDataFields = null;

		private ObservableCollection<string>? xAxisLabelsDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the labels for the columns of the axis controlling the X coordinate of the data points of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the labels for the X axis.</value>
		public ObservableCollection<string> XAxisLabelsDataFields
		{
			get
			{
				if (xAxisLabelsDataFields == null)
					xAxisLabelsDataFields = NewDataFields();
				return xAxisLabelsDataFields;
			}
			set
			{
				if (xAxisLabelsDataFields == value) return;

				if (xAxisLabelsDataFields != null)
					xAxisLabelsDataFields.CollectionChanged -= DataFieldsChanged;

				xAxisLabelsDataFields = value;
				xAxisLabelsDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeXAxisLabelsDataFields() => xAxisLabelsDataFields != null && xAxisLabelsDataFields.Count > 0;

		private void ResetXAxisLabelsDataFields() => xAxisLabelsDataFields = null;

		private ObservableCollection<string>? yAxisLabelsDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the labels for the rows of the axis controlling the Y coordinate of the data points of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the labels for the Y axis.</value>
		public ObservableCollection<string> YAxisLabelsDataFields
		{
			get
			{
				if (yAxisLabelsDataFields == null)
					yAxisLabelsDataFields = NewDataFields();
				return yAxisLabelsDataFields;
			}
			set
			{
				if (yAxisLabelsDataFields == value) return;

				if (yAxisLabelsDataFields != null)
					yAxisLabelsDataFields.CollectionChanged -= DataFieldsChanged;

				yAxisLabelsDataFields = value;
				yAxisLabelsDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeYAxisLabelsDataFields() => yAxisLabelsDataFields != null && yAxisLabelsDataFields.Count > 0;

		private void ResetYAxisLabelsDataFields() => yAxisLabelsDataFields = null;

		private ObservableCollection<string>? zAxisLabelsDataFields;

		/// <summary>
		/// Gets the names of the object properties from the data source that 
		/// provide the labels for the layers of the axis controlling the Z coordinate of the data points of the series to create.
		/// </summary>
		/// <value>The names of the properties containing the labels for the Z axis.</value>
		public ObservableCollection<string> ZAxisLabelsDataFields
		{
			get
			{
				if (zAxisLabelsDataFields == null)
					zAxisLabelsDataFields = NewDataFields();
				return zAxisLabelsDataFields;
			}
			set
			{
				if (zAxisLabelsDataFields == value) return;

				if (zAxisLabelsDataFields != null)
					zAxisLabelsDataFields.CollectionChanged -= DataFieldsChanged;

				zAxisLabelsDataFields = value;
				zAxisLabelsDataFields.CollectionChanged += DataFieldsChanged;

				dataBoundSeriesCreated = false;
				OnDataSourceChanged();
			}
		}

		private bool ShouldSerializeZAxisLabelsDataFields() => zAxisLabelsDataFields != null && zAxisLabelsDataFields.Count > 0;

		private void ResetZAxisLabelsDataFields() => zAxisLabelsDataFields = null;

		// A new, empty field list for a getter's first read, subscribed as the setters subscribe
		// an assigned one.
		private ObservableCollection<string> NewDataFields()
		{
			var fields = new ObservableCollection<string>();
			fields.CollectionChanged += DataFieldsChanged;
			return fields;
		}

		private void DataFieldsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			dataBoundSeriesCreated = false;
			OnDataSourceChanged();
		}

		private bool dataBoundSeriesCreated;

		// A renderer, a series or a layout setting of the chart changed: the chart is laid out
		// and painted again (after binding its data, for Rebind).
		internal void InvalidateChart() => InvalidateLayout(RootPanel);

		internal void Update() => InvalidateLayout(RootPanel);

		internal void Rebind()
		{
			DataBind();
			InvalidateLayout(RootPanel);
		}

		/// <summary>
		/// The data source or its fields changed: the chart is laid out and painted again.
		/// </summary>
		private void OnDataSourceChanged()
		{
			InvalidateLayout(RootPanel);
		}
	}
}
