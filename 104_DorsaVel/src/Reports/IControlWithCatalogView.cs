/*
 * Contract for a control that exposes a WPF TreeView catalog and an OnLocalizeBussinesItem hook.
 */
using System.Windows.Controls;

namespace DorsaVel.Reports {
    public interface IControlWithCatalogView {
        void OnLocalizeBussinesItem();
        TreeView  TreeViewCatalog();
    }
}
