// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.LayoutControl { public class LayoutControl : System.Windows.Controls.Panel { } }
namespace DevExpress.Xpf.WindowsUI { public enum AnimationType { None, Fade, SlideHorizontal, SlideVertical } }
namespace DevExpress.Xpf.RichEdit { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.RichEdit.Model { internal static class NamespaceAnchor { } }
namespace DevExpress.Office.Model { internal static class NamespaceAnchor { } }
namespace DevExpress.Mvvm.UI.Interactivity { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Summary { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.TreeList { internal static class NamespaceAnchor { } }
namespace DevExpress.Spreadsheet { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraScheduler { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Scheduler { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.NavBar { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.TreeMap { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Map { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Gauges { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Charts { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.PivotGrid { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Editors.DateNavigator.Controls { internal static class NamespaceAnchor { } }
