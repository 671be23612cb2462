using System.Windows;
using System.Windows.Controls;
using DorsaVel.Paneles;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// Whether a query is bundled, in a window of its own (the panel's "manage bundled" command):
    /// accepting sets the query's IsBundled, the one bundle setting a query keeps.
    /// </summary>
    public class PanelBundledManagement : PanelBase
    {
        readonly Query Query;
        readonly CheckBox Bundled = new CheckBox { Content = "Bundled", Margin = new Thickness(6) };

        private PanelBundledManagement(Query query) : base(Common.Language.Literals.EditQuery)
        {
            Query = query;
            Bundled.IsChecked = query.IsBundled;
            Content = Bundled;
            IsAutoSizeVentana = true;
        }

        public override bool GuardarCambios()
        {
            Query.IsBundled = Bundled.IsChecked == true;
            return base.GuardarCambios();
        }

        public static bool Show(Query query) => VentanaBase.MostrarVentana(new PanelBundledManagement(query));
    }
}
