using System;
using System.Collections.ObjectModel;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A query of a report panel: its columns over a catalog, with its filters (the predicates,
    /// the final filter over the columns, the top filter).
    /// </summary>
    [SDL("QUERY")]
    public partial class Query
    {
        public ICommonCatalog Catalog { get; set; }
        public QueryColumnCollection Columns { get; set; } = new QueryColumnCollection();
        public MultiPredicate Predicates { get; set; } = new MultiPredicate();
        public TopFilter TopFilter { get; set; } = new TopFilter();

        public Query() { }

        public Query(ICommonCatalog catalog) => Catalog = catalog;

        public event EventHandler FinalFilterChanged;

        ExpressionFilterable _FinalFilter;
        public ExpressionFilterable FinalFilter
        {
            get => _FinalFilter;
            set
            {
                _FinalFilter = value;
                FinalFilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsUsingTopFilter => TopFilter?.IsEnabled == true;

        public void ClearPredicates() => Predicates.ClearPredicates();

        public void ClearColumns() => Columns.Clear();
    }
}
