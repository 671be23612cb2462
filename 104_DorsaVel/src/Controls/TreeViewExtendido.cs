using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A tree view of nodes (Nodo) that loads their children when they expand. NodoPadre is the
    /// root node: shown itself when its MostrarComoPadre is set, else its children are shown at the
    /// top of the tree (they keep the root as their NodoPadre). Ctrl+click adds nodes to a shared
    /// selection (SelectedNodes), which the nodes' group commands act on.
    /// </summary>
    public class TreeViewExtendido : TreeView
    {
        public ObservableCollection<Nodo> SelectedNodes { get; } = new ObservableCollection<Nodo>();

        public static readonly DependencyProperty NodoPadreProperty = DependencyProperty.Register(nameof(NodoPadre), typeof(Nodo), typeof(TreeViewExtendido),
            new PropertyMetadata(null, (d, e) => ((TreeViewExtendido)d).OnNodoPadreChanged((Nodo)e.OldValue, (Nodo)e.NewValue)));

        public Nodo NodoPadre
        {
            get => (Nodo)GetValue(NodoPadreProperty);
            set => SetValue(NodoPadreProperty, value);
        }

        void OnNodoPadreChanged(Nodo old, Nodo value)
        {
            if (old != null) old.SubNodosActualizados -= OnNodoPadreActualizado;
            Items.Clear();
            if (value == null) return;
            value.TreeViewDeRepresentacion = this;
            value.SubNodosActualizados += OnNodoPadreActualizado;
            // A root whose children are loaded already keeps them.
            if (value.Items.Count == 0 || value.PendienteCargarHijos) value.ActualizarSinEventos();
            if (value.MostrarComoPadre)
            {
                Items.Add(value);
                value.IsExpanded = true;
            }
            else
                MoverHijosDelNodoPadre();
        }

        void OnNodoPadreActualizado(object sender, EventArgs e)
        {
            if (!NodoPadre.MostrarComoPadre) MoverHijosDelNodoPadre();
        }

        void MoverHijosDelNodoPadre()
        {
            var hijos = NodoPadre.Items.Cast<object>().ToList();
            NodoPadre.Items.Clear();
            Items.Clear();
            foreach (var h in hijos) Items.Add(h);
        }

        /// <summary>
        /// Selects the first node of type T (loading children as needed) that matches, expanding
        /// its parents.
        /// </summary>
        public void SelectNode<T>(Func<T, bool> match) where T : Nodo
        {
            var nodo = this.FindNodes(match, true).FirstOrDefault();
            if (nodo == null) return;
            nodo.ExpandParents();
            nodo.IsSelected = true;
            nodo.BringIntoView();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var nodo = Nodo.GetParent(e.OriginalSource, typeof(Nodo)) as Nodo;
            if (nodo != null && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (SelectedNodes.Count == 0 && SelectedItem is Nodo actual) Marcar(actual, true);
                Marcar(nodo, !SelectedNodes.Contains(nodo));
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            if (!(e.NewValue is Nodo n && SelectedNodes.Contains(n)))
            {
                foreach (var s in SelectedNodes.ToList()) Marcar(s, false);
                if (e.NewValue is Nodo nuevo) SelectedNodes.Add(nuevo);
            }
            base.OnSelectedItemChanged(e);
        }

        void Marcar(Nodo nodo, bool seleccionado)
        {
            if (seleccionado)
            {
                if (!SelectedNodes.Contains(nodo)) SelectedNodes.Add(nodo);
                if (!nodo.IsSelected) nodo.Background = SystemColors.HighlightBrush;
            }
            else
            {
                SelectedNodes.Remove(nodo);
                nodo.ClearValue(BackgroundProperty);
            }
        }
    }
}
