using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DorsaVel.Controls
{
    /// <summary>
    /// An icon with a text beside it (the items of the lists).
    /// </summary>
    public class ImagenConTexto : StackPanel
    {
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(nameof(ImageSource), typeof(ImageSource), typeof(ImagenConTexto));
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register(nameof(ImageSize), typeof(double), typeof(ImagenConTexto), new FrameworkPropertyMetadata(16d));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ImagenConTexto));

        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public double ImageSize { get => (double)GetValue(ImageSizeProperty); set => SetValue(ImageSizeProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public ImagenConTexto()
        {
            Orientation = Orientation.Horizontal;
            var image = new Image { Margin = new Thickness(0, 0, 4, 0) };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource)) { Source = this });
            image.SetBinding(WidthProperty, new Binding(nameof(ImageSize)) { Source = this });
            image.SetBinding(HeightProperty, new Binding(nameof(ImageSize)) { Source = this });
            var text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Text)) { Source = this });
            Children.Add(image);
            Children.Add(text);
        }
    }
}
