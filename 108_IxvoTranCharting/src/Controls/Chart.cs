using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using CGPoint = Xamarin.Forms.Point;
using CGRect = Xamarin.Forms.Rectangle;
using CGSize = Xamarin.Forms.Size;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using Orientation = IxvoTran.Charting.Components.Orientation;

namespace IxvoTran.Charting.Controls
{
   public abstract class Chart : Dashboard
   {
      private Plot plot;
      private Panel plotPanel;
      private List<Series> dataBoundSeries;
      private GridPanel chartPanel;
      private TextComponent mainTitle;
      private TextComponent subTitle;
      private string dateTimeFormat;
      private ImageComponent plotImage;
      private bool showZoomWidgets;
      private Panel zoomWidgetPanel;
      private object dataSource;

      private System.Collections.ObjectModel.ObservableCollection<string> xDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> yDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> zDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> innerLabelsDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> outerLabelsDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> toolTipsDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> xAxisLabelsDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> yAxisLabelsDataFields;
      private System.Collections.ObjectModel.ObservableCollection<string> zAxisLabelsDataFields;

      protected abstract SeriesRenderer SeriesRenderer
      {
         get;
      }

      /// <summary>
      /// Created with the field, so the legend properties below work before the constructor runs.
      /// The constructor adds it to RootPanel.
      /// </summary>
      private LegendRenderer legendRenderer = new LegendRenderer();

