/*
 * Binds one DataPanel and its PanelView for WPF. Most properties forward to the panel and raise a
 * change notification, and Comando instances route menu actions to dialogs, clipboard copies and
 * query reruns. The panel's state and query-updated events, plus the query's final-filter and
 * predicate events, become property notifications so bindings refresh after each run. Selection
 * arriving from the view is kept only while the panel data is Updated or UpdatedWithErrors, and
 * selection totals are cached against the last selection reference. The panel must be set before
 * query events are subscribed, and ClearResources undoes the wiring.
 */
using ValmeZo;
using ValmeZo.Language;
using ValmeZo.Messaging;
using ValmeZo.Model;
using Sydadex.Sql;
using Sydadex.Sql.Exceptions;
using DorsaVel;
using DorsaVel.Data;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using DevExpress.Xpf.Charts;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BellaLin.View;

/// <summary>
/// ModelView del Panel;
/// </summary>

public class PanelViewModel : NotifyPropertyChanged
{
    DataPanel __Panel;
    /// <summary>
    /// Swapping the panel moves both event subscriptions. Handlers are detached from the old panel
    /// before the field changes and attached to the new one after, so a replaced or cleared panel
    /// (ClearResources sets null) no longer notifies this view model. Removal works with fresh
    /// delegate instances because delegates compare equal by target and method.
    /// </summary>
    internal virtual DataPanel _Panel
    {
        get => __Panel;

        set
        {
            DataPanel.EstadoCambiadoEventHandler EstadoChangedHandler = OnStatusChanged;
            EventHandler QueryUpdatedHandler = OnQueryUpdated;
            var panelEnlazado = __Panel;
            if (panelEnlazado != null)
            {
                panelEnlazado.EstadoCambiado -= EstadoChangedHandler;
                panelEnlazado.QueryUpdated -= QueryUpdatedHandler;
            }

            __Panel = value;
            panelEnlazado = __Panel;
            if (panelEnlazado != null)
            {
                panelEnlazado.EstadoCambiado += EstadoChangedHandler;
                panelEnlazado.QueryUpdated += QueryUpdatedHandler;
            }
        }
    }

    #region Propiedades
    public DataPanel Panel => _Panel;
    /// <summary>
    /// Reads through Panel, so the CanExecute checks below test Panel for null first and their
    /// short-circuit never reaches Dashboard without a panel.
    /// </summary>
    public Dashboard Dashboard => Panel.Dashboard;
    public PanelView Vista => _Vista;
    readonly PanelView _Vista;
    #endregion

