using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Controls;

namespace DorsaVel
{
    /// <summary>
    /// Walking, selecting and reorganizing the nodes of a tree. A node is reorganizable when it
    /// holds an item (INodeReorganizable) or items (INodeContainer): a node dragged onto it moves
    /// its item from its parent's container into the target (or, when the target rejects
    /// children or can't hold the item, into the target's parent, after the target's item).
    /// </summary>
    public static class ExtensionesDeNodo
    {
        public static IEnumerable<Nodo> SubNodos(this ItemsControl ic) => ic.Items.OfType<Nodo>().ToList();

        public static IEnumerable<T> SubNodos<T>(this ItemsControl ic) => ic.Items.OfType<T>().ToList();

        /// <summary>
        /// All the descendant nodes of type T, depth first; with cargarHijos the children not
        /// loaded yet are loaded first.
        /// </summary>
        public static IEnumerable<T> TodosLosSubNodos<T>(this ItemsControl ic, bool cargarHijos = false)
        {
            foreach (var n in ic.SubNodos())
            {
                if (cargarHijos) n.LoadIfNeeded(n.IsExpanded);
                if (n is T t) yield return t;
                foreach (var x in n.TodosLosSubNodos<T>(cargarHijos)) yield return x;
            }
        }

        public static IEnumerable<T> FindNodes<T>(this ItemsControl ic, Func<T, bool> match, bool includeChildrens) =>
            ic.TodosLosSubNodos<T>(includeChildrens).Where(match).ToList();

        public static void ExpandChildren(this ItemsControl ic)
        {
            foreach (var n in ic.SubNodos())
            {
                n.LoadIfNeeded(true);
                n.IsExpanded = true;
                n.ExpandChildren();
            }
        }

        public static void CollapseChildren(this ItemsControl ic)
        {
            foreach (var n in ic.TodosLosSubNodos<Nodo>())
                n.IsExpanded = false;
        }

        /// <summary>
        /// The selected nodes of type T: the shared selection of a TreeViewExtendido, else the
        /// selected item.
        /// </summary>
        public static IEnumerable<T> SelectedItems<T>(this TreeView tree)
        {
            if (tree is TreeViewExtendido t && t.SelectedNodes.Count > 0)
                return t.SelectedNodes.OfType<T>().ToList();
            return tree?.SelectedItem is T s ? new[] { s } : new T[0];
        }

        /// <summary>
        /// Whether the node is one of several selected together.
        /// </summary>
        public static bool EstaCompartiendoSeleccion(this Nodo nodo) =>
            nodo.TreeView() is TreeViewExtendido t && t.SelectedNodes.Count > 1 && t.SelectedNodes.Contains(nodo);

        static Type GenericArgument(object o, Type generic) =>
            o?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic)?.GetGenericArguments()[0];

        static bool IsContainerOf(object o, Type itemType) =>
            itemType != null && typeof(INodeContainer<>).MakeGenericType(itemType).IsInstanceOfType(o);

        static object Call(object o, Type generic, Type itemType, string method, params object[] args) =>
            generic.MakeGenericType(itemType).GetMethod(method).Invoke(o, args);

        public static bool IsNodeReorganizable(this Nodo nodo) =>
            GenericArgument(nodo, typeof(INodeReorganizable<>)) != null || GenericArgument(nodo, typeof(INodeContainer<>)) != null;

        static object ItemOf(Nodo nodo)
        {
            var t = GenericArgument(nodo, typeof(INodeReorganizable<>));
            return t == null ? null : typeof(INodeReorganizable<>).MakeGenericType(t).GetProperty("Item").GetValue(nodo);
        }

        static bool RejectsChildren(Nodo nodo, Type itemType)
        {
            var i = typeof(INodeContainerRejectChildren<>).MakeGenericType(itemType);
            if (!i.IsInstanceOfType(nodo)) return false;
            return (bool)i.GetProperty("RejectChildrenInAnyCase").GetValue(nodo) || (bool)i.GetProperty("RejectChildrenByDefault").GetValue(nodo);
        }

        static Type ItemType(object dragged) =>
            dragged is Nodo n ? GenericArgument(n, typeof(INodeReorganizable<>)) : dragged?.GetType();

