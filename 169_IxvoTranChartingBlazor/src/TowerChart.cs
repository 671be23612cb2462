using System;
using System.ComponentModel;
using IxvoTran.Charting;
using Microsoft.AspNetCore.Components;
using Color = Microsoft.Maui.Graphics.Color;

namespace IxvoTran.Charting.Blazor
{
    /// <summary>
    /// Represents a control for drawing Tower Charts.
    /// </summary>
    public class TowerChart : Chart
    {
        /// <summary>
        /// Never replaced after construction, so the null checks in the properties below only guard
        /// the default values.
        /// </summary>
        private TowerRenderer renderer;

        /// <summary>
        /// Creates a new TowerChart instance.
        /// </summary>
        public TowerChart()
            : this(new TowerRenderer(null, null))
        {
        }

        private TowerChart(TowerRenderer renderer)
            : base(renderer)
        {
            this.renderer = renderer;
            // Makes the legend show entries for series elements.
            LegendRenderer.ShowSeriesElements = true;
        }

        /// <summary>
        /// Clearing sets both sides to null; it does not remove anything from a series collection.
        /// </summary>
        internal override void ClearChartBinding()
        {
            LeftSeries = null;
            RightSeries = null;
        }

        /// <summary>
        /// The first bound series goes to the left side and the second to the right; any further
        /// bound series are ignored.
        /// </summary>
        internal override void RestoreChartBinding()
        {
            if (DataBoundSeries.Count > 0)
                LeftSeries = DataBoundSeries[0];

            // With one bound series, the right side keeps whatever value it had before.
            if (DataBoundSeries.Count > 1)
                RightSeries = DataBoundSeries[1];
        }

        /// <summary>
        /// Gets or sets the series to be drawn on the left side of this tower.
        /// </summary>
        [Category("Data")]
        [Description("Series whose data is drawn on the left side of this chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Series LeftSeries
        {
            get { return renderer.LeftSeries; }
            set
            {
                renderer.LeftSeries = value;
            }
        }

        /// <summary>
        /// Gets or sets the series to be drawn on the right side of this tower.
        /// </summary>
        [Category("Data")]
        [Description("Series whose data is drawn on the right side of this chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Series RightSeries
        {
            get { return renderer.RightSeries; }
            set
            {
                renderer.RightSeries = value;
            }
        }

        /// <summary>
        /// Gets the renderer for points displayed on the left and right side of this tower. 
        /// </summary>
        [Browsable(false)]
        protected override SeriesRenderer SeriesRenderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// Gets or sets the layout of chart elements.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(TowerLayout.Interleave)]
        [Description("Specifies the layout of tower segments.")]
        [Parameter]
        public TowerLayout TowerLayout
        {
            get
            {
                return (renderer != null) ? renderer.Layout : TowerLayout.Interleave;
            }
            set
            {
                if (renderer != null && renderer.Layout != value)
                {
                    renderer.Layout = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the shape used to draw series segments.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(TowerSegmentShape.Triangle)]
        [Description("Specifies the shape of tower segments.")]
        [Parameter]
        public TowerSegmentShape SegmentShape
        {
            get
            {
                return (renderer != null) ? renderer.SegmentShape : TowerSegmentShape.Triangle;
            }
            set
            {
                if (renderer != null && renderer.SegmentShape != value)
                {
                    renderer.SegmentShape = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the range of data ranges controlled by this renderer. When set to a
        /// value other than null, defines a fixed size of each data range.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("Specifies fixed data range size.")]
        [Parameter]
        public Double? Range
        {
            get
            {
                return (renderer != null) ? renderer.Range : null;
            }
            set
            {
                // The nullable comparison treats null and a value as different, so switching to or
                // from a fixed range triggers a redraw.
                if (renderer != null && renderer.Range != value)
                {
                    renderer.Range = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance between series.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        [Description("Specifies the padding distance between series.")]
        [Parameter]
        public int SeriesPadding
        {
            get
            {
                return (renderer != null) ? renderer.SeriesPadding : 0;
            }
            set
            {
                if (renderer != null && renderer.SeriesPadding != value)
                {
                    renderer.SeriesPadding = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of chart margins.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the size of margins around chart graphics.")]
        [Parameter]
        public Margins Margins
        {
            get
            {
                return (renderer != null)
                    ? renderer.Margins
                    : new Margins(0d);
            }
            set
            {
                // Compares references, so a new Margins instance with equal values still redraws,
                // while changing the same instance in place does not.
                if (renderer != null && (object)renderer.Margins != (object)value)
                {
                    renderer.Margins = value;
                    Update();
                }
            }
        }
    }
}
