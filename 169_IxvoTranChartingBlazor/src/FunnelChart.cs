using IxvoTran.Charting.Components;
using Microsoft.AspNetCore.Components;

namespace IxvoTran.Charting.Blazor
{
    /// <summary>
    /// Represents a component that visualizes a series of numeric values 
    /// as a set of non-aligned segments, with size proportional to its value.
    /// </summary>
    public class FunnelChart : Chart
    {
        /// <summary>
        /// The same renderer instance is handed to the base class, so every property below edits
        /// what the base chart draws.
        /// </summary>
        private FunnelRenderer funnel;

        /// <summary>
        /// Initializes a new instance of the FunnelChart class.
        /// </summary>
        public FunnelChart()
            : this(new FunnelRenderer(null))
        {
        }

        private FunnelChart(FunnelRenderer shape)
            : base(shape)
        {
            funnel = shape;
            // Shows one legend entry per series element, which suits a single-series funnel.
            LegendRenderer.ShowSeriesElements = true;
        }

        internal override void ResetSeriesReferences()
        {
            Series = null;
        }

        internal override void AssignSeriesReferences()
        {
            // Only the first data-bound series is used; with none bound, Series keeps its previous
            // value.
            if (DataBoundSeries.Count > 0)
                Series = DataBoundSeries[0];
        }

        /// <summary>
        /// Gets or sets the series associated with the chart.
        /// </summary>
        public virtual Series Series
        {
            get { return funnel.Series; }
            set
            {
                funnel.Series = value;
            }
        }

        // The rendered that draws series data.
        protected override SeriesRenderer SeriesRenderer
        {
            get { return funnel; }
        }

        /// <summary>
        /// Determines the space between the funnel chart segments, in pixels.
        /// </summary>
        [Parameter]
        public int SegmentSpacing
        {
            get
            {
                FunnelRenderer funnel = this.funnel;
                return funnel != null ? funnel.SegmentSpacing : 0;
            }
            set
            {
                FunnelRenderer funnel = this.funnel;
                // Assigning the current value is ignored, so repeated parameter sets do not
                // trigger a rebind.
                if (funnel != null && funnel.SegmentSpacing != value)
            {
                funnel.SegmentSpacing = value;
                Rebind();
            }
        }
    }

        /// <summary>
        /// Determines the width of the vertical connection between segments, in pixels.
        /// </summary>
        [Parameter]
        public float StemWidth
        {
            get
            {
                FunnelRenderer funnel = this.funnel;
                return funnel != null ? funnel.StemWidth : 0;
            }
            set
            {
                FunnelRenderer funnel = this.funnel;
                // Float equality is exact here, so any change in the value, however small, causes
                // a rebind.
                if (funnel != null && funnel.StemWidth != value)
            {
                funnel.StemWidth = value;
                Rebind();
            }
        }
    }

        /// <summary>
        /// Specifies one of the chart dimensions.
        /// </summary>
        [Parameter]
        public int Dimension
        {
            get
            {
                FunnelRenderer funnel = this.funnel;
                return funnel != null ? funnel.Dimension : 0;
            }
            set
            {
                FunnelRenderer funnel = this.funnel;
                if (funnel != null && funnel.Dimension != value)
            {
                funnel.Dimension = value;
                Rebind();
            }
        }
    }
}
}
