using System.Windows;
using DevExpress.Xpf.Bars;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The box that shows and edits a filter of a panel's query (Panel) or of a sheet: read-only
    /// boxes don't change it; PopupMenu is the menu its right click opens.
    /// </summary>
    public abstract class PredicateBoxBase : System.Windows.Controls.ContentControl
    {
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(PredicateBoxBase));
        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(IPanel), typeof(PredicateBoxBase));

        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public IPanel Panel { get => (IPanel)GetValue(PanelProperty); set => SetValue(PanelProperty, value); }

        public PopupMenu PopupMenu
        {
            get => (PopupMenu)BarManager.GetDXContextMenu(this);
            set => BarManager.SetDXContextMenu(this, value);
        }
    }
}
