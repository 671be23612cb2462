namespace IxvoTran.Charting.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.Script.Serialization;
	using System.Web.UI;
	using IxvoTran.Charting;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	
	#region BubbleChart

  /// <summary>
  /// Represents a chart whose visual features are plotted as circles.
	/// </summary>
  [ToolboxData( "<{0}:BubbleChart runat=server Width=\"300px\" Height=\"300px\"></{0}:BubbleChart>" )]
	[System.ComponentModel.Designer(typeof(IxvoTran.Charting.WebForms.Design.ChartDesigner))]
	public class BubbleChart : BiaxialChart 
	{
		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the BubbleChart class.
		/// </summary>
		public BubbleChart() :
      this(new BubbleRenderer(new ObservableCollection<Series>())) 
    {
      // register the chart-specific converters
      Converters.Add(new SimpleSeriesConverter());
      // BarSeriesConverter is registered here as well, so chart state holding bar series can also
      // be read back into a bubble chart.
      Converters.Add(new BarSeriesConverter());
      Converters.Add(new BubbleChartConverter());
    }

    /// <summary>
    /// The private constructor hands the same renderer to the base class and keeps a typed
    /// reference to it, so the base and this field start out pointing at one object.
    /// </summary>
    private BubbleChart(BubbleRenderer s)
      : base(s)
    {
      this.renderer = s;
    }

    #endregion
    
    /// <summary>
    /// Gets or sets a collection of data points that have to be visualized
    /// in a specific way.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Data")]
    [Description("The list of series whose data is drawn in this chart.")]
    public override ObservableCollection<Series> Series
    {
      get
      {
        // There is no null check here, so Series throws if renderer is null. LabelAlignment does
        // tolerate a null renderer.
        return renderer.Series;
      }
      set
      {
        renderer.Series = value;
      }
    }

    [Browsable(false)]
    protected override SeriesRenderer SeriesRenderer
    {
      get
      {
        return renderer;
      }
    }

    /// <summary>
    /// Gets or sets the alignment of labels relative to their associated bubbles.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(BubbleLabelAlignment.Center)]
    [Description("Specifies the alignment of labels relative to their associated bubbles.")]
    public BubbleLabelAlignment LabelAlignment
    {
      get
      {
        BubbleRenderer ren = renderer;
				// With no renderer, the getter reports the enum's zero value and the setter
				// discards the assignment.
				return ren == null ? (BubbleLabelAlignment)0 : ren.LabelAlignment;
      }
      set
      {
        BubbleRenderer ren = renderer;
				if (ren != null)
        {
					if (ren.LabelAlignment != value)
          {
						ren.LabelAlignment = value;
					}
				}
			}
    }

    /// <summary>
    /// Initializes the chart from a JSON string.
    /// </summary>
    /// <param name="json">String containing the chart state as JSON data.</param>
    public override Dictionary<string, object> FromJson(string json)
    {
      // The converters are registered before calling base.FromJson, so chart-specific types are
      // recognised while the JSON is read.
      serializer.RegisterConverters(ConvertersInOrder());
      var chartInfo = base.FromJson(json);
      // Reading the JSON can rebuild the plot's renderers, so the typed field is taken again from
      // the first renderer. This cast throws if that renderer is not a BubbleRenderer.
      renderer = (BubbleRenderer)Plot.SeriesRenderers[0];
      return chartInfo;
    }

    private BubbleRenderer renderer;
  }

  #endregion

}
