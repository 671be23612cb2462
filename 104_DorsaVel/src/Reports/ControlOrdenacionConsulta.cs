using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The lists of the sort editor: the available columns, the columns the query sorts by (with
    /// their order) and, with ShowGroupList, the columns it groups by. Editing the lists writes
    /// SelectedOrderColumns and SelectedGroupColumns back.
    /// </summary>
    public partial class ControlOrdenacionConsulta
    {
        void CalculateUsedOrderColumns()
        {
            var available = AvailableColumns.EmptyIfNull().ToList();
            var orders = SelectedOrderColumns.EmptyIfNull().ToList();
            var used = orders.Select(o => new { o, n = available.FirstOrDefault(a => a.Name.EsEquivalente(o.ColumnName)) })
                .Where(x => x.n != null).Select(x => new ControlSortItem(x.n) { OrderMode = x.o.OrderMode }).ToList();
            ((IExchangeListsControl<ControlSortItem>)this).DataSource =
                new ObservableCollection<ControlSortItem>(available.Where(a => !used.Any(u => u.Name.EsEquivalente(a.Name))).Select(a => new ControlSortItem(a)));
            UsedOrderColumns = new ObservableCollection<ControlSortItem>(used);
        }

        void CalculateUsedGroupColumns()
        {
            var available = AvailableColumns.EmptyIfNull().ToList();
            UsedGroupColumns = new ObservableCollection<NameWithIcon>(SelectedGroupColumns.EmptyIfNull()
                .Select(g => available.FirstOrDefault(a => a.Name.EsEquivalente(g))).Where(n => n != null));
        }

        void OnUsedOrderColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _IsChangingSelectedOrderColumns = true;
            SelectedOrderColumns = _UsedOrderColumns.Select(i => i.CreateColumnOrder()).ToList();
            _IsChangingSelectedOrderColumns = false;
        }

        void OnUsedGroupColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _IsChangingSelectedGroupColumns = true;
            SelectedGroupColumns = _UsedGroupColumns.Select(n => n.Name).ToList();
            _IsChangingSelectedGroupColumns = false;
        }

        void RemoveGroup(NameWithIcon column) => _UsedGroupColumns?.Remove(column);

        /// <summary>
        /// A column dragged from the available or sorted lists onto the group list is grouped by.
        /// </summary>
        void OnListGroupDrop(object sender, DragEventArgs e)
        {
            var item = (e.Data.GetData(SortableListHelper<NameWithIcon>.Format) as ListDragState)?.Item;
            var column = item as NameWithIcon ?? (item as ControlSortItem)?.NameIcon;
            if (column != null && _UsedGroupColumns != null && !_UsedGroupColumns.Any(c => c.Name.EsEquivalente(column.Name)))
                _UsedGroupColumns.Add(column);
        }
    }
}
