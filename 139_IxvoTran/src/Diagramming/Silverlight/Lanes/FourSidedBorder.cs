using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Silverlight.Lanes
{
    /// <summary>
    /// A content control whose border appearance is set through a style.
    /// </summary>
    public class FourSidedBorder : ContentControl
    {

        public FourSidedBorder()
        {
            // Makes the control take its default template from the theme style keyed to this type.
            this.DefaultStyleKey = typeof(FourSidedBorder);
        }

        /// <summary>
        /// Style applied to the border; null by default through the property metadata.
        /// </summary>
        public Style BorderStyle
        {
            get { return (Style)GetValue(BorderStyleProperty); }
            set { SetValue(BorderStyleProperty, value); }
        }
        
        // Using a DependencyProperty as the backing store for BorderStyle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BorderStyleProperty =
            DependencyProperty.Register("BorderStyle", typeof(Style), typeof(FourSidedBorder), new PropertyMetadata(null));

    }
}
