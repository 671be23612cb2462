// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonControl : ItemsControl
    {
        /// <summary>
        /// Raised before the ribbon's own context menu opens; Cancel keeps it closed.
        /// </summary>
        public event RibbonPopupMenuShowingEventHandler RibbonPopupMenuShowing;

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            var args = new RibbonPopupMenuShowingEventArgs();
            RibbonPopupMenuShowing?.Invoke(this, args);
            e.Handled = args.Cancel;
            if (!args.Cancel) base.OnContextMenuOpening(e);
        }
    }

    public delegate void RibbonPopupMenuShowingEventHandler(object sender, RibbonPopupMenuShowingEventArgs e);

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

    public class RibbonPopupMenuShowingEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class BackstageTabItem : ContentControl { }
}
