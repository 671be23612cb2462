// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : Control { }

    public abstract class BaseLayoutItem : ContentControl { }

    public class LayoutPanel : BaseLayoutItem { }
}

namespace DevExpress.Xpf.Docking.Base { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Docking.VisualElements { internal static class NamespaceAnchor { } }
