using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DorsaVel.Controls;
using IxvoTran.Diagramming.Wpf;

namespace DorsaVel
{
    /// <summary>
    /// Builds and arranges a query's table diagram (DiagramView): each node with the nodes of the
    /// tables joined to it, linked, laid out as a tree from left to right.
    /// </summary>
    public static class ExtensionesDeDiagram
    {
        const double HorizontalGap = 60, VerticalGap = 20;

        /// <summary>
        /// Adds the node, the nodes of the tables joined to it (recursively) and their links.
        /// </summary>
        public static void AddNodo(this Diagram diagram, DiagramNodeBase nodo)
        {
            diagram.Nodes.Add(nodo);
            foreach (var hijo in nodo.CreateChildren())
            {
                diagram.AddNodo(hijo);
                diagram.Links.Add(new DiagramLink(diagram, nodo, hijo));
            }
        }

        static IEnumerable<DiagramNodeBase> Hijos(Diagram diagram, DiagramNodeBase nodo) =>
            diagram.Links.Cast<DiagramLink>().Where(l => l.Origin == nodo).Select(l => l.Destination).OfType<DiagramNodeBase>();

        /// <summary>
        /// Places the first node at the left and each node's joined tables in the next column,
        /// one under another.
        /// </summary>
        public static void ActualizarLayout(this Diagram diagram)
        {
            var raiz = diagram.Nodes.OfType<DiagramNodeBase>().FirstOrDefault(n => n.ValmeZoJoin == null);
            if (raiz == null) return;
            double y = 0;
            Colocar(diagram, raiz, 0, ref y);
            diagram.ResizeDiagram();
        }

        static void Colocar(Diagram diagram, DiagramNodeBase nodo, int nivel, ref double y)
        {
            var hijos = Hijos(diagram, nodo).ToList();
            var top = y;
            foreach (var h in hijos) Colocar(diagram, h, nivel + 1, ref y);
            var size = nodo.Bounds.Size;
            var nodeY = hijos.Count == 0 ? y : (top + y - VerticalGap - size.Height) / 2;
            nodo.Bounds = new Rect(nivel * (size.Width + HorizontalGap), nodeY, size.Width, size.Height);
            if (hijos.Count == 0) y += size.Height + VerticalGap;
        }

        /// <summary>
        /// Fits the diagram's scrollable area to its items.
        /// </summary>
        public static void ResizeDiagram(this Diagram diagram)
        {
            var content = diagram.GetContentBounds(false, true);
            if (!content.IsEmpty) diagram.Bounds = new Rect(0, 0, Math.Max(content.Right, diagram.ActualWidth), Math.Max(content.Bottom, diagram.ActualHeight));
        }

        /// <summary>
        /// Ctrl+wheel zooms the diagram in and out.
        /// </summary>
        public static void OnMouseWheel(this Diagram diagram, object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0) return;
            var scale = diagram.LayoutTransform as ScaleTransform ?? new ScaleTransform(1, 1);
            var factor = Math.Max(0.2, Math.Min(5, scale.ScaleX * (e.Delta > 0 ? 1.1 : 1 / 1.1)));
            diagram.LayoutTransform = new ScaleTransform(factor, factor);
            e.Handled = true;
        }
    }
}
