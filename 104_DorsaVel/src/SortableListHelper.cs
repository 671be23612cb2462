using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DorsaVel
{
    /// <summary>
    /// Lets the user reorder a list (the control's DataTarget, shown by the list view) by dragging
    /// its items.
    /// </summary>
    public class SortableListHelper<T>
    {
        protected readonly ISortableListControl<T> Control;
        Point? Start;
        internal const string Format = "DorsaVel.SortableListItem";

        public SortableListHelper(ISortableListControl<T> control, ListView list)
        {
            Control = control;
            Enable(list);
        }

        protected void Enable(ListView list)
        {
            list.AllowDrop = true;
            list.PreviewMouseLeftButtonDown += (s, e) => Start = e.GetPosition(list);
            list.PreviewMouseMove += (s, e) =>
            {
                if (e.LeftButton != MouseButtonState.Pressed || Start == null) return;
                var d = e.GetPosition(list) - Start.Value;
                if (System.Math.Abs(d.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(d.Y) < SystemParameters.MinimumVerticalDragDistance) return;
                Start = null;
                if (ItemAt(list, e.OriginalSource) is T item)
                    DragDrop.DoDragDrop(list, new DataObject(Format, new ListDragState(list, item)), DragDropEffects.Move);
            };
            list.Drop += (s, e) =>
            {
                if (!(e.Data.GetData(Format) is ListDragState state)) return;
                OnItemDropped(list, state.Source, (T)state.Item, ItemAt(list, e.OriginalSource));
                e.Handled = true;
            };
        }

        protected static object ItemAt(ListView list, object originalSource)
        {
            for (var d = originalSource as DependencyObject; d != null && d != list; d = VisualTreeHelper.GetParent(d))
                if (d is ListViewItem lvi) return list.ItemContainerGenerator.ItemFromContainer(lvi);
            return null;
        }

        /// <summary>
        /// Moves the dragged item before the item it was dropped on (to the end on empty space).
        /// </summary>
        protected virtual void OnItemDropped(ListView target, ListView source, T item, object over)
        {
            var list = Control.DataTarget;
            var from = list.IndexOf(item);
            if (from < 0) return;
            var to = over is T o && list.Contains(o) ? list.IndexOf(o) : list.Count - 1;
            if (from != to) list.Move(from, to);
        }
    }

    /// <summary>
    /// An item dragged out of a list view.
    /// </summary>
    class ListDragState
    {
        public ListDragState(ListView source, object item)
        {
            Source = source;
            Item = item;
        }
        public ListView Source { get; }
        public object Item { get; }
    }
}
