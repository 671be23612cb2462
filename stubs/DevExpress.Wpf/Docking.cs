// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : Control { }

    public abstract class BaseLayoutItem : ContentControl { }

    public class LayoutPanel : BaseLayoutItem { }

    /// <summary>
    /// A group of docked items (panels or other groups).
    /// </summary>
    public class LayoutGroup : BaseLayoutItem
    {
        public System.Collections.ObjectModel.ObservableCollection<BaseLayoutItem> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<BaseLayoutItem>();
    }
}

namespace DevExpress.Xpf.Docking.Base { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Docking.VisualElements
{
    /// <summary>
    /// The visual of a layout item.
    /// </summary>
    public class psvContentControlBase : ContentControl
    {
        public BaseLayoutItem LayoutItem { get; set; }
    }

    /// <summary>
    /// The frame of a docked panel.
    /// </summary>
    public class DockPane : psvContentControlBase
    {
        public static readonly DependencyProperty FloatingActiveBorderBrushProperty = DependencyProperty.Register(nameof(FloatingActiveBorderBrush), typeof(System.Windows.Media.Brush), typeof(DockPane));
        public System.Windows.Media.Brush FloatingActiveBorderBrush { get => (System.Windows.Media.Brush)GetValue(FloatingActiveBorderBrushProperty); set => SetValue(FloatingActiveBorderBrushProperty, value); }
    }
}
