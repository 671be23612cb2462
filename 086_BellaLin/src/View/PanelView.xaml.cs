/*
 * Hosts one dashboard data panel inside a docking layout and shows it through one of several views
 * (grid, pivot, chart, map, tree map, date range, scheduler, gauge) chosen from the panel type.
 * Each view is taken lazily from the control's resources the first time its getter is read. It is
 * then placed in the content control through ActualView, and six of the eight are wired so that
 * their selection changes reach the PanelViewModel used as DataContext. Dragged business items,
 * filtered objects and predicates become columns or predicates of the panel's query, depending on
 * whether they land on the header or the body, and the drop target is highlighted while dragging.
 * The panel can also float over the whole dock manager to act as maximized and later return to its
 * old slot. ClearResources detaches handlers and references when it closes.
 */
using BellaLin;
using BellaLin.Models;
using ValmeZo;
using Language = ValmeZo.Language;
using System;
using Sydadex.Sql;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.VisualElements;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.Core.Native;
using DorsaVel;
using DorsaVel.Forms;
using DorsaVel.Reports;
using System.Windows.Threading;
using System.Collections.Concurrent;
using System.Windows.Media;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin.View
{
    [DesignerGenerated()]
    public partial class PanelView : LayoutPanel, IDataGridViewContenedor
    {
        // Fields
        [AccessedThroughProperty("_Panel")]
        private DataPanel __Panel;
        /// <summary>
        /// The grid view is stored behind the _DataGridView property, whose setter moves the
        /// SelectionChanged and FilterChanged subscriptions from the old instance to the new one.
        /// </summary>
        [AccessedThroughProperty("_DataGridView")]
        private DataGridView __DataGridView;
        /// <summary>
        /// Pivot and gauge views are plain fields with no setter logic, so no selection handler is
        /// attached to them here.
        /// </summary>
        private PivotGridView _PivotGridView;
        private GaugeView _GaugeView;
        [AccessedThroughProperty("_ChartView")]
        private ChartView __ChartView;
        [AccessedThroughProperty("_MapView")]
        private MapView __MapView;
        [AccessedThroughProperty("_DateRangeView")]
        private DateRangeView __DateRangeView;
        [AccessedThroughProperty("_TreeMap")]
        private TreeMapView __TreeMap;
        [AccessedThroughProperty("_SchedulerView")]
        private SchedulerView __SchedulerView;
        /// <summary>
        /// Last type passed to EstablecerTipoPanel; it is stored even when the type change keeps
        /// the same view instance.
        /// </summary>
        private PanelType PanelType;
        /// <summary>
        /// Maximize fills these three fields and Minimize uses and resets them: the group the panel
        /// came from, the placeholder left in it and the panel's former index, with -1 meaning not
        /// maximized.
        /// </summary>
        private LayoutGroup lastParentGroup;
        private LayoutPanel emptyPanel;
        private int lastIndexWithinParent;
        /// <summary>
        /// Evaluates to "New PanelView" and is the key under which the constructor hands its
        /// initialization to SessionInformation.
        /// </summary>
        internal static readonly string NewPanelLogName = string.Format("New {0}", typeof(PanelView).Name);
        /// <summary>
        /// Views whose Loaded event currently has the one-shot refresh handler attached, kept so
        /// the handlers can be removed again; it is null after ClearResources.
        /// </summary>
        private List<FrameworkElement> ViewsSubscribedToUpdateOnLoad;
        /// <summary>
        /// Element currently highlighted as a filter drop target, either PredicatesContainer or the
        /// header presenter; null when nothing is highlighted.
        /// </summary>
        private FrameworkElement ElementoAdornadoActual;

        // ActualView
        private static readonly DependencyPropertyKey ActualViewPropertyKey = DependencyProperty.RegisterReadOnly("ActualView", typeof(FrameworkElement), typeof(PanelView), new FrameworkPropertyMetadata());
        /// <summary>
        /// ActualView is registered as a read-only dependency property, so only this class, which
        /// holds the key, can set it while bindings can still observe it.
        /// </summary>
        private static readonly DependencyProperty ActualViewProperty = ActualViewPropertyKey.DependencyProperty;

        // _Panel
        internal virtual DataPanel _Panel
        {
            get
            {
                return __Panel;
            }
            // With MethodImplOptions.Synchronized, the setter of an instance property runs under a
            // lock on this instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __Panel = value;
            }
        }

        // Panel
        public DataPanel Panel
        {
            get
            {
                return _Panel;
            }
        }

        // Fields y Predicados para la MultiColumnCollection del Panel
        // Fields
        public QueryColumnCollection Columns()
        {
            // Returns null when the panel has no query; the constructor creates a Query when one
            // is missing, so after construction this is normally set.
            return Panel.Consulta?.Columns;
        }

        // Predicados
        public MultiPredicate MultiPredicado()
        {
            // Same null rule as Columns: the predicate collection of the panel's query, or null
            // when there is no query.
            return Panel.Consulta?.Predicates;
        }

        // Constructors/Destructors
        public PanelView(DataPanel panel) : base()
        {
            // Load, drop, drag and key handlers are attached before any XAML is built, so they are
            // in place for the first events the panel receives.
            this.Loaded += Editor_Loaded;
            this.Unloaded += Editor_Unloaded;

            // Both PreviewDrop lambdas run on the panel during the tunneling phase, before the
            // header element's own PreviewDrop: the panel is activated and any drop highlight is
            // removed before the drop is handled.
            this.PreviewDrop += (a, z) => { this.EditorConsulta_PreviewDrop(); };
            this.Drop += this.Editor_Drop;
            this.DragOver += this.Editor_DragOver;

            this.PreviewDrop += (a, z) => { this.DesadornarDestinoFiltro(); };
            this.PreviewDragLeave += (a, z) => { this.DesadornarDestinoFiltro(); };

            this.KeyUp += PanelView_OnKeyUp;
            this.KeyDown += PanelView_OnKeyDown;

            ViewsSubscribedToUpdateOnLoad = new List<FrameworkElement>();

            // The panel must be stored before the initialization action runs, because that action
            // reads this.Panel throughout.
            _Panel = panel;
            DorsaVel.SessionInformation.Add(PanelView.NewPanelLogName,
                new Action(() =>
                {
                    // InitializeComponent must come first in the action, because contentControl
                    // and the Resources entries that the view getters read are created by the
                    // XAML.
                    this.InitializeComponent();

                    if (this.Panel.Consulta == null)
                    {
                        // A query is created before the view model and views are built, so Columns
                        // and MultiPredicado have something to return.
                        this.Panel.Consulta = new Query(panel.Dashboard.Catalogo);
                    }

                    this.DataContext = new PanelViewModel(panel, this);

                    // Picks and shows the view for the panel's stored type, which also triggers
                    // lazy creation of that view.
                    this.EstablecerTipoPanel(this.Panel.TipoPanel);

                    // Si procede lanzar consulta, lanza la consulta
                    if (this.Panel.TieneQueEjecutarse())
                    {
                        // The query runs only when the panel reports it needs to, and runs
                        // asynchronously, so the view may load before data arrives;
                        // ActualizarVistaActualOnLoaded then checks the panel state.
                        this.Panel.ExcuteAsync();
                    }

                    // Si estamos realizando test, se realiza un evaluatebindings para detectar su excepciones.
                    if (CurrentDomain.IsTesting)
                    {
                        this.ForceEvaluateBindings();
                    }
                }));
        }

        /// <summary>
        /// Does nothing when the query is locked or the item is a folder; a filter item becomes a
        /// predicate, and any other item becomes a column.
        /// </summary>
        public void PasarAConsulta(ICommonBusinessItem o)
        {
            if (this.Panel.AllowChangesOnQuery && !o.EsCarpeta())
            {
                if (o.EsFiltro())
                {
                    this.PasarFiltroAConsulta(Common.Predicate.CreatePredicate((ICommonBusinessItem)o));
                }
                else
                {
                    this.Columns().AddColumna(o);
                }
            }
        }

        /// <summary>
        /// Adds the expression as a new column of the query.
        /// </summary>
        public void PasarExpresionAConsulta(IExpression exp)
        {
            this.Columns().AddColumna(exp);
        }

        /// <summary>
        /// Adds the filtered object both as a column and, through a predicate built from the whole
        /// ObjetoFiltrado, as a filter.
        /// </summary>
        public void PasarColumnaYFiltroAConsulta(ObjetoFiltrado objf)
        {
            this.Columns().AddColumna(objf.Objeto);
            this.PasarFiltroAConsulta(Common.Predicate.CreatePredicate(objf));
        }

        /// <summary>
        /// Common end point for filter drops; PasarAConsulta, PasarColumnaYFiltroAConsulta and
        /// _HandleDropOnEditor all route predicates through here into the query's predicate list.
        /// </summary>
        public void PasarFiltroAConsulta(PredicateBase p)
        {
            p.Delete();
            this.MultiPredicado().Predicados.AddPredicate(p);
        }

        /// <summary>
        /// Adds the item as a column with the given SQL function applied.
        /// </summary>
        public void PassFunctionToQuery(ICommonBusinessItem bi, CustomSqlFunctions op)
        {
            this.Columns().AddColumna(bi, op);
        }

        // Methods
        public void SaveLayout()
        {
            // Only the data grid and pivot views persist a layout here, and only if their lazy
            // getters have already created them; other views are skipped.
            if (_DataGridView != null)
            {
                this._DataGridView.SaveLayout(this.Panel);
            }

            if (_PivotGridView != null)
            {
                this._PivotGridView.SaveLayout(this.Panel);
            }

        }

        /// <summary>
        /// Mirrors SaveLayout: a view that was never created has no layout to restore.
        /// </summary>
        public void RestoreLayout()
        {
            if (_DataGridView != null)
            {
                this._DataGridView.RestoreLayout(this.Panel);
            }

            if (_PivotGridView != null)
            {
                this._PivotGridView.RestoreLayout(this.Panel);
            }
        }

        internal void LimpiarSeleccion()
        {
            // Views that do not support selection are left untouched.
            if (this.ActualView is IControlConSeleccion control)
            {
                control.ClearSelection();
            }
        }

        internal void Cerrar()
        {
            // Nothing happens unless the user confirms; each lost reference is reported as an
            // exception instead of partially closing the panel.
            if (UserInteraction.Question(ValmeZo.Language.Literals.AskEnsureWantDeleteThisPanel))
            {
                if (this.Panel == null)
                {
                    throw new SydadexException(ValmeZo.Language.Literals.TheReferenceToThePanelHasBeenLost);
                }

                if (this.Manager == null)
                {
                    throw new SydadexException(ValmeZo.Language.Literals.TheReferenceToThePanelManagerHasBeenLost);
                }

                if (this.Manager.DockController == null)
                {
                    throw new SydadexException(ValmeZo.Language.Literals.TheReferenceToThePanelControllerHasBeenLost);
                }

                // The panel is deleted while this view still holds it; ClearResources, reached
                // from OnClosed, later sets _Panel to null.
                Panel.Eliminar();

                this.Manager.DockController.Close(this);
            }
        }

        #region Accessors

        public FrameworkElement ActualView
        {
            get
            {
                return (FrameworkElement)GetValue((DependencyProperty)PanelView.ActualViewProperty);
            }
            private set
            {
                // The view is shown by the content control and published through the dependency
                // property in the same step, so both always point to the same element.
                contentControl.Content = value;
                SetValue(ActualViewPropertyKey, value);
            }
        }

        private DataGridView _DataGridView
        {
            get
            {
                return __DataGridView;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate is created on every set, but removal still works because
                // delegates compare equal when their target and method match.
                GridSelectionChangedEventHandler handler = new GridSelectionChangedEventHandler(SelectionChanged);
                RoutedEventHandler filterChangedHandler = new RoutedEventHandler(OnDataGridFilterChanged);

                // The old grid's subscriptions are removed before the field changes, so a replaced
                // or cleared grid no longer reports to this panel.
                if (__DataGridView != null)
                {
                    __DataGridView.SelectionChanged -= handler;
                    __DataGridView.FilterChanged -= filterChangedHandler;
                }

                __DataGridView = value;
                if (__DataGridView != null)
                {
                    __DataGridView.SelectionChanged += handler;
                    __DataGridView.FilterChanged += filterChangedHandler;
                }
            }
        }
        public DataGridView DataGridView
        {
            get
            {
                if (this._DataGridView == null)
                {
                    // On first access, the grid instance comes from the XAML resources, is bound
                    // to the panel, gets the saved layout and is queued for a refresh once it
                    // loads; later reads return the same instance.
                    this._DataGridView = (DataGridView)base.Resources["DataGridView"];
                    this._DataGridView.Panel = this.Panel;
                    this._DataGridView.RestoreLayout(this.Panel);
                    this.SuscribirActualizarOnLoad(this._DataGridView);
                }

                return this._DataGridView;
            }
        }

        public PivotGridView PivotGridView
        {
            get
            {
                if (this._PivotGridView == null)
                {
                    // The pivot view gets its stored layout and refresh-on-load subscription on
                    // creation but, unlike the grid, no Panel assignment.
                    this._PivotGridView = (PivotGridView)base.Resources["PivotGridView"];
                    this._PivotGridView.RestoreLayout(this.Panel);
                    this.SuscribirActualizarOnLoad(this._PivotGridView);
                }

                return this._PivotGridView;
            }
        }

        public GaugeView GaugeView
        {
            get
            {
                if (this._GaugeView is null)
                {
                    // The gauge view is only queued for refresh on load; it has no selection or
                    // layout handling in this class.
                    this._GaugeView = (GaugeView) base.Resources["GaugeView"];
                    this.SuscribirActualizarOnLoad(this._GaugeView);
                }

                return this._GaugeView;
            }
        }

        private ChartView _ChartView
        {
            get
            {
                return __ChartView;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A click release on the chart is treated as a selection change, so the view model
                // re-reads the chart's selected rows.
                System.Windows.Input.MouseButtonEventHandler handler = new System.Windows.Input.MouseButtonEventHandler(SelectionChanged);

                if (__ChartView != null)
                {
                    __ChartView.MouseLeftButtonUp -= handler;
                }

                __ChartView = value;
                if (__ChartView != null)
                {
                    __ChartView.MouseLeftButtonUp += handler;
                }
            }
        }
        public ChartView ChartView
        {
            get
            {
                if (this._ChartView == null)
                {
                    // Chart and map views are not queued for refresh on load by their getters;
                    // ActualizarVistaActual can still subscribe them when it finds them not yet
                    // loaded.
                    this._ChartView = (ChartView)base.Resources["ChartView"];
                }

                return this._ChartView;
            }
        }

        private MapView _MapView
        {
            get
            {
                return __MapView;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The map reports selection through its own SelectionChanged event, routed to the
                // shared SelectionChanged handler.
                EventHandler handler = new EventHandler(SelectionChanged);

                if (__MapView != null)
                {
                    __MapView.SelectionChanged -= handler;
                }

                __MapView = value;
                if (__MapView != null)
                {
                    __MapView.SelectionChanged += handler;
                }
            }
        }
        public MapView MapView
        {
            get
            {
                if (this._MapView == null)
                {
                    this._MapView = (MapView)base.Resources["MapView"];
                }

                return this._MapView;
            }
        }

        private DateRangeView _DateRangeView
        {
            get
            {
                return __DateRangeView;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // For the date selector, a change of the selected range is what counts as a
                // selection change.
                EventHandler handler = new EventHandler(SelectionChanged);

                if (__DateRangeView != null)
                {
                    __DateRangeView.SelectedRangeChanged -= handler;
                }

                __DateRangeView = value;
                if (__DateRangeView != null)
                {
                    __DateRangeView.SelectedRangeChanged += handler;
                }
            }
        }
        public DateRangeView DateRangeView
        {
            get
            {
                if (this._DateRangeView == null)
                {
                    this._DateRangeView = (DateRangeView)base.Resources["DateRangeView"];
                    this.SuscribirActualizarOnLoad(this._DateRangeView);
                }

                return this._DateRangeView;
            }
        }

        private TreeMapView _TreeMap
        {
            get
            {
                return __TreeMap;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The tree map's SelectionChanged event is hooked with a mouse-button delegate
                // type; the shared handler accepts it because its parameters are the base types.
                System.Windows.Input.MouseButtonEventHandler handler = new System.Windows.Input.MouseButtonEventHandler(SelectionChanged);

                if (__TreeMap != null)
                {
                    __TreeMap.SelectionChanged -= handler;
                }

                __TreeMap = value;
                if (__TreeMap != null)
                {
                    __TreeMap.SelectionChanged += handler;
                }
            }
        }
        public TreeMapView TreeMap
        {
            get
            {
                if (this._TreeMap == null)
                {
                    // Resource key is "TreeMapView", not the property name.
                    this._TreeMap = (TreeMapView)base.Resources["TreeMapView"];
                    this.SuscribirActualizarOnLoad(this._TreeMap);
                }

                return this._TreeMap;
            }
        }

        private SchedulerView _SchedulerView
        {
            get
            {
                return __SchedulerView;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Scheduler selection changes go to the same shared handler as the other views.
                EventHandler handler = new EventHandler(SelectionChanged);

                if (__SchedulerView != null)
                {
                    __SchedulerView.SelectionChanged -= handler;
                }

                __SchedulerView = value;
                if (__SchedulerView != null)
                {
                    __SchedulerView.SelectionChanged += handler;
                }
            }
        }
        public SchedulerView SchedulerView
        {
            get
            {
                if (this._SchedulerView == null)
                {
                    this._SchedulerView = (SchedulerView)base.Resources["SchedulerView"];
                    this.SuscribirActualizarOnLoad(this._SchedulerView);
                }

                return this._SchedulerView;
            }
        }

        internal void EstablecerTipoPanel(PanelType panelType)
        {
            // Returns the same lazy instance for related types, so switching between, say, two
            // chart types keeps the view and only the stored PanelType changes.
            FrameworkElement nuevaVista = this.GetViewForPanelType(panelType);
            if (!ReferenceEquals(nuevaVista, this.ActualView))
            {
                // The outgoing view's layout is saved into the panel before it is replaced, so
                // switching back later can restore it.
                if (this.ActualView is IPanelViewWithStorableLayout)
                {
                    this.ActualView.Cast<IPanelViewWithStorableLayout>().SaveLayout(this.Panel);
                }

                this.ActualView = nuevaVista;

                // Some views ask to be refreshed as soon as they become active; if not yet loaded,
                // ActualizarVistaActual defers the refresh to their Loaded event.
                if (nuevaVista is IPanelContentView && this.ActualView.Cast<IPanelContentView>().UpdateOnActivateView)
                {
                    ActualizarVistaActual();
                }

                if (nuevaVista is IPanelViewWithStorableLayout)
                {
                    // Restoring is queued at Render priority so it runs after the content swap has
                    // been processed; the lambda reads ActualView when it runs, not the captured
                    // new view.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.ActualView.Cast<IPanelViewWithStorableLayout>().RestoreLayout(this.Panel);
                    }), DispatcherPriority.Render);
                }
            }

            this.PanelType = panelType;
        }

        private FrameworkElement GetViewForPanelType(PanelType type)
        {
            // Each branch goes through a lazy getter, so only views for types actually shown are
            // ever created.
            FrameworkElement views;
            // Order matters here: chart and map checks come before the table supertype check, and
            // the tree map is a map type with its own view. Any type that matches no branch
            // throws.
            if (type.EsGrafico())
            {
                views  = this.ChartView;
            }
            else if (type.EsMapa())
            {
                // Example: PanelType.TreeMap passes EsMapa and then gets the TreeMap view, while
                // every other map type gets MapView.
                if (type == PanelType.TreeMap)
                {
                    views = this.TreeMap;
                }
                else
                {
                    views = this.MapView;
                }
            }
            else if (type == PanelType.PivotTable)
            {
                views = this.PivotGridView;
            }
            else if (type.SuperType() == PanelSuperType.Table)
            {
                views = this.DataGridView;
            }
            else if (type == PanelType.DateSelector)
            {
                views = this.DateRangeView;
            }
            else if (type == PanelType.Scheduler)
            {
                views = this.SchedulerView;
            }
            else if (type.EsVelocimetro())
            {
                views = this.GaugeView;
            }
            else
            {
                throw new NotImplementedException(ValmeZo.Language.Literals.NotImplementedPanelType);
            }

            return views;
        }

        private Rect CalcMaximizedBounds()
        {
            // The rectangle starts at (0,0) and takes the manager's current size; inflating by
            // zero keeps it as is, so a 1200 by 800 manager gives a float at 0,0 sized 1200 by
            // 800.
            Rect r = new Rect(new Size(this.Manager.ActualWidth, this.Manager.ActualHeight));
            r.Inflate(new Size(0.0d, 0.0d));
            return r;
        }

        private void ActualizarFloatingSize(object sender, SizeChangedEventArgs e)
        {
            // While maximized, the parent is the float group, and this keeps its size equal to the
            // manager's as the window resizes.
            this.Parent.FloatSize = this.Manager.RenderSize;
        }

        #region maximizar
        internal void MaximizeMinimize()
        {
            // Floating is what this class uses as the maximized state, so a floating panel is
            // returned to its slot and a docked one is maximized.
            if (this.IsFloating)
            {
                this.Minimize();
            }
            else
            {
                this.Maximize();
            }
        }

        private void Minimize()
        {
            // The resize handler is removed first, so the float group is no longer resized once
            // the panel leaves it.
            this.Manager.SizeChanged -= ActualizarFloatingSize;

            // The panel is put back at its recorded index before the placeholder is removed, so
            // the original group is not emptied in between.
            this.Manager.DockController.Insert(this.lastParentGroup, this, this.lastIndexWithinParent);
            this.lastParentGroup.Remove(this.emptyPanel);

            this.Manager.DockController.Activate(this);

            this.emptyPanel = null;
            // -1 marks that no docked position is stored any more.
            this.lastIndexWithinParent = -1;

            // These flags undo the ones set in Maximize: floating is turned off again and
            // dragging, sizing and closing are allowed.
            this.AllowFloat = false;
            this.AllowDrag = true;
            this.AllowSizing = true;
            this.AllowClose = true;
        }

        private void Maximize()
        {
            // While maximized, the panel may float but cannot be dragged, resized or closed, so it
            // stays covering the manager until Minimize runs.
            this.AllowFloat = true;
            this.AllowDrag = false;
            this.AllowSizing = false;
            this.AllowClose = false;

            this.lastParentGroup = this.Parent;
            // The parent group and index are recorded before floating, because floating removes
            // the panel from that group.
            this.lastIndexWithinParent = this.lastParentGroup.Items.IndexOf(this);
            emptyPanel = new LayoutPanel();
            // An empty LayoutPanel is added at the end of the original group, so the group keeps
            // an item while this panel is floating; Minimize removes it again.
            this.Manager.DockController.Insert(this.lastParentGroup, emptyPanel, this.lastParentGroup.Items.Count);

            FloatGroup fg = this.Manager.DockController.Float(this);
            Rect r = this.CalcMaximizedBounds();

            // The float group is set to be destroyed once its children close, and gets this panel
            // as DataContext.
            fg.DestroyOnClosingChildren = true;
            fg.DataContext = this;
            fg.FloatLocation = new System.Windows.Point(r.X, r.Y);
            fg.FloatSize = new Size(r.Width, r.Height);

            // From here on, each resize of the manager is copied to the float group by
            // ActualizarFloatingSize.
            this.Manager.SizeChanged += ActualizarFloatingSize;
        }

        #endregion

        internal void ActualizarVistaActual()
        {
            if (this.ActualView is IPanelContentView)
            {
                // A loaded view is refreshed immediately; an unloaded one is subscribed once, with
                // the Contains check preventing a second Loaded handler on the same view.
                if (this.ActualView.IsLoaded)
                {
                    ((IPanelContentView)this.ActualView).Actualizar();
                }
                else if (!this.ViewsSubscribedToUpdateOnLoad.Contains(this.ActualView))
                {
                    this.SuscribirActualizarOnLoad((IPanelContentView)this.ActualView);
                }
            }
        }

        private void DisposeViewsSuscribedToUpdateOnLoad()
        {
            // The loop runs over a copy, because DescribirActualizarOnLoad removes each entry from
            // the list, and changing a List while enumerating it throws.
            foreach (FrameworkElement existingValue in this.ViewsSubscribedToUpdateOnLoad.ToList())
            {
                this.DescribirActualizarOnLoad(existingValue);
            }

            this.ViewsSubscribedToUpdateOnLoad = null;
        }

        /// <summary>
        /// Every view passed here implements IPanelContentView, which is why the getters can pass
        /// grid, pivot and other views directly.
        /// </summary>
        private void SuscribirActualizarOnLoad(IPanelContentView vista)
        {
            ((FrameworkElement)vista).Loaded += this.ActualizarVistaActualOnLoaded;
            this.ViewsSubscribedToUpdateOnLoad.Add((FrameworkElement)vista);
        }

        private void DescribirActualizarOnLoad(FrameworkElement vista)
        {
            vista.Loaded -= this.ActualizarVistaActualOnLoaded;
            this.ViewsSubscribedToUpdateOnLoad.Remove(vista);
        }

        private void ActualizarVistaActualOnLoaded(object sender, EventArgs e)
        {
            FrameworkElement fe = (FrameworkElement)sender;
            // The handler removes itself before refreshing, so each subscription causes at most
            // one refresh.
            this.DescribirActualizarOnLoad(fe);

            // Only Success (Updated) or NoData states refresh the view. A panel that is still running or has
            // failed leaves the view as it is.
            switch (this.Panel.Estado)
            {
                case PanelState.Updated:
                case PanelState.NoData:
                    ((IPanelContentView)fe).Actualizar();
                    break;
            }
        }

        public void AbrirMenuConsulta()
        {
            // Shows the dock manager's context menu for this panel.
            base.Manager.ShowContextMenu(this);
        }

        private void SelectionChanged(object sender, EventArgs e)
        {
            // Senders without selection support are ignored, and the conditional access skips the
            // update when the DataContext is not a PanelViewModel, for example after
            // ClearResources has set it to null.
            if (sender is IControlConSeleccion control)
            {
                (base.DataContext as PanelViewModel)?.SetSelection(control.FilasSeleccionadas);
            }
        }

        /// <summary>
        /// A grid filter change raises a property change for NumCeldasSeleccionadas, so bindings on
        /// that count are re-read.
        /// </summary>
        private void OnDataGridFilterChanged(object sender, RoutedEventArgs e)
        {
            ((PanelViewModel)base.DataContext).RaisePropertyChanged("NumCeldasSeleccionadas");
        }

        internal void EstablecerSeleccionEnVistaActual()
        {
            // Pushes the selection stored on the panel into the current view, as a copied list,
            // when both the panel has a selection and the view supports one.
            if (this.Panel.TieneSeleccion && this.ActualView is IControlConSeleccion control)
            {
                control.SetSeleccion(this.Panel.RowViewsSeleccionadas.ToList());
            }
        }

        // Para responder a drag/drops
        private void Editor_Loaded(object sender, RoutedEventArgs e)
        {
            // The handlers go on the first visual child of the PART_Header template part, which
            // exists only once the template is applied, hence hooking on Loaded.
            FrameworkElement header = LayoutHelper.FindElementByName(this, "PART_Header");
            if (header != null)
            {
                FrameworkElement element = (FrameworkElement)header.VisualChildren().First();
                element.PreviewMouseDown += this.EditorHeader_OnPreviewMouseDown;
                element.PreviewDrop += this.EditorHeader_Drop;
                element.PreviewDragOver += this.EditorHeader_DragOver;
            }
        }

        private void Editor_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, and removing the same handlers on Unloaded keeps
            // them from being attached twice.
            FrameworkElement header = LayoutHelper.FindElementByName(this, "PART_Header");
            if (header != null)
            {
                FrameworkElement element = (FrameworkElement)header.VisualChildren().First();
                element.PreviewMouseDown -= this.EditorHeader_OnPreviewMouseDown;
                element.PreviewDrop -= this.EditorHeader_Drop;
                element.PreviewDragOver -= this.EditorHeader_DragOver;
            }
        }

        private void EditorHeader_OnPreviewMouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Clicking the header gives this panel keyboard focus, so its F5 and Ctrl+C key
            // handlers receive the next keys.
            this.Focus();
        }

        private void EditorHeader_Drop(object sender, DragEventArgs e)
        {
            // Editamos el objeto que queremos insertar y actuamos.
            if (this.Panel.AllowChangesOnQuery)
            {
                // The dragged object is read from the drag helper rather than from the event data,
                // and is dynamic because it may be a business item, filtered object or predicate.
                dynamic obj = DragDropHelper.DraggingObject;

                // For a multi-item drag, folders are skipped and each other item is dropped into
                // the predicates; marking the PreviewDrop handled also keeps the panel's bubbling
                // Drop, and so Editor_Drop, from adding the items again as columns.
                if (e.IsMultiDrag())
                {
                    // Pasamos cada uno de los objetos a la consulta
                    foreach (ICommonBusinessItem item in e.MultiDragValues<ICommonBusinessItem>())
                    {
                        if (!item.EsCarpeta())
                        {
                            this._HandleDropOnHeader(item);
                        }
                    }

                    e.Handled = true;
                    return;
                }

                if (obj != null)
                {
                    this._HandleDropOnHeader(obj);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Header drops always go to the predicate collection, whatever kind of item was dragged.
        /// </summary>
        private void _HandleDropOnHeader(object item)
        {
            this.MultiPredicado().DropItem(item);
        }

        private void EditorConsulta_PreviewDrop()
        {
            // Makes this panel the active one in the dock layout when something is dropped on it.
            this.IsActive = true;
        }

        private void Editor_Drop(object sender, DragEventArgs e)
        {
            // Editamos el objeto que queremos insertar y actuamos.
            if (this.Panel.AllowChangesOnQuery)
            {
                dynamic obj = DragDropHelper.DraggingObject;

                // Si el filtro llega hasta aqu( lo pasamos a la consulta
                if (e.IsMultiDrag())
                {
                    // Pasamos cada uno de los objetos a la consulta
                    foreach (ICommonBusinessItem item in e.MultiDragValues<ICommonBusinessItem>())
                    {
                        // As on the header, folders in a multi-item drag are skipped.
                        if (!item.EsCarpeta())
                        {
                            this._HandleDropOnEditor(item);
                        }
                    }
                }
                else
                {
                    // A single dragged object goes through the type checks in _HandleDropOnEditor;
                    // a null or unrecognised object matches no branch and changes nothing.
                    this._HandleDropOnEditor(obj);
                }
            }
        }

        private void _HandleDropOnEditor(dynamic item)
        {
            // The order of checks decides the outcome: business items go through PasarAConsulta,
            // filtered objects add a column and a filter, and bare predicates only a filter.
            if (item is ICommonBusinessItem)
            {
                this.PasarAConsulta(item);
            }
            else if (item is ObjetoFiltrado)
            {
                this.PasarColumnaYFiltroAConsulta(item);
            }
            else if (item is PredicateBase)
            {
                this.PasarFiltroAConsulta(item);
            }
        }

        private void EditorHeader_DragOver(object sender, DragEventArgs e)
        {
            if (this.Panel.AllowChangesOnQuery)
            {
                dynamic obj = DragDropHelper.DraggingObject;
                // On the header, filters and predicates are always accepted; a folder is refused
                // with no drop effect, and any other object is accepted and highlights the filter
                // target.
                if (!(obj is ObjetoFiltrado) && !(obj is PredicateBase))
                {
                    // Si el objeto no es un filtro, sino una fundi, se desactiva
                    if (obj is ICommonBusinessItem && ((ICommonBusinessItem)obj).EsCarpeta())
                    {
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                }

                this.AdornarDestinoFiltro();
                // Handling the preview event here keeps the panel's bubbling DragOver handler from
                // also running for the header.
                e.Handled = true;
            }
        }

        public void Grid_PreviewDragOverUnHandled(object sender, DragEventArgs e)
        {
            // Public entry point that applies the panel's drag-over logic to a DragEventArgs
            // passed in by another element.
            this.Editor_DragOver(sender, e);
        }

        internal void Editor_DragOver(object sender, DragEventArgs e)
        {
            // The highlight is set only once per drag, while nothing is highlighted, and only for
            // filter-like objects; dropping or leaving clears it through DesadornarDestinoFiltro.
            if (this.Panel.AllowChangesOnQuery && this.ElementoAdornadoActual == null)
            {
                dynamic obj = DragDropHelper.DraggingObject;
                if (obj is ObjetoFiltrado || obj is ICommonBusinessItem && ((ICommonBusinessItem)obj).EsFiltro() || obj is PredicateBase)
                {
                    this.AdornarDestinoFiltro();
                }
            }
        }

        private void DesadornarDestinoFiltro()
        {
            if (ElementoAdornadoActual != null)
            {
                // Resets the background of whichever element AdornarDestinoFiltro chose, then
                // clears the marker so the next drag can highlight again.
                if (ElementoAdornadoActual == this.PredicatesContainer)
                {
                    this.PredicatesContainer.Background = Brushes.Transparent;
                }
                else
                {
                    this.ElementoAdornadoActual.Cast<DockPaneHeaderPresenter>().Background = Brushes.Transparent;
                }

                ElementoAdornadoActual = null;
            }
        }

        private void AdornarDestinoFiltro()
        {
            FrameworkElement elemento;

            // The predicates area is highlighted when it is visible; otherwise the panel header is
            // highlighted.
            if (this.PredicatesContainer.IsVisible)
            {
                elemento = this.PredicatesContainer;
                this.PredicatesContainer.Background = Brushes.LightBlue;
            }
            else
            {
                elemento = LayoutHelper.FindElementByName(this, "PART_Header");
                elemento.Cast<DockPaneHeaderPresenter>().Background = Brushes.LightBlue;
            }

            ElementoAdornadoActual = elemento;
        }
        #endregion

        public System.Windows.Media.Visual AdornerArea
        {
            // The panel itself serves as the visual area for adorners.
            get { return this; }
        }

        public void PanelView_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                // F5 re-runs the panel's query, on key release.
                Panel.ReejecutarConsulta();
            }
        }
        public void PanelView_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C runs the view model's copy command; marking the event handled stops further
            // processing of the key.
            if (e.Key == Key.C && Device.IsControlKeyDown)
            {
                ((PanelViewModel)DataContext).CopiarCommand.Execute();
                e.Handled = true;
            }
        }

        private void OnPanelReportMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A move with the left button held starts a drag, using typeof(ReportViewModel) as the
            // data format and the sender's DataContext as the data.
            if (System.Windows.Input.Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Controls.Control element = (System.Windows.Controls.Control)sender;
                // DoDragDrop does not return until the drag operation finishes.
                System.Windows.DragDrop.DoDragDrop(element, new System.Windows.DataObject(typeof(ReportViewModel), element.DataContext), System.Windows.DragDropEffects.All);
                e.Handled = true;
            }
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            // Resources are cleared only after the base close handling has run.
            this.ClearResources();
        }

        internal void ClearResources()
        {
            // Pending Loaded subscriptions are removed first, because this step also sets the
            // tracking list to null.
            this.DisposeViewsSuscribedToUpdateOnLoad();

            // Assigning null through the private properties runs their setters, which detach the
            // selection and filter handlers; gauge and pivot are plain fields and are only
            // cleared.
            _ChartView = null;
            _DataGridView = null;
            _DateRangeView = null;
            _GaugeView = null;
            _MapView = null;
            _PivotGridView = null;
            _TreeMap = null;

            // The row-state and view-model resources are released while Panel and DataContext are
            // still set, since both are cleared just after.
            RowStateHelper.ClearPanelResources(Panel);

            ((PanelViewModel)DataContext).ClearResources();

            DataContext = null;
            this._Panel = null;
        }
    }
}
