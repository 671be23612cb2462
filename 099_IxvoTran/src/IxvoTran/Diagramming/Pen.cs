using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a pen that is specified by brush and thickness, and optionally
    /// a dash style. An instance of this class may be used to specify stroke
    /// style for strokes or outlines.
    /// </summary>
    public class Pen : DependencyObject
    {
        /// <summary>
        /// Specifies the pen's brush.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
             DependencyProperty.Register(nameof(Brush), typeof(Brush), typeof(Pen), new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Specifies the thickness of the pen.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register(nameof(Thickness), typeof(double), typeof(Pen), new PropertyMetadata((double)1));

        /// <summary>
        /// Initializes a new instance of the Pen structure that has the specified color. 
        /// </summary>
        public Pen()
        {
            // Thickness and brush repeat the registered defaults, and each pen gets its own
            // DashStyle instance.
            Thickness = 1;
            Brush = Brushes.Black;
            DashStyle = new DashStyle();
        }

        /// <summary>
        /// Initializes a new instance of the Pen structure with the specified brush.
        /// </summary>
        public Pen(Brush brush)
        {
            Thickness = 1;
            Brush = brush;
            DashStyle = new DashStyle();
        }

        /// <summary>
        /// Initializes a new instance of the Pen structure that has the specified color 
        /// and thickness. 
        /// </summary>
        public Pen(Brush brush, double thickness)
        {
            Thickness = thickness;
            Brush = brush;
            DashStyle = new DashStyle();
        }

        /// <summary>
        /// Initializes a new instance of the Pen structure that has the specified color, 
        /// thickness and dash style. 
        /// </summary>
        public Pen(Brush brush, double thickness, DashStyle dashStyle)
            : this(brush, thickness)
        {
            // The chained constructor has already set brush and thickness, so only the dash style
            // differs here.
            Thickness = thickness;
            Brush = brush;
            DashStyle = dashStyle;
        }
        
        /// <summary>
        /// Gets or sets the brush that determines the attributes of the pen. 
        /// </summary>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the pen. 
        /// </summary>
        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dash style for the pen.
        /// </summary>
        public DashStyle DashStyle
        {
            // The dash style is a plain field, not a dependency property, so bound shapes do not
            // see later changes to it.
            get { return dashStyle; }
            set { dashStyle = value; }
        }

        /// <summary>
        /// Creates a copy of the pen.
        /// </summary>
        /// <returns>A copy of the pen.</returns>
        public Pen Clone()
        {
            // The dash style is cloned while the brush is shared with the copy.
            return new Pen(Brush, Thickness, DashStyle.Clone());
        }

        /// <summary>
        /// Brush and thickness are bound, so later changes to the pen update the shape. Dashes and
        /// offset are copied once.
        /// </summary>
        internal static void SetPenBinding(Shape shape, Pen value)
        {
            if (value == null)
            {
                // A null pen removes the stroke but leaves any earlier dash settings on the shape.
                shape.Stroke = null;
            }
            else
            {
                shape.SetBinding(Shape.StrokeProperty, new Windows.UI.Xaml.Data.Binding
                {
                    Path = new PropertyPath("Brush"),
                    Source = value
                });

                shape.SetBinding(Shape.StrokeThicknessProperty, new Windows.UI.Xaml.Data.Binding
                {
                    Path = new PropertyPath("Thickness"),
                    Source = value
                });

                shape.StrokeDashOffset = value.DashStyle.Offset;
                // Existing dashes are cleared first so that reusing a shape does not append to an
                // old pattern.
                shape.StrokeDashArray.Clear();
                if (value.DashStyle.Dashes != null)
                {
                    foreach (var dash in value.DashStyle.Dashes)
                        shape.StrokeDashArray.Add(dash);
                }
            }
        }

        DashStyle dashStyle;
    }
}
