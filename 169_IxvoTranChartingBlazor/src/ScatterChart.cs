using System.ComponentModel;
using IxvoTran.Charting;
using Microsoft.AspNetCore.Components;

namespace IxvoTran.Charting.Blazor
{
    /// <summary>
    /// Represents a control for drawing Scatter Charts.
    /// </summary>
    public class ScatterChart : BiaxialChart
    {
        /// <summary>
        /// The one renderer for the life of the chart; all shape and label settings go straight to
        /// it.
        /// </summary>
        private ScatterRenderer renderer;

        /// <summary>
        /// Creates a new ScatterChart instance.
        /// </summary>
        public ScatterChart()
            : this(new ScatterRenderer(new System.Collections.ObjectModel.ObservableCollection<Series>()))
        {
        }

        /// <summary>
        /// Receives the renderer so the base chart and this field share one instance.
        /// </summary>
        private ScatterChart(ScatterRenderer renderer)
            : base(renderer)
        {
            this.renderer = renderer;
        }

        /// <summary>
        /// Gets or sets the collection of series displayed within this chart.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<Series> Series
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

        /// <summary>
        /// Gets the renderer for points displayed in this chart.
        /// </summary>
        protected override SeriesRenderer SeriesRenderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// Gets or sets the shape used to draw series points.
        /// </summary>
        [DefaultValue(ScatterType.Circle)]
        [Parameter]
        public ScatterType Shape
        {
            // Setters here do not call Update, so a redraw depends on the renderer or a later
            // update.
            set
            {
                renderer.Shape = value;
            }
            get
            {
                return renderer.Shape;
            }
        }

        /// <summary>
        /// Gets or sets the size of point shapes.
        /// </summary>
        [DefaultValue(10d)]
        [Parameter]
        public double ShapeSize
        {
            set
            {
                renderer.ShapeSize = value;
            }
            get
            {
                return renderer.ShapeSize;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether series point labels are visible.
        /// </summary>
        [DefaultValue(true)]
        [Parameter]
        public override bool ShowScatterLabels
        {
            get { return renderer.ShowScatterLabels; }
            set { renderer.ShowScatterLabels = value; }
        }
    }
}