        static bool AcceptsAsChild(Nodo target, Type itemType) => IsContainerOf(target, itemType) && !RejectsChildren(target, itemType);

        /// <summary>
        /// Whether the dragged object (a node or an item) can go into the node as its child.
        /// </summary>
        public static bool NodeReorganizableAllowChildrenOf(this Nodo target, object dragged)
        {
            var itemType = ItemType(dragged);
            return itemType != null && target.GetType().GetInterfaces()
                .Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(INodeContainer<>) && i.GetGenericArguments()[0].IsAssignableFrom(itemType) && AcceptsAsChild(target, i.GetGenericArguments()[0]));
        }

        /// <summary>
        /// Moves the dragged nodes (or items) onto the target node.
        /// </summary>
        public static void NodeReorganizableOnDrop(this Nodo target, DragEventArgs e)
        {
            var dragged = e.IsMultiDrag() ? e.MultiDragValues<object>().ToList() : new List<object> { DragDropHelper.DraggingObject };
            var tree = (ItemsControl)target.TreeView() ?? target;
            var refrescar = new HashSet<Nodo>();
            foreach (var obj in dragged.Where(o => o != null))
            {
                var source = obj as Nodo ?? tree.TodosLosSubNodos<Nodo>().FirstOrDefault(n => Equals(ItemOf(n), obj));
                if (source == target || source != null && target.ImDescendantOf(source)) continue;
                var item = source != null ? ItemOf(source) : obj;
                if (item == null) continue;
                var container = MoveInto(target, item, obj, source);
                if (container == null) continue;
                refrescar.Add(container);
                if (source?.NodoPadre != null) refrescar.Add(source.NodoPadre);
            }
            foreach (var n in refrescar) n.Actualizar();
            e.Handled = true;
        }

        static Nodo MoveInto(Nodo target, object item, object initialObject, Nodo source)
        {
            var itemType = GenericArgument(target, typeof(INodeContainer<>)) ?? GenericArgument(target, typeof(INodeReorganizable<>));
            if (itemType == null || !itemType.IsInstanceOfType(item)) return null;
            var asChild = AcceptsAsChild(target, itemType);
            var container = asChild ? target : target.NodoPadre;
            if (!IsContainerOf(container, itemType)) return null;
            var validator = typeof(INodeContainerChooseItemValidator<>).MakeGenericType(itemType);
            if (validator.IsInstanceOfType(container) && !(bool)validator.GetMethod("IsValidItem").Invoke(container, new[] { initialObject, item })) return null;
            var operations = typeof(INodeContainerOnItemOperations<>).MakeGenericType(itemType);
            var conOperaciones = operations.IsInstanceOfType(container);
            if (conOperaciones) operations.GetMethod("OnItemOperationStarted").Invoke(container, null);
            if (source?.NodoPadre != null && IsContainerOf(source.NodoPadre, itemType))
                Call(source.NodoPadre, typeof(INodeContainer<>), itemType, "RemoveItemFromModel", item);
            if (asChild)
                Call(container, typeof(INodeContainer<>), itemType, "AddItemInModel", item);
            else
                Call(container, typeof(INodeContainer<>), itemType, "InsertItemInModel", item, ItemOf(target));
            if (conOperaciones) operations.GetMethod("OnItemOperationCompleted").Invoke(container, null);
            return container;
        }

        /// <summary>
        /// Adds the item to the container's model and shows it under the node.
        /// </summary>
        public static void DropItem<T>(this INodeContainer<T> container, T item)
        {
            container.AddItemInModel(item);
            if (container is Nodo nodo)
            {
                nodo.Actualizar();
                nodo.IsExpanded = true;
            }
        }

        /// <summary>
        /// Removes the node's item from its parent's container and the node from the tree.
        /// </summary>
        public static void RemoveFromParent<T>(this INodeReorganizable<T> reorganizable)
        {
            var nodo = (Nodo)reorganizable;
            (nodo.NodoPadre as INodeContainer<T>)?.RemoveItemFromModel(reorganizable.Item);
            nodo.EliminarNodo();
        }
    }
}
