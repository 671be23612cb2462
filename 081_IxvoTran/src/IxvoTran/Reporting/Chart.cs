using System.ComponentModel;
using System.Xml;

using IxvoTran.Charting;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// The base class for all chart items in a report.
	/// </summary>
	/// <remarks>
	/// <p>Defines the common properties and the common behavior for the 
	/// supported chart types.</p>
	/// </remarks>
	[Designer("IxvoTran.Reporting.Design.ChartDesigner, IxvoTran.Reporting.Design")]
	public abstract class Chart : ReportItem
	{
		#region Data Fields

		internal Charting.Components.SimplePanel RootPanel;
		internal Charting.Components.SimplePanel ChartPanel;
		internal Charting.Components.GridPanel LayoutGrid;
		internal Charting.Plot Plot;
		internal Charting.LegendRenderer Legend;
		internal int ChartColumn;
		internal Charting.Theme Theme;
		internal System.Collections.ObjectModel.ObservableCollection<Charting.Series> Series;

        #endregion

		/// <summary>
		/// Creates a copy of this chart.
		/// </summary>
		internal abstract Chart CloneChart();

        #region Properties

		private Brush backgroundBrush;
		/// <summary>
		/// Gets or sets the brush that fills the chart background.
		/// </summary>
		/// <value>A Brush that specifies the background of the chart.</value>
		[Category("Appearance")]
		[Description("Gets or sets the brush that fills the chart background.")]
		[DefaultValue(null)]
		public Brush BackgroundBrush
		{
			get { return backgroundBrush; }
			set { backgroundBrush = value; ResetLayout2(); }
		}

		private BrushCollection chartBrushes;
		/// <summary>
		/// Gets or sets the brushes for the chart.
		/// </summary>
		/// <value>
		/// <p>A BrushCollection that specifies the brushes for the chart.</p>
		/// <p>If MultiColored is false the BrushCollection is applied to the chart series.</p>
		/// <p>If MultiColored is true the brushes are applied to the series items of each of the chart series.</p>
		/// </value>
		[Category("Graphics")]
		[Description("Gets or sets the brushes for the chart.")]
		[DefaultValue(null)]
		public BrushCollection ChartBrushes
		{
			get { return chartBrushes; }
			set { chartBrushes = value; ResetLayout2(); }
		}

		private PenCollection chartPens;
		/// <summary>
		/// Gets or sets the pens for the chart.
		/// </summary>
		/// <value>
		/// <p>A PenCollection that specifies the pens for the chart.</p>
		/// <p>If MultiColored is false the PenCollection is applied to the chart series.</p>
		/// <p>If MultiColored is true the pens are applied to the series items of each of the chart series.</p>
		/// </value>
		[Category("Graphics")]
		[Description("Gets or sets the pens for the chart.")]
		[DefaultValue(null)]
		public PenCollection ChartPens
		{
			get { return chartPens; }
			set { chartPens = value; ResetLayout2(); }
		}

		private bool multiColored;
		/// <summary>
		/// Gets or sets a value indicating whether the chart pens and brushes are applied
		/// to the series or the element of the series.
		/// </summary>
		/// <value>
		/// True if the pens and brushes are applied to the different series items of the chart (multicolored);
		/// false if the pens and brushes are applied to the different chart series.
		/// </value>
		/// <remarks>
		/// This property has no effect if either the ChartBrushes or ChartPens collections
		/// are null. 
		/// </remarks>
		[Category("Graphics")]
		[Description("Gets or sets a value indicating whether the chart pens and brushes are applied " +
			 "to the series or the element of the series.")]
		[DefaultValue(false)]
		public bool MultiColored
		{
			get { return multiColored; }
			set 
			{ 
				multiColored = value; 
				ResetLayout2(); 
			}
		}

		private Brush labelBrush;
		/// <summary>
		/// Gets or sets the brush for the chart labels.
		/// </summary>
		[Category("Graphics"), Description("Gets or sets the brush for the chart labels."), DefaultValue(null)]
		public Brush LabelBrush
		{
			get { return labelBrush; }
			set { labelBrush = value; ResetLayout2(); }
		}

		private string fontName;
		/// <summary>
		/// Gets or sets the name of the font for all chart labels.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the name of the font for all chart labels.")]
		[DefaultValue(null)]
		public string FontName
		{
			get { return fontName; }
			set 
			{ 
				fontName = value;
				ResetLayout2();
			}
		}

		private System.Drawing.Font labelFont;
		/// <summary>
		/// Gets or sets the font for the chart labels.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the font for the chart labels.")]
		[DefaultValue(null)]
		public System.Drawing.Font LabelFont
		{
			get { return labelFont; }
			set { labelFont = value; ResetLayout2(); }
		}

		private bool showLegend;
		/// <summary>
		/// Gets or sets a value indicating whether to display the chart legend.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets a value indicating whether to display the chart legend.")]
		[DefaultValue(false)]
		public bool ShowLegend
		{
			get { return showLegend; }
			set { showLegend = value; ResetLayout2(); }
		}

		private float legendBorderMargin;
		/// <summary>
		/// Gets or sets the margin between the legend border and the legend labels.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the margin between the legend border and the legend labels.")]
		[DefaultValue(1f)]
		public float LegendBorderMargin
		{
			get { return legendBorderMargin; }
			set { legendBorderMargin = value; ResetLayout2(); }
		}

		private LegendAlignment legendAlignment;
		/// <summary>
		/// Gets or sets the alignment of the legend alongside the chart.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the alignment of the legend alongside the chart.")]
		[DefaultValue(LegendAlignment.Begin)]
		public LegendAlignment LegendAlignment
		{
			get { return legendAlignment; }
			set { legendAlignment = value; ResetLayout2(); }
		}

		private Brush legendBackgroundBrush;
		/// <summary>
		/// Gets or sets the brush for the legend background.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the brush for the legend background.")]
		[DefaultValue(null)]
		public Brush LegendBackgroundBrush
		{
			get { return legendBackgroundBrush; }
			set { legendBackgroundBrush = value; ResetLayout2(); }
		}

		private Brush legendBrush;
		/// <summary>
		/// Gets or sets the brush for drawing the legend labels.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the brush for drawing the legend labels.")]
		[DefaultValue(null)]
		public Brush LegendBrush
		{
			get { return legendBrush; }
			set { legendBrush = value; ResetLayout2(); }
		}

		private System.Drawing.Font legendFont;
		/// <summary>
		/// Gets or sets the font for the legend labels.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the font for the legend labels.")]
		[DefaultValue(null)]
		public System.Drawing.Font LegendFont
		{
			get { return legendFont; }
			set { legendFont = value; ResetLayout2(); }
		}

		private System.Collections.IList legendLabels;
		/// <summary>
		/// Gets or sets the legend labels.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the legend labels.")]
		[DefaultValue(null)]
		public System.Collections.IList LegendLabels
		{
			get { return legendLabels; }
			set { legendLabels = value; ResetLayout2(); }
		}

		private float legendOffset;
		/// <summary>
		/// Gets or sets the offset of the legend to the axis labels.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the offset of the legend to the axis labels.")]
		[DefaultValue(0f)]
		public float LegendOffset
		{
			get { return legendOffset; }
			set { legendOffset = value; ResetLayout2(); }
		}

		private Pen legendPen;
		/// <summary>
		/// Gets or sets the pen for the legend outlining and grid.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the pen for the legend outlining and grid.")]
		[DefaultValue(null)]
		public Pen LegendPen
		{
			get { return legendPen; }
			set { legendPen = value; ResetLayout2(); }
		}

		private LegendPosition legendPosition;
		/// <summary>
		/// Gets or sets the position of the legend.
		/// </summary>
		[Category("Legend")]
		[Description("Gets or sets the position of the legend.")]
		[DefaultValue(LegendPosition.Right)]
		public LegendPosition LegendPosition
		{
			get { return legendPosition; }
			set { legendPosition = value; ResetLayout2(); }
		}

		private string title;
		/// <summary>
		/// Gets or sets the title text.
		/// </summary>
		[Category("Labels")]
		[Description("Gets or sets the title text.")]
		[DefaultValue(null)]
		public string TitleText
		{
			get { return title; }
			set { title = value; ResetLayout2(); }
		}

		private Brush titleBrush;
		/// <summary>
		/// Gets or sets the brush used for drawing the title.
		/// </summary>
		[Category("Graphics")]
		[Description("Gets or sets the brush used for drawing the title.")]
		[DefaultValue(null)]
		public Brush TitleBrush
		{
			get { return titleBrush; }
			set { titleBrush = value; ResetLayout2(); }
		}

		private System.Drawing.Font titleFont;

		/// <summary>
		/// Gets or sets the font for the title.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the font for the title.")]
		[DefaultValue(null)]
		public System.Drawing.Font TitleFont
		{
			get { return titleFont; }
			set
			{
				titleFont = value;
				ResetLayout2();
			}
		}

		private string subTitle;
		/// <summary>
		/// Gets or sets the text for the subtitle.
		/// </summary>
		[Category("Labels")]
		[Description("Gets or sets the text for the subtitle.")]
		[DefaultValue(null)]
		public string SubTitleText
		{
			get { return subTitle; }
			set { subTitle = value; ResetLayout2(); }
		}

		private System.Drawing.Font subTitleFont;
		/// <summary>
		/// Gets or sets the font for the subtitle.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the font for the subtitle.")]
		[DefaultValue(null)]
		public System.Drawing.Font SubTitleFont
		{
			get { return subTitleFont; }
			set { subTitleFont = value; ResetLayout2(); }
		}

		private Brush subTitleBrush;
		/// <summary>
		/// Gets or sets the brush for the subtitle text.
		/// </summary>
		[Category("Graphics")]
		[Description("Gets or sets the brush for the subtitle text.")]
		[DefaultValue(null)]
		public Brush SubTitleBrush
		{
			get { return subTitleBrush; }
			set { subTitleBrush = value; ResetLayout2(); }
		}

		
		private object dataSource;
		/// <summary>
		/// Gets or sets the object, from which data is retrieved.
		/// </summary>
		/// <value>A System.Object that specifies the object, from which data is retrieved.</value>
		[Category("Data")]
		[Description("Gets or sets the object, from which data is retrieved.")]
		[DefaultValue(null)]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return dataSource; }
			set 
			{ 
				dataSource = value;
				ResetLayout2();
			}
		}

		private string dataMember;
		/// <summary>
		/// Gets or sets from which member of the data source data is read.
		/// </summary>
		/// <value>
		/// A System.String that specifies the name of the list or table, from which
		/// data is read.
		/// </value>
		[Category("Data")]
		[Description("Gets or sets from which member of the data source data is read.")]
		[DefaultValue(typeof(System.String), "")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get { return dataMember; }
			set 
			{ 
				dataMember = value;
				ResetLayout2();
			}
		}


		private string masterDetailRelation;
		/// <summary>
		/// Gets or sets the master detail relation.
		/// </summary>
		/// <value>The data relation from the data set defined in the Data tab as master detail relation.</value>
		[Category("Data")]
		[Description("Gets or sets the master detail relation.")]
		[DefaultValue("")]
		public string MasterDetailRelation
		{
			get { return this.masterDetailRelation; }
			// Unlike the other data properties, this setter does not reset the built layout.
			set { this.masterDetailRelation = value; }
		}

		private Border border;
		/// <summary>
		/// The border of the chart.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("The border of the chart.")]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return border; }
			// The setter does not reset the layout; the border is drawn directly by DrawCore,
			// outside the built panels.
			set { border = value; }
		}

		// needed for designer serialization
		private bool ShouldSerializeBorder()
		{
			// This assumes border is not null. The constructors set it, but a null assigned
			// through the setter would throw here.
			return !border.IsEmpty;
		}

		// needed for designer serialization
		private void ResetBorder()
		{
			border.MakeEmpty();
		}
		#endregion

		/// <summary>
		/// Initializes a new Chart component.
		/// </summary>
		protected Chart() : base()
		{
			 // The border must exist from the start because ShouldSerializeBorder, ResetBorder and
			 // DrawCore use it without a null check. The margin of 1 matches the DefaultValue
			 // declared on LegendBorderMargin.
			 border = new Border();
			legendBorderMargin = 1f;
		}

		/// <summary>
		/// Initializes a new Chart object as a copy of an existing one.
		/// </summary>
		/// <param name="source">Chart object to copy.</param>
		internal Chart(Chart source) : base(source)
		{
			backgroundBrush = source.BackgroundBrush;
			chartBrushes = source.chartBrushes;
			chartPens = source.chartPens;
			multiColored = source.multiColored;
			labelBrush = source.labelBrush;
			fontName = source.fontName;
			labelFont = source.labelFont;
			showLegend = source.showLegend;
			legendBorderMargin = source.legendBorderMargin;
			legendAlignment = source.legendAlignment;
			legendBackgroundBrush = source.legendBackgroundBrush;
			legendBrush = source.legendBrush;
			legendFont = source.legendFont;
			legendLabels = source.legendLabels;
			legendOffset = source.legendOffset;
			legendPen = source.legendPen;
			legendPosition = source.legendPosition;
			title = source.title;
			titleBrush = source.titleBrush;
			titleFont = source.titleFont;
			subTitle = source.subTitle;
			subTitleFont = source.subTitleFont;
			subTitleBrush = source.subTitleBrush;

			border = source.Border != null ? (Border)source.Border.Clone() : null;

			dataSource = source.dataSource;
			dataMember = source.dataMember;
			masterDetailRelation = source.masterDetailRelation;
		}

		/// <summary>
		/// [Overrides ReportItem.SaveProperties]
		/// Serializes chart instance.
		/// </summary>
		/// <param name="element">The report document node to serialize to.</param>
		/// <param name="ctx">An XmlSerializationContext to write with.</param>
		internal override void SaveProperties(XmlElement element, XmlSerializationContext ctx)
        {
            // Only Border and the data binding properties are written here. The appearance
            // properties of this class are not written in this method.
            base.SaveProperties(element, ctx);

			if (Utilities2.ShouldSerializeProperty(this, "Border"))
			{
				ctx.WriteBorder(this.Border, "Border", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "DataSource"))
				ctx.WriteDataSource(DataSource, "DataSource", element);

			if (Utilities2.ShouldSerializeProperty(this, "DataMember"))
				ctx.WriteString(DataMember, "DataMember", element);

			if (Utilities2.ShouldSerializeProperty(this, "MasterDetailRelation"))
				ctx.WriteString(MasterDetailRelation, "MasterDetailRelation", element);
		}

		/// <summary>
		/// [Overrides ReportItem.LoadProperties]
		/// Deserializes chart instance.
		/// </summary>
		/// <param name="element">The report document node, to deserialize from.</param>
		/// <param name="ctx">An XmlSerializationContext to read from.</param>
		internal override void LoadProperties(XmlElement element, XmlSerializationContext ctx)
		{
			base.LoadProperties(element, ctx);

			// Each property is read only if its element is present, so a missing element keeps the
			// current value. The DataSource and DataMember setters also reset the built layout.
			if (Utilities2.SelectSingleElement(element, "Border") != null)
				this.Border = ctx.ReadBorder("Border", element);

			if (Utilities2.SelectSingleElement(element, "DataSource") != null)
				this.DataSource = ctx.ReadDataSource("DataSource", element);

			if (Utilities2.SelectSingleElement(element, "DataMember") != null)
				this.DataMember = ctx.ReadString("DataMember", element);

			if (Utilities2.SelectSingleElement(element, "MasterDetailRelation") != null)
				this.MasterDetailRelation = ctx.ReadString("MasterDetailRelation", element);
		}

		/// <summary>
		/// Builds the theme and the whole panel tree from the current properties. It replaces
		/// RootPanel, ChartPanel, LayoutGrid, Legend, ChartColumn and Series on each call, so
		/// references taken from an earlier build no longer belong to the drawn chart.
		/// </summary>
		internal virtual void BuildTheme()
		{
			Theme = new Charting.Theme();
			// All stroke thicknesses start at zero, which the existing note relies on for thin
			// visible lines; pens in ChartPens override only the series strokes below.
			Theme.AxisStrokeThickness = // hack, use min for visibility
			Theme.HighlightStrokeThickness = 
			Theme.LegendBorderStrokeThickness = 
			Theme.PlotBorderStrokeThickness = 
			Theme.UniformSeriesStrokeThickness =
			Theme.GridLineThickness = 0;

            if (labelBrush != null) Theme.DataLabelsBrush = labelBrush;
            // FontName sets the family for every text role, but a non-null LabelFont is applied
            // afterwards and replaces the data label family, so LabelFont wins for data labels.
            if (!string.IsNullOrEmpty(fontName))
            {
				Theme.AxisLabelsFontName = fontName;
				Theme.AxisTitleFontName = fontName;
				Theme.DataLabelsFontName = fontName;
				Theme.LegendTitleFontName = fontName;
				Theme.SubtitleFontName = fontName;
				Theme.TitleFontName = fontName;
				Theme.WidgetFontName = fontName;
			}

            if (labelFont != null)
            {
                Theme.DataLabelsFontName = labelFont.Name;
                Theme.DataLabelsFontSize = labelFont.Size;
                Theme.DataLabelsFontStyle = labelFont.Style;
            }

			// Multicolored builds one inner list per brush or pen, so three brushes give three
			// lists of one brush each. Otherwise a single inner list holds all brushes, so the
			// same three give one list of three. If ChartBrushes or ChartPens is null, the
			// matching theme lists stay at their defaults.
			if (multiColored)
			{
				if (chartBrushes != null)
				{
					Theme.SeriesFills = new System.Collections.Generic.List<System.Collections.Generic.List<Brush>>();
					foreach (Brush brush in chartBrushes)
					{
						var a = new System.Collections.Generic.List<Brush>();
						a.Add(brush);
						Theme.SeriesFills.Add(a);
					}
				}
				if (chartPens != null)
				{
					Theme.SeriesStrokes = new System.Collections.Generic.List<System.Collections.Generic.List<Brush>>();
					Theme.SeriesStrokeThicknesses = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
					Theme.SeriesStrokeDashStyles = new System.Collections.Generic.List<System.Collections.Generic.List<System.Drawing.Drawing2D.DashStyle>>();
					// The stroke, thickness and dash lists are filled in step, so index n in each
					// refers to the same pen.
					foreach (Pen pen in chartPens)
					{
						// color get itteration
						var a = new System.Collections.Generic.List<Brush>();
						// A pen without a brush falls back to a solid brush of its colour, so both
						// pen kinds produce a stroke brush.
						a.Add(pen.Brush == null ? new Drawing.SolidBrush(pen.Color) : pen.Brush);
						Theme.SeriesStrokes.Add(a);
						// brush get itteration
						var b = new System.Collections.Generic.List<double>();
						b.Add(pen.Width);
						Theme.SeriesStrokeThicknesses.Add(b);
						// dash style get itteration
						var d = new System.Collections.Generic.List<System.Drawing.Drawing2D.DashStyle>();
						d.Add(pen.DashStyle);
						Theme.SeriesStrokeDashStyles.Add(d);
					}
				}
			}
			else
			{
				if (chartBrushes != null)
				{
					Theme.SeriesFills = new System.Collections.Generic.List<System.Collections.Generic.List<Brush>>();
					var a = new System.Collections.Generic.List<Brush>();
					foreach (Brush brush in chartBrushes)
						a.Add(brush);
					Theme.SeriesFills.Add(a);
				}
				if (chartPens != null)
				{
					Theme.SeriesStrokes = new System.Collections.Generic.List<System.Collections.Generic.List<Brush>>();
					Theme.SeriesStrokeThicknesses = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
					Theme.SeriesStrokeDashStyles = new System.Collections.Generic.List<System.Collections.Generic.List<System.Drawing.Drawing2D.DashStyle>>();
					var a = new System.Collections.Generic.List<Brush>();
					var b = new System.Collections.Generic.List<double>();
					var d = new System.Collections.Generic.List<System.Drawing.Drawing2D.DashStyle>();
					// All three lists receive one entry per pen in the same order, so their
					// positions stay aligned.
					foreach (Pen pen in chartPens)
					{
						// color get itteration
						a.Add(pen.Brush == null ? new Drawing.SolidBrush(pen.Color) : pen.Brush);
						// brush get itteration
						b.Add(pen.Width);
						// dash style get itteration
						d.Add(pen.DashStyle);
					}
					Theme.SeriesStrokes.Add(a);
					Theme.SeriesStrokeThicknesses.Add(b);
					Theme.SeriesStrokeDashStyles.Add(d);
				}
			}

			// The first child is a stretched background filling the whole root, white when
			// BackgroundBrush is null; panels added later are drawn over it.
			RootPanel = new Charting.Components.SimplePanel();
			{
				var background = new FilledBorderComponent();
				background.Background = (backgroundBrush == null ?
					new Drawing.SolidBrush(System.Drawing.Color.White) : backgroundBrush);
				background.BorderBrush = null;
				background.BorderThickness = 0;
				background.HorizontalAlignment = Charting.Components.LayoutAlignment.Stretch;
				background.VerticalAlignment = Charting.Components.LayoutAlignment.Stretch;

                FilledBorderComponent c = background;
				RootPanel.Children.Add(c);
			}

			// This vertical stack fixes the order top to bottom as title, subtitle, then the grid
			// with the plot. A top legend is inserted at index 1 and a bottom legend is appended,
			// which places them after the title and after the grid.
			var columnsPanel = new Charting.Components.StackPanel()
			{
				Orientation = Charting.Components.Orientation.Vertical,
				HorizontalAlignment = Charting.Components.LayoutAlignment.Stretch,
				VerticalAlignment = Charting.Components.LayoutAlignment.Stretch
			};
			RootPanel.Children.Add(columnsPanel);

			var title = new Charting.Components.TextComponent()
			{
				Text = TitleText,
				HorizontalAlignment = Charting.Components.LayoutAlignment.Stretch
			};
			if (titleFont != null)
			{
				title.FontName = titleFont.Name;
				title.FontSize = titleFont.Size;
				title.FontStyle = titleFont.Style;
			}
			title.TextBrush = titleBrush;
			columnsPanel.Children.Add(title);

			var subTitle = new Charting.Components.TextComponent()
			{
				Text = SubTitleText,
				HorizontalAlignment = Charting.Components.LayoutAlignment.Stretch
			};
			if (subTitleFont != null)
			{
				subTitle.FontName = subTitleFont.Name;
				subTitle.FontSize = subTitleFont.Size;
				subTitle.FontStyle = subTitleFont.Style;
			}
			subTitle.TextBrush = subTitleBrush;
			columnsPanel.Children.Add(subTitle);

			ChartPanel = new Charting.Components.SimplePanel()
			{
				HorizontalAlignment = Charting.Components.LayoutAlignment.Stretch,
				VerticalAlignment = Charting.Components.LayoutAlignment.Stretch
			};

			LayoutGrid = new Charting.Components.GridPanel()
			{
				Margin = new Charting.Margins(2.5),  
				VerticalAlignment = Charting.Components.LayoutAlignment.Stretch
			};
			// Only the first row is stretched, so the chart fills the grid height; columns are
			// added below only for a side legend.
			LayoutGrid.Rows[0].LengthType = Charting.Components.LengthType.Relative;
			LayoutGrid.Children.Add(ChartPanel);
			columnsPanel.Children.Add(LayoutGrid);

			// The chart sits in column 0 unless a left legend takes that column and moves the
			// chart to column 1.
			ChartColumn = 0;
			Legend = null;

            // The legend is built only when ShowLegend is true; otherwise Legend stays null and no
            // legend column is added.
            if (showLegend)
            {
				Legend = new Charting.LegendRenderer()
				{
					Background = (legendBackgroundBrush == null ? 
						new Drawing.SolidBrush(System.Drawing.Color.Transparent) : legendBackgroundBrush),
					Margin = new Charting.Margins(2),
					ShowTitle = false,
					Padding = legendBorderMargin,
					Spacing = 1
				};

				// This replaces the uniform margin set just above. LegendOffset shifts the legend
				// along its side, and a gap of 2 separates it from the chart. An unlisted position
				// keeps the margin of 2 on all sides.
				switch (legendPosition)
				{
					case LegendPosition.Left: Legend.Margin = new Charting.Margins(0, legendOffset, 2, 0); break;
					case LegendPosition.Right: Legend.Margin = new Charting.Margins(2, legendOffset, 0, 0); break;
					case LegendPosition.Top: Legend.Margin = new Charting.Margins(legendOffset, 0, 0, 2); break;
					case LegendPosition.Bottom: Legend.Margin = new Charting.Margins(legendOffset, 2, 0, 0); break;
				}

                // Only the legend title font is taken from LegendFont, and the title is hidden
                // above.
                if (legendFont != null)
                {
                    Legend.TitleFontName = legendFont.Name;
                    Legend.TitleFontSize = legendFont.Size;
                    Legend.TitleFontStyle = legendFont.Style;
                }

                if (legendPen != null)
                {
					Legend.BorderStroke = (legendPen.Brush == null ? new Drawing.SolidBrush(legendPen.Color) : legendPen.Brush);
					Legend.BorderStrokeThickness = legendPen.Width;
					Legend.BorderStrokeDashStyle = legendPen.DashStyle;
				}

				// Left and Right add a grid column beside the chart, while Top and Bottom place
				// the legend in the vertical stack. For Right, the chart stays in column 0 and the
				// legend uses column 1.
				switch (legendPosition)
				{
                    case LegendPosition.Left:
						Legend.GridColumn = 0;
						LayoutGrid.Columns.Add(new Charting.Components.GridColumn());
						ChartColumn = 1;
						LayoutGrid.Children.Add(Legend);
                        break;
                    case LegendPosition.Top:
						columnsPanel.Children.Insert(1, Legend);
                        break;
                    case LegendPosition.Right:
						Legend.GridColumn = 1;
						Legend.VerticalAlignment = Charting.Components.LayoutAlignment.Near;
						LayoutGrid.Columns.Add(new Charting.Components.GridColumn());
						LayoutGrid.Children.Add(Legend);
                        break;
                    case LegendPosition.Bottom:
						columnsPanel.Children.Add(Legend);
                        break;
				}

				// For a side legend the alignment runs along the vertical axis; for a top or
				// bottom legend it runs along the horizontal axis. This replaces the Near set for
				// Right above.
				if (legendPosition == LegendPosition.Left || legendPosition == LegendPosition.Right)
				{
                    switch (legendAlignment)
                    {
                        case LegendAlignment.Begin: Legend.VerticalAlignment = Charting.Components.LayoutAlignment.Near; break;
                        case LegendAlignment.Center: Legend.VerticalAlignment = Charting.Components.LayoutAlignment.Center; break;
                        case LegendAlignment.End: Legend.VerticalAlignment = Charting.Components.LayoutAlignment.Far; break;
                    }
				}
				else
				{
                    switch (legendAlignment)
                    {
                        case LegendAlignment.Begin: Legend.HorizontalAlignment = Charting.Components.LayoutAlignment.Near; break;
                        case LegendAlignment.Center: Legend.HorizontalAlignment = Charting.Components.LayoutAlignment.Center; break;
                        case LegendAlignment.End: Legend.HorizontalAlignment = Charting.Components.LayoutAlignment.Far; break;
                    }
				}
			}
			// This must run after the legend switch, since a left legend changes ChartColumn.
			ChartPanel.GridColumn = ChartColumn;
			Series = new System.Collections.ObjectModel.ObservableCollection<Charting.Series>();
		}

        /// <summary>
        /// Gets series label or the default alphabetical sequence label
        /// if such does not exist.
        /// </summary>
        /// <param name="labels">The list of labels.</param>
        /// <param name="i">Index of the desired label.</param>
        /// <returns>The label if such exists, a sting in the format "Series #"
        /// otherwise.</returns>
        internal static string GetLabelOrDefault(System.Collections.Generic.IList<string> labels, int i)
        {
            // A null list, an index past the end, or a null entry all give the default label,
            // numbered from 1, so index 0 gives series 1. An empty string is returned as it is.
            if (labels == null || (labels.Count <= i || labels[i] == null))
            {
                return
                  string.Format(Res.GetString("DefaultSeriesLabel"), i + 1);
            }
            return labels[i];
        }

		
		/// <summary>
		/// Draws the chart built by BuildTheme into bounds. RootPanel and Theme must already be
		/// built; after any ResetLayout2 call they are null until rebuilt.
		/// </summary>
		internal override void DrawCore(IxvoTran.Drawing.IGraphics g, System.Drawing.RectangleF bounds, IxvoTran.Reporting.DrawContext context)
		{
            // Everything drawn until the restore below uses clip and origin relative to the item's
            // bounds; saving first lets the border be drawn afterwards in page coordinates and
            // outside the clip.
            System.Drawing.Drawing2D.GraphicsState graphicsState = g.Save();
			// draw the actual document
			g.SetClip(bounds, System.Drawing.Drawing2D.CombineMode.Intersect);
			g.TranslateTransform(bounds.Left, bounds.Top);

			// The client rectangle starts at the origin because of the translate above, and its
			// size is truncated to whole units, so 120.7 by 80.4 becomes 120 by 80.
			var client = new System.Drawing.Rectangle(0, 0, (int)bounds.Width, (int)bounds.Height);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			var ctx = new Charting.RenderContext(new Charting.RectD(client), Theme) 
			{ Graphics = g };

			// Data ranges are measured before layout so the plot can size its axes and labels when
			// the panels are measured; Plot may be null, in which case only the panels are laid
			// out and drawn.
			if (Plot != null)
			{
				Plot.StartMeasureData(ctx);
				Plot.MeasureDataRanges(ctx);
			}

			// Measure must run before Arrange, and both must run before AdjustDataRanges, which
			// relies on the arranged plot size.
			RootPanel.Measure(client.Width, client.Height, ctx);
			RootPanel.Arrange(0, 0, client.Width, client.Height, ctx);

			if (Plot != null)
				Plot.AdjustDataRanges(ctx);
			
			RootPanel.Draw(ctx);
            // The border is drawn after the restore so it uses the original bounds and is not
            // clipped or shifted by the chart drawing.
            g.Restore(graphicsState);

			// draw border
			Painter.DrawBorder(border, g, bounds);
		}

		/// <summary>
		/// Drops every built layout object so the next build starts from the current property
		/// values. Every appearance and data setter calls this, so BuildTheme must run again after
		/// any such change and before DrawCore.
		/// </summary>
		internal void ResetLayout2()
		{
			this.RootPanel = null;
			this.ChartPanel = null;
			this.LayoutGrid = null;
			this.Plot = null;
			this.Legend = null;
			this.Theme = null;
		}
	}
}
