using System.Linq;
using System.Windows;
using DorsaVel.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Asks the user to choose one node of a tree.
    /// </summary>
    public class PanelSeleccionNodo : PanelBase
    {
        readonly TreeViewExtendido Tree = new TreeViewExtendido();
        readonly System.Func<Nodo, bool> Validator;

        PanelSeleccionNodo(string title, Nodo root, System.Func<Nodo, bool> validator) : base(title ?? string.Empty)
        {
            Validator = validator;
            Content = Tree;
            StartSize = new Size(400, 500);
            if (root != null) Tree.NodoPadre = root;
        }

        public override bool GuardarCambios() =>
            Tree.SelectedItem is Nodo n && (Validator == null || Validator(n)) && base.GuardarCambios();

        public static T SelectSingleNode<T>(PanelSeleccionNodoOptions<T> options) where T : Nodo
        {
            var panel = new PanelSeleccionNodo(options.Title, options.Root, options.SelectionValidator);
            if (options.Candidatos != null)
                foreach (var n in panel.Tree.TodosLosSubNodos<Nodo>())
                    n.Visibility = options.Candidatos.Any(c => c == n || c.NodosAscendientes().Contains(n)) ? Visibility.Visible : Visibility.Collapsed;
            if (options.DefaultSelected != null)
                panel.Tree.SelectNode<T>(n => options.DefaultSelected(n));
            return VentanaBase.MostrarVentana(panel) ? panel.Tree.SelectedItem as T : null;
        }
    }
}
