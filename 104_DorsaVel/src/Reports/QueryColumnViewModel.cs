using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Bars;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;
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

        public string Alias
        {
            get => Column.Alias;
            set { Column.Alias = value; OnPropertyChanged(); OnPropertyChanged(nameof(AliasInterno)); }
        }

        public string AliasInterno => Column.AliasInterno;

        public bool Visible
        {
            get => Column.Visible;
            set { Column.Visible = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanUseItAsHierarchyLevel)); }
        }

        public bool IsHierarchyLevel
        {
            get => Column.IsHierarchyLevel;
            set { Column.IsHierarchyLevel = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanUseItAsHierarchyLevel)); }
        }

        /// <summary>
        /// A visible column that is no indicator and is marked as a hierarchy level can be one level
        /// of a grid's tree.
        /// </summary>
        public bool CanUseItAsHierarchyLevel => Column.Visible && Column.IsHierarchyLevel && !Column.EsIndicador;

        public ColumnDataInputType DataInputType
        {
            get => Column.DataInputType;
            set { Column.DataInputType = value; OnPropertyChanged(); OnPropertyChanged(nameof(EsColumnaDataInput)); }
        }

        /// <summary>
        /// The user enters data in the column (it has a data input type).
        /// </summary>
        public bool EsColumnaDataInput => Column.DataInputType != ColumnDataInputType.None;

        /// <summary>
        /// A measure of the catalog, not a calculated item the user made.
        /// </summary>
        public bool IsMeasureNotCalculated => Column.EsIndicador && !(Column.BusinessItem is UserBusinessItem);

        /// <summary>
        /// A filter dropped on the measure (a chart column): a column holds no filter of its own,
        /// so the drop is not taken.
        /// </summary>
        public bool TryDropItem(object item) => false;

        public PanelType ChartSerieType
        {
            get => Column.ChartSerieType;
            set { Column.ChartSerieType = value; OnPropertyChanged(); }
        }

        public bool ChartShowOnSecondaryAxis
        {
            get => Column.ChartShowOnSecondaryAxis;
            set { Column.ChartShowOnSecondaryAxis = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The column's expression: the definition of its business item.
        /// </summary>
        public IExpression Expression => Column.BusinessItem?.Definition;

        /// <summary>
        /// The aggregation its expression applies (a count of distinct values counts); None for a
        /// column that aggregates nothing.
        /// </summary>
        public AggregationTypes ActualAggregationFunction
        {
            get
            {
                var e = Expression;
                while (e is ParenthesisExpression p) e = p.Inner;
                if (!(e is FunctionExpression f && f.IsAggregate)) return AggregationTypes.None;
                return f.Name.ToLowerInvariant() == "countdistinct" ? AggregationTypes.Count : (AggregationTypes)System.Enum.Parse(typeof(AggregationTypes), f.Name, true);
            }
        }

        /// <summary>
        /// The report is being updated: what the column shows is read again.
        /// </summary>
        public void OnReportUpdateRequested() => OnPropertyChanged(string.Empty);

        /// <summary>
        /// The report's or the panel's font changed: what the column shows is read again.
        /// </summary>
        public void RaiseFontPropertiesChanged() => OnPropertyChanged(string.Empty);

        /// <summary>
        /// The query's bundling changed: what the column shows is read again.
        /// </summary>
        public void RaiseBundlePropoertiesChanged() => OnPropertyChanged(string.Empty);

        /// <summary>
        /// The columns of the column's query.
        /// </summary>
        public QueryColumnCollection Columns() => Column.Columns;

        /// <summary>
        /// The column shows another business item in its place.
        /// </summary>
        public void SustituirObjeto(ICommonBusinessItem item)
        {
            Column.BusinessItem = item;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Tells the bindings that the column's data input settings changed.
        /// </summary>
        public void RaiseDataImputPropertiesHaveChanged()
        {
            OnPropertyChanged(nameof(DataInputType));
            OnPropertyChanged(nameof(EsColumnaDataInput));
        }

        public Comando FormatoCommand => _FormatoCommand ?? (_FormatoCommand = new Comando(ValmeZo.Language.Literals.Format, _ => OpenColumnProperties(VistasPropiedadesColumna.Format)));
        private Comando _FormatoCommand;

        public Comando PropiedadesColumnaCommand => _PropiedadesColumnaCommand ?? (_PropiedadesColumnaCommand = new Comando(ValmeZo.Language.Literals.Properties, _ => OpenColumnProperties(VistasPropiedadesColumna.General)));
        private Comando _PropiedadesColumnaCommand;

        /// <summary>
        /// Shows the column's properties on the view asked for; true when the user accepted them.
        /// </summary>
        public bool OpenColumnProperties(VistasPropiedadesColumna vista) => DorsaVel.Paneles.PanelBase.MostrarVentana(new PanelColumnProperties(Column, Query(), vista));

        /// <summary>
        /// The column's query (its panel's).
        /// </summary>
        public virtual Query Query() => Column.Query;

        /// <summary>
        /// The column's place among the visible columns, as the query orders them.
        /// </summary>
        public virtual int VisibleIndexCalculated => Query()?.Columns.IndexOf(Column) ?? 0;

        /// <summary>
        /// The menu items made for each view (lists of BarItem; the field names no WPF type, so the
        /// view model loads where WPF doesn't run).
        /// </summary>
        private readonly ConditionalWeakTable<object, IList> PopupItems = new ConditionalWeakTable<object, IList>();

        /// <summary>
        /// The items of the column's menu in the view, made once a view: its format and its
        /// properties.
        /// </summary>
        public virtual List<BarItem> GetOrCreatePopupItems(DependencyObject view) =>
            (List<BarItem>)PopupItems.GetValue(view, v => new List<BarItem> { FormatoCommand.CrearBarItem(), PropiedadesColumnaCommand.CrearBarItem() });

        public bool ViewHasPopupItems(DependencyObject view) => PopupItems.TryGetValue(view, out _);
    }
}
