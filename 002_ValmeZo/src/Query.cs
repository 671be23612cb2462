using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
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
        QueryColumnCollection _Columns;
        public QueryColumnCollection Columns
        {
            get => _Columns;
            set
            {
                _Columns = value;
                if (value != null) value.Query = this;
            }
        }
        public MultiPredicate Predicates { get; set; } = new MultiPredicate();
        public TopFilter TopFilter { get; set; } = new TopFilter();

        /// <summary>
        /// Whether the query returns its rows as they are, not grouped by its dimensions.
        /// </summary>
        public bool IsSelectAll { get; set; }
        public bool IsBundled { get; set; }

        /// <summary>
        /// Whether the query is bundled and hides some of its columns (bundled in, not shown).
        /// </summary>
        public bool HasBundledColumnsHidden() => IsBundled && Columns.Any(c => !c.Visible);

        /// <summary>
        /// The panel the query is of (set when the panel takes it).
        /// </summary>
        [JsonIgnore]
        public DataPanel Panel { get; internal set; }

        public int NumIndicadores => Columns.Indicadores.Count();

        public Query() => Columns = new QueryColumnCollection();

        public Query(ICommonCatalog catalog) : this() => Catalog = catalog;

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
