using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The filters in the query editor's strip: their menus, and what may be dropped on a group
    /// of filters (a filter, a business item, a business item with values).
    /// </summary>
    public static class ExtensionesDePredicateBase
    {
        /// <summary>
        /// The menu of a filter's box: its properties, and (unless read-only) leaving out what it
        /// matches and deleting it.
        /// </summary>
        public static PopupMenu CreatePopupMenu(this PredicateBase predicate, bool isReadOnly, object context, RibbonPredicateBox box)
        {
            var comandos = new[]
            {
                new Comando(Common.Language.Literals.Properties, _ => PanelPropiedadesFiltro.AbrirModificarFiltro(predicate, (context as ISheet)?.Report ?? (context as IPanel)?.Sheet?.Report), _ => !isReadOnly),
                new Comando(Common.Language.Literals.Exclude, _ => { predicate.Exclude = !predicate.Exclude; predicate.RequestUpdate(); }, _ => !isReadOnly),
                new Comando(Common.Language.Literals.Delete, _ => predicate.Delete(), _ => !isReadOnly)
            };
            return comandos.CrearPopUpMenu();
        }

        /// <summary>
        /// The menu of a group's strip: whether its filters join by any or all, and clearing them.
        /// </summary>
        public static PopupMenu CreateFirstLevelPopupMenu(this MultiPredicate group, bool isReadOnly, ISheet sheet)
        {
            var comandos = new[]
            {
                new Comando(Common.Language.Literals.Any, _ => { group.IsOr = !group.IsOr; group.RequestUpdate(); }, _ => !isReadOnly),
                new Comando(Common.Language.Literals.DeleteAll, _ => group.ClearPredicates(), _ => !isReadOnly && group.Predicados.Count > 0)
            };
            return comandos.CrearPopUpMenu();
        }

        static object Dragged(DragEventArgs e) =>
            e.IsMultiDrag() ? e.MultiDragValues<object>().FirstOrDefault() : DragDropHelper.DraggingObject;

        public static bool AllowDrop(this MultiPredicate group, DragEventArgs e)
        {
            var dragged = Dragged(e);
            return dragged is PredicateBase p && p != group || dragged is ObjetoFiltrado || dragged is ICommonBusinessItem bi && !bi.EsCarpeta();
        }

        /// <summary>
        /// Adds to the group what was dropped (with the drag's arguments: the dragged objects, put
        /// before the filter they were dropped on; without them: the object given).
        /// </summary>
        public static void DropItem(this MultiPredicate group, object target, DragEventArgs e, ISheet sheet)
        {
            var items = e == null ? new[] { target } : e.IsMultiDrag() ? e.MultiDragValues<object>().ToArray() : new[] { DragDropHelper.DraggingObject };
            var before = e == null ? null : target as PredicateBase;
            foreach (var item in items.Where(i => i != null && i != before && i != group))
            {
                var predicate = item as PredicateBase ?? (item is ObjetoFiltrado f ? Predicate.CreatePredicate(f) : item is ICommonBusinessItem bi && !bi.EsCarpeta() ? Predicate.CreatePredicate(bi) : null);
                if (predicate == null) continue;
                predicate.Delete();
                var index = before == null ? -1 : group.Predicados.IndexOf(before);
                if (index < 0) group.Predicados.AddPredicate(predicate);
                else group.Predicados.Insert(index, predicate);
            }
        }
    }
}
