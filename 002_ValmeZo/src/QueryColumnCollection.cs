using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The columns of a query, in their order: its indicators and its dimensions (those visible
    /// are the useful ones), and the columns it is sorted by.
    /// </summary>
    public class QueryColumnCollection : ObservableCollection<QueryColumn>
    {
        public QueryColumnCollection() { }

        public QueryColumnCollection(IEnumerable<QueryColumn> columns) : base(columns)
        {
            foreach (var c in this) c.Columns = this;
        }

        public event EventHandler ColumnVisibilityChanged;
        public event EventHandler ChartSerieTypeChanged;
        public event EventHandler ColumnaOrdenada;

        internal void OnColumnVisibilityChanged(QueryColumn column) => ColumnVisibilityChanged?.Invoke(column, EventArgs.Empty);
        internal void OnChartSerieTypeChanged(QueryColumn column) => ChartSerieTypeChanged?.Invoke(column, EventArgs.Empty);
        internal void OnColumnaOrdenada(QueryColumn column) => ColumnaOrdenada?.Invoke(column, EventArgs.Empty);

        /// <summary>
        /// The query the columns are of (set when the query takes them).
        /// </summary>
        [JsonIgnore]
        public Query Query { get; internal set; }

        protected override void InsertItem(int index, QueryColumn item)
        {
            base.InsertItem(index, item);
            item.Columns = this;
        }

        protected override void SetItem(int index, QueryColumn item)
        {
            base.SetItem(index, item);
            item.Columns = this;
        }

        /// <summary>
        /// Adds a column of the item, under its name.
        /// </summary>
        public QueryColumn AddColumna(ICommonBusinessItem item)
        {
            var column = new QueryColumn { Alias = item.Name, BusinessItem = item };
            Add(column);
            return column;
        }

        /// <summary>
        /// Adds a column of an expression, under its text.
        /// </summary>
        public QueryColumn AddColumna(IExpression expression) =>
            AddColumna(new CommonBusinessItem { Name = expression.SydadexSql(), Definition = expression, Catalog = Query?.Catalog });

        /// <summary>
        /// Adds a column of the function over the item ("year(Date)"); the item fills each
        /// placeholder of the function's pattern.
        /// </summary>
        public QueryColumn AddColumna(ICommonBusinessItem item, CustomSqlFunctions function)
        {
            var text = string.Format(function.GetEnumAttribute<PatternAttribute>().Pattern, item.UsableName(), item.UsableName());
            return AddColumna(new CommonBusinessItem { Name = text, Definition = text.ToExpression(Query?.Catalog), Catalog = Query?.Catalog });
        }

        /// <summary>
        /// Puts the columns of the list in its order, in the places they hold among themselves; the
        /// other columns stay where they are.
        /// </summary>
        public void EnsureSameVisibleOrder(List<QueryColumn> order)
        {
            var listed = order.Where(Contains).Distinct().ToList();
            var places = listed.Select(IndexOf).OrderBy(i => i).ToList();
            var wanted = this.ToList();
            for (int i = 0; i < listed.Count; i++) wanted[places[i]] = listed[i];
            for (int i = 0; i < wanted.Count; i++) Move(IndexOf(wanted[i]), i);
        }

        public IEnumerable<QueryColumn> Indicadores => this.Where(c => c.EsIndicador);
        public IEnumerable<QueryColumn> Dimensiones => this.Where(c => !c.EsIndicador);
        public IEnumerable<QueryColumn> IndicadoresUtiles() => Indicadores.Where(c => c.Visible);
        public IEnumerable<QueryColumn> DimensionesUtiles() => Dimensiones.Where(c => c.Visible);

        /// <summary>
        /// The dimensions whose values (in the panel's last result) are of that type, or of
        /// another one.
        /// </summary>
        public IEnumerable<QueryColumn> DimensionsOfType<T>() => Dimensiones.Where(c => c.DataType == typeof(T));
        public IEnumerable<QueryColumn> DimensionsOfDistinctType<T>() => Dimensiones.Where(c => c.DataType != typeof(T));

        /// <summary>
        /// The columns given an order, in the collection's order.
        /// </summary>
        public IEnumerable<QueryColumn> ColumnasOrden() => this.Where(c => c.ModoOrden != OrderMode.None);

        /// <summary>
        /// The column of a chart's X axis: the first useful dimension, or the second one where the
        /// arguments are swapped (the first then makes the series).
        /// </summary>
        public QueryColumn ColumnaPrimeraDimensionEfectiva(bool argumentosIntercambiados) => DimensionesUtiles().ElementAtOrDefault(argumentosIntercambiados ? 1 : 0);

        /// <summary>
        /// The column a chart is sorted by: the first one given an order, else its X axis'.
        /// </summary>
        public QueryColumn ColumnaOrden(bool argumentosIntercambiados) => ColumnasOrden().FirstOrDefault() ?? ColumnaPrimeraDimensionEfectiva(argumentosIntercambiados);
    }
}