      /// <summary>
      /// Initializes a new instance of the Chart class.
      /// </summary>
      protected Chart()
      {
         // CreatePlot is virtual and is called from this base constructor. An override therefore
         // runs before the derived constructor body and must not rely on state set there.
         plot = this.CreatePlot();

         Theme = new Theme(
            new SolidBrush(Colors.LightGreen),
            new SolidBrush(Colors.Black),
            2,
            DashStyle.Solid);

         // The title, subtitle and chart panel are added to LayoutPanel in that order, which is
         // their order among its children.
         this.mainTitle = new TextComponent();
         this.mainTitle.HorizontalAlignment = LayoutAlignment.Stretch;
         LayoutPanel.Children.Add(this.mainTitle);

         this.subTitle = new TextComponent();
         this.subTitle.StyleHint = TextStyleHint.Subtitle;
         this.subTitle.HorizontalAlignment = LayoutAlignment.Stretch;
         LayoutPanel.Children.Add(this.subTitle);

         ChartPanel = new GridPanel
         {
            Margin = new Margins(10),
         };

         this.plotPanel = new SimplePanel();
         this.plotPanel.HorizontalAlignment = LayoutAlignment.Stretch;
         this.plotPanel.VerticalAlignment = LayoutAlignment.Stretch;

         plotImage = new ImageComponent();
         plotImage.ImageAlign = ImageAlignment.Stretch;
         plotImage.Visibility = Visibility.Collapsed;
         plotPanel.Children.Add(plotImage);

         plotPanel.Children.Add(plot);

         zoomWidgetPanel = new StackPanel
         {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = LayoutAlignment.Far,
            Margin = new Margins(4),
         };
         // The whole widget row stays hidden until ShowZoomWidgets is set to true.
         zoomWidgetPanel.Visibility = Visibility.Collapsed;

         ButtonComponent resetZoomButton =
            new ButtonComponent
            {
               Content = new BorderComponent
               {
                  BorderBrush = new SolidBrush(Colors.LightSteelBlue),
                  BorderThickness = 1,
                  CornerRadiusBottomLeft = 0,
                  CornerRadiusBottomRight = 0,
                  CornerRadiusTopLeft = 0,
                  CornerRadiusTopRight = 0,
                  Width = 20,
                  Height = 20,
                  Content = new CustomComponent
                  {
                     DrawCallback = (IGraphics graphics, CGRect bounds) =>
                     {
                        // Alpha 50 out of 255 gives roughly a 20% black tint over the button face.
                        graphics.FillRectangle(new SolidBrush(Xamarin.Forms.Color.FromRgba(0, 0, 0, 50)), bounds);
                        // Shrinks each side by 3 so the strokes keep clear of the edge. A 20×20
                        // bounds at (0,0) becomes 14×14, running from (3,3) to (17,17).
                        bounds = bounds.Inflate(-3, -3);

                        Pen pen = new Pen(Xamarin.Forms.Color.Black, 3);
                        // Two diagonals, this one and the next, draw an X.
                        graphics.DrawLine(
                           pen,
                           bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
                        graphics.DrawLine(
                           pen,
                           bounds.Right, bounds.Top, bounds.Left, bounds.Bottom);
                     },
                  },
               },
               Margin = new Margins(0, 0, 0, 0),
               ToolTip = "Ūõų¡×Ööżõ€÷Ö€÷õųöýĀüüĀų×øýĀųúĂÿĀöõůûûýý²ĂĀþÿüýõ×ÿũĀÿūÿĀÔŲÖÿùóŲ×øôÿĀûõĀûųőôýØúÿùŲÕóųæõóóóųĀØúŲÿŲþ",
            };
         resetZoomButton.Clicked += ZoomWidgetResetZoom;
         // Starts hidden; the ZoomChanged handler shows it once the plot is zoomed.
         resetZoomButton.Visibility = Visibility.Collapsed;
         this.zoomWidgetPanel.Children.Add(resetZoomButton);

         ButtonComponent
            zoomOutWidget = new ButtonComponent
            {
               Content = new BorderComponent
               {
                  BorderBrush = new SolidBrush(Colors.LightSteelBlue),
                  BorderThickness = 1,
                  CornerRadiusBottomLeft = 0,
                  CornerRadiusBottomRight = 0,
                  CornerRadiusTopLeft = 0,
                  CornerRadiusTopRight = 0,
                  Width = 20,
                  Height = 20,
                  Content = new CustomComponent
                  {
                     DrawCallback = (IGraphics graphics, CGRect bounds) =>
                     {
                        graphics.FillRectangle(new SolidBrush(Xamarin.Forms.Color.FromRgba(0, 0, 0, 50)), bounds);
                        bounds = bounds.Inflate(-3, -3);
                        // A single horizontal stroke through the vertical centre draws a minus
                        // sign.
                        graphics.DrawLine(
                           new Pen(Xamarin.Forms.Color.Black, 3), bounds.Left, bounds.Center.Y, bounds.Right, bounds.Center.Y);
                     },
                  },
               },
               ToolTip = "Ūüų×Ööżõ€÷Ö€÷õųöýĀþöõĂĀĀĀýúĂÿĀÿØÿĀŲļň˝þýÿúóÿ¾Ā×÷þūýĀöõýùÞ×øýôÿĀÿûÖÔÿĀûõĀ×÷ôû×ýüôÿùÿ÷Ā×Āųûþþÿæąø÷ŲúĂÿĀöŲĂ×÷ĀĀûÿý"
        };
         zoomOutWidget.Clicked += ZoomWidgetZoomOut;
         this.zoomWidgetPanel.Children.Add(zoomOutWidget);

         // ZoomChanged is hooked only when CreatePlot returns a Plot2D. For any other plot type,
         // the reset button is never shown.
         Plot2D plot2D = this.plot as Plot2D;
         if (plot2D != null)
         {
            plot2D.ZoomChanged += (_, __) =>
            {
               var plot = (this.plot as Plot2D);
               // Looks the buttons up by position, so the reset button must stay at index 0 and
               // the zoom-out button at index 1 of zoomWidgetPanel. Reordering the Add calls in
               // this constructor would break this handler.
               var button = (this.zoomWidgetPanel.Children[0] as IxvoTran.Charting.Components.ButtonComponent);
               // The reset button is visible only while the plot is zoomed; the zoom-out button
               // stays visible whenever the panel is.
               bool anyZoom = plot.IsZoomed;
               if (anyZoom)
                  button.Visibility = IxvoTran.Charting.Components.Visibility.Visible;
               else
                  button.Visibility = IxvoTran.Charting.Components.Visibility.Collapsed;

               var zoomOutButton = (this.zoomWidgetPanel.Children[1] as IxvoTran.Charting.Components.ButtonComponent);

               var buttonBorder = ((zoomOutButton.Content) as IxvoTran.Charting.Components.BorderComponent);
               buttonBorder.CornerRadiusTopLeft = 0;
               buttonBorder.CornerRadiusBottomLeft = 0;
            };
         }

         plotPanel.Children.Add(zoomWidgetPanel);

         ChartPanel.Children.Add(plotPanel);

         LayoutPanel.Children.Add(ChartPanel);

         legendRenderer.Margin = new Margins(10);

         // Goes into RootPanel, not LayoutPanel like the titles and the chart panel.
         RootPanel.Children.Add(legendRenderer);

         this.Padding = new Xamarin.Forms.Thickness(5);
         this.DataBoundSeries = new List<Series>();

         // Redraws on every size change.
         this.SizeChanged += (sender, e) =>
         {
            Invalidate();
         };
      }

      /// <summary>
      /// Creates a Chart that renders a specific SeriesRenderer.
      /// </summary>
      protected Chart(SeriesRenderer renderer)
         : this()
      {
         // this() has already run, so the plot and the legend exist. The same renderer is added to
         // both, so the legend lists what the plot draws.
         this.plot.SeriesRenderers.Add(renderer);
         this.legendRenderer.Content.Add(renderer);
      }

      public Plot Plot
      {
         get { return plot; }
      }

      public Panel PlotPanel
      {
         get { return this.plotPanel; }
      }

      protected List<Series> DataBoundSeries
      {
         get { return this.dataBoundSeries; }
         set { this.dataBoundSeries = value; }
      }

      public IxvoTran.Charting.Components.GridPanel ChartPanel
      {
         get { return this.chartPanel; }
         set
         {
            this.chartPanel = value;
         }
      }

      internal IxvoTran.Charting.Components.TextComponent MainTitle
      {
         get { return this.mainTitle; }
         set { this.mainTitle = value; }
      }

      internal IxvoTran.Charting.Components.TextComponent SubTitle
      {
         get { return this.subTitle; }
         set { this.subTitle = value; }
      }

      /// <summary>
      /// Creates an instance that is used by this chart.
      /// </summary>
      protected virtual Plot CreatePlot()
      {
         return new Plot2D();
      }

      /// <summary>
      /// Reverts the zoom on the chart plot.
      /// </summary>
      public virtual void ZoomOut()
      {
      }

      /// <summary>
      /// Resets the zoom on the chart plot to the orignial
      /// zoom level.
      /// </summary>
      public virtual void ResetZoom()
      {
      }

      /// <summary>
      /// Gets or sets the main title of the chart.
      /// </summary>
      [System.ComponentModel.DefaultValue("")]
      public string Title
      {
         get { return MainTitle.Text; }
         set { MainTitle.Text = value; }
      }

      /// <summary>
      /// Gets or sets the margin between the title and the
      /// chart area.
      /// </summary>
      public Margins TitleMargin
      {
         get { return MainTitle.Margin; }
         set { MainTitle.Margin = value; }
      }

      /// <summary>
      /// The margin is serialized only when one is set; the matching Reset method clears it to
      /// null.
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
      /// Gets or sets the name of the font used to
      /// render the title.
      /// </summary>
      [System.ComponentModel.DefaultValue("Verdana")]
      public string TitleFontName
      {
         get { return MainTitle.FontName; }
         set { MainTitle.FontName = value; }
      }

      /// <summary>
      /// Gets or sets the size of the font used to
      /// render the title.
      /// </summary>
      [System.ComponentModel.DefaultValue(10d)]
      public Nullable<double> TitleFontSize
      {
         get { return MainTitle.FontSize; }
         set { MainTitle.FontSize = value; }
      }

      /// <summary>
      /// Gets or sets the font style of the title.
      /// </summary>
      [System.ComponentModel.DefaultValue(Xamarin.Forms.FontAttributes.None)]
      public Nullable<Xamarin.Forms.FontAttributes> TitleFontStyle
      {
         get { return GdiNames.ToFontAttributes(MainTitle.FontStyle); }
         set { MainTitle.FontStyle = GdiNames.ToFontStyle(value); }
      }

      /// <summary>
      /// Gets or sets the brush used to render the title text.
      /// </summary>
      public Brush TitleBrush
      {
         get { return MainTitle.TextBrush; }
         set { MainTitle.TextBrush = value; }
      }

      /// <summary>
      /// Returns whether the brush used to draw the title text should be serialized.
      /// </summary>
      private bool ShouldSerializeTitleBrush()
      {
         // The brush is serialized only when set; the matching Reset method clears it to null.
         return TitleBrush != null;
      }

      /// <summary>
      /// Sets de title brush to its default value.
      /// </summary>
      private void ResetTitleBrush()
      {
         TitleBrush = null;
      }

      /// <summary>
      /// Gets or sets the subtitle of the chart.
      /// </summary>
      [System.ComponentModel.DefaultValue("")]
      public string Subtitle
      {
         get { return SubTitle.Text; }
         set { SubTitle.Text = value; }
      }

      /// <summary>
      /// Gets or sets the margin between the subtitle and the
      /// chart area.
      /// </summary>
      public Margins SubtitleMargin
      {
         get { return SubTitle.Margin; }
         set { SubTitle.Margin = value; }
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
      /// Gets or sets the name of the font used to
      /// render the subtitle.
      /// </summary>
      [System.ComponentModel.DefaultValue("Verdana")]
      public string SubtitleFontName
      {
         get { return SubTitle.FontName; }
         set { SubTitle.FontName = value; }
      }

      /// <summary>
      /// Gets or sets the size of the font used to
      /// render the subtitle.
      /// </summary>
      [System.ComponentModel.DefaultValue(10d)]
      public Nullable<double> SubtitleFontSize
      {
         get { return SubTitle.FontSize; }
         set { SubTitle.FontSize = value; }
      }

      /// <summary>
      /// Gets or sets the font style of the subtitle.
      /// </summary>
      [System.ComponentModel.DefaultValue(Xamarin.Forms.FontAttributes.None)]
      public Nullable<Xamarin.Forms.FontAttributes> SubtitleFontStyle
      {
         get { return GdiNames.ToFontAttributes(SubTitle.FontStyle); }
         set { SubTitle.FontStyle = GdiNames.ToFontStyle(value); }
      }

      /// <summary>
      /// Gets or sets the brush used to render the subtitle text.
      /// </summary>
      [System.ComponentModel.DefaultValue(null)]
      public Brush SubtitleBrush
      {
         get { return SubTitle.TextBrush; }
         set { SubTitle.TextBrush = value; }
      }

      /// <summary>
      /// Returns whether the brush used to draw the subtitle text should be serialized.
      /// </summary>
      private bool ShouldSerializeSubtitleBrush()
      {
         return SubtitleBrush != null;
      }

      /// <summary>
      /// Sets the subtitle brush to its default value.
      /// </summary>
      private void ResetSubtitleBrush()
      {
         SubtitleBrush = null;
      }

      /// <summary>
      /// Gets or sets an image that will be rendered instead of the chart.
      /// </summary>
      [System.ComponentModel.DefaultValue(null)]
      public Xamarin.Forms.ImageSource PlotImage
      {
         get { return plotImage.Image; }
         set
         {
            plotImage.Image = value;
            // Setting null collapses the image component, so nothing is drawn behind the plot.
            if (value != null)
               plotImage.Visibility = Visibility.Visible;
            else
               plotImage.Visibility = Visibility.Collapsed;
         }
      }

      /// <summary>
      /// Gets or sets whether the image source should be resized to fit the area of the chart
      /// or should be rendered in its original size.
      /// </summary>
      [System.ComponentModel.DefaultValue(false)]
      public bool PlotImageAutoSize
      {
         get { return plotImage.AutoSize; }
         set { plotImage.AutoSize = value; }
      }

      /// <summary>
      /// Gets or sets how the image will be aligned when it is rendered
      /// as plot image.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(ImageAlignment), "Stretch")]
      public ImageAlignment PlotImageAlign
      {
         get { return plotImage.ImageAlign; }
         set { plotImage.ImageAlign = value; }
      }

      /// <summary>
      /// Gets or sets the title of the legend.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(string), "")]
      public string LegendTitle
      {
         get { return legendRenderer.Title; }
         set { legendRenderer.Title = value; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether the title of the legend should be displayed.
      /// </summary>
      [System.ComponentModel.DefaultValue(true)]
      public bool ShowLegendTitle
      {
         get { return legendRenderer.ShowTitle; }
         set { legendRenderer.ShowTitle = value; }
      }

      /// <summary>
      /// Gets or sets the spacing between legend rows and columns.
      /// </summary>
      [System.ComponentModel.DefaultValue(5d)]
      public double LegendSpacing
      {
         get { return legendRenderer.Spacing; }
         set { legendRenderer.Spacing = value; }
      }

      /// <summary>
      /// Gets or sets the horizontal alignment of the legend.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(LayoutAlignment), "Near")]
      public LayoutAlignment LegendHorizontalAlignment
      {
         get { return legendRenderer.HorizontalAlignment; }
         set { legendRenderer.HorizontalAlignment = value; }
      }

      /// <summary>
      /// Gets or sets the vertical alignment of the legend.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(LayoutAlignment), "Near")]
      public LayoutAlignment LegendVerticalAlignment
      {
         get { return legendRenderer.VerticalAlignment; }
         set { legendRenderer.VerticalAlignment = value; }
      }

      /// <summary>
      /// Gets or sets the margin left between the legend and the chart.
      /// </summary>
      public Margins LegendMargin
      {
         get { return legendRenderer.Margin; }
         set { legendRenderer.Margin = value; }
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
      /// Gets or sets a value indicating whether the legend is shown.
      /// </summary>
      [System.ComponentModel.DefaultValue(false)]
      public bool ShowLegend
      {
         get
         {
            // Any visibility other than Visible reads as false.
            return legendRenderer.Visibility == IxvoTran.Charting.Components.Visibility.Visible;
         }
         set
         {
            this.legendRenderer.Visibility =
               value ? IxvoTran.Charting.Components.Visibility.Visible : IxvoTran.Charting.Components.Visibility.Collapsed;
         }
      }

      /// <summary>
      /// Gets a reference to the object that renders the legend.
      /// </summary>
      public LegendRenderer LegendRenderer
      {
         get { return legendRenderer; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether zooming widgets should be shown.
      /// </summary>
      [System.ComponentModel.DefaultValue(false)]
      public bool ShowZoomWidgets
      {
         get { return showZoomWidgets; }
         set
         {
            // Skips the relayout when the value is unchanged.
            if (this.showZoomWidgets == value)
               return;

            showZoomWidgets = value;

            this.zoomWidgetPanel.Visibility =
               this.showZoomWidgets ? IxvoTran.Charting.Components.Visibility.Visible : IxvoTran.Charting.Components.Visibility.Collapsed;
            // Changing the zoom row's visibility changes what plotPanel lays out, so its layout is
            // recomputed.
            this.plotPanel.InvalidateLayout();
         }
      }

      /// <summary>
      /// Gets or sets the labels that are displayed near each plot element.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(LabelKinds), "All")]
      public LabelKinds ShowDataLabels
      {
         // Forwards to the abstract SeriesRenderer, so a subclass must return a non-null renderer
         // before this or the other renderer-backed properties are used.
         get { return this.SeriesRenderer.ShowDataLabels; }
         set
         {
            if (this.SeriesRenderer.ShowDataLabels == value)
               return;

            this.SeriesRenderer.ShowDataLabels = value;
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether the plot element under the cursor
      /// should be highlighted.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(bool), "true")]
      public bool ShowHighlight
      {
         get { return this.SeriesRenderer.ShowHighlight; }
         set
         {
            if (this.SeriesRenderer.ShowHighlight == value)
               return;

            this.SeriesRenderer.ShowHighlight = value;
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether tool tips with details
      /// about the elements under the pointer should be displayed.
      /// </summary>
      [System.ComponentModel.DefaultValue(typeof(bool), "true")]
      public bool ShowToolTips
      {
         get { return this.SeriesRenderer.ShowToolTips; }
         set
         {
            if (this.SeriesRenderer.ShowToolTips == value)
               return;

            this.SeriesRenderer.ShowToolTips = value;
         }
      }

      /// <summary>
      /// Gets or sets whether the legend can be moved by the user.
      /// </summary>
      [System.ComponentModel.DefaultValue(true)]
      public bool AllowMoveLegend
      {
         get
         {
            return this.legendRenderer != null ? this.legendRenderer.AllowMove : false;
         }
         set
         {
            if (this.legendRenderer != null)
               this.legendRenderer.AllowMove = value;
         }
      }

      /// <summary>
      /// Lets the optional field lists be shorter than the X/Y lists: a missing list, or an index
      /// past its end, gives null for that series. Example: ToolTipsDataFields ["Tip"] with three
      /// series gives "Tip" to series 0 and null to series 1 and 2.
      /// </summary>
      private static string GetNameOrNull(IList<string> names, int index)
      {
         if (names == null || names.Count <= index)
            return null;

         return names[index];
      }

      /// <summary>
      /// Builds one series per index from 0 to max-1, where max is the larger of the X and Y field
      /// counts. A single X field is shared by every Y field; otherwise the X and Y lists must be
      /// the same length. Example: X ["Date"] with Y ["Sales", "Cost"] gives two series that both
      /// use "Date", while X ["A", "B"] with Y ["C"] throws.
      /// </summary>
      internal override void DataBindCore()
      {
         // Cleared before any check, so a null DataSource or a thrown exception leaves no series
         // from the previous build.
         this.DataBoundSeries.Clear();
         if (DataSource == null)
            return;

         // Tests the field, not the XDataFields property, because the getter creates an empty
         // list. Once any code has read XDataFields, this check no longer fires and an empty list
         // falls through to the count checks below.
         if (this.xDataFields == null)
            throw new InvalidOperationException("Data fields for properties 'XDataFields' and 'YDataFields' are required.");

         // With exactly one X field, any Y count passes. Otherwise a missing Y list counts as 0.
         // So an empty X list with no Y fields passes and yields no series, while X ["A", "B"]
         // with no Y fields throws.
         if (this.xDataFields.Count != 1)
            if (this.xDataFields.Count != (this.yDataFields != null ? this.yDataFields.Count : 0))
               throw new InvalidOperationException("Data fields for properties 'XDataFields' and 'YDataFields' are required.");

         // X ["A"] with no Y fields gives max 1, which is one series whose Y field is null.
         int max = System.Math.Max(this.xDataFields.Count, this.yDataFields != null ? this.yDataFields.Count : 0);

         // Only an XDocument selects the XML path; any other non-null object is wrapped in a
         // DataBoundSeries.
         bool xmlDataSource = this.DataSource as System.Xml.Linq.XDocument != null;

         for (int i = 0; i < max; i++)
         {
            if (xmlDataSource)
            {
               // Falls back to X field 0 when the X list is shorter than max, which happens only
               // in the single shared X field case. DateTimeFormat is not passed on this path.
               XmlSeries series = new XmlSeries(this.DataSource as System.Xml.Linq.XDocument,
                  this.xDataFields.Count > i ? this.xDataFields[i] : this.xDataFields[0],
                  GetNameOrNull(this.yDataFields, i),
                  GetNameOrNull(this.zDataFields, i),
                  GetNameOrNull(this.innerLabelsDataFields, i),
                  GetNameOrNull(this.outerLabelsDataFields, i),
                  GetNameOrNull(this.toolTipsDataFields, i),
                  GetNameOrNull(this.xAxisLabelsDataFields, i),
                  GetNameOrNull(this.yAxisLabelsDataFields, i),
                  GetNameOrNull(this.zAxisLabelsDataFields, i));

               DataBoundSeries.Add(series);
            }
            else
            {
               // Same X fallback as the XML path. DateTimeFormat is read here when the series is
               // built, so a later change reaches the series only on the next rebuild.
               DataBoundSeries series = new DataBoundSeries(this.DataSource)
               {
                  XDataField = this.xDataFields.Count > i ? this.xDataFields[i] : this.xDataFields[0],
                  YDataField = GetNameOrNull(this.yDataFields, i),
                  ZDataField = GetNameOrNull(this.zDataFields, i),
                  InnerLabelsDataField = GetNameOrNull(this.innerLabelsDataFields, i),
                  OuterLabelsDataField = GetNameOrNull(this.outerLabelsDataFields, i),
                  ToolTipsDataField = GetNameOrNull(this.toolTipsDataFields, i),
                  XAxisLabelsDataField = GetNameOrNull(this.xAxisLabelsDataFields, i),
                  YAxisLabelsDataField = GetNameOrNull(this.yAxisLabelsDataFields, i),
                  ZAxisLabelsDataField = GetNameOrNull(this.zAxisLabelsDataFields, i),
                  DateTimeFormat = this.DateTimeFormat,
               };

               DataBoundSeries.Add(series);
            }
         }

         // Not reached on the null-source return or on a throw, so in those cases the series stay
         // marked as not bound.
         suppressDataBind = true;
      }

      /// <summary>
      /// Gets or sets the format of X data values when they
      /// represent date or time (i.e. X data series has DateTimeGridLines).
      /// </summary>
      public string DateTimeFormat
      {
         get { return dateTimeFormat; }
         set { dateTimeFormat = value; }
      }

      /// <summary>
      /// Gets or sets the value that is to be displayed by this Chart.
      /// </summary>
      /// <remarks>
      /// Chart will automatically configure the appropriate series in its plot - depending on the content
      /// of the DataSource property.
      /// </remarks>
      [System.ComponentModel.DefaultValue(null)]
      public object DataSource
      {
         get { return this.dataSource; }
         set
         {
            // Reference comparison: assigning the same instance again does not mark the series
            // stale, even if its contents changed.
            if (this.dataSource == value)
               return;

            this.dataSource = value;
            // Only marks the series stale; unlike the data field setters, it does not call
            // Invalidate.
            this.suppressDataBind = false;
         }
      }

      public System.Collections.ObjectModel.ObservableCollection<string> XDataFields
      {
         get
         {
            // Creates an empty list on first read, so this getter never returns null.
            if (this.xDataFields == null)
               this.xDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.xDataFields;
         }
         set
         {
            if (this.xDataFields == value)
               return;

            // Detaches from the old list, so edits to that list no longer mark this chart stale.
            if (xDataFields != null)
               xDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.xDataFields = value;
            // value must be non-null, because its CollectionChanged is subscribed at once.
            this.xDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether XDataField should be serialized.
      /// </summary>
      private bool ShouldSerializeXDataFields()
      {
         // Serialized only when the list has at least one entry.
         return this.xDataFields != null && this.xDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the XDataField to its default value.
      /// </summary>
      private void ResetXDataFields()
      {
         // Sets the field back to null; the next read of XDataFields creates a fresh empty list.
         this.xDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> YDataFields
      {
         get
         {
            if (this.yDataFields == null)
               this.yDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.yDataFields;
         }
         set
         {
            if (this.yDataFields == value)
               return;

            if (yDataFields != null)
               yDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.yDataFields = value;
            this.yDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether YDataField should be serialized.
      /// </summary>
      private bool ShouldSerializeYDataFields()
      {
         return this.yDataFields != null && this.yDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the YDataField to its default value.
      /// </summary>
      private void ResetYDataFields()
      {
         this.yDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> ZDataFields
      {
         get
         {
            if (this.zDataFields == null)
               this.zDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.zDataFields;
         }
         set
         {
            if (this.zDataFields == value)
               return;

            if (zDataFields != null)
               zDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.zDataFields = value;
            this.zDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether ZDataField should be serialized.
      /// </summary>
      private bool ShouldSerializeZDataFields()
      {
         return this.zDataFields != null && this.zDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the ZDataField to its default value.
      /// </summary>
      private void ResetZDataFields()
      {
         this.zDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> InnerLabelsDataFields
      {
         get
         {
            if (this.innerLabelsDataFields == null)
               this.innerLabelsDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.innerLabelsDataFields;
         }
         set
         {
            if (this.innerLabelsDataFields == value)
               return;

            if (innerLabelsDataFields != null)
               innerLabelsDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.innerLabelsDataFields = value;
            this.innerLabelsDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether InnerLabelsDataField should be serialized.
      /// </summary>
      private bool ShouldSerializeInnerLabelsDataFields()
      {
         return this.innerLabelsDataFields != null && this.innerLabelsDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the InnerLabelsDataField to its default value.
      /// </summary>
      private void ResetInnerLabelsDataFields()
      {
         this.innerLabelsDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> OuterLabelsDataFields
      {
         get
         {
            if (this.outerLabelsDataFields == null)
               this.outerLabelsDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.outerLabelsDataFields;
         }
         set
         {
            if (this.outerLabelsDataFields == value)
               return;

            if (outerLabelsDataFields != null)
               outerLabelsDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.outerLabelsDataFields = value;
            this.outerLabelsDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether OuterLabelsDataField should be serialized.
      /// </summary>
      private bool ShouldSerializeOuterLabelsDataFields()
      {
         return this.outerLabelsDataFields != null && this.outerLabelsDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the OuterLabelsDataField to its default value.
      /// </summary>
      private void ResetOuterLabelsDataFields()
      {
         this.outerLabelsDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> ToolTipsDataFields
      {
         get
         {
            if (this.toolTipsDataFields == null)
               this.toolTipsDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.toolTipsDataFields;
         }
         set
         {
            if (this.toolTipsDataFields == value)
               return;

            if (toolTipsDataFields != null)
               toolTipsDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.toolTipsDataFields = value;
            this.toolTipsDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether ToolTipsDataFields should be serialized.
      /// </summary>
      private bool ShouldSerializeToolTipsDataFields()
      {
         return this.toolTipsDataFields != null && this.toolTipsDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the ToolTipsDataField to its default value.
      /// </summary>
      private void ResetToolTipsDataFields()
      {
         this.toolTipsDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> XAxisLabelsDataFields
      {
         get
         {
            if (this.xAxisLabelsDataFields == null)
               this.xAxisLabelsDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.xAxisLabelsDataFields;
         }
         set
         {
            if (this.xAxisLabelsDataFields == value)
               return;

            if (xAxisLabelsDataFields != null)
               xAxisLabelsDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.xAxisLabelsDataFields = value;
            this.xAxisLabelsDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether XAxisLabelsDataFields should be serialized.
      /// </summary>
      private bool ShouldSerializeXAxisLabelsDataFields()
      {
         return this.xAxisLabelsDataFields != null && this.xAxisLabelsDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the XAxisLabelsDataFields to its default value.
      /// </summary>
      private void ResetXAxisLabelsDataFields()
      {
         this.xAxisLabelsDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> YAxisLabelsDataFields
      {
         get
         {
            if (this.yAxisLabelsDataFields == null)
               this.yAxisLabelsDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.yAxisLabelsDataFields;
         }
         set
         {
            if (this.yAxisLabelsDataFields == value)
               return;

            if (yAxisLabelsDataFields != null)
               yAxisLabelsDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.yAxisLabelsDataFields = value;
            this.yAxisLabelsDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether YAxisLabelsDataFields should be serialized.
      /// </summary>
      private bool ShouldSerializeYAxisLabelsDataFields()
      {
         return this.yAxisLabelsDataFields != null && this.yAxisLabelsDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the YAxisLabelsDataFields to its default value.
      /// </summary>
      private void ResetYAxisLabelsDataFields()
      {
         this.yAxisLabelsDataFields = null;
      }

      public System.Collections.ObjectModel.ObservableCollection<string> ZAxisLabelsDataFields
      {
         get
         {
            if (this.zAxisLabelsDataFields == null)
               this.zAxisLabelsDataFields = new System.Collections.ObjectModel.ObservableCollection<string>();

            return this.zAxisLabelsDataFields;
         }
         set
         {
            if (this.zAxisLabelsDataFields == value)
               return;

            if (zAxisLabelsDataFields != null)
               zAxisLabelsDataFields.CollectionChanged -= DataFields_CollectionChanged;

            this.zAxisLabelsDataFields = value;
            this.zAxisLabelsDataFields.CollectionChanged += DataFields_CollectionChanged;
            this.suppressDataBind = false;

            this.Invalidate();
         }
      }

      /// <summary>
      /// Returns whether ZAxisLabelsDataFields should be serialized.
      /// </summary>
      private bool ShouldSerializeZAxisLabelsDataFields()
      {
         return this.zAxisLabelsDataFields != null && this.zAxisLabelsDataFields.Count > 0;
      }

      /// <summary>
      /// Sets the ZAxisLabelsDataFields to its default value.
      /// </summary>
      private void ResetZAxisLabelsDataFields()
      {
         this.zAxisLabelsDataFields = null;
      }

      /// <summary>
      /// Shared by all nine field lists. Any add, remove or replace marks the series stale and
      /// requests a redraw.
      /// </summary>
      private void DataFields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         suppressDataBind = false;

         Invalidate();
      }

      /// <summary>
      /// The zoom buttons call the virtual ResetZoom and ZoomOut, whose bodies in this class are
      /// empty. A subclass override supplies the behaviour.
      /// </summary>
      private void ZoomWidgetResetZoom(object sender, EventArgs e)
      {
         this.ResetZoom();
      }

      private void ZoomWidgetZoomOut(object sender, EventArgs e)
      {
         this.ZoomOut();
      }
   }
}
