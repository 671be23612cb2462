using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.ViewControls
{
    /// <summary>
    /// The folder path of a tree shown from its root, whose caption is SydadexMainTreeText (the
    /// one page that uses it binds no path below the root).
    /// </summary>
    public class DescendIntoPathsControl : Label
    {
        public static readonly DependencyProperty SydadexMainTreeTextProperty = DependencyProperty.Register(nameof(SydadexMainTreeText), typeof(string), typeof(DescendIntoPathsControl),
            new PropertyMetadata(null, (d, e) => ((DescendIntoPathsControl)d).Content = e.NewValue));

        public string SydadexMainTreeText { get => (string)GetValue(SydadexMainTreeTextProperty); set => SetValue(SydadexMainTreeTextProperty, value); }
    }
}
