using System.Windows.Controls;

namespace DorsaVel
{
    /// <summary>
    /// Moves items between two lists by dragging: from the source list (the control's DataSource)
    /// to the target list (its DataTarget) and back; within the target list they are reordered.
    /// </summary>
    public class ExchangeListsHelper<T> : SortableListHelper<T>
    {
        readonly ListView SourceList;
        readonly ListView TargetList;

        public ExchangeListsHelper(IExchangeListsControl<T> control, ListView source, ListView target) : base(control, target)
        {
            SourceList = source;
            TargetList = target;
            Enable(source);
        }

        protected override void OnItemDropped(ListView target, ListView source, T item, object over)
        {
            var control = (IExchangeListsControl<T>)Control;
            if (target == source)
            {
                if (target == TargetList) base.OnItemDropped(target, source, item, over);
                return;
            }
            var from = source == SourceList ? control.DataSource : control.DataTarget;
            var to = target == SourceList ? control.DataSource : control.DataTarget;
            if (from == null || to == null || !from.Remove(item)) return;
            var index = over is T o && to.Contains(o) ? to.IndexOf(o) : to.Count;
            to.Insert(index, item);
        }
    }
}
