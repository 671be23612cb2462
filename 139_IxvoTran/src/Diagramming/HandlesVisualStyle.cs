namespace IxvoTran.Diagramming
{
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Scripting;
    using IxvoTran.Scripting.Expressions;

    /// <summary>
    /// Describes visual style of handles, which are rendered when
    /// a link is selected or a link modification is performed.
    /// </summary>
    public class HandlesVisualStyle
    {
        /// <summary>
        /// Creates a new <b>HandlesVisualStyle</b> object.
        /// </summary>
        public HandlesVisualStyle()
        {
            Stroke = Brushes.Black;

            // Two on, two off. Silverlight reads dash values as multiples of the stroke thickness,
            // not as pixels.
            DoubleCollection collection = new DoubleCollection();
            collection.Add(2);
            collection.Add(2);
            StrokeDashArray = collection;
            // At a thickness of zero no border is drawn, so the dash pattern above shows only once
            // StrokeThickness is raised.
            StrokeThickness = 0;
            // Alpha 150 of 255 leaves the light grey fill about 59% opaque, so whatever lies under
            // the handle stays partly visible.
            Brush = new SolidColorBrush(Color.FromArgb(150, 200, 200, 200)); 
        }

        private Brush stroke;
        private DoubleCollection dashArray;
        private double thickness;
        private Brush fill;

        /// <summary>
        /// Gets or sets the brush used to paint the border of the handle.
        /// </summary>
        public Brush Stroke
        {
            get { return this.stroke; }
            set { this.stroke = value; }
        }

        /// <summary>
        /// Gets or sets an array of doubles that specify the dash
        /// pattern for the border of the handle
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get { return this.dashArray; }
            set { this.dashArray = value; }
        }

        /// <summary>
        /// Gets or sets the width of the border around the handle.
        /// </summary>
        public double StrokeThickness
        {
            get { return this.thickness; }
            set { this.thickness = value; }
        }

        /// <summary>
        /// Gets or sets the brush used to paint the interior of the handle.
        /// </summary>
        public Brush Brush
        {
            get { return this.fill; }
            set { this.fill = value; }
        }
    }
}
