using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// Edits a filter: whether it excludes what it matches, its values (a business item's) or how
    /// its group joins its predicates (any or all).
    /// </summary>
    public class PanelPropiedadesFiltro : PanelBase
    {
        readonly PredicateBase Filter;
        readonly CheckBox Exclude = new CheckBox { Content = Common.Language.Literals.Exclude, Margin = new Thickness(3) };
        readonly CheckBox Any = new CheckBox { Content = Common.Language.Literals.Any, Margin = new Thickness(3) };
        readonly ControlListValores Values = new ControlListValores { SelectionMode = SelectionMode.Multiple };

        PanelPropiedadesFiltro(PredicateBase filter) : base(Common.Language.Literals.Filter)
        {
            Filter = filter;
            Exclude.IsChecked = filter.Exclude;
            var panel = new DockPanel { Margin = new Thickness(6) };
            DockPanel.SetDock(Exclude, Dock.Top);
            panel.Children.Add(Exclude);
            if (filter is MultiPredicate group)
            {
                Any.IsChecked = group.IsOr;
                DockPanel.SetDock(Any, Dock.Top);
                panel.Children.Add(Any);
            }
            else if (filter is Predicate p && p.BusinessItem != null && !p.BusinessItem.EsFiltro())
            {
                Values.Objeto = p.BusinessItem;
                Values.SelectedValues = p.Values.ToList();
                panel.Children.Add(Values);
                StartSize = new Size(350, 450);
            }
            Content = panel;
        }

        public override bool GuardarCambios()
        {
            Filter.Exclude = Exclude.IsChecked == true;
            if (Filter is MultiPredicate group) group.IsOr = Any.IsChecked == true;
            else if (Filter is Predicate p && Values.Objeto != null) p.Values = Values.ValoresSeleccionados.EmptyIfNull().ToList();
            Filter.RequestUpdate();
            return true;
        }

        public static bool AbrirModificarFiltro(PredicateBase filter, IReport report) =>
            filter != null && VentanaBase.MostrarVentana(new PanelPropiedadesFiltro(filter));
    }
}
