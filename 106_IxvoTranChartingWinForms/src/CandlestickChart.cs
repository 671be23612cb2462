using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>Represents the UI control that renders a chart with candlestick series.</summary>
	public class CandlestickChart : BiaxialChart
	{
		/// <summary>Initializes a new instance of the CandlestickChart class.</summary>
		public CandlestickChart()
			: this(new CandlestickRenderer(new ObservableCollection<Series>())) { }

		CandlestickRenderer seriesRenderer;

		CandlestickChart(CandlestickRenderer seriesRenderer)
			: base(seriesRenderer)
		{
			this.seriesRenderer = seriesRenderer;
		}

		/// <summary>Represents the list of series whose data is drawn by this chart.</summary>
		/// <value>A list of series.</value>
		[Category("Data")]
		[Description("The list of series whose data is drawn in this chart.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ObservableCollection<Series> Series
		{
			get { return seriesRenderer.Series; }
			set { seriesRenderer.Series = value; }
		}

		/// <summary>Represents the special kind of renderer used by this UI control.</summary>
		/// <value>A renderer process.</value>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return seriesRenderer; }
		}

		/// <summary>Gets or sets the width of candlesticks.</summary>
		/// <value>The width in device-independent pixels.</value>
		[Category("Appearance")]
		[DefaultValue(8.0)]
		[Description("Specifies the width of the candlesticks.")]
		public double CandlestickWidth
		{
			get { return seriesRenderer.CandlestickWidth; }
			set 
			{ 
				// Repaints only when the width actually changes.
				if (seriesRenderer.CandlestickWidth != value)
				{
					seriesRenderer.CandlestickWidth = value;
					Invalidate();
				}
			}
		}
	}
}
