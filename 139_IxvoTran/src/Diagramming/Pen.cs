using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Windows = System.Windows;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Encapsulates brush, thickness and dashing style for diagram shapes.
    /// </summary>
    /// <remarks>
    /// A pen has a brush and a thickness and can be used to draw shapes. The DashStyle
    /// can be set to specify a dashing pattern to be used when drawing shapes with a pen.
    /// Pen also contains brushes for handles and their connections, so different colors
    /// can be applied to them.
    /// </remarks>
    public class Pen : DependencyObject
    {
        /// <summary>
        /// Constructs a Pen object.
        /// </summary>
        /// <remarks>
        /// The default values are 1 for thickness, Black color for brush, and a solid dash style.
        /// </remarks>
        public Pen()
        {
            // These are set even though they match the registered defaults.
            Thickness = 1;
            Brush = Brushes.Black;
            DashStyle = new DashStyle();
        }

        /// <summary>
        /// Constructs a Pen object.
        /// </summary>
        /// <param name="brush">A Brush for the Pen brush.</param>
        /// <remarks>
        /// The default values are 1 for thickness and a solid dash style.
        /// </remarks>
        public Pen(Brush brush)
        {
            Thickness = 1;
            Brush = brush;
            DashStyle = new DashStyle();
        }

        /// <summary>
        /// Constructs a Pen object.
        /// </summary>
        /// <param name="brush">A Brush for the Pen brush.</param>
        /// <param name="thickness">A value for the Pen thickness property.</param>
        /// <remarks>
        /// The default value for dash style is a solid dash style.
        /// </remarks>
        public Pen(Brush brush, double thickness)
        {
            Thickness = thickness;
            Brush = brush;
            DashStyle = new DashStyle();
        }

        /// <summary>
        /// Constructs a Pen object.
        /// </summary>
        /// <param name="brush">A Brush for the Pen brush.</param>
        /// <param name="thickness">A value for the Pen thickness property.</param>
        /// <param name="dashStyle">A value for the Pen DashStyle property.</param>
        public Pen(Brush brush, double thickness, DashStyle dashStyle)
            : this(brush, thickness)
        {
            Thickness = thickness;
            Brush = brush;
            DashStyle = dashStyle;
        }

        /// <summary>
        /// Brush that defines the pen color.
        /// </summary>
        /// <remarks>
        /// This property represents color of the pen. If it is set to null, the pen could be used
        /// to fill shapes, but will cause them not to be drawn.
        /// </remarks>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Represents the Brush dependency property.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register(
                "Brush",
                typeof(Brush),
                typeof(Pen),
                new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Pen thickness.
        /// </summary>
        /// <remarks>
        /// This property determines pen's width. It specifies the thickness of the lines drawn
        /// with it and consequently the width of shapes outline.
        /// </remarks>
        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        /// <summary>
        /// Represents the Thickness dependency property.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register(
                "Thickness",
                typeof(double),
                typeof(Pen),
                new PropertyMetadata((double)1));

        /// <summary>
        /// Dashing style used to draw shapes.
        /// </summary>
        /// <remarks>
        /// This property is described by the DashStyle object - it has offset and array of dashes.
        /// </remarks>
        public DashStyle DashStyle
        {
            // This is a plain property rather than a dependency property, so it cannot be bound
            // like Brush and Thickness, and Apply copies its values instead.
            get; set;
        }
        
        /// <summary>
        /// Creates a copy of this Pen.
        /// </summary>
        /// <returns>A clone of the current Pen.</returns>
        public Pen Clone()
        {
            // The dash style is cloned so the copy's dashes can change apart from this pen's. The
            // brush is passed as the same object.
            return new Pen(Brush, Thickness, DashStyle.Clone());
        }

        /// <summary>
        /// Gives the shape the pen's outline. Colour and width follow the pen from here on, but the
        /// dash pattern is a snapshot taken now.
        /// </summary>
        internal static void Apply(Shape path, Pen pen)
        {
            if (pen == null)
            {
                // With no pen the shape gets no stroke brush, so its outline is not drawn.
                path.Stroke = null;
            }
            else
            {
                // Binding to the pen as source means a later change to the pen's Brush shows up on
                // the shape without calling Apply again.
                path.SetBinding(
                    Shape.StrokeProperty,
                    new Windows.Data.Binding() { Path = new PropertyPath("Brush"), Source = pen });
                // Bound the same way as Brush, so a new Thickness on the pen redraws the outline
                // width right away.
                path.SetBinding(
                    Shape.StrokeThicknessProperty,
                    new Windows.Data.Binding() { Path = new PropertyPath("Thickness"), Source = pen });
                
                // The dash pattern is copied rather than bound, so later edits to the pen's
                // DashStyle reach the shape only when Apply is called again.
                path.StrokeDashOffset = pen.DashStyle.Offset;
                // The shape may already hold dashes from an earlier pen, so they are removed first
                // rather than added to.
                path.StrokeDashArray.Clear();
                // With no dash array the shape's array stays empty, which draws a solid line.
                if (pen.DashStyle.Dashes != null)
                {
                    foreach (double d in pen.DashStyle.Dashes)
                    {
                        path.StrokeDashArray.Add(d);
                    }
                }
            }
        }
    }
}
