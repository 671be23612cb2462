using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>Represents the UI control that renders a bubble chart.</summary>
	public class BubbleChart : BiaxialChart
	{
		/// <summary>Initializes a new instance of the BubbleChart class.</summary>
		public BubbleChart()
			: this(new BubbleRenderer(new ObservableCollection<Series>())) { }

		BubbleRenderer seriesRenderer;

		BubbleChart(BubbleRenderer seriesRenderer)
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

		/// <summary>Gets or sets the alignment of value labels relative to the bubbles.</summary>
		/// <value>One of the BubbleLabelAlignment enumeration values.</value>
		[Category("Appearance")]
		[DefaultValue(BubbleLabelAlignment.Center)]
		[Description("Specifies the alignment of labels relative to their associated bubbles.")]
		public BubbleLabelAlignment LabelAlignment
		{
			get 
			{
				// The local copy guards against a null renderer, which returns the default Center
				// alignment.
				BubbleRenderer renderer = seriesRenderer;
				if (renderer != null)
				{
					return renderer.LabelAlignment;
				}
				return BubbleLabelAlignment.Center;
			}
			set 
			{
				BubbleRenderer renderer = seriesRenderer;
				if (renderer != null)
				{
					if (renderer.LabelAlignment != value)
					{
						renderer.LabelAlignment = value;
						Invalidate();
					}
				}
			}
		}
	}
}