    #region Constructor
    /// <summary>
    /// The commands are built before the panel is stored, so each CanExecute that reads the panel
    /// guards against a null Panel. The panel must be assigned before SubscribeQueryEvents, because
    /// Query and MultiPredicado reach the query through Panel.Consulta.
    /// </summary>
    public PanelViewModel(DataPanel panel, PanelView vista)
    {
        _AceptarCambiosCommand = new Comando(_ =>
        {
            Panel.AceptarCambios();
        }, _ =>
        {
            // Accepting changes is offered only when the panel names at least one data input
            // business action: per row, at the start or at the end.
            return Panel is not null && (!string.IsNullOrEmpty(Panel.DataInputAccionDeNegocioParaRows) || !string.IsNullOrEmpty(Panel.DataInputAccionDeNegocioAlPrincipio) || !string.IsNullOrEmpty(Panel.DataInputAccionDeNegocioAlFinal));
        });

        _DescartarCambiosCommand = new Comando(_ =>
        {
            Panel.DescartarCambios();
        });

        PropiedadesConsultaCommand = new Comando(_ =>
        {
            PropiedadesConsulta(VistasPropiedadesPanel.General);
        }, _ =>
        {
            // The editing commands that follow share one rule: a panel must exist and the
            // dashboard must not be read-only.
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        OpenChartSettingsCommand = new Comando(_ =>
        {
            PropiedadesConsulta(VistasPropiedadesPanel.ChartSettings);
        }, _ =>
        {
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        EditarConsultaCommand = new Comando(_ =>
        {
            EditarConsulta();
        }, _ =>
        {
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        ManageFiltersCommand = new Comando(_ =>
        {
            ManageFilters();
        }, _ =>
        {
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        ManageBundledCommand = new Comando(_ =>
        {
            ManageBundled();
        }, _ =>
        {
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        NuevaColumnaCalculadaCommand = new Comando(_ =>
        {
            Columns().NuevaColumnaCalculada();
        }, _ =>
        {
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        VerSQLCommand = new Comando(_ =>
        {
            ViewSql();
        }, _ =>
        {
            // Enabled only after an execution has left a log that carries a SQL request; a null at
            // any step of the chain disables it.
            return Panel?.UltimoLog?.SydadexSqlExecutionRequest is not null;
        });

        VerHistorialCommand = new Comando(_ =>
        {
            PanelExecutionHistory.Show(Panel.SydadexSqlRequests);
        });

        LimpiarSeleccionCommand = new Comando(_ =>
        {
            LimpiarSeleccion();
        });

        CopiarCommand = new Comando(_ =>
        {
            CopyDefaultType();
        });

        CopyAsImageCommand = new Comando(_ =>
        {
            Copy(CopyTypes.Image);
        });

        CopyAsTableCommand = new Comando(_ =>
        {
            Copy(CopyTypes.Table);
        });

        CopyAsTextCommand = new Comando(_ =>
        {
            Copy(CopyTypes.Text);
        });

        CopiarComoServicioCommand = new Comando(_ =>
        {
            CopiarComoServicio();
        }, _ =>
        {
            // Copying as a service URL needs a dashboard with no active data source and a catalog
            // that uses server endpoints.
            return Panel is not null && Dashboard.DataSourceActivo() is null && Dashboard.Catalogo.UsesServerEndPoints();
        });

        PastePanelCommand = new Comando(_ =>
        {
            PastePanel();
        }, _ =>
        {
            // Pasting depends only on the clipboard holding data under the format named after the
            // DataPanel type, which CopyDefaultType writes.
            return Clipboard.ContainsData(typeof(DataPanel).ToString());
        });

        MaximizeMinimizeCommand = new Comando(_ =>
        {
            Vista.MaximizeMinimize();
        });

        ReejecutarConsultaCommand = new Comando(_ =>
        {
            ReejecutarConsulta();
        });

        AbrirMenuConsultaCommand = new Comando(_ =>
        {
            Vista.AbrirMenuConsulta();
        });

        ClearQueryCommand = new Comando(_ =>
        {
            ClearQuery();
        });

        CerrarCommand = new Comando(_ =>
        {
            Vista.Cerrar();
        }, _ =>
        {
            return Panel is not null && !Dashboard.IsReadOnly;
        });

        GetPanelDebugCommand = new Comando(_ =>
        {
            ShowPanelDebug();
        }, _ =>
        {
            // Debug output is reachable only while the Control key is held when CanExecute is
            // evaluated.
            return Device.IsControlKeyDown;
        });

        ShowErrorDetailsCommand = new Comando(_ =>
        {
            PanelTexto.Show(Panel.UltimoLog?.Exception.FullStackTrace(), true);
        }, _ =>
        {
            return Panel?.UltimoLog?.Exception is not null;
        });

        // Panel first, then view, then query events: SubscribeQueryEvents reads the query through
        // the panel just stored.
        _Panel = panel;
        _Vista = vista;
        SubscribeQueryEvents();
    }
    #endregion

    #region Eventos de la consulta del panel
    /// <summary>
    /// Both subscriptions target the current Query. The Query setter calls this after the new query
    /// is in place.
    /// </summary>
    void SubscribeQueryEvents()
    {
        Query.FinalFilterChanged += OnFinalFilterChanged;
        MultiPredicado().Predicados.CollectionChanged += OnPredicatesCollectionChanged;
    }

    /// <summary>
    /// Must run while the old query is still reachable through Panel.Consulta. Otherwise the
    /// handlers would be removed from the new query and stay attached to the old one.
    /// </summary>
    void UnsubscribeQueryEvents()
    {
        Query.FinalFilterChanged -= OnFinalFilterChanged;
        MultiPredicado().Predicados.CollectionChanged -= OnPredicatesCollectionChanged;
    }

    /// <summary>
    /// Toggles the filter area on its own. Removing the last predicate (count 0 after Remove or
    /// Reset) hides it unless a top filter or final filter remains, since HasFilters covers those
    /// too. Adding the first predicate (count 1 after Add) shows it. Other changes leave
    /// MostrarFiltros as the user set it.
    /// </summary>
    void OnPredicatesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {        
        if (MultiPredicado().Predicados.Count == 0 && (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset))
        {
            MostrarFiltros = HasFilters;
        }
        else if (MultiPredicado().Predicados.Count == 1 && e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            MostrarFiltros = true;
        }

        // HasFilters is raised after every collection change, whichever branch ran.
        RaisePropertyChanged(nameof(HasFilters));
    }

    void OnFinalFilterChanged(object sender, EventArgs e)
    {
        RaisePropertyChanged(nameof(FinalFilter));
        RaisePropertyChanged(nameof(HasFilters));
    }

    void OnStatusChanged(object sender, EventArgs e)
    {
        RaisePropertyChanged(nameof(Estado));
    }

    /// <summary>
    /// After a run every data-derived property is refreshed.
    /// </summary>
    void OnQueryUpdated(object sender, EventArgs e)
    {
        RaiseEstadoChanged();
        RaisePropertyChanged(nameof(DataTable));
        RaisePropertyChanged(nameof(DataTableActivo));
        RaisePropertyChanged(nameof(RowsSeleccionadas));
        RaisePropertyChanged(nameof(NumCeldasSeleccionadas));
        RaisePropertyChanged(nameof(QueryHasBundledColumns));
        RaisePropertyChanged(nameof(QueryIsBundled));

        // The selection is reapplied to the view and the view redrawn only when the panel reached
        // Updated, not after errors.
        if (Panel.Estado == PanelState.Updated)
        {
            Vista.EstablecerSeleccionEnVistaActual();
            Vista.ActualizarVistaActual();
        }
    }

    /// <summary>
    /// ShowErrorDetailsCommand is re-evaluated here because its CanExecute depends on the exception
    /// in the latest log, which changes with the state.
    /// </summary>
    void RaiseEstadoChanged()
    {
        RaisePropertyChanged(nameof(Estado));
        RaisePropertyChanged(nameof(TextoError));
        RaisePropertyChanged(nameof(TextoAdvertencia));
        ShowErrorDetailsCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Re-evaluates the commands whose availability depends on panel or dashboard data: data input
    /// business actions, the last SQL log and the dashboard data source.
    /// </summary>
    protected override void RaiseCommandsCanExecuteChanged()
    {
        AceptarCambiosCommand.RaiseCanExecuteChanged();
        VerSQLCommand.RaiseCanExecuteChanged();
        CopiarComoServicioCommand.RaiseCanExecuteChanged();
    }
    #endregion

    #region Métodos internos
    /// <summary>
    /// Selections coming from the view are dropped while TipoPanel is switching views. They are
    /// also dropped unless the data is Updated or UpdatedWithErrors, so a half-built view cannot overwrite
    /// the stored selection.
    /// </summary>
    internal void SetSelection(IEnumerable<DataRow> rows)
    {
        var estadoActual = Panel.Estado;
        // CambiandoPanel is true only inside the TipoPanel setter, so rows the view reports while
        // it switches views are discarded.
        if (CambiandoPanel == false & (estadoActual == PanelState.Updated | estadoActual == PanelState.UpdatedWithErrors))
            RowsSeleccionadas = rows;
    }
    #endregion

    #region Propiedades
    /// <summary>
    /// Cached view-model collection, paired with the column collection it was built from. Comparing
    /// _LastColumnsModels to Columns() by reference detects a replaced query.
    /// </summary>
    QueryColumnViewModelCollection _ColumnsViewModels; // Lazy
    QueryColumnCollection _LastColumnsModels;

    public QueryColumnViewModelCollection ColumnsViewModels
    {
        get
        {
            // Rebuilt on first access or when the query's column collection is a different
            // instance, as after EditarConsulta assigns a new Query. Events move from the old
            // collection to the new one and the old view models are unlinked, so a stale
            // collection stops raising warning changes.
            if (_ColumnsViewModels == null || _LastColumnsModels != Columns())
            {
                if (_LastColumnsModels != null)
                {
                    _LastColumnsModels.ColumnVisibilityChanged -= OnColumnVisibilityChanged;
                    _LastColumnsModels.ViewModels().ColumnTypeChanged -= OnColumnTypeChanged;
                }
                DesvincularColumnsViewModels();
                _LastColumnsModels = Columns();
                _LastColumnsModels.ColumnVisibilityChanged += OnColumnVisibilityChanged;
                _LastColumnsModels.ViewModels().ColumnTypeChanged += OnColumnTypeChanged;
                _ColumnsViewModels = Columns().ViewModels();
            }
            return _ColumnsViewModels;
        }
    }

    void DesvincularColumnsViewModels()
    {
        if (_LastColumnsModels != null)
        {
            _LastColumnsModels.DesVincular();
        }
    }

    /// <summary>
    /// Column type and visibility changes can both alter the panel warning text, so each only
    /// re-raises TextoAdvertencia.
    /// </summary>
    void OnColumnTypeChanged(object sender, EventArgs e)
    {
        RaiseWarningChanged();
    }

    void OnColumnVisibilityChanged(object sender, EventArgs e)
    {
        RaiseWarningChanged();
    }

    void RaiseWarningChanged()
    {
        RaisePropertyChanged(nameof(TextoAdvertencia));
    }

    /// <summary>
    /// Set for the duration of the TipoPanel setter, while the view rebuilds for the new type.
    /// </summary>
    bool CambiandoPanel;

    public PanelType TipoPanel
    {
        get
        { return Panel.TipoPanel; }

        set
        {
            // Setting the same type does nothing. Order matters. The model type changes first.
            // DataTableActivo is raised before the view switches, so the new view binds to the
            // matching table. The stored selection is pushed into the new view before the
            // dependent type flags are refreshed.
            if (TipoPanel != value)
            {
                CambiandoPanel = true;
                Panel.TipoPanel = value;
                RaisePropertyChanged(nameof(DataTableActivo));
                Vista.EstablecerTipoPanel(value);
                RaisePropertyChanged(nameof(TipoPanel));
                Vista.EstablecerSeleccionEnVistaActual();
                RaisePropertyChanged(nameof(AngulosVelocimetro));
                RaisePropertyChanged(nameof(SePermiteIntercambiarArgumentos));
                RaisePropertyChanged(nameof(GraficoMostrarBarrasHorizontalmente));
                RaisePropertyChanged(nameof(SePermiteMarcadores));
                RaisePropertyChanged(nameof(EsGraficoXY));
                RaisePropertyChanged(nameof(TipoPanelEsTabla));
                RaisePropertyChanged(nameof(TipoPanelEsGridControl));
                RaisePropertyChanged(nameof(TipoPanelEsGrafico));
                RaisePropertyChanged(nameof(TipoPanelEsVelocimetro));
                RaisePropertyChanged(nameof(TipoPanelEsMapa));
                RaisePropertyChanged(nameof(TipoPanelTieneOpciones));
                RaisePropertyChanged(nameof(TextoAdvertencia));
                RaisePropertyChanged(nameof(TextoError));
                CambiandoPanel = false;
            }
        }
    }

    /// <summary>
    /// Returns null when the panel has no query.
    /// </summary>
    public QueryColumnCollection Columns() => Query?.Columns;

    public MultiPredicate MultiPredicado() => Query?.Predicates;

    public ExpressionFilterable FinalFilter => Query?.FinalFilter;

    public PanelState Estado => Panel.Estado;

    public DataTable DataTable => Panel.DataTable;

    public DataTable DataTableActivo => Panel.DataTableActivo;

    public string TextoError => Panel.TextoError;

    public string TextoAdvertencia => Panel.TextoAdvertencia;

    /// <summary>
    /// The ValoresSeleccionados instance that SumatorioSeleccion last summed. The numeric list and
    /// the sum are cached against this reference.
    /// </summary>
    IEnumerable<object> _UltimaSeleccion;
    IEnumerable<object> _ValoresNumericosSeleccionados;

    /// <summary>
    /// Representa los valores que se han seleccionado de los que se pueden sumar
    /// </summary>
    public IEnumerable<object> ValoresNumericosSeleccionados
    {
        get
        {
            if (ValoresSeleccionados is null)
            {
                return Array.Empty<object>();
            }
            else
            {
                // Compares references. _UltimaSeleccion is updated only by SumatorioSeleccion, so
                // the filtered list is rebuilt on each read until the sum has been read for the
                // current selection.
                if (_UltimaSeleccion != ValoresSeleccionados)
                {
                    // Keeps the non-null values whose runtime type is numeric. A selection of 5,
                    // "a", null and 2.5 yields 5 and 2.5. ToList fixes the result so later
                    // enumerations do not rerun the filter.
                    _ValoresNumericosSeleccionados = ValoresSeleccionados.Where(v => v is not null && v.GetType().IsNumericType()).ToList();
                }
                return _ValoresNumericosSeleccionados;
            }
        }
    }

    double _SumatorioSeleccion;

    public double SumatorioSeleccion
    {
        get
        {
            // Adds with Visual Basic late-bound addition and converts the result to double, so
            // mixed numeric types add the way VB adds them: 5 and 2.5 give 7.5. A null selection
            // sums the empty list and gives 0.
            if (_UltimaSeleccion != ValoresSeleccionados)
            {
                _SumatorioSeleccion = 0d;
                foreach (var item in ValoresNumericosSeleccionados)
                    _SumatorioSeleccion = Conversions.ToDouble(Operators.AddObject(_SumatorioSeleccion, item));
                _UltimaSeleccion = ValoresSeleccionados;
            }
            return _SumatorioSeleccion;
        }
    }

    public double PromedioSeleccion
    {
        get
        {
            // Returns 0 when there are no numeric values instead of dividing by zero, which with
            // doubles would give NaN. A sum of 7.5 over 2 values gives 3.75.
            if (NumValoresNumericosSeleccionados > 0)
                return SumatorioSeleccion / NumValoresNumericosSeleccionados;
            else
                return 0;
        }
    }

    public int NumCeldasSeleccionadas
    {
        get
        {
            // The count falls back in order. It uses the selected values if there are any.
            // Otherwise it uses the rows the data grid currently shows, when that grid is the
            // loaded active view, so grid filtering is reflected. Otherwise it uses every row of
            // the panel's DataTable.
            if (!ValoresSeleccionados.IsNullOrEmpty())
            {
                return ValoresSeleccionados.Count();
            }
            else if (Vista.ActualView != null && Vista.ActualView == Vista.DataGridView && Vista.DataGridView.IsLoaded)
            {
                return Vista.DataGridView.CurrentRowsCount();
            }
            else
            {
                return DataTable.Rows.Count;
            }
        }
    }

    public int NumValoresNumericosSeleccionados => ValoresNumericosSeleccionados.Count();

    public string Nombre
    {
        get => Panel.Nombre;

        set
        {
            Panel.Nombre = value;
            RaisePropertyChanged(nameof(Nombre));
        }
    }

    public Query Query
    {
        get => Panel.Consulta;

        // Query events move from the old query to the new one around the assignment. The order is
        // required because both helpers reach the query through Panel.Consulta.
        set
        {
            UnsubscribeQueryEvents();
            Panel.Consulta = value;
            SubscribeQueryEvents();
            RaisePropertyChanged(nameof(Query));
        }
    }

    public bool AllowChanges => Panel.AllowChangesOnQuery;

    public bool DashboardIsReadOnly => Dashboard.IsReadOnly;

    public IEnumerable<DataRow> RowsSeleccionadas
    {
        get => Panel.RowsSeleccionadas;
        set
        {
            Panel.RowsSeleccionadas = value;
            RaisePropertyChanged(nameof(RowsSeleccionadas));
            // The enclosing SheetView, when there is one, re-evaluates its clear-selection
            // command, because whether there is anything to clear has just changed.
            var x = Vista.LogicalTreeAncestor<SheetView>();
            if (x is not null)
                x.ClearSelectionCommand.RaiseCanExecuteChanged();
        }
    }

    public IEnumerable<object> ValoresSeleccionados
    {
        get => Panel.ValoresSeleccionados;
        set
        {
            var estadoActual = Panel.Estado;
            // Assignments are ignored unless the data is Updated or UpdatedWithErrors. The totals and counts
            // below are then left unchanged as well.
            if (estadoActual == PanelState.Updated | estadoActual == PanelState.UpdatedWithErrors)
            {
                // Every selection-derived value is raised too, so bound sum, average and count
                // displays recompute from the new values.
                Panel.ValoresSeleccionados = value;
                RaisePropertyChanged(nameof(ValoresSeleccionados));
                RaisePropertyChanged(nameof(SumatorioSeleccion));
                RaisePropertyChanged(nameof(PromedioSeleccion));
                RaisePropertyChanged(nameof(NumCeldasSeleccionadas));
                RaisePropertyChanged(nameof(NumValoresNumericosSeleccionados));
            }
        }
    }

    public bool PermitirMoverColumnas
    {
        get => Panel.PermitirMoverColumnas;
        set
        {
            Panel.PermitirMoverColumnas = value;
            RaisePropertyChanged(nameof(PermitirMoverColumnas));
        }
    }

    public bool TablaPermitirOrdenar
    {
        get => Panel.TablaPermitirOrdenar;
        set
        {
            Panel.TablaPermitirOrdenar = value;
            RaisePropertyChanged(nameof(TablaPermitirOrdenar));
        }
    }

    public bool TablaPermitirFiltrarResultado
    {
        get => Panel.TablaPermitirFiltrarResultado;
        set
        {
            Panel.TablaPermitirFiltrarResultado = value;
            RaisePropertyChanged(nameof(TablaPermitirFiltrarResultado));
        }
    }

    public bool TablaCombinarCeldas
    {
        get => Panel.TablaCombinarCeldas;
        set
        {
            Panel.TablaCombinarCeldas = value;
            RaisePropertyChanged(nameof(TablaCombinarCeldas));
        }
    }

    public bool TablaMostrarLineasVerticales
    {
        get => Panel.TablaMostrarLineasVerticales;
        set
        {
            Panel.TablaMostrarLineasVerticales = value;
            RaisePropertyChanged(nameof(TablaMostrarLineasVerticales));
        }
    }

    public bool TablaMostrarLineasHorizontales
    {
        get => Panel.TablaMostrarLineasHorizontales;
        set
        {
            Panel.TablaMostrarLineasHorizontales = value;
            RaisePropertyChanged(nameof(TablaMostrarLineasHorizontales));
        }
    }

    public bool TablaMostrarAgrupamiento
    {
        get => Panel.TablaMostrarAgrupamiento;
        set
        {
            Panel.TablaMostrarAgrupamiento = value;
            RaisePropertyChanged(nameof(TablaMostrarAgrupamiento));
        }
    }

    public TableTotalSummaryLocation TableTotalSummaryLocation
    {
        get => Panel.TableTotalSummaryLocation;
        set
        {
            Panel.TableTotalSummaryLocation = value;
            RaisePropertyChanged(nameof(TableTotalSummaryLocation));
        }
    }

    public bool TablaMostrarCabecerasColumnas
    {
        get => Panel.TablaMostrarCabecerasColumnas;
        set
        {
            Panel.TablaMostrarCabecerasColumnas = value;
            RaisePropertyChanged(nameof(TablaMostrarCabecerasColumnas));
        }
    }

    public bool TablaMostrarCabecerasFilas
    {
        get => Panel.TablaMostrarCabecerasFilas;
        set
        {
            Panel.TablaMostrarCabecerasFilas = value;
            RaisePropertyChanged(nameof(TablaMostrarCabecerasFilas));
        }
    }

    public bool TablaAjustarAncho
    {
        get => Panel.TablaAjustarAncho;
        set
        {
            Panel.TablaAjustarAncho = value;
            RaisePropertyChanged(nameof(TablaAjustarAncho));
        }
    }

    public bool TablaAlternarColorFilas
    {
        get => Panel.TablaAlternarColorFilas;
        set
        {
            Panel.TablaAlternarColorFilas = value;
            RaisePropertyChanged(nameof(TablaAlternarColorFilas));
        }
    }

    public bool TablaMostrarBusqueda
    {
        get => Panel.TablaMostrarBusqueda;
        set
        {
            Panel.TablaMostrarBusqueda = value;
            RaisePropertyChanged(nameof(TablaMostrarBusqueda));
        }
    }

    public PivotTableRowTotalsLocation PivotTableRowTotalsLocation
    {
        get => Panel.PivotTableRowTotalsLocation;
        set
        {
            Panel.PivotTableRowTotalsLocation = value;
            RaisePropertyChanged(nameof(PivotTableRowTotalsLocation));
            // PivotTableShowRowTotals is raised along with the location, so bindings to both are
            // read again after a location change.
            RaisePropertyChanged(nameof(PivotTableShowRowTotals));
        }
    }

    public PivotTableColumnTotalsLocation PivotTableColumnTotalsLocation
    {
        get => Panel.PivotTableColumnTotalsLocation;
        set
        {
            Panel.PivotTableColumnTotalsLocation = value;
            RaisePropertyChanged(nameof(PivotTableColumnTotalsLocation));
        }
    }

    public bool PivotTableShowRowGrandTotals
    {
        get => Panel.PivotTableShowRowGrandTotals;
        set
        {
            Panel.PivotTableShowRowGrandTotals = value;
            RaisePropertyChanged(nameof(PivotTableShowRowGrandTotals));
        }
    }

    public bool PivotTableShowRowTotals
    {
        get => Panel.PivotTableShowRowTotals;
        set
        {
            Panel.PivotTableShowRowTotals = value;
            RaisePropertyChanged(nameof(PivotTableShowRowTotals));
        }
    }

    public bool PivotTableShowColumnGrandTotals
    {
        get => Panel.PivotTableShowColumnGrandTotals;
        set
        {
            Panel.PivotTableShowColumnGrandTotals = value;
            RaisePropertyChanged(nameof(PivotTableShowColumnGrandTotals));
        }
    }

    public bool PivotTableShowColumnTotals
    {
        get => Panel.PivotTableShowColumnTotals;
        set
        {
            Panel.PivotTableShowColumnTotals = value;
            RaisePropertyChanged(nameof(PivotTableShowColumnTotals));
        }
    }

    public bool GraficoMostrarMarcadores
    {
        get => Panel.GraficoMostrarMarcadores;
        set
        {
            Panel.GraficoMostrarMarcadores = value;
            RaisePropertyChanged(nameof(GraficoMostrarMarcadores));
        }
    }

    public double ValorMaximoVelocimtro
    {
        get => Panel.ValorMaximoVelocimtro;
        set
        {
            Panel.ValorMaximoVelocimtro = value;
            RaisePropertyChanged(nameof(ValorMaximoVelocimtro));
        }
    }

    public double ValorMinimoVelocimtro
    {
        get => Panel.ValorMinimoVelocimtro;
        set
        {
            Panel.ValorMinimoVelocimtro = value;
            RaisePropertyChanged(nameof(ValorMinimoVelocimtro));
        }
    }

    public bool VoltearColoresVelocimetro
    {
        get => Panel.VoltearColoresVelocimetro;
        set
        {
            Panel.VoltearColoresVelocimetro = value;
            RaisePropertyChanged(nameof(VoltearColoresVelocimetro));
        }
    }

    public GaugeStyleTypes GaugeStyleType
    {
        get => Panel.GaugeStyleType;
        set
        {
            Panel.GaugeStyleType = value;
            RaisePropertyChanged(nameof(GaugeStyleType));
        }
    }

    public bool GraficoArgumentosIntercambiados
    {
        get => Panel.GraficoArgumentosIntercambiados;
        set
        {
            Panel.GraficoArgumentosIntercambiados = value;
            // DataTableActivo is raised before the flag itself because the active table is read
            // again after a swap.
            RaisePropertyChanged(nameof(DataTableActivo));
            RaisePropertyChanged(nameof(GraficoArgumentosIntercambiados));
        }
    }

    public bool GraficoMostrarEtiquetas
    {
        get => Panel.GraficoMostrarEtiquetas;
        set
        {
            Panel.GraficoMostrarEtiquetas = value;
            RaisePropertyChanged(nameof(GraficoMostrarEtiquetas));
        }
    }

    public bool GraficoMostrarLeyenda
    {
        get => Panel.GraficoMostrarLeyenda;
        set
        {
            Panel.GraficoMostrarLeyenda = value;
            RaisePropertyChanged(nameof(GraficoMostrarLeyenda));
        }
    }

    public bool GraficoAnimado
    {
        get => Panel.GraficoAnimado;
        set
        {
            Panel.GraficoAnimado = value;
            RaisePropertyChanged(nameof(GraficoAnimado));
        }
    }

    public bool GraficoMostrarLineasPosicion
    {
        get => Panel.GraficoMostrarLineasPosicion;
        set
        {
            Panel.GraficoMostrarLineasPosicion = value;
            RaisePropertyChanged(nameof(GraficoMostrarLineasPosicion));
        }
    }

    public bool GraficoPermitirNavegacionHorizontal
    {
        get => Panel.GraficoPermitirNavegacionHorizontal;
        set
        {
            Panel.GraficoPermitirNavegacionHorizontal = value;
            RaisePropertyChanged(nameof(GraficoPermitirNavegacionHorizontal));
        }
    }

    public bool GraficoPermitirNavegacionVertical
    {
        get => Panel.GraficoPermitirNavegacionVertical;
        set
        {
            Panel.GraficoPermitirNavegacionVertical = value;
            RaisePropertyChanged(nameof(GraficoPermitirNavegacionVertical));
        }
    }

    public bool GraficoCeroSiempreVisible
    {
        get => Panel.GraficoCeroSiempreVisible;
        set
        {
            Panel.GraficoCeroSiempreVisible = value;
            RaisePropertyChanged(nameof(GraficoCeroSiempreVisible));
        }
    }

    /// <summary>
    /// Read-only limits taken from the panel. No setter here raises them.
    /// </summary>
    public double? ChartMaxYValue => Panel.ChartMaxYValue;

    public double? ChartMinYValue => Panel.ChartMinYValue;

    public bool MapaMostrarEscala
    {
        get => Panel.MapaMostrarEscala;
        set
        {
            Panel.MapaMostrarEscala = value;
            RaisePropertyChanged(nameof(MapaMostrarEscala));
        }
    }

    public bool MapaMostrarControlesNavegacion
    {
        get => Panel.MapaMostrarControlesNavegacion;
        set
        {
            Panel.MapaMostrarControlesNavegacion = value;
            RaisePropertyChanged(nameof(MapaMostrarControlesNavegacion));
        }
    }

    public bool MapaMostrarCoordenadas
    {
        get => Panel.MapaMostrarCoordenadas;
        set
        {
            Panel.MapaMostrarCoordenadas = value;
            RaisePropertyChanged(nameof(MapaMostrarCoordenadas));
        }
    }

    public double? MapaShapeValorMaximo
    {
        get => Panel.MapaShapeValorMaximo;
        set
        {
            Panel.MapaShapeValorMaximo = value;
            RaisePropertyChanged(nameof(MapaShapeValorMaximo));
        }
    }

    public double? MapaShapeValorMinimo
    {
        get => Panel.MapaShapeValorMinimo;
        set
        {
            Panel.MapaShapeValorMinimo = value;
            RaisePropertyChanged(nameof(MapaShapeValorMinimo));
        }
    }

    public int MapaShapeNumColores
    {
        get => Panel.MapaShapeNumColores;
        set
        {
            Panel.MapaShapeNumColores = value;
            RaisePropertyChanged(nameof(MapaShapeNumColores));
        }
    }
    public int MapaShapeNumEscalas
    {
        get => Panel.MapaShapeNumEscalas;
        set
        {
            Panel.MapaShapeNumEscalas = value;
            RaisePropertyChanged(nameof(MapaShapeNumEscalas));
        }
    }

    public bool MapCircleCalculateSizeFromIndicator
    {
        get => Panel.MapCircleCalculateSizeFromIndicator;
        set
        {
            Panel.MapCircleCalculateSizeFromIndicator = value;
            RaisePropertyChanged(nameof(MapCircleCalculateSizeFromIndicator));
        }
    }

    public RangeChartType RangoTipoGrafico
    {
        get => Panel.RangoTipoGrafico;
        set
        {
            Panel.RangoTipoGrafico = value;
            RaisePropertyChanged(nameof(RangoTipoGrafico));
        }
    }

    public SchedulerViewType SchedulerView
    {
        // Without scheduler properties the getters report the Calendarios and ResourcesAsColumns
        // defaults. The setters create the properties object on first write so the chosen value is
        // stored.
        get => Panel.SchedulerProperties is null ? SchedulerViewType.Calendarios : Panel.SchedulerProperties.View;
        set
        {
            if (Panel.SchedulerProperties is null)
            {
                Panel.SchedulerProperties = new SchedulerProperties();
            }
            Panel.SchedulerProperties.View = value;
            RaisePropertyChanged(nameof(SchedulerView));
        }
    }

    public SchedulerRepresentationMode SchedulerRepresentationMode
    {
        get => Panel.SchedulerProperties is null ? SchedulerRepresentationMode.ResourcesAsColumns : Panel.SchedulerProperties.RepresentationMode;
        set
        {
            if (Panel.SchedulerProperties is null)
            {
                Panel.SchedulerProperties = new SchedulerProperties();
            }
            Panel.SchedulerProperties.RepresentationMode = value;
            RaisePropertyChanged(nameof(SchedulerRepresentationMode));
        }
    }

    public bool DashboardAllowDataInput => Panel.DashboardAllowDataInput;

    public bool EsPanelDataInput => Panel.EsPanelDataInput;

    /// <summary>
    /// Raised after panel or report properties change, since these flags depend on both the panel
    /// and the dashboard.
    /// </summary>
    internal void RaiseDataInputPropertiesChanged()
    {
        RaisePropertyChanged(nameof(EsPanelDataInput));
        RaisePropertyChanged(nameof(ActualDataInputAdmiteInsertar));
        RaisePropertyChanged(nameof(ActualDataInputAdmiteEliminar));
    }

    /// <summary>
    /// Insert and delete are allowed only when the dashboard allows data input and the panel itself
    /// admits the operation.
    /// </summary>
    public bool ActualDataInputAdmiteInsertar => DashboardAllowDataInput && Panel.DataInputAdmiteInsertar;

    public bool ActualDataInputAdmiteEliminar => DashboardAllowDataInput && Panel.DataInputAdmiteEliminar;

    public bool HasFilters
    {
        // Any predicate, a top filter or a final filter counts as a filter.
        get => MultiPredicado().Predicados.Count > 0 || Query.IsUsingTopFilter || Query.FinalFilter is not null;
    }

    /// <summary>
    /// Height of the filter row. MostrarFiltros writes it when filters are shown or hidden.
    /// </summary>
    public GridLength RowZeroHeight
    {
        get { return _RowZeroHeight; }
        set
        {
            _RowZeroHeight = value;
        }
    }
    /// <summary>
    /// Row height saved when the filters are hidden and restored when they are shown again.
    /// </summary>
    private GridLength lastHeigth = default;
    private GridLength _RowZeroHeight = default;

    public bool MostrarFiltros
    {
        get
        {
            return Panel.MostrarFiltros;
        }
        set
        {
            // == binds tighter than &, so the height is saved only when the filters are currently
            // shown and are being hidden. Hiding sets the row to Auto. Showing restores the saved
            // height, which stays default until a hide has happened. Example: shown at 80, hidden
            // → 80 saved and row Auto; shown again → row 80.
            if (MostrarFiltros & value == false)
            {
                lastHeigth = RowZeroHeight;
            }
            Panel.MostrarFiltros = value;
            RowZeroHeight = value ? lastHeigth : GridLength.Auto;
            RaisePropertyChanged(nameof(MostrarFiltros));
        }
    }

    public PredefinedPalette PredefinedPalette
    {
        // Maps between the panel's ChartPalette and the DevExpress PredefinedPalette through
        // ChartPaletteConverter in both directions. The setter goes through an integer before
        // casting back to ChartPalette.
        get => (PredefinedPalette)ChartPaletteConverter.Convert(Panel.GraficoPaletaColoresEfectiva);

        set
        {
            Panel.GraficoPaletaColoresEfectiva = (ChartPalette)Conversions.ToInteger(ChartPaletteConverter.Convert(value)); 
            RaisePropertyChanged(nameof(PredefinedPalette));
        }
    }

    /// <summary>
    /// Called when report-level settings may have changed. It refreshes the palette, permission and
    /// data input bindings, the column font properties and whether the query can be edited.
    /// </summary>
    public void NotifyPropertiesLinkedToReportMayHaveChanged()
    {
        RaisePropertyChanged(nameof(PredefinedPalette));
        RaisePropertyChanged(nameof(AllowChanges));
        RaisePropertyChanged(nameof(DashboardIsReadOnly));
        RaiseDataInputPropertiesChanged();
        NotifyReportFontPropertiesMightHaveChanged();
        EditarConsultaCommand.RaiseCanExecuteChanged();
    }

    public AngulosVelocimetro AngulosVelocimetro => TipoPanel.FormaVelocimetro();

    /// <summary>
    /// Devuelve True si en el grupo de columnas se pueden poner los argumentos al final o detrás de los indicadores
    /// </summary>
    public bool SePermiteIntercambiarArgumentos => TipoPanel.PermiteIntercambiarArgumentos();

    /// <summary>
    /// The chart's bars lie horizontally (the horizontal bar types).
    /// </summary>
    public bool GraficoMostrarBarrasHorizontalmente => TipoPanel is PanelType.BarsHorizontal or PanelType.BarsHorizontalStacked or PanelType.BarsHorizontalFullStacked;

    /// <summary>
    /// The chart's series may show markers on their points (lines and areas).
    /// </summary>
    public bool SePermiteMarcadores => TipoPanel.SuperType() is PanelSuperType.Line or PanelSuperType.Area;

    /// <summary>
    /// Devuelve True si el panel es un grafico con diagrama XY
    /// </summary>
    public bool EsGraficoXY => TipoPanelEsGrafico && ChartFactory.CreateDiagramByPanelType(TipoPanel) is XYDiagram2D;

    public bool TipoPanelEsTabla => TipoPanel.EsTabla();

    /// <summary>
    /// Grid-control panels are the table kinds other than the plain Table type.
    /// </summary>
    public bool TipoPanelEsGridControl => TipoPanelEsTabla && TipoPanel != PanelType.Table;

    public bool TipoPanelEsGrafico => TipoPanel.EsGrafico();

    public bool TipoPanelEsVelocimetro => TipoPanel.EsVelocimetro();

    public bool TipoPanelEsMapa => TipoPanel.EsMapa();

    /// <summary>
    /// Every panel type except gauges shows the options area.
    /// </summary>
    public bool TipoPanelTieneOpciones => !TipoPanelEsVelocimetro;

    #region Formatos de números de los indicadores
    public string FormatoPrimerIndicador
    {
        get
        {
            // Falls back to the "N" format when the query has no indicators.
            var ci = Query.Columns.Indicadores.FirstOrDefault();
            return ci != null ? ci.StringFormat : "N";
        }
    }

    public string FormatoIndicadorUnico
    {
        get
        {
            // One indicator gives its own format. Several give their shared format only if they
            // all agree: N2 and N2 give N2, while N2 and C0 fall back to "N". No indicators also
            // give "N".
            if (Query.NumIndicadores == 1)
            {
                return Query.Columns.Indicadores.Single().StringFormat;
            }
            else if (Query.NumIndicadores > 1)
            {
                var formatos = new List<string>();
                foreach (var item in Query.Columns.Indicadores)
                {
                    if (!formatos.Contains(item.StringFormat))
                    {
                        formatos.Add(item.StringFormat);
                    }
                }
                if (formatos.Count == 1)
                {
                    return formatos.Single();
                }
            }
            return "N";
        }

        set
        {
        }
    }
    #endregion

    public bool QueryHasBundledColumns => Query.HasBundledColumnsHidden();

    public bool QueryIsBundled {
        get => Query.IsBundled; 
        set
        {
            // The new bundling state is passed to every column view model so their bundle-related
            // properties refresh.
            Query.IsBundled = value;
            RaisePropertyChanged(nameof(QueryIsBundled));
            NotifyQueryIsBundleChanged();
        }
    }

    #endregion

    #region Commands
    /// <summary>
    /// The two change commands are readonly. The others expose setters but are assigned once, in
    /// the constructor.
    /// </summary>
    private readonly Comando _AceptarCambiosCommand;
    public Comando AceptarCambiosCommand => _AceptarCambiosCommand;

    private readonly Comando _DescartarCambiosCommand;
    public Comando DescartarCambiosCommand => _DescartarCambiosCommand;

    Comando _PropiedadesConsultaCommand;
    public Comando PropiedadesConsultaCommand { get => _PropiedadesConsultaCommand; set => _PropiedadesConsultaCommand = value; }

    Comando _OpenChartSettingsCommand;
    public Comando OpenChartSettingsCommand { get => _OpenChartSettingsCommand; set => _OpenChartSettingsCommand = value; }

    Comando _EditarConsultaCommand;
    public Comando EditarConsultaCommand { get => _EditarConsultaCommand; set => _EditarConsultaCommand = value; }

    Comando _ManageFiltersCommand;
    public Comando ManageFiltersCommand { get => _ManageFiltersCommand; set => _ManageFiltersCommand = value; }

    Comando _ManageBundledCommand;
    public Comando ManageBundledCommand { get => _ManageBundledCommand; set => _ManageBundledCommand = value; }

    Comando _NuevaColumnaCalculadaCommand;
    public Comando NuevaColumnaCalculadaCommand { get => _NuevaColumnaCalculadaCommand; set => _NuevaColumnaCalculadaCommand = value; }

    Comando _VerSQLCommand;
    public Comando VerSQLCommand { get => _VerSQLCommand; set => _VerSQLCommand = value; }

    Comando _VerHistorialCommand;
    public Comando VerHistorialCommand { get => _VerHistorialCommand; set => _VerHistorialCommand = value; }

    Comando _LimpiarSeleccionCommand;
    public Comando LimpiarSeleccionCommand { get => _LimpiarSeleccionCommand; set => _LimpiarSeleccionCommand = value; }

    Comando _CopiarCommand;
    public Comando CopiarCommand { get => _CopiarCommand; set => _CopiarCommand = value; }

    Comando _CopyAsImageCommand;
    public Comando CopyAsImageCommand { get => _CopyAsImageCommand; set => _CopyAsImageCommand = value; }

    Comando _CopyAsTableCommand;
    public Comando CopyAsTableCommand { get => _CopyAsTableCommand; set => _CopyAsTableCommand = value; }

    Comando _CopyAsTextCommand;
    public Comando CopyAsTextCommand { get => _CopyAsTextCommand; set => _CopyAsTextCommand = value; }

    Comando _CopiarComoServicioCommand;
    public Comando CopiarComoServicioCommand { get => _CopiarComoServicioCommand; set => _CopiarComoServicioCommand = value; }

    Comando _PastePanelCommand;
    public Comando PastePanelCommand { get => _PastePanelCommand; set => _PastePanelCommand = value; }

    Comando _MaximizeMinimizeCommand;
    public Comando MaximizeMinimizeCommand { get => _MaximizeMinimizeCommand; set => _MaximizeMinimizeCommand = value; }

    Comando _ReejecutarConsultaCommand;
    public Comando ReejecutarConsultaCommand { get => _ReejecutarConsultaCommand; set => _ReejecutarConsultaCommand = value; }

    Comando _AbrirMenuConsultaCommand;
    public Comando AbrirMenuConsultaCommand { get => _AbrirMenuConsultaCommand; set => _AbrirMenuConsultaCommand = value; }

    Comando _ClearQueryCommand;
    public Comando ClearQueryCommand { get => _ClearQueryCommand; set => _ClearQueryCommand = value; }

    Comando _CerrarCommand;
    public Comando CerrarCommand { get => _CerrarCommand; set => _CerrarCommand = value; }

    Comando _GetPanelDebugCommand;
    public Comando GetPanelDebugCommand { get => _GetPanelDebugCommand; set => _GetPanelDebugCommand = value; }

    Comando _ShowErrorDetailsCommand;
    public Comando ShowErrorDetailsCommand { get => _ShowErrorDetailsCommand; set => _ShowErrorDetailsCommand = value; }

    void ShowPanelDebug()
    {
        // Serializes a PanelDebug snapshot of the panel and shows it as text.
        PanelTexto.Show(new DataPanel.PanelDebug(Panel).SydadexSerialize(), true);
    }

    private void PropiedadesConsulta(VistasPropiedadesPanel view)
    {
        // Accepting the dialog refreshes every binding (a null property name means all properties)
        // and the column font properties.
        if (PanelPropiedadesPanel.Show(Panel, view) == true)
        {
            RaisePropertyChanged(null);
            NotifyReportFontPropertiesMightHaveChanged();
        }
        // Data input properties, including each column view model's, are refreshed whenever the
        // dashboard allows data input, whether or not the dialog was accepted.
        if (DashboardAllowDataInput)
        {
            RaiseDataInputPropertiesChanged();
            foreach (var c in ColumnsViewModels)
            {
                c.RaiseDataImputPropertiesHaveChanged();
            }
        }
    }
    /// <summary>
    /// Gauges copy as table and image, other panels as an image. Either way the serialized panel is
    /// added under the DataPanel format so PastePanel can rebuild it, and then the whole object
    /// goes to the clipboard.
    /// </summary>
    private void CopyDefaultType()
    {
        var d = new DataObject();
        if (TipoPanel.EsVelocimetro())
        {
            Copy(d, CopyTypes.TableAndImage);
        }
        else
        {
            Copy(d, CopyTypes.Image);
        }
        d.SetData(typeof(DataPanel), Panel.SydadexSerialize());
        SystemClipboard.Copy(d);
    }

    /// <summary>
    /// Builds a fresh DataObject for one copy type. Unlike CopyDefaultType it adds no serialized
    /// panel, so the result cannot be pasted as a panel.
    /// </summary>
    private void Copy(CopyTypes copyType)
    {
        var d = new DataObject();
        Copy(d, copyType);
        SystemClipboard.Copy(d);
    }

    private void Copy(DataObject obj, CopyTypes copyType)
    {
        // A view implementing ICustomCopy handles every copy type itself. Otherwise Image copies
        // only the rendered picture. Other types write the columns and rows of DataTable in that
        // type's format and add an image when the type includes one. Every path ends by
        // registering the copy.
        if (Vista.ActualView is ICustomCopy c)
        {
            c.Copiar(obj, copyType);
        }
        else if (copyType == CopyTypes.Image)
        {
            CopyImage(obj);
        }
        else
        {
            obj.SetTable(Columns(), DataTable.DataRows(), copyType);
            if (copyType.IncludeImage())
            {               
                CopyImage(obj);
            }
        }
        RegisterCopy(obj, copyType);
    }
    private void RegisterCopy(DataObject obj, CopyTypes copyType)
    {
        // Text and TableAndImage copies are always registered with their plain text. Table copies
        // are registered as HTML only when the active table has more than 100 rows: 100 rows are
        // not registered, 101 are. Image copies are never registered.
        if (copyType == CopyTypes.Text | copyType == CopyTypes.TableAndImage)
            ExportRegister.RegisterCopy(obj.GetText(), Dashboard?.Nombre);
        else if (copyType == CopyTypes.Table && DataTableActivo is not null && DataTableActivo.Rows.Count > 100)
            ExportRegister.RegisterCopy(obj.GetText(TextDataFormat.Html), Dashboard?.Nombre);
    }

    private void CopyImage(DataObject obj)
    {
        RenderTargetBitmap bmp = null;
        // Only gauges and charts render a bitmap. For other types, or when the view returns no
        // bitmap, the object gets no image.
        if (TipoPanel.EsVelocimetro() | TipoPanel.EsGrafico())
        {
            bmp = Vista.contentControl.ObtenerImagen();
        }
        if (bmp != null)
        {
            obj.SetImage(bmp);
        }
    }

    private void CopiarComoServicio()
    {
        // Copies a URL that asks the catalog for the query's data. The URL is built from the query
        // SQL and requests all schema columns.
        SystemClipboard.Copy(Dashboard.Catalogo.GetDataUrl(Query.SydadexSqlSinGuids(), SchemaMode.AllColumns).ToString());
    }

    private void PastePanel()
    {
        // Confirmation is asked only when the current query is well defined. An incomplete panel
        // is overwritten without asking.
        if (!Panel.ConsultaBienDefinida || UserInteraction.Question(Literals.ThePanelWillBeOverwrittenAskWantContinue))
        {
            // Reads the serialized text written by CopyDefaultType. After its properties are
            // copied, both grid layouts are restored, the view switches to the pasted type, every
            // binding is refreshed and the query runs again.
            var p = Conversions.ToString(Clipboard.GetData(typeof(DataPanel).ToString())).SydadexDeserialize<DataPanel>();
            Panel.CopyPanelProperties(p);
            Vista.DataGridView.RestoreLayout(Panel);
            Vista.PivotGridView.RestoreLayout(Panel);
            Vista.EstablecerTipoPanel(TipoPanel);
            RaisePropertyChanged(null);
            ReejecutarConsulta();
        }
    }

    /// <summary>
    /// Realiza la consulta nuevamente
    /// </summary>
    public void ReejecutarConsulta()
    {
        Panel.ReejecutarConsulta();
    }

    private void LimpiarSeleccion()
    {
        // The view is cleared first, then both stored selections.
        Vista.LimpiarSeleccion();
        // Empty arrays are assigned instead of null. The values assignment is ignored unless the
        // panel state is Updated or UpdatedWithErrors.
        RowsSeleccionadas = new DataRow[0];
        ValoresSeleccionados = new object[0];
    }

    internal void EditarConsulta()
    {
        // The dashboard's catalog definition is cast to ServerFileDefinition, so a dashboard with
        // another kind of definition throws InvalidCastException here.
        var opciones = new PanelQueryPropertiesOptions(Query, Dashboard.Catalogo, ((ServerFileDefinition)Dashboard.CatalogDefinition).Location as IReadableFileLocation) { 
            CatalogGuid = Dashboard.CatalogGuid 
            };
        var ventana = new PanelQueryProperties(opciones);
        // On acceptance the edited query replaces the current one through the Query setter, which
        // moves the event subscriptions. Raising ColumnsViewModels makes bindings read it again,
        // and that read rebuilds it for the new column collection.
        if (VentanaBase.MostrarVentana(ventana))
        {
            Query = ventana.Query;
            RaisePropertyChanged(nameof(ColumnsViewModels));
            RaisePropertyChanged(nameof(FormatoIndicadorUnico));
            RaisePropertyChanged(nameof(FormatoPrimerIndicador));
            RaisePropertyChanged(nameof(HasFilters));
        }
    }

    private void ManageFilters()
    {
        // HasFilters is raised only when the dialog reports a change.
        if (PanelPredicatesManagement.ShowDialog(Query))
        {
            RaisePropertyChanged(nameof(HasFilters));
        }
    }

    private void ManageBundled()
    {
        if (PanelBundledManagement.Show(Query))
        {
            RaisePropertyChanged(nameof(QueryIsBundled));
            RaisePropertyChanged(nameof(QueryHasBundledColumns));
            NotifyQueryIsBundleChanged();
        }
    }

    internal DataPanel DuplicarPanel()
    {
        return Panel.Duplicar();
    }

    /// <summary>
    /// Each of these forwards a notification to every column view model. Reading ColumnsViewModels
    /// first rebuilds the collection if the query's columns were replaced.
    /// </summary>
    public void NotifyReportUpdateRequested()
    {
        foreach (var x in ColumnsViewModels)
            x.OnReportUpdateRequested();
    }

    public void NotifyReportFontPropertiesMightHaveChanged()
    {
        foreach (var x in ColumnsViewModels)
            x.RaiseFontPropertiesChanged();
    }

    public void NotifyQueryIsBundleChanged()
    {
        foreach (var x in ColumnsViewModels)
            x.RaiseBundlePropoertiesChanged();
    }

    /// <summary>
    /// Se llama desde SheetView cuando ha hecho 
    /// Panel.ClearSelection
    /// </summary>
    public void OnSheetClearedSelection()
    {
        // The sheet has already cleared the panel's selection, so only the notifications and the
        // view remain. The view is cleared last.
        RaisePropertyChanged(nameof(RowsSeleccionadas));
        RaisePropertyChanged(nameof(ValoresSeleccionados));
        LimpiarSeleccionCommand.RaiseCanExecuteChanged();
        Vista.LimpiarSeleccion();
    }

    private void ClearQuery()
    {
        // Clearing predicates on the subscribed query raises its collection change. If that change
        // arrives as Remove or Reset, OnPredicatesCollectionChanged can hide the filter area.
        Panel.Consulta.ClearColumns();
        Panel.Consulta.ClearPredicates();
    }

    private void ViewSql()
    {
        // Holding Control shows the whole execution history instead of the last request.
        if (Device.IsControlKeyDown)
        {
            PanelExecutionHistory.Show(Panel.SydadexSqlRequests);
        }
        else
        {
            PanelSqlExecutionRequest.Show(Panel.UltimoLog.SydadexSqlExecutionRequest);
        }
    }
    #endregion

    /// <summary>
    /// Reverses the constructor wiring. Column view models are unlinked and query events removed
    /// while Panel is still set, because both reach the query through it. Clearing _Panel last
    /// detaches the panel events through its setter, after which members that read Panel meet a
    /// null reference.
    /// </summary>
    internal void ClearResources()
    {
        DesvincularColumnsViewModels();
        UnsubscribeQueryEvents();
        _Panel = null;
    }
}
