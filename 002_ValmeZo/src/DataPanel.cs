using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A panel that shows the result of a query (Consulta) as a table, a chart, a map, a gauge...
    /// (TipoPanel), with the settings of each kind of view. The settings the user sets are saved
    /// with the panel; its state, its last result and its selection are not.
    /// </summary>
    [SDL("DATA PANEL")]
    public class DataPanel : IPanel
    {
        public delegate void EstadoCambiadoEventHandler(object sender, EventArgs e);

        Query _Consulta;
        public Query Consulta
        {
            get => _Consulta;
            set
            {
                _Consulta = value;
                if (value != null) value.Panel = this;
            }
        }

        public DataPanel() => Consulta = new Query();

        /// <summary>
        /// Raised when the panel's query must run again (its views listen).
        /// </summary>
        public event System.EventHandler ConsultaReejecutada;

        public void ReejecutarConsulta() => ConsultaReejecutada?.Invoke(this, System.EventArgs.Empty);

        ISheet _Sheet;
        public ISheet Sheet => _Sheet;
        public void SetSheet(ISheet sheet) => _Sheet = sheet;

        public Dashboard Dashboard => (_Sheet as Sheet)?.Dashboard;
        public Report ParentReport => (_Sheet as Sheet)?.Report;

        #region settings
        public string Nombre { get; set; }
        public PanelType TipoPanel { get; set; }
        public bool IsSelectionRequired { get; set; }
        public bool BloquearConsulta { get; set; }
        public bool AllowPropagateFilters { get; set; }
        public bool MostrarFiltros { get; set; }
        public bool PermitirMoverColumnas { get; set; }

        public bool TablaPermitirOrdenar { get; set; } = true;
        public bool TablaPermitirFiltrarResultado { get; set; } = true;
        public bool TablaCombinarCeldas { get; set; }
        public bool TablaMostrarLineasVerticales { get; set; }
        public bool TablaMostrarLineasHorizontales { get; set; }
        public bool TablaMostrarAgrupamiento { get; set; }
        public bool TablaMostrarCabecerasColumnas { get; set; } = true;
        public bool TablaMostrarCabecerasFilas { get; set; }
        public bool TablaAjustarAncho { get; set; }
        public bool TablaAlternarColorFilas { get; set; }
        public bool TablaMostrarBusqueda { get; set; }
        public TableTotalSummaryLocation TableTotalSummaryLocation { get; set; }
        /// <summary>
        /// The grid's layout (its columns' widths, order, groups) as its view saved it.
        /// </summary>
        public string TablaFormato { get; set; }

        /// <summary>
        /// The pivot grid's layout (its fields' areas and order) as its view saved it.
        /// </summary>
        public string PivotGridFormato { get; set; }
        public PivotTableRowTotalsLocation PivotTableRowTotalsLocation { get; set; }
        public PivotTableColumnTotalsLocation PivotTableColumnTotalsLocation { get; set; }
        public bool PivotTableShowRowGrandTotals { get; set; } = true;
        public bool PivotTableShowRowTotals { get; set; } = true;
        public bool PivotTableShowColumnGrandTotals { get; set; } = true;
        public bool PivotTableShowColumnTotals { get; set; } = true;

        public double ValorMaximoVelocimtro { get; set; }
        public double ValorMinimoVelocimtro { get; set; }
        public bool VoltearColoresVelocimetro { get; set; }
        public GaugeStyleTypes GaugeStyleType { get; set; }

        public bool GraficoMostrarMarcadores { get; set; }
        public bool GraficoArgumentosIntercambiados { get; set; }
        public bool GraficoMostrarEtiquetas { get; set; }
        public bool GraficoMostrarLeyenda { get; set; } = true;
        public bool GraficoAnimado { get; set; }
        public bool GraficoMostrarLineasPosicion { get; set; }
        public bool GraficoPermitirNavegacionHorizontal { get; set; }
        public bool GraficoPermitirNavegacionVertical { get; set; }
        public bool GraficoCeroSiempreVisible { get; set; } = true;
        public ChartPalette GraficoPaletaColores { get; set; }
        /// <summary>
        /// The Y axis' bounds; null lets the chart take them from its values.
        /// </summary>
        public double? ChartMaxYValue { get; set; }
        public double? ChartMinYValue { get; set; }
        public RangeChartType RangoTipoGrafico { get; set; }

        public bool MapaMostrarEscala { get; set; }
        public bool MapaMostrarControlesNavegacion { get; set; }
        public bool MapaMostrarCoordenadas { get; set; }
        public double? MapaShapeValorMaximo { get; set; }
        public double? MapaShapeValorMinimo { get; set; }
        public int MapaShapeNumColores { get; set; }
        public int MapaShapeNumEscalas { get; set; }
        public bool MapCircleCalculateSizeFromIndicator { get; set; }

        public SchedulerProperties SchedulerProperties { get; set; }
        public FontProperties FontProperties { get; set; }

        public bool DataInputAdmiteInsertar { get; set; }
        public bool DataInputAdmiteEliminar { get; set; }
        /// <summary>
        /// The business actions run when the data typed in the panel is accepted: for each row,
        /// before them and after them.
        /// </summary>
        public string DataInputAccionDeNegocioParaRows { get; set; }
        public string DataInputAccionDeNegocioAlPrincipio { get; set; }
        public string DataInputAccionDeNegocioAlFinal { get; set; }
        #endregion

        /// <summary>
        /// The panel's palette, else its dashboard's.
        /// </summary>
        [JsonIgnore]
        public ChartPalette GraficoPaletaColoresEfectiva
        {
            get => GraficoPaletaColores == ChartPalette.Default ? Dashboard?.DefaultChartPalete ?? ChartPalette.Default : GraficoPaletaColores;
            set => GraficoPaletaColores = value;
        }

        /// <summary>
        /// Whether the user may change the panel's query: neither it nor its document is locked.
        /// </summary>
        public bool AllowChangesOnQuery => !BloquearConsulta && Dashboard?.IsReadOnly != true;

        public bool DashboardAllowDataInput => Dashboard?.AdmiteDataInput == true;

        /// <summary>
        /// Whether the user may type data in the panel: one of its columns takes data input.
        /// </summary>
        public bool EsPanelDataInput => Consulta?.Columns.Any(c => c.DataInputType != ColumnDataInputType.None) == true;

        /// <summary>
        /// Whether the query has columns to show.
        /// </summary>
        public bool ConsultaBienDefinida => Consulta?.Columns.Count > 0;

        #region checks
        /// <summary>
        /// What keeps the panel's view from showing its result (null: nothing).
        /// </summary>
        public string TextoAdvertencia =>
            TipoPanel.EsGrafico() ? ComprobacionesGraficos(Consulta?.Columns, DataTable, TipoPanel)
            : TipoPanel.EsMapa() ? ComprobacionesMapas(Consulta?.Columns, DataTable, TipoPanel)
            : TipoPanel == PanelType.Scheduler ? ComprobacionesDeSchedule(Consulta?.Columns)
            : null;

        /// <summary>
        /// A chart draws its visible indicators over its visible dimensions: it needs one of each,
        /// and a result holding its columns.
        /// </summary>
        public static string ComprobacionesGraficos(QueryColumnCollection columns, DataTable table, PanelType tipo)
        {
            if (columns == null || !columns.DimensionesUtiles().Any() || !columns.IndicadoresUtiles().Any())
                return Language.Literals.TheChartNeedsADimensionAndAnIndicator;
            return ComprobarResultado(columns, table);
        }

        /// <summary>
        /// A map takes its dimensions and indicators from a result holding its columns.
        /// </summary>
        public static string ComprobacionesMapas(QueryColumnCollection columns, DataTable table, PanelType tipo) => ComprobarResultado(columns, table);

        /// <summary>
        /// A scheduler places each row on the date of its first date dimension.
        /// </summary>
        public static string ComprobacionesDeSchedule(QueryColumnCollection columns) =>
            columns?.DimensionsOfType<DateTime>().Any() == true ? null : Language.Literals.TheSchedulerNeedsADateDimension;

        static string ComprobarResultado(QueryColumnCollection columns, DataTable table)
        {
            var missing = table == null ? null : columns?.FirstOrDefault(c => !table.Columns.Contains(c.AliasInterno));
            return missing == null ? null : string.Format(Language.Literals.TheResultDoesNotHoldTheColumnParameter, missing.AliasInterno);
        }
        #endregion

        #region selection
        [JsonIgnore]
        public IEnumerable<DataRow> RowsSeleccionadas { get; set; }
        [JsonIgnore]
        public IEnumerable<object> ValoresSeleccionados { get; set; }

        public bool TieneSeleccion => RowsSeleccionadas?.Any() == true;

        /// <summary>
        /// The selected rows as the views of the result's default view show them.
        /// </summary>
        public IEnumerable<DataRowView> RowViewsSeleccionadas
        {
            get
            {
                var rows = new HashSet<DataRow>(RowsSeleccionadas ?? Enumerable.Empty<DataRow>());
                return DataTable?.DefaultView.Cast<DataRowView>().Where(v => rows.Contains(v.Row)) ?? Enumerable.Empty<DataRowView>();
            }
        }
        #endregion

        #region execution
        public event EstadoCambiadoEventHandler EstadoCambiado;
        /// <summary>
        /// Raised when a run of the query ends, with its result or its error.
        /// </summary>
        public event EventHandler QueryUpdated;

        PanelState _Estado;
        [JsonIgnore]
        public PanelState Estado
        {
            get => _Estado;
            private set
            {
                if (_Estado == value) return;
                _Estado = value;
                EstadoCambiado?.Invoke(this, EventArgs.Empty);
            }
        }

        [JsonIgnore]
        public DataTable DataTable { get; private set; }
        [JsonIgnore]
        public string TextoError { get; private set; }

        /// <summary>
        /// The table the panel's view shows: its last result (a chart with its arguments swapped
        /// draws the same table the other way).
        /// </summary>
        [JsonIgnore]
        public DataTable DataTableActivo => DataTable;

        /// <summary>
        /// The statements the data typed in the panel ran, with their values, the latest last.
        /// </summary>
        [JsonIgnore]
        public System.Text.StringBuilder LogDataInput { get; } = new System.Text.StringBuilder();

        /// <summary>
        /// Writes the data typed in the panel back: its business actions run on the catalog's
        /// data source, the first once, the one for rows once for each row added or changed (its
        /// columns' values as parameters named after them), the last once; then the typed data is
        /// the panel's own. When one fails, the user is told, the error is logged and the typed
        /// data stays as typed.
        /// </summary>
        public void AceptarCambios()
        {
            var engine = (Consulta.Catalog ?? Dashboard?.Catalogo).EngineContext();
            var rows = DataTable?.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified).ToList() ?? new List<DataRow>();
            try
            {
                RunDataInputAction(engine, DataInputAccionDeNegocioAlPrincipio, null);
                foreach (var row in rows) RunDataInputAction(engine, DataInputAccionDeNegocioParaRows, row);
                RunDataInputAction(engine, DataInputAccionDeNegocioAlFinal, null);
            }
            catch (Exception ex)
            {
                LogDataInput.AppendLine(ex.Message);
                UserInteraction.Box(ex);
                return;
            }
            DataTable?.AcceptChanges();
        }

        void RunDataInputAction(EngineContext engine, string sql, DataRow row)
        {
            if (sql.IsNullOrEmpty()) return;
            var values = row?.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c] == DBNull.Value ? null : row[c]);
            LogDataInput.AppendLine(sql);
            foreach (var v in values ?? new Dictionary<string, object>()) LogDataInput.AppendLine($"  @{v.Key} = {v.Value}");
            engine.ExecuteNonQuery(sql, values);
        }

        /// <summary>
        /// Drops the data typed in the panel since its result was read or last accepted.
        /// </summary>
        public void DescartarCambios() => DataTable?.RejectChanges();

        /// <summary>
        /// The runs of the panel's query in this session, the latest last.
        /// </summary>
        [JsonIgnore]
        public List<SydadexSqlExecutionRequest> SydadexSqlRequests { get; } = new List<SydadexSqlExecutionRequest>();

        /// <summary>
        /// The latest run: its request and, when it failed, its error.
        /// </summary>
        [JsonIgnore]
        public DataPanelLog UltimoLog { get; private set; }

        /// <summary>
        /// Whether the query is to run: it has columns and has not run yet.
        /// </summary>
        public bool TieneQueEjecutarse() => ConsultaBienDefinida && (Estado == PanelState.Undefined || Estado == PanelState.Pending);

        /// <summary>
        /// Runs the query's Sydadex SQL on its dashboard's active data source (its own connection
        /// in the Custom mode), else its catalog's, away from the caller's thread; the result (or
        /// the error's text) stays in the panel.
        /// </summary>
        public async Task ExcuteAsync()
        {
            var catalog = Consulta.Catalog ?? Dashboard?.Catalogo;
            var sql = Consulta.SydadexSqlSinGuids();
            var dataSource = Dashboard?.DataSourceActivo() ?? catalog?.ActiveDataSource();
            var request = new SydadexSqlExecutionRequest(sql, dataSource);
            SydadexSqlRequests.Add(request);
            Estado = PanelState.Executing;
            try
            {
                DataTable = await Task.Run(() => catalog.ExecuteQuery(sql, dataSource));
                TextoError = null;
                UltimoLog = new DataPanelLog(request, null);
                Estado = PanelState.Updated;
            }
            catch (Exception ex)
            {
                TextoError = ex.Message;
                UltimoLog = new DataPanelLog(request, ex);
                Estado = PanelState.UpdatedWithErrors;
            }
            QueryUpdated?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Takes the settings and the query of another panel (a pasted one); its query runs again.
        /// </summary>
        public void CopyPanelProperties(DataPanel panel)
        {
            panel.SydadexSerialize().SydadexDeserializeInto(this, null);
            Estado = PanelState.Pending;
        }

        /// <summary>
        /// A copy of the panel for the same sheet, not yet in it.
        /// </summary>
        public DataPanel Duplicar()
        {
            var copy = this.SydadexClone();
            copy.SetSheet(_Sheet);
            return copy;
        }

        public void Eliminar() => (_Sheet as Sheet)?.Paneles.Remove(this);

        /// <summary>
        /// What the panel is and holds at a time, shown to find out why it shows what it shows.
        /// </summary>
        [SDL("PANEL DEBUG")]
        public class PanelDebug
        {
            public PanelDebug(DataPanel panel)
            {
                Nombre = panel.Nombre;
                TipoPanel = panel.TipoPanel;
                Estado = panel.Estado;
                SydadexSql = panel.Consulta?.SydadexSqlSinGuids();
                TextoError = panel.TextoError;
                Filas = panel.DataTable?.Rows.Count ?? 0;
            }

            public string Nombre { get; set; }
            public PanelType TipoPanel { get; set; }
            public PanelState Estado { get; set; }
            public string SydadexSql { get; set; }
            public string TextoError { get; set; }
            public int Filas { get; set; }
        }
    }
}
