// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonControl : ItemsControl { }

    public class RibbonPageCategory : ItemsControl { }

    public class RibbonPage : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPage));
        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
    }

    public class RibbonPageGroup : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPageGroup));
        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
    }

    public class BackstageViewControl : ItemsControl { }

    public class RibbonPopupMenuShowingEventArgs : RoutedEventArgs { }

    public class BackstageTabItem : ContentControl { }
}
