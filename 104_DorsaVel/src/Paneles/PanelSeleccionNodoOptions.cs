using System;
using System.Collections.Generic;
using System.Linq;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// What PanelSeleccionNodo shows: a tree (its root node), or the nodes that may be chosen
    /// (shown in their tree, the others hidden); which node starts selected, and the check a
    /// chosen node must pass.
    /// </summary>
    public class PanelSeleccionNodoOptions<T> where T : Nodo
    {
        public Nodo Root { get; }
        public IEnumerable<T> Candidatos { get; }
        public string Title { get; set; }
        public Func<Nodo, bool> SelectionValidator { get; set; }
        public Predicate<T> DefaultSelected { get; set; }

        public PanelSeleccionNodoOptions(Nodo root) => Root = root;

        public PanelSeleccionNodoOptions(IEnumerable<T> candidatos)
        {
            Candidatos = candidatos.ToList();
            var first = Candidatos.FirstOrDefault();
            Root = first?.NodosAscendientes().LastOrDefault() ?? first;
        }
    }
}
