using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Bars;
using ValmeZo;
using ValmeZo.Model;

namespace DorsaVel.Reports
{
    /// <summary>
    /// A query column as a grid shows it (a grid column's DataContext).
    /// </summary>
    public class QueryColumnViewModel : NotifyPropertyChanged
    {
        public QueryColumn Column { get; }

        public QueryColumnViewModel(QueryColumn column) => Column = column;

        /// <summary>
        /// The query of the column's panel, when the view model knows it.
        /// </summary>
        public virtual Query Query() => null;

        /// <summary>
        /// The column's place among the visible columns, as the query orders them.
        /// </summary>
        public virtual int VisibleIndexCalculated => Query()?.Columns.IndexOf(Column) ?? 0;

        /// <summary>
        /// The items of the column's menu in the view.
        /// </summary>
        public virtual List<BarItem> GetOrCreatePopupItems(DependencyObject view) => new List<BarItem>();
    }
}
