// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonControl : ItemsControl
    {
        public static readonly DependencyProperty ApplicationMenuProperty = DependencyProperty.Register(nameof(ApplicationMenu), typeof(object), typeof(RibbonControl));
        public object ApplicationMenu { get => GetValue(ApplicationMenuProperty); set => SetValue(ApplicationMenuProperty, value); }
        public System.Collections.ObjectModel.ObservableCollection<object> ToolbarItems { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();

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

    public class RibbonDefaultPageCategory : RibbonPageCategory { }

    /// <summary>
    /// Shows an element (Content) inside a ribbon page group.
    /// </summary>
    public class PageGroupMergedElement : ContentControl { }

    /// <summary>
    /// A drop-down that shows a gallery; Opening is raised before it opens and may cancel it.
    /// </summary>
    public class GalleryDropDownPopupMenu : System.Windows.Controls.Primitives.Popup
    {
        public event System.ComponentModel.CancelEventHandler Opening;

        protected override void OnOpened(System.EventArgs e)
        {
            var args = new System.ComponentModel.CancelEventArgs();
            Opening?.Invoke(this, args);
            if (args.Cancel) IsOpen = false; else base.OnOpened(e);
        }

        public static readonly DependencyProperty GalleryProperty = DependencyProperty.Register(nameof(Gallery), typeof(DevExpress.Xpf.Bars.Gallery), typeof(GalleryDropDownPopupMenu));
        public DevExpress.Xpf.Bars.Gallery Gallery { get => (DevExpress.Xpf.Bars.Gallery)GetValue(GalleryProperty); set => SetValue(GalleryProperty, value); }
    }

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
