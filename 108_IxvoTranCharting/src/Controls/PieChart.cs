using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

#if WPF
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using IxvoTran.Windows;
#elif NETFX_CORE
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
#elif XAMARIN
using Xamarin.Forms;
using IxvoTran.Common;
#elif JAVA
#elif UWP
using Windows.UI.Xaml.Media;
#endif

namespace IxvoTran.Charting.Controls
{
    /// <summary>
    /// Chart with polar plot and pie series.
    /// </summary>
    public class PieChart : Chart
    {
        PieRenderer pieRenderer;

        /// <summary>
        /// Initializes a new instance of the PieChart class.
        /// </summary>
        public PieChart()
            : this(new PieRenderer(null))
        {
        }

        PieChart(PieRenderer renderer)
            : base(renderer)
        {
            pieRenderer = renderer;
        }

        /// <summary>
        /// Creates a Plot instance to be used by the chart.
        /// </summary>
        protected override Plot CreatePlot()
        {
            return new PolarPlot();
        }

        internal override void BeginDataBind()
        {
            this.Series = null;
        }

        internal override void EndDataBind()
        {
            if (this.DataBoundSeries.Count > 0)
            {
                this.Series = this.DataBoundSeries[0];
            }
        }

        /// <summary>
        /// Gets or sets the series displayed in the chart.
        /// </summary>
        public virtual Series Series
        {
            get
            {
                return pieRenderer.Series;
            }
            set
            {
                pieRenderer.Series = value;
            }
        }

        /// <summary>
        /// Gets the renderer that draws the chart series.
        /// </summary>
        protected override SeriesRenderer SeriesRenderer
        {
            get
            {
                return pieRenderer;
            }
        }

        /// <summary>
        /// Gets or sets the angle of the first pie chart slice.
        /// </summary>
        /// <remarks>
        /// Specifies an angle between 0 and 360 degrees. 0 represents the polar axis position
        /// (the X coordinate axis in a cartesian coordinate system).
        /// </remarks>
        /// <example>
        /// <code>
        /// // Starts the first pie slice at 10 o'clock
        /// pieChart.StartAngle = 60;
        /// </code>
        /// </example>
        [DefaultValue(0.0)]
        public double StartAngle
        {
            get
            {
                if (Plot is PolarPlot polarPlot)
                    return polarPlot.StartAngle;
                return 0;
            }
            set
            {
                if (Plot is PolarPlot polarPlot)
                    polarPlot.StartAngle = (float)value;
            }
        }

        /// <summary>
        /// Determines whether the chart can be rotated with the mouse.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowRotate
        {
            get
            {
                if (Plot is PolarPlot polarPlot)
                    return polarPlot.AllowRotate;
                return false;
            }
            set
            {
                if (Plot is PolarPlot polarPlot)
                    polarPlot.AllowRotate = value;
            }
        }

        /// <summary>
        /// Gets or sets the padding of the chart contents.
        /// </summary>
        [DefaultValue(0)]
        public int ChartPadding
        {
            get
            {
                if (Plot is PolarPlot polarPlot)
                    return polarPlot.Padding;
                return 0;
            }
            set
            {
                if (Plot is PolarPlot polarPlot)
                    polarPlot.Padding = value;
            }
        }

        /// <summary>
        /// Gets or sets how far slices are detached when emphasized.
        /// </summary>
        /// <remarks>
        /// Specifies a distance by which the chart slices are detached 
        /// from the center when emphasized. The distance is expressed
        /// in relative form (0.0, no detachment - 1.0, maximum detachment).
        /// </remarks>
        [DefaultValue(0.0)]
        public double DetachOffset
        {
            get
            {
                return pieRenderer?.DetachOffset ?? 0;
            }
            set
            {
                if (pieRenderer != null)
                    pieRenderer.DetachOffset = (float)value;
            }
        }

        /// <summary>
        /// Indicates if the chart is in doughnut mode.
        /// </summary>
        [DefaultValue(false)]
        public bool Doughnut
        {
            get
            {
                return pieRenderer?.Doughnut ?? false;
            }
            set
            {
                if (pieRenderer != null)
                    pieRenderer.Doughnut = value;
            }
        }

        /// <summary>
        /// Gets or sets a list of indices which define the slices that should be detached.
        /// </summary>
        /// <remarks>
        /// Specifies a list of slice indices which should be detached from the center of
        /// the chart (regardless if they are emphasized or not).
        /// </remarks>
        [DefaultValue(null)]
        public IList<int> DetachedSlices
        {
            get
            {
                List<int> result = new List<int>();
                for (int i = 0; Series != null && i < this.Series.Size; i++)
                    if (Series.IsEmphasized(i))
                        result.Add(i);
                return result;
            }
            set
            {
                if (Series is PieSeries pieSeries)
                    pieSeries.DetachedSlices = value;
            }
        }
    }
}
