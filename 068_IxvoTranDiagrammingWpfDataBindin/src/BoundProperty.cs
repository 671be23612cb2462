using System.Windows;

namespace IxvoTran.Diagramming.Wpf.DataBinding
{
    /// <summary>
    /// Links a source property with a destination property.
    /// </summary>
    public class BoundProperty : UIElement
    {
        /// <summary>
        /// Null metadata leaves the default null, so Source and Destination read null until they
        /// are set in markup or code.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(BoundProperty), null);

        public static readonly DependencyProperty DestinationProperty =
            DependencyProperty.Register("Destination", typeof(string), typeof(BoundProperty), null);

        public BoundProperty()
        {
        }

        /// <summary>
        /// Gets or sets the name of the source property.
        /// </summary>
        public string Source
        {
            // Holds a property name only; this class stores the string and never resolves it
            // against any object.
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the destination property.
        /// </summary>
        public string Destination
        {
            get { return (string)GetValue(DestinationProperty); }
            set { SetValue(DestinationProperty, value); }
        }
    }
}
