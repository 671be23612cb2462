using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Plots a sequence of value segments.
	/// </summary>
    [Designer(typeof(IxvoTran.Charting.WebForms.Design.ChartDesigner))]
	[ToolboxData("<{0}:FunnelChart runat=server Width=\"300px\" Height=\"300px\"></{0}:FunnelChart>")]
	public class FunnelChart : Chart
	{
        /// <summary>
        /// Cached typed reference to the renderer passed to the base constructor; FromJson
        /// reassigns it so it tracks the plot's first series renderer.
        /// </summary>
        private FunnelRenderer funnel;

        /// <summary>
        /// Initializes a new instance of the FunnelChart class.
        /// </summary>
        public FunnelChart()
            :this(new FunnelRenderer(null))
        {
            // Adds the funnel converter so FromJson can register it before deserializing.
            Converters.Add(new FunnelChartConverter());
        }

        /// <summary>
        /// Takes the renderer as a parameter so the same instance reaches both the base constructor
        /// and the funnel field.
        /// </summary>
        private FunnelChart(FunnelRenderer renderer)
            : base(renderer)
        {
            funnel = renderer;
            // The legend lists the series' individual elements rather than a single entry for the
            // series.
            LegendRenderer.ShowSeriesElements = true;
        }

        /// <summary>
        /// The funnel draws one series, so binding the layout clears it until BindPlots supplies
        /// data.
        /// </summary>
        internal override void BindLayout()
		{
			Series = null;
		}
		
		/// <summary>
		/// Only the first data-bound series is used; with none, Series keeps its current value.
		/// </summary>
		internal override void BindPlots()
		{
			if (DataBoundSeries.Count > 0)
			{
				Series = DataBoundSeries [0];
			}
		}

		/// <summary>
		/// Gets or sets the series whose data is drawn on this chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Data")]
		[Description("The series whose data is drawn in this chart.")]
		public virtual Series Series
		{
			get
			{ return funnel.Series; }
			
			set
			{	
				funnel.Series = value;
			}
		}

        /// <summary>
        /// Gets the <see cref="FunnelRenderer"/> used to render this funnel chart.
        /// </summary>
        [Browsable(false)]
        protected override SeriesRenderer SeriesRenderer
        {
            get { return funnel; }
        }

		/// <summary>
		/// Specifies the the spacing between chart segments.
		/// </summary>
		[DefaultValue(0)]
		[Category("Appearance")]
		[Description("Specifies the the spacing between chart segments.")]
		public int SegmentSpacing
		{
			// Reports 0 while no renderer is attached.
			get { return (funnel == null) ? 0 : funnel.SegmentSpacing; }
			
			set 
			{ 
				// A value equal to the current one is not reassigned; with no renderer the value
				// is dropped.
				if (funnel != null &&
					funnel.SegmentSpacing != value)
				{
					funnel.SegmentSpacing = value;
				}
			}
		}

		/// <summary>
		/// Specifies the width of the funnel base.
		/// </summary>
		[DefaultValue(0f)]
		[Category("Appearance")]
		[Description("Specifies the width of the funnel base.")]
		public float StemWidth
		{
			get { return (funnel == null) ? 0 : funnel.StemWidth; }
			
			set 
			{ 
				if (funnel != null &&
					funnel.StemWidth != value)
				{
					funnel.StemWidth = value;
				}
			}
		}

		/// <summary>
		/// Specifies the dimension index that should be used to read data from the Series.
		/// </summary>
		[DefaultValue(0)]
		[Category("Appearance")]
		[Description("Specifies the dimension index that should be used to read data from the Series.")]
		public int Dimension
		{
			get { return (funnel == null) ? 0 : funnel.Dimension; }
			
			set 
			{ 
				if (funnel != null &&
					funnel.Dimension != value)
				{
					funnel.Dimension = value;
				}
			}
		}

        /// <summary>
        /// Parses the specified JSON text and populates the object's members with the parsed data.
        /// </summary>
        /// <param name="json">A string containing a JSON document.</param>
        /// <returns>A dictionary to which the custom serializer converter added custom object.</returns>
        public override Dictionary<string, object> FromJson(string json)
        {
            // Converters have to be registered before the base parse so custom types in the JSON
            // are recreated by them.
            serializer.RegisterConverters(ConvertersInOrder());
            Dictionary<string, object> retDict = base.FromJson(json);

            // A Plot entry that is missing or null keeps the current plot.
            if (retDict.ContainsKey("Plot"))
            {
				// only the object is recreated, the reference renderer has no access to the new object
				// thus the default renderer is used instead of user serializable one
				if (retDict["Plot"] != null)
				{
					plot = (Plot2D)retDict["Plot"];
				}
            }

            // Renderer 0 of the restored plot becomes the working renderer, so the setters above
            // act on the deserialized state. An empty SeriesRenderers list throws here.
            funnel = (FunnelRenderer)Plot.SeriesRenderers[0];

            return retDict;
        }
	}
}
