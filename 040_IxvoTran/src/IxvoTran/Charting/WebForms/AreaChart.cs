using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using IxvoTran.Common;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using IxvoTran.Licensing;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
    /// Represents a chart control that draws series as a collection of points connected with lines, filling the area beneath them. Such charts are typically used to show data trends.
    /// </summary>
    [ToolboxData("<{0}:AreaChart runat=server Width=\"300px\" Height=\"300px\"></{0}:AreaChart>")]
    [Designer(typeof(Design.ChartDesigner))]
    public class AreaChart : BiaxialChart
    {
        /// <summary>
        /// Initializes a new instance of the AreaChart class.
        /// </summary>
		public AreaChart()
            : this(new AreaRenderer(new ObservableCollection<Series>()))
		{
            // The converter is added after the private constructor runs, so it is in Converters
            // before FromJson registers the list.
            Converters.Add(new AreaChartConverter());
        }

        private Renderer2D areaRenderer;
        private LineType lineType;

        private AreaChart(AreaRenderer areaRenderer)
            : base(areaRenderer)
		{
			
            // The same instance was passed to the base constructor, so this field and the base
            // class's renderer start out as one object.
            this.areaRenderer = areaRenderer;

            

		}
        

		/// <summary>
		/// Gets or sets the series of data that is drawn by this chart.
		/// </summary>
        [Category("Data"),
        Description("The list of series whose data is drawn in this chart."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ObservableCollection<Series> Series
		{
            get
            {
                
                // The series list is owned by the current renderer, so replacing the renderer must
                // carry this collection over, or the data is lost.
                return areaRenderer.Series;
            }
            set
            {
                areaRenderer.Series = value;

            }
		}

		/// <summary>
		/// Gets the real area renderer of this chart.
		/// </summary>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
        {
            get { return areaRenderer; }
		}
        

		/// <summary>
		/// Gets or sets the type of line segment that is drawn between each two consecutive data points - straight or curved.
		/// </summary>
        [Category("Appearance"),
        Description("Specifies what type of line segments to draw between data points."),
            DefaultValue(typeof(LineType), "Polyline")]
		public LineType LineType
		{
			get
			{
				return lineType;
			}
			set
			{
				// Only a real change rebuilds the renderer, so assigning the current line type
				// keeps the existing renderer and its settings.
				if (lineType != value)
				{
                    lineType = value;
                    ObservableCollection<Series> series;

                    // The collection is read before the old renderer is removed, because the
                    // getter reads it from that renderer.
                    series = Series;

                    // The old renderer is taken out of the plot first, so the chart never draws
                    // two area renderers at once.
                    if (areaRenderer != null)
                        Plot.SeriesRenderers.Remove(areaRenderer);

					// A line type with no case here leaves areaRenderer pointing at the removed
					// renderer, which is then inserted again.
					switch (lineType)
					{                        
						case LineType.Polyline:
                            // Each new renderer is built from the same series collection, so the
                            // data survives the switch, but opacity set on the old renderer does
                            // not carry over.
                            areaRenderer = new AreaRenderer(series);
							break;
						case LineType.Step:
                            areaRenderer = new StepAreaRenderer(series);
							break;
                        case LineType.Curve:
                            areaRenderer = new CurveAreaRenderer(series);
                            break;
					}

                    // Inserting at index 0 keeps the area renderer first in the list, which
                    // FromJson relies on when it reads index 0.
                    Plot.SeriesRenderers.Insert(0, areaRenderer);
				}
			}
		}

        /// <summary>
        /// Gets or sets the opacity of the area beneath the chart curve.
        /// </summary>
        [DefaultValue(1.0)]
        [Description("Specifies the opacity of area polygons.")]
        [Category("Appearance")]
        public double AreaOpacity
        {
            get
            {
                // StepAreaRenderer is tested first, so step renderers read their own AreaOpacity
                // even if they also convert to AreaRenderer.
                if (areaRenderer is StepAreaRenderer)
                {                
            var stepAreaRenderer = areaRenderer as StepAreaRenderer;
            if (stepAreaRenderer != null)
                return stepAreaRenderer.AreaOpacity;
                }
                else
                {
                    var plainAreaRenderer = areaRenderer as AreaRenderer;
                    if (plainAreaRenderer != null)
                        return plainAreaRenderer.AreaOpacity;
                }
                
                // A renderer matching neither cast reports the 1.0 default.
                return 1.0;
            }
            set
            {
                // A renderer matching neither cast keeps no value, so the setter is then ignored.
                if (areaRenderer is StepAreaRenderer)
                {                    
            var stepAreaRenderer = areaRenderer as StepAreaRenderer;
            if (stepAreaRenderer != null)
                stepAreaRenderer.AreaOpacity = value;
                }
                else
                {
                    var areaRenderer = this.areaRenderer as AreaRenderer;
                    if (areaRenderer != null)
                        areaRenderer.AreaOpacity = value;
                }
            }
        }

        /// <summary>
        /// Populates the chart propertes from their JSON representations.
        /// </summary>
        public override Dictionary<string, object> FromJson(string json)
        {
            // The converters must be registered before the base parse, which uses them to rebuild
            // the plot's renderers.
            serializer.RegisterConverters(ConvertersInOrder());
            var parameters = base.FromJson(json);

            // The base parse replaces the renderers, so the field is pointed again at the one at
            // index 0, the slot where LineType keeps the area renderer.
            areaRenderer = (Renderer2D)Plot.SeriesRenderers[0];

            // The field is set directly, not through LineType, because the renderer of the right
            // kind was already rebuilt from the JSON, and the setter would replace it.
            if (parameters.ContainsKey(BrushSerialization.ResourceStrings.ReadString(1)))
                lineType = (LineType)((IConvertible)parameters[BrushSerialization.ResourceStrings.ReadString(1)]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);

            return parameters;
        }
    }
}
