// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControl : System.Windows.Controls.Panel { }

    public class TileLayoutControl : LayoutControl { }
}
namespace DevExpress.Xpf.WindowsUI { public enum AnimationType { None, Fade, SlideHorizontal, SlideVertical } }
namespace DevExpress.Xpf.RichEdit { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.RichEdit.Model { internal static class NamespaceAnchor { } }
namespace DevExpress.Office.Model { internal static class NamespaceAnchor { } }
namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// Behaviour added to an element (AssociatedObject): OnAttached when it is attached, OnDetaching
    /// before it leaves.
    /// </summary>
    public abstract class Behavior<T> : System.Windows.Freezable where T : System.Windows.DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(System.Windows.DependencyObject obj)
        {
            AssociatedObject = (T)obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected override System.Windows.Freezable CreateInstanceCore() => (System.Windows.Freezable)System.Activator.CreateInstance(GetType());
    }
}
namespace DevExpress.Data.Summary { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.TreeList { internal static class NamespaceAnchor { } }
namespace DevExpress.Spreadsheet { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.NavBar { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Editors.DateNavigator.Controls { internal static class NamespaceAnchor { } }
