using System.Windows.Media;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
    /// Visualization settings for the handles shown on the current diagram item.
    /// </summary>
    /// <remarks>
    /// Instances of this class are visualization settings for the adjustment handles
    /// that are displayed over the selected diagram item.
    /// </remarks>
    public class HandlesVisualStyle
    {
        /// <summary>
        /// Defaults are a black stroke with dashes and gaps of 2 each, thickness 0, and a light
        /// grey fill at alpha 150 of 255 (about 59% opaque).
        /// </summary>
        public HandlesVisualStyle()
        {
            this.Stroke = Brushes.Black;
            // A new collection per instance, so changing one style's dash collection does not
            // change the dashes of another style.
            DoubleCollection collection = new DoubleCollection();
            collection.Add(2);
            collection.Add(2);
            this.StrokeDashArray = collection;
            // With thickness 0 the dashed stroke draws nothing, so only the fill shows until
            // StrokeThickness is raised.
            this.StrokeThickness = 0;
            this.Brush = new SolidColorBrush(Color.FromArgb(150, 200, 200, 200));
        }

        /// <summary>
        /// Gets or sets a value indicating the stroke Brush.
        /// <seealso cref="StrokeThickness"/>, <seealso cref="StrokeDashArray"/>
        /// </summary>
        public Brush Stroke 
        { 
            get 
            { 
                return this.stroke; 
            } 
            set 
            { 
                this.stroke = value; 
            } 
        }
       
        /// <summary>
        /// Gets or sets a collection of lengths of dashes and spaces in the dashed
        /// handles stroke.
        /// <seealso cref="StrokeThickness"/>.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get
            {
                return this.strokeDashArray;
            }
            set
            {
                this.strokeDashArray = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the width of the dashed stroke of the diagram node's handles.
        /// </summary>
        public double StrokeThickness
        {
            get
            {
                return this.strokeThickness;
            }
            set
            {
                this.strokeThickness = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating the fill Brush.
        /// </summary>
        public Brush Brush
        { 
            get
            {
                return this.brush;
            }
            set
            {
                this.brush = value;
            }
        }

        private Brush stroke;
        private DoubleCollection strokeDashArray;
        private double strokeThickness;
        private Brush brush;
    }
}
