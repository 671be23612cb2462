using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A column of a query: a business item of its catalog, with its order and how the panel's
    /// views show it. Changes to its visibility, its chart type and its order are told to its
    /// collection's listeners.
    /// </summary>
    [SDL("QUERY COLUMN")]
    public partial class QueryColumn
    {
        public string Alias { get; set; }
        public ICommonBusinessItem BusinessItem { get; set; }

        OrderMode _ModoOrden;
        public OrderMode ModoOrden
        {
            get => _ModoOrden;
            set
            {
                if (_ModoOrden == value) return;
                _ModoOrden = value;
                Columns?.OnColumnaOrdenada(this);
            }
        }

        bool _Visible = true;
        public bool Visible
        {
            get => _Visible;
            set
            {
                if (_Visible == value) return;
                _Visible = value;
                Columns?.OnColumnVisibilityChanged(this);
            }
        }

        PanelType _ChartSerieType;
        /// <summary>
        /// The chart type of the column's series where its panel's chart lets it differ.
        /// </summary>
        public PanelType ChartSerieType
        {
            get => _ChartSerieType;
            set
            {
                if (_ChartSerieType == value) return;
                _ChartSerieType = value;
                Columns?.OnChartSerieTypeChanged(this);
            }
        }

        public bool ChartShowOnSecondaryAxis { get; set; }
        public bool IsFilteringWhenSelected { get; set; }
        public bool IsHierarchyLevel { get; set; }
        public ColumnDataInputType DataInputType { get; set; }

        /// <summary>
        /// The query whose values the data input offers (SqlWindow).
        /// </summary>
        public ISydadexConsulta ValuesSql { get; set; }

        /// <summary>
        /// The collection the column is in (set when it is added).
        /// </summary>
        [JsonIgnore]
        public QueryColumnCollection Columns { get; internal set; }
        public Query Query => Columns?.Query;
        public ICommonCatalog Catalog => Query?.Catalog;
        public DataPanel Panel() => Query?.Panel;

        /// <summary>
        /// Whether the column's query may not be changed (its panel's query is locked).
        /// </summary>
        public bool ConsultaBloqueada() => Panel()?.BloquearConsulta == true;

        /// <summary>
        /// An indicator is a column whose business item aggregates (a sum, a count...); the others
        /// are dimensions.
        /// </summary>
        public bool EsIndicador => BusinessItem?.Definition.IsAggregate() == true;

        /// <summary>
        /// A dimension that is a level of the panel's hierarchy.
        /// </summary>
        public bool IsHierarchicalDimension => IsHierarchyLevel && !EsIndicador;

        /// <summary>
        /// The type of the column's values in its panel's last result (null before it runs).
        /// </summary>
        public Type DataType => Panel()?.DataTable?.Columns[AliasInterno]?.DataType;

        /// <summary>
        /// Whether the column's item takes a list of values (a plain dimension), and that list:
        /// its distinct values in the catalog's database, in order.
        /// </summary>
        public bool TieneListaValores() => BusinessItem?.HasListOfValues() == true;
        public List<object> ListOfValues() => BusinessItem.ListOfValues();

        /// <summary>
        /// The catalog's language changed: a column named as its item (the name it was given when
        /// added) forgets that name, so it is named by its item (AliasInterno) in the language
        /// shown; a name the user gave stays.
        /// </summary>
        public void ForgetNombreAutomatico()
        {
            if (BusinessItem != null && Alias == BusinessItem.Name) Alias = null;
        }

        public override string ToString() => AliasInterno;
    }
}
