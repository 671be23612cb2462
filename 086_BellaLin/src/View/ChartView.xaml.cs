/*
 * Renders the rows of a bound DataTable as DevExpress chart series, with the layout decided by the
 * panel type and by the dimension and indicator columns of a column collection. Changes to the
 * panel type or the swap flag, and the sort, visibility, series-type and column-type events of the
 * column collection, all call ActualizarGrafico. That method runs only once the control is loaded
 * or under tests; otherwise it records the request in UpdateOnLoaded, and OnLoaded replays it.
 * Each rebuild clears the diagram, snapshots the useful columns and picks one of four builders,
 * which read rows through RowsOrdenadas and turn them into points with NewSeriesPoint; axis-order
 * and pie-chart finishing steps follow. The draw-time handlers attached on load use the
 * per-argument colours and legend points left by the rebuild, and skip their work while
 * EstaVaciando marks a clear in progress.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Reports;
using DevExpress.Xpf.Charts;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace BellaLin.View
{
    public partial class ChartView : ScrollViewer, IControlConSeleccion, IPanelContentView, IComponentConnector
    {
        /// <summary>
        /// The constructor sets this to false, and UpdateOnActivateView exposes it read-only to the
        /// panel host.
        /// </summary>
        private bool _UpdateOnActivateView;
        public bool UpdateOnActivateView
        {
            get
            {
                return this._UpdateOnActivateView;
            }
        }

        /// <summary>
        /// Attached flag registered against the DevExpress Range type with a default of false.
        /// RangeDataContext_Changed raises it to true on ranges whose parent is an AxisY2D, so a
        /// Y-axis range can be told apart from other ranges.
        /// </summary>
        public static readonly DependencyProperty IsAxisY2DRangeProperty = DependencyProperty.RegisterAttached("IsAxisY2DRange", typeof(bool), typeof(DevExpress.Xpf.Charts.Range), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Source rows for every builder. OnLoaded reads its column count when a deferred update is
        /// pending, so it must be set before the control loads in that case.
        /// </summary>
        public static readonly DependencyProperty DataTableProperty = DependencyProperty.Register("DataTable", typeof(DataTable), typeof(ChartView));

        public DataTable DataTable
        {
            get
            {
                return (DataTable)GetValue(DataTableProperty);
            }
            set
            {
                SetValue(DataTableProperty, value);
            }
        }

        /// <summary>
        /// Every build and clear step adds to or reads Diagram.Series without a null check, so a
        /// diagram must exist before ActualizarGrafico runs; PanelType_Changed creates one for
        /// chart panel types.
        /// </summary>
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register("Diagram", typeof(Diagram), typeof(ChartView));

        public Diagram Diagram
        {
            get
            {
                return (Diagram)GetValue(DiagramProperty);
            }
            set
            {
                SetValue(DiagramProperty, value);
            }
        }

        /// <summary>
        /// Yields null when the diagram is not an XYDiagram2D. Most callers check EsDiagramaXY
        /// first, but the scatter and stock builders call it directly.
        /// </summary>
        internal XYDiagram2D XYDiagram2D()
        {
            return Diagram as XYDiagram2D;
        }

        /// <summary>
        /// Changing the panel type can replace the diagram and always triggers a rebuild for chart
        /// types (see PanelType_Changed).
        /// </summary>
        public static readonly DependencyProperty PanelTypeProperty = DependencyProperty.Register("PanelType", typeof(ValmeZo.PanelType), typeof(ChartView), new FrameworkPropertyMetadata(PanelType_Changed));

        /// <summary>
        /// Raw swap request from the host; the swap the builders actually use is
        /// ArgumentosIntercambiados, which also asks whether the panel type allows swapping.
        /// </summary>
        public static readonly DependencyProperty ArgumentsSwappedProperty = DependencyProperty.Register("ArgumentsSwapped", typeof(bool), typeof(ChartView), new FrameworkPropertyMetadata(SwitchedArguments_Changed));

        public ValmeZo.PanelType PanelType
        {
            get
            {
                // The stored value is converted through the VB integer conversion and then cast
                // back to the enum.
                return (ValmeZo.PanelType)Conversions.ToInteger(GetValue(PanelTypeProperty));
            }
            set
            {
                SetValue(PanelTypeProperty, value);
            }
        }

        /// <summary>
        /// Acts only when the new panel type is a chart type. The diagram is replaced only when
        /// there is none or when its class differs from the one the factory maps to the new type,
        /// so switching between two types that share a diagram class keeps the existing diagram and
        /// its axis settings. The chart is rebuilt in either case.
        /// </summary>
        private static void PanelType_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ChartView cv = (ChartView)obj;
            if (ValmeZo.ExtensionesDePanelType.EsGrafico(cv.PanelType) && e.NewValue != e.OldValue)
            {
                if (cv.Diagram is null || cv.Diagram.GetType() != DorsaVel.ChartFactory.DiagramTypeFromPanelType(cv.PanelType))
                {
                    cv.Diagram = DorsaVel.ChartFactory.CreateDiagramByPanelType(cv.PanelType);
                }
                cv.ActualizarGrafico();
            }
        }

        public bool ArgumentsSwapped
        {
            get
            {
                return Conversions.ToBoolean(GetValue(ArgumentsSwappedProperty));
            }
            set
            {
                SetValue(ArgumentsSwappedProperty, value);
            }
        }

        /// <summary>
        /// The rebuild is skipped while DataContext is null, so toggling the swap flag before
        /// binding has no effect until something else triggers ActualizarGrafico.
        /// </summary>
        private static void SwitchedArguments_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ChartView cv = (ChartView)obj;
            if (!(cv.DataContext is null))
            {
                cv.InterCambiarArgumentos();
            }
        }

        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register("Palette", typeof(PredefinedPalette), typeof(ChartView));

        public PredefinedPalette Palette
        {
            get
            {
                return (PredefinedPalette)GetValue(PaletteProperty);
            }
            set
            {
                SetValue(PaletteProperty, value);
            }
        }

        public static readonly DependencyProperty ShowCrosshairLinesProperty = DependencyProperty.Register("ShowCrosshairLines", typeof(bool), typeof(ChartView), new FrameworkPropertyMetadata(true));

        public bool ShowCrosshairLines
        {
            get
            {
                return Conversions.ToBoolean(GetValue(ShowCrosshairLinesProperty));
            }
            set
            {
                SetValue(ShowCrosshairLinesProperty, value);
            }
        }

        public static readonly DependencyProperty AlwaysShowZeroProperty = DependencyProperty.Register("AlwaysShowZero", typeof(bool), typeof(ChartView));

        public bool AlwaysShowZero
        {
            get
            {
                return Conversions.ToBoolean(GetValue(AlwaysShowZeroProperty));
            }
            set
            {
                SetValue(AlwaysShowZeroProperty, value);
            }
        }

        /// <summary>
        /// Both bounds are nullable and share one change callback, so setting either one reapplies
        /// the whole Y range through SetYAxisMinMax.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double?), typeof(ChartView), new FrameworkPropertyMetadata(null, (obj, args) => OnMinMaxValuePropertyChanged((ChartView)obj, args)));

        public double? MaxValue
        {
            get
            {
                return (double?)GetValue(MaxValueProperty);
            }
            set
            {
                SetValue(MaxValueProperty, value);
            }
        }

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double?), typeof(ChartView), new FrameworkPropertyMetadata(null, (obj, args) => OnMinMaxValuePropertyChanged((ChartView)obj, args)));

        public double? MinValue
        {
            get
            {
                return (double?)GetValue(MinValueProperty);
            }
            set
            {
                SetValue(MinValueProperty, value);
            }
        }

        private static void OnMinMaxValuePropertyChanged(ChartView cv, DependencyPropertyChangedEventArgs e)
        {
            cv.SetYAxisMinMax();
        }

        /// <summary>
        /// Read-only dependency property: the key stays private and only the protected setter,
        /// called from ActualizarCheckBoxEnLegenda, can change the value.
        /// </summary>
        private static readonly DependencyPropertyKey MostrarCheckBoxEnLegendaPropertyKey = DependencyProperty.RegisterReadOnly("MostrarCheckBoxEnLegenda", typeof(bool), typeof(ChartView), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty MostrarCheckBoxEnLegendaProperty = MostrarCheckBoxEnLegendaPropertyKey.DependencyProperty;

        public bool MostrarCheckBoxEnLegenda
        {
            get
            {
                return Conversions.ToBoolean(GetValue(MostrarCheckBoxEnLegendaProperty));
            }

            protected set
            {
                SetValue(MostrarCheckBoxEnLegendaPropertyKey, value);
            }
        }

        /// <summary>
        /// Legend check boxes are shown only when the diagram holds two or more series; with three
        /// series the flag is true, with one it is false. Called only after a build passed
        /// validation.
        /// </summary>
        private void ActualizarCheckBoxEnLegenda()
        {
            if (Diagram.Series.Count > 1)
            {
                MostrarCheckBoxEnLegenda = true;
            }
            else
            {
                MostrarCheckBoxEnLegenda = false;
            }
        }

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(ValmeZo.QueryColumnCollection), typeof(ChartView), new FrameworkPropertyMetadata(ColumnsSource_Changed));

        public ValmeZo.QueryColumnCollection ColumnsSource
        {
            get
            {
                return (ValmeZo.QueryColumnCollection)GetValue(ColumnsSourceProperty);
            }
            set
            {
                SetValue(ColumnsSourceProperty, value);
            }
        }

        /// <summary>
        /// Moves the four event subscriptions from the old collection to the new one. Detaching
        /// from the old collection stops it from triggering rebuilds of this view and from holding
        /// a reference to it through its event lists. Assigning a new collection does not rebuild
        /// by itself.
        /// </summary>
        private static void ColumnsSource_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ChartView cv = (ChartView)obj;
            if (!(e.OldValue is null))
            {
                ((ValmeZo.QueryColumnCollection)e.OldValue).ColumnaOrdenada -= cv.OnColumnaOrdenada;
                ((ValmeZo.QueryColumnCollection)e.OldValue).ChartSerieTypeChanged -= cv.OnTipoSerieEnColumnaCambiado;
                ((ValmeZo.QueryColumnCollection)e.OldValue).ColumnVisibilityChanged -= cv.OnColumnVisibilityChanged;
                // The column-type event lives on the object returned by ViewModels for the
                // collection, so it is detached from that object with the same handler.
                DorsaVel.Reports.MetodosColumnas.ViewModels((ValmeZo.QueryColumnCollection)e.OldValue).ColumnTypeChanged -= cv.OnColumnTypeChanged;
            }

            if (!(e.NewValue is null))
            {
                cv.ColumnsSource.ColumnaOrdenada += cv.OnColumnaOrdenada;
                cv.ColumnsSource.ChartSerieTypeChanged += cv.OnTipoSerieEnColumnaCambiado;
                cv.ColumnsSource.ColumnVisibilityChanged += cv.OnColumnVisibilityChanged;
                DorsaVel.Reports.MetodosColumnas.ViewModels(cv.ColumnsSource).ColumnTypeChanged += cv.OnColumnTypeChanged;
            }
        }

        /// <summary>
        /// Overrides DataContext metadata for the Range type once per application domain, so every
        /// Range instance gets RangeDataContext_Changed when its data context changes.
        /// </summary>
        static ChartView()
        {
            // Propiedades adjuntas...
            FrameworkContentElement.DataContextProperty.OverrideMetadata(typeof(DevExpress.Xpf.Charts.Range), new FrameworkPropertyMetadata(RangeDataContext_Changed));
        }

        /// <summary>
        /// Runs on a DataContext change and sets IsAxisY2DRange to true when the range's parent is
        /// an AxisY2D. Nothing resets it to false.
        /// </summary>
        private static void RangeDataContext_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DevExpress.Xpf.Charts.Range c = (DevExpress.Xpf.Charts.Range)obj;
            if (c.Parent is AxisY2D)
            {
                c.SetValue(IsAxisY2DRangeProperty, true);
            }
        }

        /// <summary>
        /// True only inside LimpiarGrafico; grafico_CustomDrawSeriesPoint checks it so point
        /// customisation is skipped while series are being removed.
        /// </summary>
        private bool EstaVaciando;

        /// <summary>
        /// Loaded and Unloaded are subscribed before InitializeComponent. The draw handlers
        /// themselves are attached in OnLoaded, not here, so they exist only while the control is
        /// in the visual tree.
        /// </summary>
        public ChartView()
        {
            Loaded += delegate (object sender, RoutedEventArgs e)
            {
                OnLoaded();
            };
            Unloaded += delegate (object sender, RoutedEventArgs e)
            {
                OnUnloaded();
            };
            _UpdateOnActivateView = false;
            InitializeComponent();
        }

        /// <summary>
        /// Test entry point: calls OnLoaded directly because no Loaded event is raised outside a
        /// live visual tree. The parameter value is not read.
        /// </summary>
        public ChartView(bool isUsedInTest) : this()
        {
            OnLoaded();
        }

        // Columnas que se mostrarán como dimensiones en el gráfico.
        private IEnumerable<ValmeZo.QueryColumn> DimensionesActuales;

        // Columnas que se mostrarán como indicadores en el gráfico.
        private IEnumerable<ValmeZo.QueryColumn> IndicadoresActuales;

        /// <summary>
        /// Set when ActualizarGrafico is called before the control is loaded, and cleared at the
        /// start of every real update; OnLoaded uses it to run the deferred rebuild.
        /// </summary>
        private bool UpdateOnLoaded;

        // Diccionario que almacena en memoria los colores de cada segmento de las seires
        // de gráficos de tarta.
        private readonly Dictionary<object, Color> ColoresParaSeries = new Dictionary<object, Color>();

        // Lista de puntos que se mostrarán como leyenda en el diagrama Donut.
        private List<SeriesPoint> LegendPointsToShow;

        // Delegados utilizados en el evento Loaded.
        private void OnLoaded()
        {
            // The deferred rebuild runs only when the table already has columns, so an empty table
            // leaves the chart blank until the next trigger.
            if (UpdateOnLoaded && DataTable.Columns.Count > 0)
                ActualizarGrafico();

            // Attaching here and detaching in OnUnloaded keeps one subscription per load cycle, so
            // repeated load and unload does not stack handlers.
            grafico.CustomDrawSeriesPoint += grafico_CustomDrawSeriesPoint;
            grafico.CustomDrawCrosshair += grafico_CustomDrawCrosshair;
        }

        // Delegados utilizados en el evento Unloaded.
        private void OnUnloaded()
        {
            grafico.CustomDrawSeriesPoint -= grafico_CustomDrawSeriesPoint;
            grafico.CustomDrawCrosshair -= grafico_CustomDrawCrosshair;
        }

        /// <summary>
        /// All four column-collection events rebuild the whole chart; there is no partial update
        /// path.
        /// </summary>
        private void OnColumnaOrdenada(object sender, EventArgs e)
        {
            ActualizarGrafico();
        }

        private void OnColumnTypeChanged(object sender, EventArgs e)
        {
            ActualizarGrafico();
        }

        private void OnTipoSerieEnColumnaCambiado(object sender, EventArgs e)
        {
            ActualizarGrafico();
        }

        private void OnColumnVisibilityChanged(object sender, EventArgs e)
        {
            ActualizarGrafico();
        }

        /// <summary>
        /// Snapshots the useful dimensions and indicators into lists. The builders index them
        /// repeatedly with ElementAt and Count, and materialising avoids re-querying the column
        /// collection on each call.
        /// </summary>
        private void ActualizarColumnasActuales()
        {
            DimensionesActuales = Enumerable.ToList(Enumerable.Cast<ValmeZo.QueryColumn>(ColumnsSource.DimensionesUtiles()));
            IndicadoresActuales = Enumerable.ToList(Enumerable.Cast<ValmeZo.QueryColumn>(ColumnsSource.IndicadoresUtiles()));
        }

        /// <summary>
        /// Returns the selected chart items that are DataRows, excluding rows whose state is
        /// Deleted or Detached, as a list copy. Outside Extended selection mode, which the
        /// funnel-without-dimensions and swapped builders switch off, it returns an empty array.
        /// The setter ignores its value.
        /// </summary>
        public IEnumerable<DataRow> FilasSeleccionadas
        {
            get
            {
                IEnumerable<DataRow> enumerable;
                // The single ampersand evaluates both conditions, so SelectionMode is read even
                // when SelectedItems is null.
                if (grafico.SelectedItems is not null & grafico.SelectionMode == DevExpress.Xpf.Charts.ElementSelectionMode.Extended)
                {
                    enumerable = Enumerable.Cast<object>(grafico.SelectedItems).Where(item => item is DataRow).Select(item => new { item, row = (DataRow)item }).Where(c => c.row.RowState != DataRowState.Deleted & c.row.RowState != DataRowState.Detached).Select(c => c.row).ToList();
                }
                else
                {
                    enumerable = Array.Empty<DataRow>();
                }

                return enumerable;
            }
            set
            {
            }
        }

        public void ClearSelection()
        {
            if (grafico.SelectedItems is not null)
            {
                chartView.grafico.SelectedItems.Clear();
            }
        }

        /// <summary>
        /// The rows are extracted eagerly into a list, so the deferred callback assigns a fixed set
        /// even if the row views change before it runs at Render priority.
        /// </summary>
        public void SetSeleccion(IEnumerable<DataRowView> rowViews)
        {
            var drs = rowViews.Select(drv => drv.Row).ToList();

            // Hay que hacer esto con un dispatcher o el seleccionado de los puntos en el gráfico no tiene
            // efecto la mayor parte de las veces.
            Dispatcher.BeginInvoke(new Action(() => grafico.SelectedItems = drs), System.Windows.Threading.DispatcherPriority.Render);
        }

        // Si únicamente hay dos dimensiones es un gráfico a dos dimensiones.
        internal bool EsGraficoDosDimensiones => DimensionesActuales is not null && Enumerable.Count(DimensionesActuales) == 2;


        // Delegados utilizados en el evento PropertyChanged.
        private void InterCambiarArgumentos()
        {
            ActualizarGrafico();
        }

        /// <summary>
        /// Removes all series and, on XY diagrams, all secondary Y axes, and resets X-axis
        /// reversal. Without the reset, a Reverse set by AplicarCorreccionesDeOrden for a
        /// descending order would carry over into the next build.
        /// </summary>
        internal void LimpiarGrafico()
        {
            EstaVaciando = true;

            Diagram.Series.Clear();
            if (EsDiagramaXY())
            {
                XYDiagram2D().SecondaryAxesY.Clear();
                ((Axis2D)XYDiagram2D().ActualAxisX).Reverse = false;
            }

            EstaVaciando = false;
        }

        /// <summary>
        /// Runs only when loaded or under tests; otherwise it defers through UpdateOnLoaded. The
        /// whole rebuild sits inside BeginInit/EndInit on both the chart and its series collection.
        /// When validation returns a message, the chart is left cleared with no error shown. The
        /// builder is chosen in this order: more than one dimension, a scatter type, a stock
        /// super-type, and otherwise the N-indicator builder.
        /// </summary>
        internal void ActualizarGrafico()
        {
            if (IsLoaded || Sydadex.Sql.CurrentDomain.IsTesting)
            {
                UpdateOnLoaded = false;
                try
                {
                    grafico.BeginInit();
                    Diagram.Series.BeginInit();
                    // The Y range is applied to the current axis before series are cleared, so a
                    // Min or Max change is honoured even when validation then fails.
                    SetYAxisMinMax();
                    LimpiarGrafico();

                    // The check returns an explanatory message when the columns and data do not
                    // suit the panel type; null or empty means the chart can be built.
                    if (string.IsNullOrEmpty(ValmeZo.DataPanel.ComprobacionesGraficos(ColumnsSource, DataTable, PanelType)))
                    {
                        ActualizarColumnasActuales();
                        // Extended selection is the default for every build; the
                        // funnel-without-dimensions and swapped builders turn it off again.
                        grafico.SelectionMode = DevExpress.Xpf.Charts.ElementSelectionMode.Extended;

                        if (Enumerable.Count(DimensionesActuales) > 1)
                        {
                            ConstruirGraficoDeDosDimensiones();
                        }
                        else if (PanelType.EsDeDispersion())
                        {
                            ConstruirGraficoDispersion();
                        }
                        else if (PanelType.SuperType() == ValmeZo.PanelSuperType.Stock)
                        {
                            ConstruirGraficoStock();
                        }
                        else
                        {
                            ConstruirGraficoDeNIndicadores();
                        }

                        ActualizarCheckBoxEnLegenda();
                    }
                }
                catch (Exception e)
                {
                    // Under tests the exception propagates unchanged. Otherwise it is logged
                    // outside development builds, a message box is queued and the half-built chart
                    // is cleared.
                    if (Sydadex.Sql.CurrentDomain.IsTesting)
                    {
                        throw;
                    }

                    if (!ValmeZo.EntryAssembly.IsDevelopment)
                    {
                        e.LogException();
                    }

                    // The message box is queued at Render priority, so it opens after this method
                    // and its finally block have completed.
                    Dispatcher.BeginInvoke(new Action(() => ValmeZo.UserInteraction.Box(ValmeZo.Language.Literals.ThereWasAnErrorUpdatingTheChartDevelopersAlreadyNotified, e)), System.Windows.Threading.DispatcherPriority.Render);
                    LimpiarGrafico();
                }
                finally
                {
                    // Runs after success and after failure alike. The EndInit calls close the two
                    // BeginInit calls in reverse order.
                    CompletarUltimosDetalles();
                    Diagram.Series.EndInit();
                    grafico.EndInit();
                }
            }
            else
            {
                UpdateOnLoaded = true;
            }
        }

        void IPanelContentView.Actualizar()
        {
            this.ActualizarGrafico();
        }

        /// <summary>
        /// Applies only to XY diagrams. If either bound is missing, the range is first reset to
        /// automatic; both values, nulls included, are then passed to SetMinMaxValues. For example,
        /// Min 0 with no Max resets to automatic and then applies 0 as the lower bound. Null axes
        /// or ranges are skipped through the null-conditional calls.
        /// </summary>
        private void SetYAxisMinMax()
        {
            if (EsDiagramaXY())
            {
                if (!MinValue.HasValue || !MaxValue.HasValue)
                {
                    ((Axis2D)XYDiagram2D().ActualAxisY)?.ActualWholeRange?.SetAuto();
                }

                ((Axis2D)XYDiagram2D().ActualAxisY)?.ActualWholeRange?.SetMinMaxValues(MinValue, MaxValue);
            }
        }

        /// <summary>
        /// Builds one bubble series from the first dimension and at least two indicators. By
        /// default the first indicator gives the X argument, the second the Y value, and a third
        /// (when present) the weight. The Gantt panel type instead plots the dimension against the
        /// first indicator. Bubble sizes are derived from the data magnitude, as traced below.
        /// </summary>
        private void ConstruirGraficoDispersion()
        {
            var dimension = DimensionesActuales.ElementAt(0);
            var indicador1 = IndicadoresActuales.ElementAt(0);
            var indicador2 = IndicadoresActuales.ElementAt(1);
            var serieBurbuja = (BubbleSeries2D)DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(PanelType);
            string alias1 = indicador1.AliasInterno;
            string alias2 = indicador2.AliasInterno;
            string col3 = dimension.AliasInterno;
            string alias3 = null;

            XYDiagram2D().EstablecerFormatoYTituloEjeX(indicador1);
            XYDiagram2D().EstablecerFormatoYTituloEjeY(indicador2);

            double defaultMaxSize = 0D;
            double defaultMinSize = 0D;
            string crosshairLabelPattern = string.Empty;
            if (IndicadoresActuales.Count() == 3)
            {
                // Gráfico de burbujas.
                // Ajustamos los tamaños máximo y mínimo en función de la magnitud de los datos y
                // del promedio del series point.
                var indicador3 = IndicadoresActuales.ElementAt(2);
                // Bubble case: the third indicator supplies each point's weight.
                alias3 = indicador3.AliasInterno;
                // Sizes come from the average of the first indicator, not of the weight column.
                // Example: an average of 1234.6 rounds to 1235, which has 4 characters, so MaxSize
                // is 1234.6 / 4 = 308.65 and MinSize is 1234.6 / 16 ≈ 77.16.
                double promedioDeValor = DataTable.Avg(indicador1.AliasInterno);
                int redondeado = (int)Math.Round(promedioDeValor);
                int tamañoTexto = Enumerable.Count(redondeado.ToString());
                defaultMaxSize = promedioDeValor / (tamañoTexto / 1D);
                defaultMinSize = promedioDeValor / (4 * tamañoTexto);

                // Argument {0} is the line break and doubled braces survive as literal braces, so
                // with formats N2 this yields three lines such as "Alias1 : {A:N2}", "Alias2 :
                // {V:N2}" and "Alias3 : {W:N2}" for argument, value and weight.
                crosshairLabelPattern = string.Format("{1} : {{A:{2}}} {0}{3} : {{V:{4}}} {0}{5} : {{W:{6}}}", "\r\n", indicador1.Alias, indicador1.StringFormat, indicador2.Alias, indicador2.StringFormat, indicador3.Alias, indicador3.StringFormat);
            }
            else
            {
                // Without a third indicator, the weight is read from the second indicator, the
                // same column as the Y value.
                alias3 = indicador2.AliasInterno;

                // Gantt layout: the dimension becomes the X argument with no axis title, the first
                // indicator becomes the Y value, and the weight stays on the second indicator.
                // Sizes are fixed at 0.9 and 0.3, and legend and labels show the argument.
                if (this.PanelType is ValmeZo.PanelType.DispersionCronogramaMESYGantt)
                {
                    XYDiagram2D().EstablecerFormatoEjeX(dimension);
                    DorsaVel.ExtensionesDeChartControl.SetAxisXTitle(XYDiagram2D(), null);

                    XYDiagram2D().EstablecerFormatoYTituloEjeY(indicador1);
                    alias1 = dimension.AliasInterno;
                    alias2 = indicador1.AliasInterno;

                    serieBurbuja.LegendTextPattern = "{A}";
                    serieBurbuja.Label.TextPattern = "{A}";
                    defaultMaxSize = 0.9;
                    defaultMinSize = 0.3;
                    crosshairLabelPattern = string.Format("{{A}} {0}{1} : {{V:{2}}} {0}{3} : {{W:{4}}}", "\r\n", indicador1.Alias, indicador1.StringFormat, indicador2.Alias, indicador2.StringFormat);
                }
                else
                {
                    // Gráfico de dispersión.
                    double maxValueIndicador1 = DataTable.MaxValue(indicador1.AliasInterno);
                    // Plain scatter sizes use the first indicator's maximum. Example: a maximum of
                    // 4567.8 rounds to 4568 (4 characters), so MaxSize = 4567.8 / 28 ≈ 163.1, and
                    // MinSize equals it so every point draws the same size. A minus sign counts as
                    // a character.
                    int maxValueIndicador1Redondeado = (int)Math.Round(maxValueIndicador1);
                    int tamañoTextoMaxIndicador1 = Enumerable.Count(maxValueIndicador1Redondeado.ToString());
                    defaultMaxSize = maxValueIndicador1 / (tamañoTextoMaxIndicador1 * 7);
                    defaultMinSize = defaultMaxSize;
                    crosshairLabelPattern = string.Format("{1} : {{A:{2}}} {0}{3} : {{V:{4}}}", "\r\n", indicador1.Alias, indicador1.StringFormat, indicador2.Alias, indicador2.StringFormat);
                }
            }

            // A zero size, for example from an all-zero column, becomes 1. Negative sizes from
            // negative data pass through unchanged.
            if (defaultMaxSize == 0D)
            {
                defaultMaxSize = 1D;
            }

            if (defaultMinSize == 0D)
            {
                defaultMinSize = 1D;
            }

            serieBurbuja.MaxSize = defaultMaxSize;
            serieBurbuja.MinSize = defaultMinSize;
            serieBurbuja.CrosshairLabelPattern = crosshairLabelPattern;
            // ArgumentDataMember is set even though points are added by hand, because
            // AplicarCorreccionesDeOrden compares it with the order column's alias to decide
            // whether to reverse the X axis.
            serieBurbuja.ArgumentDataMember = alias1;

            // One point per ordered row, tagged with the row. A null weight becomes 0. The tooltip
            // hint holds the dimension value, or the text "NULL" when it is missing; the bubble
            // legend and crosshair show that hint.
            foreach (var row in RowsOrdenadas())
            {
                var punto = NewSeriesPoint(RuntimeHelpers.GetObjectValue(row[alias1]), RuntimeHelpers.GetObjectValue(row[alias2]), row);
                double peso = 0D;
                if (!row.IsNull(alias3))
                {
                    peso = Conversions.ToDouble(row[alias3]);
                }

                BubbleSeries2D.SetWeight(punto, peso);
                if (!row.IsNull(col3))
                {
                    punto.ToolTipHint = RuntimeHelpers.GetObjectValue(row[col3]);
                }
                else
                {
                    punto.ToolTipHint = "NULL";
                }

                serieBurbuja.Points.Add(punto);
            }

            Diagram.Series.Add(serieBurbuja);
        }

        /// <summary>
        /// Builds one financial series whose argument is the first dimension. The first four
        /// indicators, in order, give the low, high, open and close values; with exactly three
        /// indicators the third serves as both open and close. The point's own value is NaN because
        /// the prices are set through the attached FinancialSeries2D properties.
        /// </summary>
        private void ConstruirGraficoStock()
        {
            var dimension = DimensionesActuales.ElementAt(0);
            var indicador = IndicadoresActuales.ElementAt(0);
            var serieFinanciera = (FinancialSeries2D)DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(PanelType);
            string dimensionAlias = dimension.AliasInterno;
            string col1 = indicador.AliasInterno;
            string col2 = IndicadoresActuales.ElementAt(1).AliasInterno;
            string col3 = IndicadoresActuales.ElementAt(2).AliasInterno;
            string col4 = null;

            if (IndicadoresActuales.Count() == 3)
            {
                col4 = col3;
            }
            else if (IndicadoresActuales.Count() == 4)
            {
                col4 = IndicadoresActuales.ElementAt(3).AliasInterno;
            }

            foreach (var row in RowsOrdenadas())
            {
                var p = NewSeriesPoint(RuntimeHelpers.GetObjectValue(RuntimeHelpers.GetObjectValue(row[dimensionAlias])), double.NaN, row);
                FinancialSeries2D.SetLowValue(p, Conversions.ToDouble(row[col1]));
                FinancialSeries2D.SetHighValue(p, Conversions.ToDouble(row[col2]));
                FinancialSeries2D.SetOpenValue(p, Conversions.ToDouble(row[col3]));
                FinancialSeries2D.SetCloseValue(p, Conversions.ToDouble(row[col4]));
                serieFinanciera.Points.Add(p);
            }

            // Labels show the close value using the first indicator's format, for example {CV:N2}.
            serieFinanciera.Label.TextPattern = string.Format("{{CV:{0}}}", indicador.StringFormat);
            XYDiagram2D().EstablecerFormatoYTituloEjeX(dimension);
            XYDiagram2D().EstablecerFormatoEjeY(indicador);
            Diagram.Series.Add(serieFinanciera);
        }

        /// <summary>
        /// Creates one series per distinct value of the second dimension (the first when swapped),
        /// plotting the first indicator against the other dimension. For example, rows (Jan, North,
        /// 5), (Jan, South, 3) and (Feb, North, 7) give a North series with Jan and Feb and a South
        /// series with Jan only, which the padding step then completes.
        /// </summary>
        private void ConstruirGraficoDeDosDimensiones()
        {
            var dimension1 = DimensionesActuales.ElementAt(0);
            var dimension2 = DimensionesActuales.ElementAt(1);
            var indicador = IndicadoresActuales.ElementAt(0);

            if (EsDiagramaXY())
            {
                XYDiagram2D().EstablecerFormatoYTituloEjeY(indicador);
                XYDiagram2D().EstablecerFormatoYTituloEjeX(ArgumentosIntercambiados ? dimension2 : dimension1);
                DorsaVel.ExtensionesDeChartControl.SetAxisXTitle(XYDiagram2D(), null);
            }

            string argumento;
            string col2;
            if (ArgumentosIntercambiados)
            {
                argumento = dimension2.AliasInterno;
                col2 = dimension1.AliasInterno;
            }
            else
            {
                argumento = dimension1.AliasInterno;
                col2 = dimension2.AliasInterno;
            }

            var seriesDict = new Dictionary<string, Series>();
            var tooltipPattern = string.Format("{{S}} - {{A}} : {{V:{0}}} ({{VP:##.##%}})", indicador.StringFormat);
            string col3 = indicador.AliasInterno;
            string valueFormat = Enumerable.First(IndicadoresActuales).StringFormat;
            string labelPattern = string.Format("{{V:{0}}}", valueFormat);
            string crosshairPattern = string.Format("{{S}} : {{V:{0}}}", valueFormat);
            List<object> groupValues = new List<object>();
            foreach (var row in RowsOrdenadas())
            {
                var argValue = RuntimeHelpers.GetObjectValue(row[argumento]);
                var col3Value = RuntimeHelpers.GetObjectValue(row[col3]);
                var col2Value = RuntimeHelpers.GetObjectValue(row[col2]);
                // A DBNull series value is grouped under the name "NULL", so it shares a series
                // with a real value whose text is "NULL".
                string serieName = col2Value == DBNull.Value ? "NULL" : col2Value.ToString();

                Series serie;
                if (seriesDict.ContainsKey(serieName))
                {
                    serie = seriesDict[serieName];
                    // No hay posibilidad de que el valor del argumento sea exactamente el mismo que el del último punto
                    // de la serie (gracias a que se ordenan los datos en función de ese valor), aunque puede ser "más grande"
                    // como cadena de texto y, si hacemos los cálculos, nos la mostrará de primera y no agrupará donde corresponde.
                    // Por eso forzamos que "pertenezca al mismo grupo" metiéndolo después del último punto.
                    groupValues.AddOrMoveAfter(RuntimeHelpers.GetObjectValue(argValue), RuntimeHelpers.GetObjectValue(DorsaVel.ChartFactory.CurrentArgument(Enumerable.Last(serie.Points))));
                }
                else
                {
                    // Nueva serie.
                    serie = DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(PanelType);
                    serie.DisplayName = serieName;
                    serie.ToolTipPointPattern = tooltipPattern;

                    if (EsDiagramaXY())
                    {
                        serie.Label.TextPattern = labelPattern;
                        ((XYSeries2D)serie).CrosshairLabelPattern = crosshairPattern;
                    }

                    // For a series seen for the first time, the argument is appended only if no
                    // earlier series already added it, which keeps the first-seen order.
                    groupValues.AddIfNotExists(RuntimeHelpers.GetObjectValue(argValue));

                    seriesDict.Add(serieName, serie);
                }

                // Nuevo punto para la serie actual.
                serie.Points.Add(NewSeriesPoint(RuntimeHelpers.GetObjectValue(argValue), RuntimeHelpers.GetObjectValue(col3Value), row));
            }

            // Nos aseguramos de que todas las series tengan puntos con todos los valores del eje X.
            foreach (var serie in seriesDict.Values)
            {
                // Pads each short series with NaN points so all series share the argument order
                // recorded in groupValues. Example: groupValues [Jan, Feb, Mar] and a series
                // holding [Jan, Mar]; at i = 1 Feb is missing and is inserted at index 1, giving
                // [Jan, Feb(NaN), Mar]. The loop runs in index order, so earlier gaps are filled
                // before later inserts. Padding points carry a null Tag.
                if (serie.Points.Count < groupValues.Count)
                {
                    for (int i = 0, loopTo = groupValues.Count - 1; i <= loopTo; i++)
                    {
                        var point = RuntimeHelpers.GetObjectValue(groupValues[i]);
                        // Matching uses PointArgumentIs, so the padded argument must have the same
                        // runtime type as the one NewSeriesPoint stored.
                        if (!serie.Points.Any(p => PointArgumentIs(p, point)))
                            serie.Points.Insert(i, NewSeriesPoint(point, double.NaN, null));
                    }
                }
            }

            // Series are added only after all their points, including the padding, are in place.
            Diagram.Series.AddRange(seriesDict.IteratorValues<Series>());
        }

        /// <summary>
        /// Handles a single dimension. Normally each indicator becomes a series whose points are
        /// keyed by the dimension value. When arguments are swapped, each data column from index 1
        /// onward becomes a series instead. A funnel panel with no dimensions is delegated wholly
        /// to the factory.
        /// </summary>
        private void ConstruirGraficoDeNIndicadores()
        {
            // Default patterns hold doubled braces, so after one string.Format they keep the chart
            // placeholders ({S}, {V:...}) while {0} takes the indicator's format or name.
            string dimensionFieldAlias = "{0}";
            string crosshairLabelPattern = "{{S}} : {{V:{0}}}";

            // Caso específico de gráfico de embudo de valores únicos.
            if (Enumerable.Count(DimensionesActuales) == 0 && PanelType == ValmeZo.PanelType.Funnel)
            {
                // Funnels without dimensions turn off point selection; FilasSeleccionadas then
                // returns no rows for them.
                grafico.SelectionMode = DevExpress.Xpf.Charts.ElementSelectionMode.None;
                var emb = DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(PanelType);
                DorsaVel.ChartFactory.PopulateFunnelWithoutDimensions(emb, DataTable);
                Diagram.Series.Add(emb);
                return;
            }

            // Obtenemos el único campo del que se extraerán los values.
            ValmeZo.QueryColumn dim1 = DimensionesActuales.Single();
            // Kept with a {0} slot so each series can insert its own indicator format when it is
            // created.
            string tooltipPattern = "{{S}} - {{A}} : {{V:{0}}} ({{VP:##.##%}})";
            // Used by the swapped branch, where {0} is replaced by the series name.
            string tooltipUnpacked = "{0} - {{A}} : {{V}} ({{VP:##.##%}})";
            // Indicators are split by their secondary-axis flag. When every indicator is
            // secondary, primarios is set to the same list object, and the reference comparison
            // further down then skips creating a secondary axis, so everything plots on the main
            // axis.
            var primarios = IndicadoresActuales.Where(i => i.ChartShowOnSecondaryAxis == false).ToList();
            var secundarios = IndicadoresActuales.Where(i => i.ChartShowOnSecondaryAxis == true).ToList();
            if (primarios.Count == 0)
            {
                primarios = secundarios;
            }

            SecondaryAxisY2D sAxis;
            if (EsDiagramaXY())
            {
                // The Y axis is titled only with one primary indicator. With several, it takes the
                // first one's format and no title, since a single title would not fit them all.
                if (primarios.Count == 1)
                {
                    XYDiagram2D().EstablecerFormatoYTituloEjeY(primarios.Single());
                }
                else
                {
                    XYDiagram2D().EstablecerFormatoEjeY(primarios.First());
                    DorsaVel.ExtensionesDeChartControl.SetAxisYTitle(XYDiagram2D(), null);
                }

                // When swapped, X-axis formatting and title are set from null; otherwise the X
                // axis gets the effective first dimension's format with no title.
                if (ArgumentosIntercambiados)
                {
                    XYDiagram2D().EstablecerFormatoYTituloEjeX(null);
                }
                else
                {
                    DorsaVel.ExtensionesDeChartControl.SetAxisXTitle(XYDiagram2D(), null);
                    XYDiagram2D().EstablecerFormatoEjeX(ColumnaEjeX());
                }

                if (secundarios.Count > 0)
                {
                    if (primarios != secundarios)
                    {
                        // At most one secondary axis is created. It is titled only when exactly
                        // one indicator uses it; with several, it takes the first one's format.
                        sAxis = CrearEjeYSecundario();
                        if (secundarios.Count == 1)
                        {
                            sAxis.EstablecerFormatoEjeY(secundarios.Single());
                            sAxis.SetAxisTitle(secundarios.Single().Alias);
                        }
                        else
                        {
                            sAxis.EstablecerFormatoEjeY(secundarios.First());
                        }
                    }
                }
            }

            // With one indicator, series names and patterns change: the name becomes the
            // dimension's alias, and the crosshair shows the argument instead of the series name.
            // tooltipUnpacked is pre-formatted with quadruple braces; for format N2 it becomes
            // "{{S}} - {{A}} : {{V:N2}} ({{VP:##.##%}})", which the later Format with the series
            // name reduces to "{S} - {A} : {V:N2} ({VP:##.##%})".
            if (IndicadoresActuales.Count() == 1)
            {
                dimensionFieldAlias = dim1.Alias;
                crosshairLabelPattern = "{{A}} : {{V:{0}}}";
                tooltipPattern = "{{A}} : {{V:{0}}} ({{VP:##.##%}})";
                tooltipUnpacked = string.Format("{{{{S}}}} - {{{{A}}}} : {{{{V:{0}}}}} ({{{{VP:##.##%}}}})", Enumerable.Single(IndicadoresActuales).StringFormat);
            }

            if (ArgumentosIntercambiados is false)
            {
                // Todas las otras dimensiones deberán ser series.
                var dictSeriesIndicadores = new Dictionary<ValmeZo.QueryColumn, Series>();
                foreach (var indicador in IndicadoresActuales)
                {
                    Series serie;
                    // A per-column series type is used only when both the column's type and the
                    // panel type are axis types; the single ampersand evaluates both checks.
                    if (indicador.ChartSerieType.EsDeEjes() & PanelType.EsDeEjes())
                    {
                        // Si se definió un tipo de serie para la columna y es un gráfico de ejes utilizamos ese.
                        serie = DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(indicador.ChartSerieType);
                    }
                    else
                    {
                        serie = DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(PanelType);
                    }

                    // With several indicators the "{0}" pattern yields the indicator alias. With
                    // one indicator the pattern is the dimension alias with no placeholder, so the
                    // argument is ignored and the series takes the dimension's name.
                    serie.DisplayName = string.Format(dimensionFieldAlias, indicador.Alias);
                    serie.ToolTipPointPattern = string.Format(tooltipPattern, indicador.StringFormat);
                    dictSeriesIndicadores.Add(indicador, serie);
                    if (EsDiagramaXY())
                    {
                        serie.Label.TextPattern = string.Format("{{V:{0}}}", indicador.StringFormat);
                        ((XYSeries2D)serie).CrosshairLabelPattern = string.Format(crosshairLabelPattern, indicador.StringFormat);

                        // A series moves to the secondary axis only if one was created above; in
                        // the all-secondary case none exists, so the series stays on the primary
                        // axis.
                        if (Conversions.ToBoolean(SeDebeMeterEnEjeSecundario(indicador)))
                        {
                            MeterSerieEnEjeSecundario(serie, indicador);
                        }
                    }
                }

                // Añadimos puntos a cada una de las series.
                // Los values se ordenan u otorgan por lo que tenemos en DataRow.
                foreach (var row in RowsOrdenadas())
                {
                    // For each row, every indicator series gets a point at that row's dimension
                    // value. If that series already has a point for the same argument, which
                    // happens when dimension values repeat, the factory combines the new value
                    // into it rather than adding a duplicate. Missing values become NaN through
                    // EnsureNumber.
                    foreach (var ind in dictSeriesIndicadores)
                    {
                        var col = ind.Key;
                        Series serie = ind.Value;
                        object arg = RuntimeHelpers.GetObjectValue(row[dim1.AliasInterno]);
                        SeriesPoint point = serie.Points.SingleOrDefault(p => DorsaVel.ChartFactory.IsUsingArgument(p, RuntimeHelpers.GetObjectValue(arg)));
                        if (point is null)
                        {
                            serie.Points.Add(NewSeriesPoint(RuntimeHelpers.GetObjectValue(arg), RuntimeHelpers.GetObjectValue(row[col.AliasInterno]), row));
                        }
                        else
                        {
                            DorsaVel.ChartFactory.CombineValue(point, EnsureNumber(RuntimeHelpers.GetObjectValue(row[col.AliasInterno])));
                        }
                    }
                }

                // Only series that got points in the loop above exist in the dictionary; each
                // indicator gets exactly one.
                Diagram.Series.AddRange(dictSeriesIndicadores.IteratorValues<Series>());
            }
            else
            {
                // Swapped layout: selection is disabled and every DataTable column from index 1
                // onward becomes a series named after the column, with one point per row at that
                // row's dimension value. Column 0 is skipped.
                grafico.SelectionMode = DevExpress.Xpf.Charts.ElementSelectionMode.None;
                var dictSeriesPuntos = new Dictionary<DataColumn, Series>();

                // Para cada indicador.
                for (int i = 1, loopTo1 = DataTable.Columns.Count - 1; i <= loopTo1; i++)
                {
                    var col = DataTable.Columns[i];

                    var serie = DorsaVel.ChartFactory.CreateSeriesInstanceByPanelType(PanelType);
                    serie.DisplayName = col.ColumnName;
                    // tooltipUnpacked was built with escaped braces, so this Format fills only the
                    // series name and leaves the chart placeholders intact.
                    serie.ToolTipPointPattern = string.Format(tooltipUnpacked, serie.DisplayName);
                    dictSeriesPuntos.Add(col, serie);
                }

                foreach (var row in RowsOrdenadas())
                {
                    foreach (var serie in dictSeriesPuntos)
                    {
                        serie.Value.Points.Add(NewSeriesPoint(RuntimeHelpers.GetObjectValue(row[dim1.AliasInterno]), RuntimeHelpers.GetObjectValue(row[serie.Key]), row));
                    }
                }

                Diagram.Series.AddRange(dictSeriesPuntos.IteratorValues<Series>());
            }
        }

        /// <summary>
        /// DBNull becomes NaN, which the chart treats as a missing value; anything else goes
        /// through the VB double conversion, so numeric strings are accepted.
        /// </summary>
        private static double EnsureNumber(object value)
        {
            double number;
            if (value is DBNull)
            {
                number = double.NaN;
            }
            else
            {
                number = Conversions.ToDouble(value);
            }

            return number;
        }

        /// <summary>
        /// The argument's runtime type decides the point kind: DateTime makes a date argument, any
        /// numeric type a numerical one, and anything else its string form. The row is kept in Tag
        /// for selection and for the pie legend; padding points pass null.
        /// </summary>
        private static SeriesPoint NewSeriesPoint(object argument, object value, DataRow row)
        {
            var val = EnsureNumber(RuntimeHelpers.GetObjectValue(value));
            SeriesPoint result;
            if (argument is DateTime)
            {
                result = new SeriesPoint(Conversions.ToDate(argument), val);
            }
            else if (argument.GetType().IsNumericType())
            {
                result = new SeriesPoint(Conversions.ToDouble(argument), val);
            }
            else
            {
                result = new SeriesPoint(argument.ToString(), val);
            }

            result.Tag = row;
            return result;
        }

        /// <summary>
        /// Mirrors the type choice in NewSeriesPoint so a padded argument is compared against the
        /// same argument kind it was stored as. Strings are compared case-sensitively, so "north"
        /// and "North" count as different arguments.
        /// </summary>
        private static bool PointArgumentIs(SeriesPoint point, object argument)
        {
            bool result;
            if (argument is DateTime)
            {
                result = Operators.ConditionalCompareObjectEqual(point.DateTimeArgument, argument, false);
            }
            else if (argument.GetType().IsNumericType())
            {
                result = Operators.ConditionalCompareObjectEqual(point.NumericalArgument, argument, false);
            }
            else
            {
                result = Operators.CompareString(point.ActualArgument, argument.ToString(), false) == 0;
            }

            return result;
        }

        // Retornamos el eje secundario recién creado.
        private SecondaryAxisY2D CrearEjeYSecundario()
        {
            var ejeSecundario = new SecondaryAxisY2D();
            XYDiagram2D().SecondaryAxesY.Add(ejeSecundario);
            return ejeSecundario;
        }

        /// <summary>
        /// Returns a boxed bool that callers convert. It is true only when the column asks for the
        /// secondary axis and at least one secondary axis already exists.
        /// </summary>
        private object SeDebeMeterEnEjeSecundario(ValmeZo.QueryColumn col)
        {
            return col.ChartShowOnSecondaryAxis && XYDiagram2D().SecondaryAxesY.Count > 0;
        }

        /// <summary>
        /// Every secondary series is attached to the first secondary axis, since only one is ever
        /// created.
        /// </summary>
        private void MeterSerieEnEjeSecundario(Series serie, ValmeZo.QueryColumn col)
        {
            DevExpress.Xpf.Charts.XYDiagram2D.SetSeriesAxisY((XYSeries)serie, XYDiagram2D().SecondaryAxesY[0]);
        }

        /// <summary>
        /// Gates every XY-specific step; pie and funnel diagrams fail this check.
        /// </summary>
        public bool EsDiagramaXY()
        {
            return Diagram is DevExpress.Xpf.Charts.XYDiagram2D;
        }

        // Para saber si se ha de personalizar la leyenda. Poner el controlador del evento y en función de esto
        // retornar true o false para que actue de una manera u otra
        private object EsCustomBubbleChart()
        {
            // True when there are three indicators or the panel is Bubble; the single bar
            // evaluates both sides.
            return IndicadoresActuales.Count() == 3 | PanelType == ValmeZo.PanelType.Bubble;
        }

        // Nos dirá si los argumentos están intercambiados.
        public bool ArgumentosIntercambiados => ValmeZo.ExtensionesDePanelType.SentidoRealArgumentosIntercambiados(PanelType, ArgumentsSwapped) && ValmeZo.ExtensionesDePanelType.PermiteIntercambiarArgumentos(PanelType);

        /// <summary>
        /// Decides whether points get custom legend and label text. For Bubble this is always true,
        /// because EsCustomBubbleChart is true for Bubble panels. Otherwise it is true only for a
        /// swapped chart that is not two-dimensional.
        /// </summary>
        private bool ShouldCustomLegend()
        {
            if (PanelType == ValmeZo.PanelType.Bubble)
            {
                return (bool)EsCustomBubbleChart();
            }
            else if (!EsGraficoDosDimensiones & ArgumentosIntercambiados)
            {
                // Gráficos de tipos distintos a los de burbujas con los argumentos intercambiados.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The order column depends on the swap state, so a swap changes which column's sort
        /// direction AplicarCorreccionesDeOrden consults.
        /// </summary>
        private ValmeZo.QueryColumn ColumnaOrden()
        {
            return ColumnsSource.ColumnaOrden(ArgumentosIntercambiados);
        }
        // Un tanto calcado del PivotEngine, y por eso es tan complicado...
        private IEnumerable<DataRow> RowsOrdenadas()
        {
            // Obtenemos las columnas que permiten ordenar y la de eje X.
            // Las columnas de ordenación se aplicarán siempre, la de eje X se aplicará en caso de no haber ninguna columna de ordenación.
            // Cualquier columna que no tenga valor de ordenación se ordenará en base al valor de las celdas.
            List<ValmeZo.QueryColumn> orderColumns = ColumnsSource.ColumnasOrden().Cast<ValmeZo.QueryColumn>().ToList();
            // The effective X-axis column is the fallback sort key when no column defines an
            // explicit order.
            var xAxisColumn = ColumnaEjeX();
            IEnumerable<ValmeZo.QueryColumn> dims = ColumnsSource.Dimensiones;
            IEnumerable<DataRow> rows = DataTable.DataRows();
            // Example: no sort columns and an X column of Month means rows are ordered by Month
            // ascending, using that column's own direction and value list.
            if (orderColumns.Count == 0 && xAxisColumn is not null)
            {
                orderColumns = new ValmeZo.QueryColumn[] { xAxisColumn }.ToList();
            }

            // Only the first order column decides between composite grouping and the plain
            // multi-key sort.
            var primeraOrden = orderColumns.FirstOrDefault();

            // Comprobamos si el agrupamiento dimensional es compuesto y hay algún orden.
            // En tal caso habrá que reordenar y agrupar. Se reordena en función del indicador que se utiliza para generar la dimensión compuesta.
            // No se da nunca cuando hay un gráfico de ejes, sino en el de sectores.
            if (dims.Count() > 1 && primeraOrden is not null && primeraOrden.EsIndicador)
            {
                // Composite case: rows are grouped by the X-axis value, each group is ranked by
                // the sum of its sort-column values, and rows are ordered by group rank and then
                // by their own sort value. Example: group A sums to 30 and group B to 10, so all B
                // rows come before all A rows.
                string groupCol = xAxisColumn.AliasInterno;
                string sortCol = primeraOrden.AliasInterno;
                // Sums use VB integer conversion, which rounds each value to the nearest integer
                // (half to even), so 2.6 and 3.4 both count as 3.
                var groupAndSort = from row in DataTable.Rows.Cast<object>().Select(r => (DataRow)r) // Para cada fila de datos.
                                   group row by row[groupCol] into Grp // Generamos un grupo en base a los valores de la columna del eje principal.
                                   select new
                                   {
                                       Key = Grp.Key, // Guardamos el value del grupo.
                                       Suma = Grp.Select(row => row[sortCol]).Where(value => value != DBNull.Value).Sum(value => Conversions.ToInteger(value)), // Calculamos la suma de los datos de la columna a ordenar para el grupo.
                                       Count = Grp.Count() // Una columna auxiliar para evitar problemas en valor cero.
                                   }; // Número de filas de datas en el grupo.
                // The group keys in ascending sum order; each row's position comes from IndexOf on
                // this list.
                var orderDataSource = groupAndSort.OrderBy(g => g.Suma).Select(g => g.Key).ToList();
                rows = from r in DataTable.Rows.Cast<object>().Select(r => (DataRow)r)
                       select new { Row = r, Argumento = r[groupCol] } into c
                       select new { c, OrderValue = c.Row[sortCol] == DBNull.Value ? null : c.Row[sortCol] } into c
                       orderby orderDataSource.IndexOf(c.c.Argumento), c.OrderValue
                       select c.c.Row;
                // Descending reverses the whole sequence, so both the group order and the order of
                // rows within each group are inverted.
                if (primeraOrden.ModoOrden == ValmeZo.OrderMode.Desc)
                {
                    rows = rows.Reverse();
                }
            }
            else if (orderColumns.Count > 0)
            {
                // Plain case: the first order column sorts and each later column adds a
                // tie-breaker, each with its own direction. The query is lazy, so sorting happens
                // when a builder enumerates the result.
                var OrderRowsByColumnSelector = new OrderRowsByColumnSelector(orderColumns.First());
                IOrderedEnumerable<DataRow> drsOrdered = OrderRowsByColumnSelector.Sort(rows);
                for (int i = 1, loopTo = orderColumns.Count - 1; i <= loopTo; i++)
                {
                    var nuevoSelector = new OrderRowsByColumnSelector(orderColumns.ElementAt(i));
                    drsOrdered = nuevoSelector.Sort(drsOrdered);
                }

                rows = drsOrdered;
            }

            return rows;
        }
        // Obtenemos la columna que se tendrá en cuenta para el eje X del gráfico, ya que la columna de eje X no será la primera, sino
        // la primera que sea una dimensión útil y tenga asignado un eje concreto. Si no, será "Ida y...".
        private ValmeZo.QueryColumn ColumnaEjeX()
        {
            // Delegates to the column collection, passing the swap state so the effective first
            // dimension follows a swap.
            return ColumnsSource.ColumnaPrimeraDimensionEfectiva(ArgumentosIntercambiados);
        }

        /// <summary>
        /// Any series whose argument scale resolved to TimeSpan is reset to the factory's default
        /// scale type before the order corrections inspect scale types.
        /// </summary>
        private void SetSeriesDefaultScaleType()
        {
            if (EsDiagramaXY())
            {
                foreach (var serie in Diagram.Series)
                {
                    if (serie.ActualArgumentScaleType == ScaleType.TimeSpan)
                        DorsaVel.ChartFactory.SetDefaultScaleType(serie);
                }
            }
        }

        // Realizamos las correcciones necesarias, las que aplican unas cosas a todas las series de vez y otras una a una.
        // Por ejemplo la escala del orden de los elementos en el eje de las X, en los de dispersión y de burbujas tienen distinta repercusión.
        private void AplicarCorreccionesDeOrden()
        {
            // Scale types are normalised first, so the DateTime or Numerical test below sees the
            // reset values.
            SetSeriesDefaultScaleType();

            // Sólo deberíamos tener en cuenta el recorrido de los points de la primera serie porque
            // todos estarán ordenados de la misma forma y es lo más esperable, no el recorrido de todos
            // los points de todas las series.
            var serie = Diagram.Series.FirstOrDefault();
            // Corrections run only for XY diagrams whose first series has a DateTime or Numerical
            // argument scale; the first series stands for all series because they are built from
            // the same ordered rows.
            if (EsDiagramaXY() && serie is not null && (serie.ActualArgumentScaleType == ScaleType.DateTime | serie.ActualArgumentScaleType == ScaleType.Numerical))
            {
                ValmeZo.QueryColumn col = ColumnaOrden();
                // A date or numeric first argument makes this true.
                bool usingDatesOrNumbers = serie.Points.FirstOrDefault()?.CurrentArgument() is DateTime | (serie.Points.FirstOrDefault()?.CurrentArgument()?.GetType().IsNumericType() ?? false);

                // Función lambda que detecta si dentro de la serie hay algún point con un tooltip que contiene una fecha.
                Func<bool> hayTooltipsEnFechaIndividuales = () =>
                {
                    // Looks for tooltip hints that are dates carrying a time of day, but only when
                    // the first argument is a date or a number; otherwise it reports false.
                    if (usingDatesOrNumbers)
                        return serie.Points.Any(p => p.ToolTipHint is DateTime && Conversions.ToDate(p.ToolTipHint).IsDateWithTime());
                    return false;
                };
                // Holds the same value as usingDatesOrNumbers.
                bool usingNumbersOrDates = usingDatesOrNumbers;
                // Takes the format after the last colon of the X-axis label pattern; for example
                // "{A:dd/MM/yyyy}" becomes "dd/MM/yyyy". When there is no pattern the value stays
                // null or empty and is passed to SetQualitative as is.
                string labelFormat = XYDiagram2D()?.ActualAxisX?.Label?.TextPattern;
                if (labelFormat.IsNotNullOrEmpty())
                {
                    if (labelFormat.Contains(":"))
                    {
                        labelFormat = labelFormat.Split(":").Last().TrimEnd('}');
                    }
                }

                // Gantt handling: when some tooltip hints carry a time of day and all hints fall
                // on at most one calendar date, every series gets SetQualitative with the label
                // format. Separately, the X axis is reversed when the order column is this series'
                // argument member and sorts descending.
                if (PanelType == ValmeZo.PanelType.DispersionCronogramaMESYGantt)
                {
                    // Comprobamos qué points se hayan ordenado bien, ya que si el usuario ordena por fecha los tooltips se quedan en milisegundos.
                    if (serie.Points.Any(p => p.ToolTipHint is DateTime && Conversions.ToDate(p.ToolTipHint).IsDateWithTime()))
                    {
                        // Comprobamos si todas las fechas contienen días distintos entre dos series cualesquiera.
                        bool diasDistintos = serie.Points.Select(p => new { p, d = Conversions.ToDate(p.ToolTipHint) }).Select(c => c.d.Date).Distinct().Count() <= 1;
                        // The flag is true when the distinct dates number at most one, that is,
                        // when every point shares the same day.
                        if (diasDistintos)
                        {
                            // Applied to every series, not just the first, so all series use the
                            // same argument scale.
                            Diagram.Series.ToList().ForEach(s => s.SetQualitative(labelFormat));
                        }
                    }

                    // Matches the order column against ArgumentDataMember, which only the scatter
                    // builder sets, so the reversal applies to that layout.
                    if (col is not null && string.Compare(col.AliasInterno, serie.ArgumentDataMember) == 0 && col.ModoOrden == ValmeZo.OrderMode.Desc)
                    {
                        // Invertimos el orden de los elementos en X.
                        XYDiagram2D().ActualAxisX.Reverse = true;
                    }
                }
                else
                {
                    // Other XY charts get SetQualitative when the first argument is neither a date
                    // nor a number, or when a tooltip hint carries a time of day. Otherwise an
                    // indicator order column also leads to SetQualitative, and a descending
                    // dimension order column reverses the X axis.
                    if (!usingDatesOrNumbers & !usingNumbersOrDates || hayTooltipsEnFechaIndividuales())
                    {
                        // Utilizamos el formato adecuado si hay algún point con milisegundos.
                        Diagram.Series.ToList().ForEach(s => s.SetQualitative(labelFormat));
                    }
                    else if (col is not null)
                    {
                        // Nos encontramos tratando con ordenamiento de columnas, el dato del orden viene a en los tooltips pero no en las etiquetas...
                        if (col.EsIndicador == true)
                        {
                            // An indicator sort produces rows out of argument order, so the series
                            // get SetQualitative to keep that row order on the X axis.
                            Diagram.Series.ToList().ForEach(s => s.SetQualitative(labelFormat));
                        }
                        else
                        {
                            // Invertimos el orden de los elementos en X.
                            if (col.ModoOrden == ValmeZo.OrderMode.Desc)
                            {
                                // For a dimension sort, reversing the axis gives the descending
                                // view while the points themselves stay in ascending order.
                                XYDiagram2D().ActualAxisX.Reverse = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the series that are not XYSeries, such as pie or funnel series; the query is
        /// deferred and reads Diagram.Series each time it is enumerated.
        /// </summary>
        private IEnumerable<Series> SeriesSinEjes()
        {
            var seriesWithoutAxes = from s in Diagram.Series.Where(s => s as XYSeries is null)
                                    select s;
            return seriesWithoutAxes;
        }

        /// <summary>
        /// Compares exact types, so the check is true only when the factory maps the panel type to
        /// PieSeries2D or FunnelSeries2D themselves.
        /// </summary>
        private bool SeriePlantillaEsSinEjes()
        {
            var tipoDKIND = DorsaVel.ChartFactory.TipoGraficoDevExpress(PanelType);
            return tipoDKIND == typeof(PieSeries2D) | tipoDKIND == typeof(FunnelSeries2D);
        }

        /// <summary>
        /// Runs from ActualizarGrafico's finally block. Any exception thrown here is discarded, so
        /// a failure in these finishing steps never reaches the error box.
        /// </summary>
        private void CompletarUltimosDetalles()
        {
            try
            {
                // Comprobamos si hay al menos una serie en el gráfico, así nos ahorramos un montón de comprobaciones.
                if (Diagram.Series.Count > 0)
                {
                    // Order corrections run on any chart with series; the pie steps below need
                    // more than one series without axes and a pie or funnel panel type.
                    AplicarCorreccionesDeOrden();

                    // La capa del tooltip se queda pillada si dentro de un mismo gráfico utilizamos una plantilla con ejes con una sin ellos.

                    if (Enumerable.Count(SeriesSinEjes()) > 1)
                    {
                        // Gráfico mixto, todas las series se visualizan pero al estar expresadas en distintos tipos de
                        if (SeriePlantillaEsSinEjes())
                        {
                            // coordenadas no se ajustan entre sí (dan una sensación extraña).
                            if (DorsaVel.ChartFactory.TipoGraficoDevExpress(PanelType) != typeof(NestedDonutSeries2D))
                            {
                                // Each pie or funnel series gets its own bottom title, so several
                                // pies drawn side by side can be told apart.
                                EstablecerTitulosEnGraficosTarta();
                            }

                            // Colours and legend points are rebuilt on every update for the
                            // draw-time handler to read.
                            GuardarPaletaColoresParaGraficosTarta();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Bubble points show their tooltip hint (the dimension value, or "NULL") as both legend
        /// and label text. Other charts look for an indicator whose internal alias equals the
        /// point's argument and format the label with that indicator's format; for example, a
        /// format of N2 gives the pattern "{0:N2}" and shows 1234.5 as 1,234.50 in an English
        /// culture.
        /// </summary>
        private void CustomizarLeyendaDePunto(CustomDrawSeriesPointEventArgs e)
        {
            if (PanelType == ValmeZo.PanelType.Bubble)
            {
                var burbuja = (BubbleSeries2D)e.Series;

                // Único valor que se puede escoger y tiene sentido para esta gráfica es la dimensión de la serie, o sea,
                // el valor que muestra la burbuja en tal punto.
                e.LegendText = Conversions.ToString(e.SeriesPoint.ToolTipHint);
                e.LabelText = e.LegendText;
            }
            else
            {
                var ind = IndicadoresActuales.SingleOrDefault(col => col.AliasInterno.Equals(e.SeriesPoint.Argument));
                if (ind is not null)
                {
                    string pattern = string.Format("{{0:{0}}}", ind.StringFormat);
                    e.LabelText = string.Format(pattern, e.SeriesPoint.Value);
                }
            }
        }

        /// <summary>
        /// Skipped while the chart is being cleared or when the panel is not a chart type. Shared
        /// pie colours are applied only when there are two or more series. Exceptions are discarded
        /// so one failing point does not stop drawing.
        /// </summary>
        private void grafico_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            try
            {
                if (!EstaVaciando & ValmeZo.ExtensionesDePanelType.EsGrafico(PanelType))
                {
                    if (ShouldCustomLegend())
                    {
                        CustomizarLeyendaDePunto(e);
                    }

                    if (SeriePlantillaEsSinEjes())
                    {
                        if (Diagram.Series.Count > 1)
                        {
                            EstablecerColoresParaGraficosTarta(e);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works only when the crosshair shows one group. Bubble charts prefix the tooltip hint on
        /// its own line. A swapped XY chart with one dimension matches the group header to an
        /// indicator alias and sets each element's series crosshair pattern to that indicator's
        /// format; with no match, the event is marked handled. Exceptions, including Single finding
        /// more than one element, are discarded.
        /// </summary>
        private void grafico_CustomDrawCrosshair(object sender, CustomDrawCrosshairEventArgs e)
        {
            try
            {
                if (e.CrosshairElementGroups.Count == 1)
                {
                    if (PanelType == ValmeZo.PanelType.Bubble)
                    {
                        var singleElement = e.CrosshairElementGroups.Single().CrosshairElements.Single();
                        if (Conversions.ToBoolean(EsCustomBubbleChart()) && !string.IsNullOrEmpty(Conversions.ToString(singleElement.SeriesPoint.ToolTipHint)))
                        {
                            singleElement.LabelElement.Text = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(singleElement.SeriesPoint.ToolTipHint, "\r\n"), singleElement.LabelElement.Text));
                        }
                    }
                    else if (ArgumentosIntercambiados && EsDiagramaXY() && Enumerable.Count(DimensionesActuales) == 1)
                    {
                        var indicador = IndicadoresActuales.SingleOrDefault(ind => ind.AliasInterno.Equals(e.CrosshairElementGroups.Single().HeaderElement.Text));
                        if (indicador is not null)
                        {
                            foreach (var crosshair in e.CrosshairElementGroups.Single().CrosshairElements)
                            {
                                ((XYSeries2D)crosshair.Series).CrosshairLabelPattern = string.Format("{{S}} : {{V:{0}}}", indicador.StringFormat);
                            }
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each point takes the colour stored for its argument, so the same argument has the same
        /// colour in every pie series, and its legend text is blanked unless the point is the one
        /// chosen for the legend. The match is by reference, so every argument appears only once in
        /// the legend.
        /// </summary>
        private void EstablecerColoresParaGraficosTarta(CustomDrawSeriesPointEventArgs e)
        {
            // Ajustamos el color del point en función del definido si es que ya existe.
            // Esto lo hacemos así porque de otra manera cada serie utiliza plantillas de forma individual y
            // no hay manera de que la primera serie cargada seleccione X color y todas las demás el de la siguiente posición de la palette.
            string alias = e.SeriesPoint.Argument;
            if (ColoresParaSeries.ContainsKey(RuntimeHelpers.GetObjectValue(alias)))
            {
                e.DrawOptions.Color = ColoresParaSeries[RuntimeHelpers.GetObjectValue(alias)];
                // Caso especial de los gráficos de donut o embudo (que son más raritos que un perro verde). Dejamos sólo la leyenda de las series principales.
            }

            if (LegendPointsToShow is object && LegendPointsToShow.FirstOrDefault(p => ReferenceEquals(p, e.SeriesPoint)) is null)
            {
                e.LegendText = string.Empty;
            }
        }

        /// <summary>
        /// Collects the points of all series and sorts their distinct arguments, then gives each
        /// argument the palette colour at its index. Example: arguments B, A, C spread over two
        /// pies sort to A, B, C and take palette entries 0, 1 and 2. The dictionary is cleared
        /// first so a rebuild does not add duplicate keys.
        /// </summary>
        private void GuardarPaletaColoresParaGraficosTarta()
        {
            IEnumerable<SeriesPoint> ptos = Enumerable.Cast<SeriesPoint>(Diagram.Series.SelectMany(s => s.Points));
            var values = ptos.OrderBy(p => p.Argument).Select(p => p.Argument).Distinct().ToList();
            ColoresParaSeries.Clear();
            for (int i = 0, loopTo = values.Count - 1; i <= loopTo; i++)
                ColoresParaSeries.Add(values[i], Palette[i]);
            // Picks, for each argument, the first point with a non-null Tag, which skips the NaN
            // padding points, as the point that keeps its legend entry.
            LegendPointsToShow = values.Select(arg => ptos.First(p => Operators.CompareString(p.Argument, arg, false) == 0 && p.Tag is not null)).ToList();
        }

        /// <summary>
        /// The series are accessed dynamically to reach their Titles collection. Titles are cleared
        /// first so repeated rebuilds do not stack duplicates.
        /// </summary>
        private void EstablecerTitulosEnGraficosTarta()
        {
            foreach (dynamic serie in SeriesSinEjes())
            {
                serie.Titles.Clear();
                serie.Titles.Add(new Title()
                {
                    Content = serie.DisplayName,
                    Dock = System.Windows.Controls.Dock.Bottom,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    FontSize = 12D,
                    VerticalAlignment = VerticalAlignment.Center
                });
            }
        }

        /// <summary>
        /// Builds one ordering key from a column: either the row's raw value, or the value's
        /// position in the column's value list when it has one, with the column's sort direction.
        /// </summary>
        private class OrderRowsByColumnSelector
        {
            private readonly string Field;
            private readonly bool UseValueList;
            private readonly bool IsDescending;
            private readonly List<object> ValueList;

            /// <summary>
            /// All settings are read once from the column, so later changes to the column do not
            /// affect a selector that already exists.
            /// </summary>
            public OrderRowsByColumnSelector(ValmeZo.QueryColumn col)
            {
                Field = col.AliasInterno;
                UseValueList = col.TieneListaValores();
                IsDescending = col.ModoOrden == ValmeZo.OrderMode.Desc;
                ValueList = col.ListOfValues();
            }

            /// <summary>
            /// Starts an ordering. RowsOrdenadas calls this overload for the first order column
            /// because it passes a plain sequence.
            /// </summary>
            public IOrderedEnumerable<DataRow> Sort(IEnumerable<DataRow> rows)
            {
                IOrderedEnumerable<DataRow> result;
                if (IsDescending)
                {
                    result = rows.OrderByDescending(RowsOrderValueSelector);
                }
                else
                {
                    result = rows.OrderBy(RowsOrderValueSelector);
                }

                return result;
            }

            /// <summary>
            /// Adds a tie-breaker to an existing ordering; this overload is chosen for every order
            /// column after the first because the argument is already ordered.
            /// </summary>
            public IOrderedEnumerable<DataRow> Sort(IOrderedEnumerable<DataRow> rows)
            {
                IOrderedEnumerable<DataRow> result;
                if (IsDescending)
                {
                    result = rows.ThenByDescending(RowsOrderValueSelector);
                }
                else
                {
                    result = rows.ThenBy(RowsOrderValueSelector);
                }

                return result;
            }

            /// <summary>
            /// DBNull becomes null, which the default comparer ranks below every value. With a
            /// value list the key is the list index, and a value not in the list gets -1, so it
            /// sorts before all listed values in ascending order. Example: the list ["High",
            /// "Medium", "Low"] orders High, Medium, Low rather than alphabetically.
            /// </summary>
            private object RowsOrderValueSelector(DataRow row)
            {
                object result;
                object value = RuntimeHelpers.GetObjectValue(row[Field]);
                if (value == DBNull.Value)
                {
                    value = null;
                }

                if (UseValueList)
                {
                    result = ValueList.IndexOf(RuntimeHelpers.GetObjectValue(value));
                }
                else
                {
                    result = value;
                }

                return result;
            }
        }
    }
}
