using System.Windows;
using DorsaVel.Paneles;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The filters of a query, or of a report shown on a sheet, in a window of their own: the
    /// user edits them there as in the filter strip.
    /// </summary>
    public class PanelPredicatesManagement : PanelBase
    {
        private PanelPredicatesManagement(PredicatesContainer container) : base(Common.Language.Literals.Filter)
        {
            Content = container;
            StartSize = new Size(600, 400);
            MostrarBtnCancelar = false;
        }

        public static bool ShowDialog(Query query) =>
            VentanaBase.MostrarVentana(new PanelPredicatesManagement(new PredicatesContainer { Query = query, MultiPredicate = query.Predicates }));

        public static bool ShowDialog(MultiPredicate predicates, ISheet sheet) =>
            VentanaBase.MostrarVentana(new PanelPredicatesManagement(new PredicatesContainer { MultiPredicate = predicates, Sheet = sheet }));
    }
}
