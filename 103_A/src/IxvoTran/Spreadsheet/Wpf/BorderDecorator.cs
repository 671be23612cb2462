using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Represents an extended border that can draw horizontal or vertical lines on any side.
    /// </summary>
    internal class BorderDecorator : Decorator
    {
        /// <summary>
        /// Identifies the BorderDecorator.LineBrush property.
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty =
            DependencyProperty.Register(
                "LineBrush",
                typeof(Brush),
                typeof(BorderDecorator),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the BorderDecorator.LineSize property.
        /// </summary>
        public static readonly DependencyProperty LineSizeProperty =
            DependencyProperty.Register(
                "LineSize",
                typeof(double),
                typeof(BorderDecorator),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the BorderDecorator.LineStyle property.
        /// </summary>
        public static readonly DependencyProperty LineStyleProperty =
            DependencyProperty.Register(
                "LineStyle",
                typeof(DashStyle),
                typeof(BorderDecorator),
                new FrameworkPropertyMetadata(DashStyles.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Initializes a new instance of the BorderDecorator class.
        /// </summary>
        public BorderDecorator()
        {
        }


        /// <summary>
        /// Called when the visual appearance of the control needs to be redrawn.
        /// </summary>
        /// <param name="drawingContext">The drawing context to draw into.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // With no brush set, which is the default, nothing beyond the base decorator is drawn.
            if (this.LineBrush != null)
            {
                Pen borderPen = new Pen(this.LineBrush, this.LineSize);

                // Setting LineStyle to null keeps the pen's own solid dash style rather than
                // failing.
                if (this.LineStyle != null)
                {
                    borderPen.DashStyle = this.LineStyle;
                }

                // The pen is frozen before drawing so it can no longer change and WPF can skip
                // tracking it for changes; a new pen is built on every render.
                borderPen.Freeze();

                // The rectangle covers the whole decorator from its top-left corner, so half the
                // line width falls outside its bounds; with LineSize 2, 1 unit of each edge lies
                // outside.
                drawingContext.DrawRectangle(null, borderPen, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            }
        }

        /// <summary>
        /// Gets or sets the Brush that draws the border of a BorderDecorator when
        /// the cell is rendered.
        /// </summary>
        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the border of a BorderDecorator when
        /// the cell is rendered.
        /// </summary>
        public double LineSize
        {
            get { return (double)GetValue(LineSizeProperty); }
            set { SetValue(LineSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DashStyle of the border of a BorderDecorator when
        /// the cell is rendered.
        /// </summary>
        public DashStyle LineStyle
        {
            get { return (DashStyle)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }
    }
}
