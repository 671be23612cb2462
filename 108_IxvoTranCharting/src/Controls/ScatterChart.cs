using System.Collections.ObjectModel;
using System.ComponentModel;

#if WPF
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
    /// Chart with biaxial plot and scatter series.
    /// </summary>
    public class ScatterChart : BiaxialChart
    {
        ScatterRenderer scatterRenderer;

        /// <summary>
        /// Initializes a new instance of the ScatterChart class.
        /// </summary>
        public ScatterChart()
            : this(new ScatterRenderer(new ObservableCollection<Series>()))
        {
        }

        ScatterChart(ScatterRenderer renderer)
            : base(renderer)
        {
            scatterRenderer = renderer;
        }

        /// <summary>
        /// Gets or sets the collection of Series objects displayed in the plot.
        /// </summary>
        public override ObservableCollection<Series> Series
        {
            get
            {
                return scatterRenderer.Series;
            }
            set
            {
                scatterRenderer.Series = value;
            }
        }

        /// <summary>
        /// Gets the renderer that draws the chart series.
        /// </summary>
        protected override SeriesRenderer SeriesRenderer
        {
            get
            {
                return scatterRenderer;
            }
        }

        /// <summary>
        /// Gets or sets the shape used to display the scatter points.
        /// </summary>
        [DefaultValue(typeof(ScatterType), "Circle")]
        public ScatterType Shape
        {
            get
            {
                return scatterRenderer.Shape;
            }
            set
            {
                scatterRenderer.Shape = value;
            }
        }

        /// <summary>
        /// Gets or sets the shape size of the scatter points.
        /// </summary>
        [DefaultValue(10.0)]
        public double ShapeSize
        {
            get
            {
                return scatterRenderer.ShapeSize;
            }
            set
            {
                scatterRenderer.ShapeSize = value;
            }
        }

        /// <summary>
        /// Determines whether the scatter labels are visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowScatterLabels
        {
            get
            {
                return scatterRenderer.ShowScatterLabels;
            }
            set
            {
                scatterRenderer.ShowScatterLabels = value;
            }
        }
    }
}
