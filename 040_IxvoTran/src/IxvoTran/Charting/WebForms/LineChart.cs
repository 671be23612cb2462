/*
 * Draws series as lines through one swappable renderer held in LR_Renderer. The Series property
 * reads and writes that renderer's collection, so the series live inside whichever renderer is
 * current. Changing LineType builds a polyline, step or curve renderer over the same series and
 * puts it at index 0 of the plot's renderers. FromJson relies on that position to pick the
 * renderer back up after deserializing.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using IxvoTran.Charting;
using System.Collections.ObjectModel;
using System.Web.Script.Serialization;
using System.ComponentModel;

namespace IxvoTran.Charting.WebForms
{ 
	/// <summary>
	/// Represents a chart visualizing data using lines.
	/// </summary>
    [ToolboxData("<{0}:LineChart runat=server Width=\"300px\" Height=\"300px\"></{0}:LineChart>")]
	[Designer(typeof(Design.ChartDesigner))]
    public class LineChart : BiaxialChart
    {
        /// <summary>
        /// Starts as the LineRenderer passed through the private constructor and is replaced
        /// whenever LineType changes.
        /// </summary>
        private Renderer2D LR_Renderer; // Polyline | Step | Curve
        /// <summary>
        /// Compared in the LineType setter, so assigning the current value leaves the renderers
        /// untouched.
        /// </summary>
        private LineType LR_Type;         // Polyline | Step | Curve
		
		/// <summary>
		/// Instantiates a new instance of the <see cref="LineChart"/> control.
		/// </summary>
        public LineChart()
            : this(new LineRenderer(new ObservableCollection<Series>()))
        {
            Converters.Add(new LineChartConverter());
        }

        /// <summary>
        /// Lets one renderer instance go to the base constructor and into the field.
        /// </summary>
        private LineChart(LineRenderer LR_Renderer)
            : base(LR_Renderer)
        {
            this.LR_Renderer = LR_Renderer;
        }
		
		/// <summary>
		/// Gets or sets the series whose data is drawn in this chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("The list of series whose data is drawn in this chart.")]
		[Category("Data")]
        public override ObservableCollection<IxvoTran.Charting.Series> Series
        {
            get
            {
                return LR_Renderer.Series;
            }
            set
            {
                LR_Renderer.Series = value;
            }
        }

        [Browsable(false)]
        protected override SeriesRenderer SeriesRenderer
        {
            get
            {
                return LR_Renderer;
            }
        }

		/// <summary>
		/// Gets or sets the type of line segments with which to render chart series.
		/// </summary>
		[DefaultValue(typeof(LineType), "Polyline")]
		[Description("Specifies what type of line segments to draw between data points.")]
		[Category("Appearance")]
        public LineType LineType
        {
            get
            {
                return LR_Type;
            }
            set
            {
                if (LR_Type != value)
                {
                    LR_Type = value;

                    // Read before LR_Renderer is reassigned, because Series reads from the current
                    // renderer; the new renderer then takes over this same collection.
                    ObservableCollection<IxvoTran.Charting.Series> series = this.Series;

                    if (LR_Renderer != null)
                        this.Plot.SeriesRenderers.Remove(LR_Renderer);

                    // A value matching no case leaves the old renderer in the field, so that
                    // renderer is inserted back at index 0.
                    switch (LR_Type)
                    {
                        case Charting.LineType.Polyline: LR_Renderer = new LineRenderer(series); break;
                        case Charting.LineType.Step: LR_Renderer = new StepRenderer(series); break;
                        case Charting.LineType.Curve: LR_Renderer = new CurveRenderer(series); break;
                    }

                    // Index 0 is where FromJson looks for the line renderer.
                    this.Plot.SeriesRenderers.Insert(0, LR_Renderer);
                }
            }
        }

        public override System.Collections.Generic.Dictionary<string, object> FromJson(string json)
        {
            serializer.RegisterConverters(ConvertersInOrder());

            var dict = base.FromJson(json);

            // Re-reads the renderer from index 0 after base deserialization, relying on the
            // setter's placement.
            this.LR_Renderer = (Renderer2D)this.Plot.SeriesRenderers[0];

            // The value is converted through IConvertible with the invariant culture, so any
            // numeric JSON type becomes an int. It is stored in the field directly, so no renderer
            // swap happens.
            if (dict.ContainsKey("LT"))
                this.LR_Type = (LineType)((IConvertible)dict["LT"]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);

            return dict;
        }
    }
}
