using System.Windows.Controls;
using DevExpress.Xpf.Bars;

namespace DorsaVel.Reports
{
    /// <summary>
    /// One page of a column's properties (PanelColumnProperties): it edits one view of the column
    /// and writes it back on SaveChanges. Its button shows the page; a page hides itself by hiding
    /// the button.
    /// </summary>
    public abstract class PanelColumnModuleBase : UserControl
    {
        public abstract VistasPropiedadesColumna LinkedView { get; }

        public BarButtonItem RibbonButton { get; } = new BarButtonItem();

        /// <summary>
        /// False keeps the properties window open.
        /// </summary>
        public virtual bool CanSaveChanges() => true;

        public abstract void SaveChanges();
    }
}
