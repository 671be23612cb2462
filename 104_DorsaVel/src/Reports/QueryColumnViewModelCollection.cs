using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The view models of a query's columns (MetodosColumnas.ViewModels): one per column, in the
    /// columns' order, following their changes.
    /// </summary>
    public class QueryColumnViewModelCollection : ObservableCollection<QueryColumnViewModel>
    {
        private readonly QueryColumnCollection Columns;

        /// <summary>
        /// Raised when the columns change, and with them the mix of indicators and dimensions.
        /// </summary>
        public event EventHandler ColumnTypeChanged;

        public QueryColumnViewModelCollection(QueryColumnCollection columns)
        {
            Columns = columns;
            Columns.CollectionChanged += OnColumnsChanged;
            Rebuild();
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
            ColumnTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A column that stays keeps its view model.
        /// </summary>
        private void Rebuild()
        {
            var old = this.ToList();
            Clear();
            foreach (var column in Columns)
                Add(old.FirstOrDefault(vm => vm.Column == column) ?? new QueryColumnViewModel(column));
        }

        internal void DesVincular() => Columns.CollectionChanged -= OnColumnsChanged;
    }
}
