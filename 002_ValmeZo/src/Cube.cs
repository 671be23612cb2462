using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A cube: items (dimensions and measures) taken from a source catalog and stored, row by row,
    /// in one table per source table they read (its atomic queries), joined as the catalog joins
    /// them (its full join query).
    /// </summary>
    [SDL("CUBE")]
    public class Cube : ICube
    {
        public string Guid { get; set; }
        public FileLocation SourceCatalogLocation { get; set; }
        public IDataSource Connection { get; set; }
        public List<ICubeItem> CubeItems { get; set; } = new List<ICubeItem>();
        public ISydadexConsulta Predicates { get; set; }
        public IEnumerable<IQueryPredicateBase> CubePredicates { get; set; }

        ICommonCatalog _SourceCatalog;
        /// <summary>
        /// The catalog the items come from; read from SourceCatalogLocation when not set.
        /// </summary>
        public ICommonCatalog SourceCatalog
        {
            get => _SourceCatalog ?? (_SourceCatalog = SourceCatalogLocation?.ReadText().SydadexDeserialize<ICommonCatalog>());
            set => _SourceCatalog = value;
        }

        public Cube() { }

        /// <summary>
        /// The cube defined in a file.
        /// </summary>
        public Cube(FileLocation location) => location.ReadText().SydadexDeserializeInto(this, null);

        /// <summary>
        /// The items that hold a value, subitems included.
        /// </summary>
        public IEnumerable<CubeItem> LeafItems() => Flatten(CubeItems).Where(i => i.Expression != null);

        static IEnumerable<CubeItem> Flatten(IEnumerable<ICubeItem> items) =>
            items.EmptyIfNull().Cast<CubeItem>().SelectMany(i => new[] { i }.Concat(Flatten(i.Subitems)));

        /// <summary>
        /// One row-level column for each item, named as the item, over the source tables joined as
        /// the catalog joins them.
        /// </summary>
        public SelectStm FullJoinQuery()
        {
            var q = new SelectStm
            {
                Columns = LeafItems().Select(i => (ISydadexColumn)new SydadexColumn(i.RowExpression(), i.Name)).ToList(),
                Joins = (SourceCatalog?.Joins).EmptyIfNull().ToList()
            };
            q.Tables = q.Columns.SelectMany(c => c.Expression.TablesUsed()).Distinct().ToList();
            return q;
        }

        /// <summary>
        /// The full join query split by the first table each column reads: one query per table.
        /// </summary>
        public IEnumerable<SelectStm> AtomicQueries() =>
            FullJoinQuery().Columns
                .GroupBy(c => c.Expression.TablesUsed().FirstOrDefault())
                .Where(g => g.Key != null)
                .Select(g => new SelectStm { Columns = g.ToList(), Tables = new List<ITable> { g.Key } });
    }
}
