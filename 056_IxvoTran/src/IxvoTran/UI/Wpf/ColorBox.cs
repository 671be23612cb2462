using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#if SILVERLIGHT
namespace IxvoTran.UI.Silverlight
#else
namespace IxvoTran.UI.Wpf
#endif
{
    /// <summary>
    /// Colour swatch with separate outer and inner border brushes and a ColorBoxType that defaults
    /// to Basic.
    /// </summary>
    public class ColorBox : Control
    {
        /// <summary>
        /// The border brushes are created per instance in the constructor because both properties
        /// are registered with no default. The outer border is opaque dark grey (96,96,96) and the
        /// inner one is near-white (250,250,250).
        /// </summary>
        public ColorBox()
        {
            OuterBorderBrush = new SolidColorBrush(Color.FromArgb(255, 96, 96, 96));
            InnerBorderBrush = new SolidColorBrush(Color.FromArgb(255, 250, 250, 250));
        }

        public static readonly DependencyProperty InnerBorderBrushProperty =
            DependencyProperty.Register("InnerBorderBrush", typeof(Brush), typeof(ColorBox), null);
        public Brush InnerBorderBrush
        {
            get { return (Brush)GetValue(InnerBorderBrushProperty); }
            set { SetValue(InnerBorderBrushProperty, value); }
        }


        public static readonly DependencyProperty OuterBorderBrushProperty =
            DependencyProperty.Register("OuterBorderBrush", typeof(Brush), typeof(ColorBox), null);
        public Brush OuterBorderBrush
        {
            get { return (Brush)GetValue(OuterBorderBrushProperty); }
            set { SetValue(OuterBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty ColorBoxTypeProperty =
            DependencyProperty.Register("ColorBoxType", typeof(ColorBoxType), typeof(ColorBox), new PropertyMetadata(ColorBoxType.Basic));
        public ColorBoxType ColorBoxType
        {
            get { return (ColorBoxType)GetValue(ColorBoxTypeProperty); }
            set { SetValue(ColorBoxTypeProperty, value); }
        }
    }
}
