using System.Windows;
using System.Windows.Controls;
using ValmeZo;

namespace DorsaVel.Controls
{
    /// <summary>
    /// The catalog viewer: the tree of a catalog's items (NodoPadre, a program's catalog node) over
    /// the values of the item selected in it. Double-clicking a value hands on that item with the
    /// value (ObjetoFiltradoDoubleClick).
    /// </summary>
    public class ControlCatalogo : UserControl
    {
        public static readonly DependencyProperty NodoPadreProperty = DependencyProperty.Register(nameof(NodoPadre), typeof(Nodo), typeof(ControlCatalogo),
            new PropertyMetadata((d, e) => ((ControlCatalogo)d).TreeViewCatalog.NodoPadre = (Nodo)e.NewValue));

        public delegate void ObjetoFiltradoDoubleClickEventHandler(object sender, ObjetoFiltrado objetoFiltrado);
        public event ObjetoFiltradoDoubleClickEventHandler ObjetoFiltradoDoubleClick;

        public TreeViewExtendido TreeViewCatalog { get; } = new TreeViewExtendido();
        private readonly ControlListValores Valores = new ControlListValores();

        public Nodo NodoPadre
        {
            get => (Nodo)GetValue(NodoPadreProperty);
            set => SetValue(NodoPadreProperty, value);
        }

        public ControlCatalogo()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(Valores, 1);
            grid.Children.Add(TreeViewCatalog);
            grid.Children.Add(Valores);
            Content = grid;
            TreeViewCatalog.SelectedItemChanged += (s, e) => Valores.Objeto = (TreeViewCatalog.SelectedItem as NodoSydadexObjeto)?.Objeto;
            Valores.ListaDobleClick += (s, e) =>
            {
                if (Valores.Objeto != null && Valores.ValorSeleccionado != null)
                    ObjetoFiltradoDoubleClick?.Invoke(this, new ObjetoFiltrado(Valores.Objeto, new[] { Valores.ValorSeleccionado }));
            };
        }
    }
}
