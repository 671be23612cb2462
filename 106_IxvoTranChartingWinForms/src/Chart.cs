using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using System.Windows.Forms;
using System.Xml;
using ButtonComponent = IxvoTran.Charting.Components.ButtonComponent;
using Rectangle = System.Drawing.Rectangle;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Panel = IxvoTran.Charting.Components.Panel;
using Orientation = IxvoTran.Charting.Components.Orientation;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// Serves as a base class for the chart controls in the library.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Inherits from Dashboard so all components that it provides can be used
	/// to further enrich the chart appearance e.g. as a series legend.
	/// </para>
	/// </remarks>
	public abstract class Chart : Dashboard
	{
		protected Chart()
		{
			// Add the plot into the chart
			plot = CreatePlot();

			Theme = new Theme(
				new SolidBrush(Color.LightGreen), new SolidBrush(Color.Black), 2,
				System.Drawing.Drawing2D.DashStyle.Solid);

			// Create title and subtitle
			TitlePanel = new TextComponent();
			TitlePanel.HorizontalAlignment = LayoutAlignment.Stretch;
			LayoutPanel.Children.Add(TitlePanel);

			SubtitlePanel = new TextComponent();
			SubtitlePanel.StyleHint = TextStyleHint.Subtitle;
			SubtitlePanel.HorizontalAlignment = LayoutAlignment.Stretch;
			LayoutPanel.Children.Add(SubtitlePanel);

			ChartPanel = new GridPanel();

			plotPanel = new SimplePanel();
			plotPanel.HorizontalAlignment = LayoutAlignment.Stretch;
			plotPanel.VerticalAlignment = LayoutAlignment.Stretch;

			// The image is added to the panel before the plot, so it sits beneath the plot as a
			// background. It stays hidden until PlotImage is given a non-null image.
			plotImage = new ImageComponent();
			plotImage.ImageAlign = ImageAlign.Stretch;
			plotImage.Visibility = Visibility.Hidden;
			plotPanel.Children.Add(plotImage);

			plotPanel.Children.Add(plot);

			zoomWidgets = new StackPanel();
			zoomWidgets.Orientation = Orientation.Horizontal;
			zoomWidgets.HorizontalAlignment = LayoutAlignment.Far;
			zoomWidgets.Margin = new Margins(4);
			// The whole zoom strip starts hidden and is shown only through ShowZoomWidgets.
			zoomWidgets.Visibility = Visibility.Hidden;
		
			// Create the reset button
			ButtonComponent resetZoom = new ButtonComponent();
			// The reset button is rounded only on its left side, so its right edge meets the
			// zoom-out button that follows it in the horizontal stack.
			resetZoom.Content = new BorderComponent()
			{
				BorderBrush = new SolidBrush(Color.LightSteelBlue),
				BorderThickness = 1,
				Padding = 2,
				CornerRadiusBottomLeft = 10,
				CornerRadiusBottomRight = 0,
				CornerRadiusTopLeft = 10,
				CornerRadiusTopRight = 0,

				Content = new ImageComponent()
				{
					Image = Properties.Resources.ZoomReset,
					AutoSize = true
				}
			};
			resetZoom.Margin = new Margins(0, 0, 0, 0);
			resetZoom.ToolTip = Strings.ResetZoomHint;
			resetZoom.Clicked += 
				(object sender, EventArgs e) => 
					{
						ResetZoom();
					};
			// The reset button starts hidden and is shown only by the ZoomChanged handler while
			// the plot is zoomed.
			resetZoom.Visibility = Visibility.Hidden;
			zoomWidgets.Children.Add(resetZoom);

			// Create the zoom out button
			ButtonComponent zoomOut = new ButtonComponent();
			zoomOut.Content = new BorderComponent()
			{
				BorderBrush = new SolidBrush(Color.LightSteelBlue),
				BorderThickness = 1,
				Padding = 2,
				CornerRadiusBottomLeft = 10,
				CornerRadiusBottomRight = 10,
				CornerRadiusTopLeft = 10,
				CornerRadiusTopRight = 10,

				Content = new ImageComponent()
				{
					Image = Properties.Resources.ZoomOut,
					AutoSize = true
				}
			};
			zoomOut.ToolTip = Strings.ZoomOutHint;
			zoomOut.Clicked += 
				(object sender, EventArgs e) => 
					{
						ZoomOut();
					};
			zoomWidgets.Children.Add(zoomOut);

			// The zoom strip is added after the plot so it is laid out over the plot area, aligned
			// to the far edge.
			plotPanel.Children.Add(zoomWidgets);
		
			// Zoom button appearance is wired only for 2D plots, because only Plot2D exposes
			// ZoomChanged here. A CreatePlot override that returns another plot type gets buttons
			// with no zoom feedback.
			Plot2D mainPlot = plot as Plot2D;
			if (mainPlot != null)
			{
				mainPlot.ZoomChanged += new EventHandler(
					(object sender, EventArgs e) => 
						{
							// When zoomed, the reset button shows to the left of zoom-out and
							// zoom-out loses its left corner rounding, so the two read as one
							// joined pill. When not zoomed, zoom-out is rounded on all corners
							// again.
							if (mainPlot.IsZoomed)
							{
								resetZoom.Visibility = Visibility.Visible;
								// zoomOut.Content is set to a BorderComponent in this constructor,
								// so this cast relies on that content staying in place.
								BorderComponent border = 
									zoomOut.Content as BorderComponent;
								border.CornerRadiusTopLeft = 0;
								border.CornerRadiusBottomLeft = 0;
							}
							else
							{
								resetZoom.Visibility = Visibility.Hidden;
								BorderComponent border = 
									zoomOut.Content as BorderComponent;
								border.CornerRadiusTopLeft = 10;
								border.CornerRadiusBottomLeft = 10;
							}
						});
			}

			ChartPanel.Children.Add(plotPanel);
			LayoutPanel.Children.Add(ChartPanel);

			// Create the legend
			legend.Margin = new Margins(10);
			// The legend takes the plot's renderer collection itself, so renderers added later,
			// such as by the renderer constructor, appear in it without being set again.
			legend.Content = plot.SeriesRenderers;
			RootPanel.Children.Add(legend);

			Padding = new System.Windows.Forms.Padding(5);
			DataBoundSeries = new List<Series>();
		}

		/// <summary>
		/// The parameterless constructor runs first, so the plot already exists when the renderer
		/// is added.
		/// </summary>
		protected Chart(SeriesRenderer renderer) 
			: this()
		{
			// Add the series into the chart
			plot.SeriesRenderers.Add(renderer);
		}

		private Plot plot;

		/// <summary>
		/// Gets the root plot object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Plot Plot
		{
			get { return plot; }
		}

		private Panel plotPanel;

		/// <summary>
		/// Gets a panel in which the plot is created and a plot image is drawn.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Panel PlotPanel
		{
			get { return plotPanel; }
		}

		private List<Series> dataBoundSeries;

		protected List<Series> DataBoundSeries
		{
			get { return dataBoundSeries; }
			set { dataBoundSeries = value; }
		}

		private GridPanel chartPanel;

		/// <summary>
		/// Gets the panel in which the chart is layed out.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridPanel ChartPanel
		{
			get { return chartPanel; }

			set { chartPanel = value; }
		}

		private TextComponent titlePanel;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal TextComponent TitlePanel
		{
			get { return titlePanel; }

			set { titlePanel = value; }
		}

		private TextComponent subtitlePanel;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal TextComponent SubtitlePanel
		{
			get { return subtitlePanel; }

			set { subtitlePanel = value; }
		}

		/// <summary>
		/// Creates root plot object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Override this function to create specialized plot objects.
		/// </para>
		/// </remarks>
		protected virtual Plot CreatePlot()
		{
			return new Plot2D();
		}

		/// <summary>
		/// Zooms the current view out by the source view rectangle size.
		/// </summary>
		public virtual void ZoomOut()
		{ }

		/// <summary>
		/// Resets the current zoom level.
		/// </summary>
		public virtual void ResetZoom()
		{ }

		/// <summary>
		/// Padding and size changes both repaint, because the plot area depends on them.
		/// </summary>
		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			RequestPlotInvalidate();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			RequestPlotInvalidate();
		}

		private void RequestPlotInvalidate()
		{
			Invalidate();
		}

		#region Properties

		//
		// Title
		//

		/// <summary>
		/// Gets or sets the chart title.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(string), "")]
		[Description(
			"Specifies the title of this chart.")]
		public string Title
		{
			get { return TitlePanel.Text; }

			set { TitlePanel.Text = value; }
		}

		/// <summary>
		/// Gets or sets the margin space around Title.
		/// </summary>
		[Category("Appearance")]
		[Description(
			"Specifies the margin space around Title.")]
		public Margins TitleMargin
		{
			get { return TitlePanel.Margin; }
			set { TitlePanel.Margin = value; }
		}

		/// <summary>
		/// Margins and brushes are serialized only when set. Reset clears them to null.
		/// </summary>
		private bool ShouldSerializeTitleMargin()
		{
			return TitleMargin != null;
		}

		private void ResetTitleMargin()
		{
			TitleMargin = null;
		}

		/// <summary>
		/// Gets or sets the name of styled TextBox font.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(string), "Verdana")]
		[Description(
			"Specifies the name of Font used to draw chart's Title.")]
		public string TitleFontName
		{
			get { return TitlePanel.FontName; }

			set { TitlePanel.FontName = value; }
		}

		/// <summary>
		/// Gets or sets the point size of styled TextBox font.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(10d)]
		[Description(
			"Specifies the size of Font used to draw chart's Title.")]
		public double? TitleFontSize
		{
			get { return TitlePanel.FontSize; }

			set { TitlePanel.FontSize = value; }
		}

		/// <summary>
		/// Gets or sets the style of styled TextBox font.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(FontStyle.Regular)]
		[Description(
			"Specifies the style of Font used to draw chart's Title.")]
		public FontStyle? TitleFontStyle
		{
			get { return TitlePanel.FontStyle; }

			set { TitlePanel.FontStyle = value; }
		}

		/// <summary>
		/// Gets or sets the Brush used to draw the title.
		/// </summary>
		[Category("Appearance")]
		[Description(
			"Specifies the Brush used to draw chart's Title.")]
		public Brush TitleBrush
		{
			get { return TitlePanel.TextBrush; }

			set { TitlePanel.TextBrush = value; }
		}

		private bool ShouldSerializeTitleBrush()
		{
			return TitleBrush != null;
		}

		private void ResetTitleBrush()
		{
			TitleBrush = null;
		}

		//
		// Subtitle
		//

		/// <summary>
		/// Gets or sets the chart subtitle.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(string), "")]
		[Description(
			"Specifies the sub-title of this chart.")]
		public string Subtitle
		{
			get { return SubtitlePanel.Text; }

			set { SubtitlePanel.Text = value; }
		}

		/// <summary>
		/// Gets or sets the margin space around Subtitle.
		/// </summary>
		[Category("Appearance")]
		[Description(
			"Specifies the margin space around Subtitle.")]
		public Margins SubtitleMargin
		{
			get { return SubtitlePanel.Margin; }
			set { SubtitlePanel.Margin = value; }
		}

		private bool ShouldSerializeSubtitleMargin()
		{
			return SubtitleMargin != null;
		}

		private void ResetSubtitleMargin()
		{
			SubtitleMargin = null;
		}

		/// <summary>
		/// Gets or sets the name of styled TextBox font.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(string), "Verdana")]
		[Description(
			"Specifies the name of Font used to draw chart's Subtitle.")]
		public string SubtitleFontName
		{
			get { return SubtitlePanel.FontName; }

			set { SubtitlePanel.FontName = value; }
		}

		/// <summary>
		/// Gets or sets the point size of styled TextBox font.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(10d)]
		[Description(
			"Specifies the size of Font used to draw chart's Subtitle.")]
		public double? SubtitleFontSize
		{
			get { return SubtitlePanel.FontSize; }

			set { SubtitlePanel.FontSize = value; }
		}

		/// <summary>
		/// Gets or sets the style of styled TextBox font.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(FontStyle.Regular)]
		[Description(
			"Specifies the style of Font used to draw chart's Subtitle.")]
		public FontStyle? SubtitleFontStyle
		{
			get { return SubtitlePanel.FontStyle; }

			set { SubtitlePanel.FontStyle = value; }
		}

		/// <summary>
		/// Gets or sets the Brush used to draw the subtitle.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue((string)null)]
		[Description(
			"Specifies the Brush used to draw chart's Subtitle.")]
		public Brush SubtitleBrush
		{
			get { return SubtitlePanel.TextBrush; }

			set { SubtitlePanel.TextBrush = value; }
		}

		private bool ShouldSerializeSubtitleBrush()
		{
			return SubtitleBrush != null;
		}

		private void ResetSubtitleBrush()
		{
			SubtitleBrush = null;
		}

		//
		// Plot panel
		//

		private ImageComponent plotImage;

		/// Gets or sets the Image drawn inside chart's plot area.
		[Category("Appearance")]
		[DefaultValue(null)]
		[Description(
			"Specifies the Image drawn inside chart's plot area.")]
		public Image PlotImage
		{
			get { return plotImage.Image; }
			// Assigning null hides the image component so nothing is drawn for it.
			set 
			{
				plotImage.Image = value;
				// Draw the image only when it's valid
				plotImage.Visibility = value != null ? Visibility.Visible : Visibility.Hidden;
			}
		}

		/// <summary>
		/// Gets or sets whether auto-size mode is enabled for PlotImage.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description(
			"Specifies whether auto-size mode is enabled for PlotImage.")]
		public bool PlotImageAutoSize
		{
			get { return plotImage.AutoSize; }
			set { plotImage.AutoSize = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of PlotImage relatively to the plot boundaries.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(ImageAlign.Stretch)]
		[Description(
			"Specifies the alignment of PlotImage relatively to the plot boundaries.")]
		public ImageAlign PlotImageAlign
		{
			get { return plotImage.ImageAlign; }
			set { plotImage.ImageAlign = value; }
		}

		//
		// Legend
		//

		private LegendRenderer legend = new LegendRenderer();

		/// <summary>
		/// Gets or sets the legend title
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(string), "")]
		[Description(
			"Specifies the legend title.")]
		public string LegendTitle
		{
			get { return legend.Title; }
			set { legend.Title = value; }
		}

		/// <summary>
		/// Gets or sets wheter the chart's legend draws its title.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description(
			"Specifies whether to display the legend title.")]
		public bool ShowLegendTitle
		{
			get { return legend.ShowTitle; }
			set { legend.ShowTitle = value; }
		}

		/// <summary>
		/// Gets or sets the distance between entries in the legend.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(5d)]
		[Description(
			"Specifies the distance between adjacent entries in the legend.")]
		public double LegendSpacing
		{
			get { return legend.Spacing; }
			set { legend.Spacing = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal layout alignment of the legend.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(LayoutAlignment.Near)]
		[Description(
			"Specifies the horizontal alignment of the legend.")]
		public LayoutAlignment LegendHorizontalAlignment
		{
			get { return legend.HorizontalAlignment; }
			set { legend.HorizontalAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the vertical layout alignment of the legend.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(LayoutAlignment.Near)]
		[Description(
			"Specifies the vertical alignment of the legend.")]
		public LayoutAlignment LegendVerticalAlignment
		{
			get { return legend.VerticalAlignment; }
			set { legend.VerticalAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the margin space around the legend.
		/// </summary>
		[Category("Appearance")]
		[Description(
			"Specifies the margin space around the legend.")]
		public Margins LegendMargin
		{
			get { return legend.Margin; }
			set { legend.Margin = value; }
		}

		private bool ShouldSerializeLegendMargin()
		{
			return LegendMargin != null;
		}

		private void ResetLegendMargin()
		{
			LegendMargin = null;
		}

		/// <summary>
		/// Specifies the type of legend label to show for series elements.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(LabelKinds.InnerLabel)]
		[Description(
			"Specifies the type of legend label to show for series elements.")]
		public LabelKinds LegendElementLabelKind
		{
			get { return legend.ElementLabelKind; }
			set { legend.ElementLabelKind = value; }
		}
		/// <summary>
		/// Gets or sets whether the chart has a legend.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description(
			"Specifies whether the chart should draw a legend.")]
		public bool ShowLegend
		{
			// Any visibility other than Visible reads as false.
			get { return legend.Visibility == Visibility.Visible; }
			set 
			{ 
				legend.Visibility =  value ? Visibility.Visible : Visibility.Hidden; 
			}
		}

		/// <summary>
		/// Gets the LegendRenderer instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LegendRenderer LegendRenderer
		{
			get { return legend; }
		}

		private StackPanel zoomWidgets;

		private bool showZoomWidgets = false;

		/// <summary>
		/// Gets or sets whether the plot should show zoom buttons.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description(
			"Specifies whether the plot should show zoom buttons.")]
		public bool ShowZoomWidgets
		{
			get { return showZoomWidgets; }
			set
			{
				if (showZoomWidgets == value)
					return;

				showZoomWidgets = value;
				// Only a real change updates visibility and asks the plot panel to lay out again.
				zoomWidgets.Visibility = showZoomWidgets ? Visibility.Visible : Visibility.Hidden;
				plotPanel.InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets which labels from data series to be shown.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(LabelKinds.All)]
		[Description(
			"Specifies what kind of labels from data series should be drawn.")]
		public LabelKinds ShowDataLabels
		{
			get { return SeriesRenderer.ShowDataLabels; }
			set
			{
				if (SeriesRenderer.ShowDataLabels == value)
					return;

				SeriesRenderer.ShowDataLabels = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to highlight the data items under the cursor.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description(
			"Specifies whether to show highlights on data items.")]
		public bool ShowHighlight
		{
			get { return SeriesRenderer.ShowHighlight; }
			set
			{
				if (SeriesRenderer.ShowHighlight == value)
					return;

				SeriesRenderer.ShowHighlight = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to show tooltips for the data items.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description(
			"Specifies whether to show tooltips.")]
		public bool ShowToolTips
		{
			get { return SeriesRenderer.ShowToolTips; }
			set
			{ 
				if (SeriesRenderer.ShowToolTips == value)
					return;

				SeriesRenderer.ShowToolTips = value; 
			}
		}

		/// <summary>
		/// Derived charts supply the renderer that ShowDataLabels, ShowHighlight and ShowToolTips
		/// forward to. It must not be null once those properties are used.
		/// </summary>
		abstract protected SeriesRenderer SeriesRenderer
		{ get; }

		/// <summary>
		/// Gets or sets whether the user is allowed to interactively position the legend.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description(
			"Specifies whether users are allowed to move the legend.")]
		public bool AllowMoveLegend
		{
			// Reads false and ignores writes when no legend exists.
			get { return legend != null && legend.AllowMove; }
			set
			{
				if (legend != null)
				{
					if (legend.AllowMove != value)
						legend.AllowMove = value;
				}
			}
		}

		#endregion

		#region Updating series from multiple data fields

		/// <summary>
		/// Returns null, meaning no field, when the list is missing or has no entry at index i.
		/// This lets field lists of different lengths be combined.
		/// </summary>
		private static string GetField(IList<string> fields, int i)
		{
			// Count <= i covers both an empty list and an index past the end. For example, a list
			// of 2 fields returns null for i = 2.
			if (fields == null || fields.Count <= i)
				return null;

			return fields[i];
		}
		internal override void _observableCollectionDataProcess()
		{
			// The list is cleared first so a rebuild or a null DataSource never leaves series from
			// an earlier binding.
			DataBoundSeries.Clear();

			// With no source the list stays empty and dataSourceApplied is left unchanged.
			if (DataSource == null)
				return;

			// Both lists are checked against null here, but the lazy getters create empty lists.
			// When both lists exist and are empty this check passes, seriesCount is 0, and no series are
			// built.
			if (xDataFields == null && yDataFields == null)
				throw new InvalidOperationException(Strings.NoFieldNames);

			// Use only a single X field?
			int xFields = xDataFields != null ? xDataFields.Count : 0;
			int yFields = yDataFields != null ? yDataFields.Count : 0;
			// A single X field may be shared by many Y fields, and many X fields are allowed with
			// no Y fields. Otherwise the counts must match, so 2 X fields with 3 Y fields throws,
			// while 1 X field with 3 Y fields gives three series that all use X field 0.
			if (xFields > 1 && yFields != 0 && xFields != yFields)
				throw new InvalidOperationException(Strings.NoFieldNames);

			// One series is built per index up to the longer list. For example, 1 X field and 3 Y
			// fields give seriesCount = 3, and 0 X fields with 2 Y fields give seriesCount = 2.
			int seriesCount = Math.Max(xFields, yFields);

			// An XmlDocument source gets XmlSeries. Any other object goes to DataBoundSeries,
			// which receives the source object itself.
			bool xml = DataSource is XmlDocument;

			for (int i = 0; i < seriesCount; i++)
			{
				string xField = null;
				string yField = null;

				// With no X fields, each Y field name is passed as the series' X field and the Y
				// field stays null. The series then holds a single value column under the X slot.
				if (xFields == 0)
				{
					// This index is in range because seriesCount equals yFields whenever xFields is 0.
					xField = yDataFields[i];
					yField = null;
				}
				else
				{
					// Past the end of the X list, index 0 is reused. The check at 803 allows that
					// only when there is exactly one X field, or when the Y list is empty.
					xField = i < xFields ? xDataFields[i] : xDataFields[0];
					// The Y field is null when the Y list is shorter than seriesCount, for example several
					// X fields and no Y fields.
					yField = GetField(yDataFields, i);
				}

				if (xml)
				{
					// Every optional field list is read through GetField, so a list shorter than
					// seriesCount gives null for the remaining series instead of throwing.
					XmlSeries series = new XmlSeries(
						(DataSource as XmlDocument), xField, yField,
						GetField(zDataFields, i),
						GetField(innerLabelsDataFields, i),
						GetField(outerLabelsDataFields, i),
						GetField(toolTipsDataFields, i),
						GetField(xAxisLabelsDataFields, i),
						GetField(yAxisLabelsDataFields, i),
						GetField(zAxisLabelsDataFields, i));

					DataBoundSeries.Add(series);
				}
				else
				{
					DataBoundSeries series = new DataBoundSeries(DataSource)
					{
						XDataField = xField,
						YDataField = yField,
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

			// Every setter of a field list, the source, or a collection change resets this flag,
			// so the binding is rebuilt after the next change.
			dataSourceApplied = true;
		}

		#endregion

		private string dateTimeFormat;

		/// <summary>
		/// Gets or sets the DateTime format string for DateTime series.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		[Description(
			"A .NET format string indicating how to format DateTime values as labels.")]
		public string DateTimeFormat
		{
			get { return dateTimeFormat; }
			set { dateTimeFormat = value; }
		}

		private object dataSource;

		/// <summary>
		/// Gets or sets the data chart's source.
		/// </summary>
		[Category("Data")]
		[DefaultValue(null)]
		[Description(
			"Specifies the chart's data source.")]
		public object DataSource
		{
			get { return dataSource; }

			set
			{
				// The comparison is by reference. Assigning the same object again keeps the
				// current binding, while any other object marks it stale.
				if (dataSource == value)
					return;

				dataSource = value;
				dataSourceApplied = false;
			}
		}

		#region DataFieldNames

		private ObservableCollection<string> xDataFields = null;
		
		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain point values on the X axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of X data fields in the data source.")]
		public ObservableCollection<string> XDataFields
		{
			// The getter creates an empty list on first read, so callers can add names without
			// assigning a collection first.
			get 
			{
				if (xDataFields == null)
					xDataFields = NewDataFields();
		
				return xDataFields; 
			}

			set 
			{
				// Assigning the same instance returns early, so the handler is never attached
				// twice and no needless repaint is requested.
				if (xDataFields == value)
					return;

				if (xDataFields != null)
				{
					xDataFields.CollectionChanged -= 
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				// The old list is unsubscribed before the new one is subscribed. Edits to a
				// collection the chart has replaced therefore no longer mark this chart's binding
				// stale.
				xDataFields = value;

				if (xDataFields != null)
				{
					xDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeXDataFields()
		{
			// Designer serialization writes the list only when it holds at least one name.
			return xDataFields != null && xDataFields.Count > 0; 
		}

		private void ResetXDataFields()
		{
			// Setting the field to null lets the next read of the getter create a fresh empty
			// list.
			xDataFields = null;
		}

		private ObservableCollection<string> yDataFields = null;

		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain point values on the Y axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of Y data fields in the data source.")]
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
				if (yDataFields == value)
					return;

				if (yDataFields != null)
				{
					yDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				yDataFields = value;

				if (yDataFields != null)
				{
					yDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeYDataFields()
		{
			return yDataFields != null && yDataFields.Count > 0; 
		}

		private void ResetYDataFields()
		{
			yDataFields = null;
		}

		private ObservableCollection<string> zDataFields = null;

		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain point values on the Z axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of Z data fields in the data source.")]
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
				if (zDataFields == value)
					return;

				if (zDataFields != null)
				{
					zDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				zDataFields = value;

				if (zDataFields != null)
				{
					zDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeZDataFields()
		{
			return zDataFields != null && zDataFields.Count > 0; 
		}

		private void ResetZDataFields()
		{
			zDataFields = null;
		}

		private ObservableCollection<string> innerLabelsDataFields = null;
		
		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain labels drawn inside the segments.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of inner label fields in the data source.")]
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
				if (innerLabelsDataFields == value)
					return;

				if (innerLabelsDataFields != null)
				{
					innerLabelsDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				innerLabelsDataFields = value;

				if (innerLabelsDataFields != null)
				{
					innerLabelsDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeInnerLabelsDataFields()
		{
			return innerLabelsDataFields != null && innerLabelsDataFields.Count > 0; 
		}

		private void ResetInnerLabelsDataFields()
		{
			innerLabelsDataFields = null;
		}

		private ObservableCollection<string> outerLabelsDataFields = null;

		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain labels drawn outside the segments.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of outer label fields in the data source.")]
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
				if (outerLabelsDataFields == value)
					return;

				if (outerLabelsDataFields != null)
				{
					outerLabelsDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				outerLabelsDataFields = value;

				if (outerLabelsDataFields != null)
				{
					outerLabelsDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeOuterLabelsDataFields()
		{
			return outerLabelsDataFields != null && outerLabelsDataFields.Count > 0; 
		}

		private void ResetOuterLabelsDataFields()
		{
			outerLabelsDataFields = null;
		}

		private ObservableCollection<string> toolTipsDataFields = null;

		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain segments' tooltips.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of tooltip fields in the data source.")]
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
				if (toolTipsDataFields == value)
					return;

				if (toolTipsDataFields != null)
				{
					toolTipsDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				toolTipsDataFields = value;

				if (toolTipsDataFields != null)
				{
					toolTipsDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeToolTipsDataFields()
		{
			return toolTipsDataFields != null && toolTipsDataFields.Count > 0; 
		}

		private void ResetToolTipsDataFields()
		{
			toolTipsDataFields = null;
		}

		private ObservableCollection<string> xAxisLabelsDataFields = null;
		
		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain X axis labels for the data points. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of X axis label fields in the data source.")]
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
				if (xAxisLabelsDataFields == value)
					return;

				if (xAxisLabelsDataFields != null)
				{
					xAxisLabelsDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				xAxisLabelsDataFields = value;

				if (xAxisLabelsDataFields != null)
				{
					xAxisLabelsDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeXAxisLabelsDataFields()
		{
			return xAxisLabelsDataFields != null && xAxisLabelsDataFields.Count > 0; 
		}

		private void ResetXAxisLabelsDataFields()
		{
			xAxisLabelsDataFields = null;
		}

		private ObservableCollection<string> yAxisLabelsDataFields = null;

		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain Y axis labels for the data points. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of Y axis label fields in the data source.")]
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
				if (yAxisLabelsDataFields == value)
					return;

				if (yAxisLabelsDataFields != null)
				{
					yAxisLabelsDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				yAxisLabelsDataFields = value;

				if (yAxisLabelsDataFields != null)
				{
					yAxisLabelsDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeYAxisLabelsDataFields()
		{
			return yAxisLabelsDataFields != null && yAxisLabelsDataFields.Count > 0; 
		}

		private void ResetYAxisLabelsDataFields()
		{
			yAxisLabelsDataFields = null;
		}

		private ObservableCollection<string> zAxisLabelsDataFields = null;

		/// <summary>
		/// Gets or sets the names of data table columns
		/// that contain Z axis labels for the data points. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(StringCollectionConverter))]
		[Category("Data")]
		[Description(
			"Specifies names of Z axis label fields in the data source.")]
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
				if (zAxisLabelsDataFields == value)
					return;

				if (zAxisLabelsDataFields != null)
				{
					zAxisLabelsDataFields.CollectionChanged -=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}

				zAxisLabelsDataFields = value;

				if (zAxisLabelsDataFields != null)
				{
					zAxisLabelsDataFields.CollectionChanged +=
						new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
							DataFieldsCollectionChanged);
				}
				dataSourceApplied = false;
				Invalidate();
			}
		}

		private bool ShouldSerializeZAxisLabelsDataFields()
		{
			return zAxisLabelsDataFields != null && zAxisLabelsDataFields.Count > 0; 
		}

		private void ResetZAxisLabelsDataFields()
		{
			zAxisLabelsDataFields = null;
		}

		#endregion

		/// <summary>
		/// A new, empty field list for a getter's first read, subscribed as the setters subscribe
		/// an assigned one.
		/// </summary>
		private ObservableCollection<string> NewDataFields()
		{
			ObservableCollection<string> fields = new ObservableCollection<string>();
			fields.CollectionChanged +=
				new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
					DataFieldsCollectionChanged);
			return fields;
		}

		/// <summary>
		/// Any add, remove or replace in a subscribed field list marks the binding stale and
		/// requests a repaint.
		/// </summary>
		private void DataFieldsCollectionChanged(object sender,
			System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			dataSourceApplied = false;
			Invalidate();
		}
	}
}
