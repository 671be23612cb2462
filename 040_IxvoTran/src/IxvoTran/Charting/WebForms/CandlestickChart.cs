namespace IxvoTran.Charting.WebForms
{
	using System.Collections.Generic;
	using System.Web;
	using System.Web.Script.Serialization;
	using System.Web.UI;
  using IxvoTran.Charting;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
	
  #region CandlestickChart

  /// <summary>
  /// Represents a chart whose data values are visualized as candlestick plots.
  /// </summary>
  [ToolboxData("<{0}:CandlestickChart runat=server Width=\"300px\" Height=\"300px\"></{0}:CandlestickChart>")]
	[System.ComponentModel.Designer(typeof(IxvoTran.Charting.WebForms.Design.ChartDesigner))]
  public class CandlestickChart : BiaxialChart
  {
    /// <summary>
    /// Initializes a new instance of the CandlestickChart class.
    /// </summary>
    public CandlestickChart() :
      this(new CandlestickRenderer(new ObservableCollection<Series>()))
    {
      // register the chart-specific converters
      Converters.Add(new CandlestickChartConverter());
    }

    /// <summary>
    /// The typed field and the base class share the single renderer created by the public
    /// constructor.
    /// </summary>
    private CandlestickChart(CandlestickRenderer s)
      : base(s)
    {
      this.renderer = s;
    }

    #region Overridden properties

    /// <summary>
		/// Gets or sets the list of series to be rendered by this chart's renderer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Data")]
    [Description("The list of series whose data is drawn in this chart.")]
    public override ObservableCollection<Series> Series
    {
      get
      {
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

    #endregion Overridden properties

    /// <summary>
    /// Gets or sets the width of the candlestick figures.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(8d)]
    [Description("Specifies the width of the candlesticks.")]
    public double CandlestickWidth
    {
      get
      {
        return renderer.CandlestickWidth;
      }
      set
      {
        // The renderer is written only when the width actually changes, so assigning the same
        // value leaves it alone.
        if (renderer.CandlestickWidth != value)
        {
          renderer.CandlestickWidth = value;
        }
      }
    }
    
    public override Dictionary<string, object> FromJson(string json)
    {
      // Candlestick converters must be registered before base.FromJson reads the state.
      serializer.RegisterConverters(ConvertersInOrder());
      var chartInfo = base.FromJson(json);
      // After loading, the first series renderer of the plot replaces the cached one. A different
      // renderer type there makes the cast throw, and an empty list makes the index throw.
      renderer = (CandlestickRenderer)Plot.SeriesRenderers[0];
      return chartInfo;
    }

    private CandlestickRenderer renderer;
  }

  #endregion

}
