/*
 * A templated WPF control that hosts a dashboard. It shows the catalog, the dashboard's reports
 * and the layout of the selected report, and it sends catalog items, expressions and functions
 * into the selected report's active panel. Setting Dashboard builds one ReportViewModel per report
 * and opens a default report, waiting for MainWindow to load when needed. Changing
 * SelectedReportViewModel first saves the old layout during coercion, then shows the new report's
 * ReportDisposition, building it from the template the first time. The template parts are found in
 * OnApplyTemplate, and disposition loading does nothing until then.
 */
using LayoutControl = DevExpress.Xpf.LayoutControl.LayoutControl;
using System;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Controls;
using System.Collections.Generic;
using DorsaVel;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;
using BellaLin.Models;
using DevExpress.Spreadsheet;
using System.Linq;
using SydadexData = ValmeZo.Language;
using DevExpress.Xpf.Bars;

namespace BellaLin.View
{
    public class WindowContent : Control, IExpressionReceiver, IControlWithCatalogView
    {
        #region Properties

        public static readonly DependencyProperty ShowPredicatesProperty = DependencyProperty.Register("ShowPredicates", typeof(bool), typeof(WindowContent));

        public bool ShowPredicates
        {
            get { return (bool)GetValue(ShowPredicatesProperty); }
            set { SetValue(ShowPredicatesProperty, value); }
        }

        public static readonly DependencyProperty CatalogProperty = DependencyProperty.Register("Catalog", typeof(ICommonCatalog), typeof(WindowContent));

        /// <summary>
        /// Catálogo actual visualizado.
        /// </summary>
        public ICommonCatalog Catalog
        {
            get { return (ICommonCatalog)GetValue(CatalogProperty); }
            set { SetValue(CatalogProperty, value); }
        }

        /// <summary>
        /// Defaults to true; OnLocalizeBussinesItem sets it back to true.
        /// </summary>
        public static readonly DependencyProperty IsCatalogExpandedProperty = DependencyProperty.Register("IsCatalogExpanded", typeof(bool), typeof(WindowContent), new FrameworkPropertyMetadata(true));

        public bool IsCatalogExpanded
        {
            get { return (bool)GetValue(IsCatalogExpandedProperty); }
            set { SetValue(IsCatalogExpandedProperty, value); }
        }

        /// <summary>
        /// Defaults to true, and every change recomputes DashboardReportsCount.
        /// </summary>
        public static readonly DependencyProperty IsCatalogVisibleProperty = DependencyProperty.Register("IsCatalogVisible", typeof(bool), typeof(WindowContent), new FrameworkPropertyMetadata(true, (d, e) => OnIsCatalogVisiblePropertyChanged((WindowContent)d, e)));

        public bool IsCatalogVisible
        {
            get { return (bool)GetValue(IsCatalogVisibleProperty); }
            set { SetValue(IsCatalogVisibleProperty, value); }
        }

        private static void OnIsCatalogVisiblePropertyChanged(WindowContent wc, DependencyPropertyChangedEventArgs e)
        {
            wc.UpdateReportsCount();
        }

        /// <summary>
        /// Defaults to the catalog view; OpenDefaultReport and OnLocalizeBussinesItem switch back
        /// to it.
        /// </summary>
        public static readonly DependencyProperty SelectedNavigatorViewProperty = DependencyProperty.Register("SelectedNavigatorView", typeof(DashboardNavigatorViews), typeof(WindowContent), new FrameworkPropertyMetadata(DashboardNavigatorViews.Catalog));

        public DashboardNavigatorViews SelectedNavigatorView
        {
            get { return (DashboardNavigatorViews)(int)GetValue(SelectedNavigatorViewProperty); }
            set { SetValue(SelectedNavigatorViewProperty, value); }
        }
        public static readonly DependencyProperty DashboardProperty = DependencyProperty.Register("Dashboard", typeof(ValmeZo.Dashboard), typeof(WindowContent), new FrameworkPropertyMetadata((d, e) => OnDashboardChanged((WindowContent)d, e)));

        public ValmeZo.Dashboard Dashboard
        {
            get { return (ValmeZo.Dashboard)GetValue(DashboardProperty); }
            set { SetValue(DashboardProperty, value); }
        }

        /// <summary>
        /// Rebuilds everything that depends on the dashboard. ReportsViewModels is cleared and, for
        /// a new dashboard, refilled with one view model per ActualReports entry. The default
        /// report opens at once if MainWindow is already loaded or while testing; otherwise opening
        /// waits for OnMainWindowLoaded. Clearing the dashboard clears the selection.
        /// </summary>
        private static void OnDashboardChanged(WindowContent wc, DependencyPropertyChangedEventArgs e)
        {
            wc.GoToDashboardHomeCommand.RaiseCanExecuteChanged();
            wc.UpdateReportsCount();
            wc.ReportsViewModels = null;
            if (e.NewValue is not null)
            {
                // ToList gives a list that ReportViewModelFromReport can later append to when
                // reports are created.
                wc.ReportsViewModels = wc.Dashboard.ActualReports.Select(report => new ReportViewModel(report, wc)).ToList();

                var mv = wc.LogicalTreeAncestor<MainWindow>();
                if (mv.IsLoaded || CurrentDomain.IsTesting)
                    wc.OpenDefaultReport();
                else
                    mv.Loaded += wc.OnMainWindowLoaded;
            }
            else
            {
                wc.SelectedReportViewModel = null;
            }
        }

        /// <summary>
        /// Only this class can set the count, through the key.
        /// </summary>
        private static readonly DependencyPropertyKey DashboardReportsCountPropertyKey = DependencyProperty.RegisterReadOnly("DashboardReportsCount", typeof(int), typeof(WindowContent), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty DashboardReportsCountProperty = DashboardReportsCountPropertyKey.DependencyProperty;

        public int DashboardReportsCount
        {
            get { return (int)GetValue(DashboardReportsCountProperty); }
        }

        /// <summary>
        /// Runs when the dashboard or IsCatalogVisible changes. For example, three ActualReports
        /// give 3, and a null dashboard or report list gives 0.
        /// </summary>
        private void UpdateReportsCount()
        {
            if (Dashboard?.ActualReports is not null)
                SetValue(DashboardReportsCountPropertyKey, Dashboard.ActualReports.Count());
            else
                SetValue(DashboardReportsCountPropertyKey, 0);
        }

        /// <summary>
        /// Coercion runs before the new value is stored, so the coerce callback still sees the old
        /// selection and can save its layout before the change callback loads the new one.
        /// </summary>
        public static readonly DependencyProperty SelectedReportViewModelProperty = DependencyProperty.Register("SelectedReportViewModel", typeof(ReportViewModel), typeof(WindowContent), new FrameworkPropertyMetadata((d, e) => OnSelectedReportViewChanged((WindowContent)d, e), (d, value) => OnSelectedReportViewModelCoerceValue((WindowContent)d, value)));

        public ReportViewModel SelectedReportViewModel
        {
            get { return (ReportViewModel)GetValue(SelectedReportViewModelProperty); }
            set { SetValue(SelectedReportViewModelProperty, value); }
        }

        /// <summary>
        /// SaveLayout runs while the report being left is still current, so its layout is the one
        /// saved. Setting the same view model again skips the save, because the comparison is by
        /// reference.
        /// </summary>
        private static object OnSelectedReportViewModelCoerceValue(WindowContent wc, object value)
        {
            if ((object)wc.SelectedReportViewModel != value)
                wc.SaveLayout();

            return value;
        }

        /// <summary>
        /// The disposition is swapped first. In tests its bindings are forced so they can be
        /// checked at once. ReexecuteQueries is re-evaluated because it needs a selected report.
        /// </summary>
        private static void OnSelectedReportViewChanged(WindowContent wc, DependencyPropertyChangedEventArgs e)
        {
            wc.LoadReportDisposition((ReportViewModel)e.NewValue);

            ReportDisposition reportDisposition;
            if (CurrentDomain.IsTesting && ((reportDisposition = wc.ReportDisposition) is not null))
                reportDisposition.ForceEvaluateBindings();

            wc.ReexecuteQueriesCommand.RaiseCanExecuteChanged();
        }

        private static readonly DependencyPropertyKey ReportDispositionPropertyKey = DependencyProperty.RegisterReadOnly("ReportDisposition", typeof(ReportDisposition), typeof(WindowContent), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ReportDispositionProperty = ReportDispositionPropertyKey.DependencyProperty;

        public ReportDisposition ReportDisposition
        {
            get { return (ReportDisposition)GetValue(ReportDispositionProperty); }
        }

        /// <summary>
        /// Null until a dashboard is set, so reports can be opened only after that, since
        /// ReportViewModelFromReport searches this list.
        /// </summary>
        private List<ReportViewModel> _ReportsViewModels;

        public List<ReportViewModel> ReportsViewModels
        {
            get { return _ReportsViewModels; }
            set { _ReportsViewModels = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the WindowContentTemplate.xaml dictionary from this assembly and makes its entry
        /// keyed by the WindowContent type the default Template for every instance.
        /// </summary>
        static WindowContent()
        {
            ResourceDictionary dictTemplate = new() { Source = new Uri("pack://application:,,,/BellaLin;component/View/Themes/WindowContentTemplate.xaml", UriKind.Absolute) };
            TemplateProperty.OverrideMetadata(typeof(WindowContent), new FrameworkPropertyMetadata(dictTemplate[typeof(WindowContent)]));
        }

        public WindowContent()
        {
            #region CreateCommands

            // Reexecute needs a selected report and GoToDashboardHome needs a dashboard. NewReport
            // has no CanExecute, so it is always enabled. OpenReport takes the report as the
            // command parameter and is disabled for null.
            _ReexecuteQueriesCommand = new Comando(o => ExecuteAll(), o => SelectedReportViewModel is not null);
            _GoToDashboardHomeCommand = new Comando(o => GoToDashboardHome(), o => Dashboard is not null);
            _NewReportCommand = new Comando(SydadexData.Literals.NewReport, o => NewReport(), null);
            _OpenReportCommand = new Comando(o => OpenReport((ValmeZo.Report)o), newReport => newReport is not null);

            #endregion

            #region AplicarPlantilla

            // In tests the template is applied straight away so its parts exist without the
            // control being shown.
            if (CurrentDomain.IsTesting)
                ApplyTemplate();

            #endregion
        }
        #endregion

        #region ApplyTemplate

        /// <summary>
        /// Template parts, null until OnApplyTemplate assigns them.
        /// </summary>
        private DataTemplate _ReportTemplate;
        private ContentPresenter _ReportPresenter;
        private TreeViewExtendido _TreeViewReports;
        private ControlCatalogo _CatalogViewer;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // ReportTemplate builds each report's disposition. The three named parts must exist
            // with these types, or the casts and the event subscription below fail.
            _ReportTemplate = (DataTemplate)Template.Resources["ReportTemplate"];
            _ReportPresenter = (ContentPresenter)Template.FindName("PART_ReportPresenter", this);
            _TreeViewReports = (TreeViewExtendido)Template.FindName("PART_TreeViewReports", this);
            _CatalogViewer = (ControlCatalogo)Template.FindName("PART_CatalogViewer", this);

            // Double-clicking a filtered catalog object adds it to the selected report's
            // predicates.
            _CatalogViewer.ObjetoFiltradoDoubleClick += OnCatalogFilteredObjectDoubleClick;

            if (CurrentDomain.IsTesting)
                _CatalogViewer.ForceEvaluateBindings();

            // A report may have been selected before the template existed; loading it here shows
            // it now.
            LoadReportDisposition(SelectedReportViewModel);
        }
        #endregion

        #region DefaultReport

        /// <summary>
        /// An empty dashboard gets a new report, and a single report opens in the catalog view.
        /// With several reports the first visible one opens, or else the first of all; for example,
        /// reports A (hidden), B (visible) and C open B. Dashboard must be non-null.
        /// </summary>
        private void OpenDefaultReport()
        {
            if (Dashboard.ActualReports.Count() == 0)
            {
                SelectedNavigatorView = DashboardNavigatorViews.Catalog;
                NewReport();
            }
            else if (Dashboard.ActualReports.Count() == 1)
            {
                SelectedNavigatorView = DashboardNavigatorViews.Catalog;
                OpenReport(Dashboard.ActualReports.FirstOrDefault());
            }
            else
            {
                // Open the first visible report or the first report
                var report = Dashboard.ActualReports.FirstOrDefault(rep => rep.IsVisible);
                if (report is null)
                    report = Dashboard.ActualReports.First();
                OpenReport(report);
            }
        }

        /// <summary>
        /// The handler removes itself, so each subscription made in OnDashboardChanged opens the
        /// default report only once.
        /// </summary>
        private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
        {
            ((MainWindow)sender).Loaded -= OnMainWindowLoaded;

            OpenDefaultReport();

            // Esto se hace en el OnMainWindowLoaded, no en el Dashboard
            // sino tarda mucho
            RaiseDashboardPropertyChangedHierarchically();
        }

        #endregion

        #region LoadRDLogic

        /// <summary>
        /// With no report the presenter is emptied. If the view model already holds a disposition,
        /// that one is reused. Otherwise a new one is created from ReportTemplate inside
        /// SessionInformation.Add, given the view model as DataContext and stored on it so later
        /// switches reuse it. Does nothing before the template is applied.
        /// </summary>
        private void LoadReportDisposition(ReportViewModel reportViewModel)
        {
            if (_ReportPresenter is not null)
            {
                if (reportViewModel is null)
                    _ReportPresenter.Content = null;
                else if (reportViewModel.ReportDisposition is not null)
                    _ReportPresenter.Content = reportViewModel.ReportDisposition;
                else
                {
                    SessionInformation.Add($"LoadReportDisposition ({nameof(ReportDisposition)})", () =>
                    {
                        var rd = (ReportDisposition)_ReportTemplate.LoadContent();
                        rd.DataContext = reportViewModel;
                        reportViewModel.ReportDisposition = rd;
                        _ReportPresenter.Content = rd;
                    });
                }

                // Whatever the presenter holds after the branch is published through the read-only
                // ReportDisposition property.
                SetValue(ReportDispositionPropertyKey, _ReportPresenter.Content);
            }
        }

        /// <summary>
        /// Looks in the presenter's visual tree for the first ReportDisposition instead of using
        /// the view model's stored one; gives null without a presenter or a view model.
        /// </summary>
        private ReportDisposition ReportDispositionFromReportViewModel(ReportViewModel reportViewModel)
        {
            return (_ReportPresenter is not null && reportViewModel is not null) ? _ReportPresenter.VisualTreeChilds<ReportDisposition>().FirstOrDefault() : null;
        }

        #endregion

        #region CatalogCode

        /// <summary>
        /// Ignored without a selected report. Otherwise the object goes to that report's
        /// predicates, for the selected sheet, or with a null sheet when no sheet view is selected.
        /// </summary>
        private void OnCatalogFilteredObjectDoubleClick(object sender, ObjetoFiltrado objetoFiltrado)
        {
            if (SelectedReportViewModel is not null)
                SelectedReportViewModel.Predicates.DropItem(objetoFiltrado, null, SelectedReportViewModel.SelectedSheetView?.Sheet);
        }

        #endregion

        #region Comandos

        #region ReexecuteQueries

        private Comando _ReexecuteQueriesCommand;

        public Comando ReexecuteQueriesCommand { get { return _ReexecuteQueriesCommand; } }

        /// <summary>
        /// Reached through ReexecuteQueriesCommand, whose CanExecute ensures a selected report.
        /// Catalogs are reloaded first. Parameters used by the report are passed to
        /// PanelConfigurarParametros.ShowIfNeeded before every query runs.
        /// </summary>
        private void ExecuteAll()
        {
            SessionInformation.Add(SydadexData.Literals.UpdateReport);
            Dashboard.ReloadCatalogIfNeeded(); // Esto vuelve a cargar los catalogos de atributos en caso de que hubieran cargado sin algun parametro

            var parameters = SelectedReportViewModel.Report.ParametersUsed.ToList();
            if (parameters.Count > 0)
                PanelConfigurarParametros.ShowIfNeeded(Dashboard, parameters, Catalog);

            SelectedReportViewModel.ExecuteAll();
        }
        #endregion

        #region GotoDashboardHome

        private Comando _GoToDashboardHomeCommand;

        public Comando GoToDashboardHomeCommand { get { return _GoToDashboardHomeCommand; } }

        #endregion

        #region NewReportCommand

        private Comando _NewReportCommand;

        public Comando NewReportCommand { get { return _NewReportCommand; } }

        /// <summary>
        /// The report is created in the dashboard and then opened the same way as an existing one,
        /// which adds its view model.
        /// </summary>
        private void NewReport()
        {
            OpenReport(Dashboard.NewReport());
        }

        #endregion

        #region OpenReportCommand

        private Comando _OpenReportCommand;

        public Comando OpenReportCommand { get { return _OpenReportCommand; } }

        /// <summary>
        /// Setting the selection triggers the coerce and change callbacks, which save the old
        /// layout and load the new disposition; a null report clears the selection.
        /// </summary>
        public void OpenReport(ValmeZo.Report report)
        {
            SelectedReportViewModel = (ReportViewModel)ReportViewModelFromReport(report);
        }

        /// <summary>
        /// The sheet is marked selected before the report is opened, so the selection is already in
        /// place when the callbacks run.
        /// </summary>
        public void OpenSheet(ValmeZo.Sheet sheet)
        {
            sheet.SetSelected();
            OpenReport(sheet.Report);
        }

        /// <summary>
        /// Reuses the view model whose Report equals the given one, or creates and appends one, so
        /// each report keeps a single view model and its stored disposition. A null report gives
        /// null. ReportsViewModels must already exist, which means a dashboard has been set.
        /// </summary>
        internal object ReportViewModelFromReport(ValmeZo.Report report)
        {
            if (report is null)
                return null;

            var reportViewModel = ReportsViewModels.FirstOrDefault(new Func<ReportViewModel, bool>(vm => vm.Report == report));
            if (reportViewModel is null)
            {
                reportViewModel = new ReportViewModel(report, this);
                ReportsViewModels.Add(reportViewModel);
            }

            return reportViewModel;
        }
        #endregion

        #endregion

        #region RaisePropertyChangedHierarchically

        /// <summary>
        /// Genera el evento PropertyChanged puntualmente
        /// </summary>
        public void RaiseDashboardPropertyChangedHierarchically()
        {
            // The report tree's root node is refreshed first, then the selected report passes the
            // notification down. _TreeViewReports is set only in OnApplyTemplate.
            _TreeViewReports.NodoPadre?.Actualizar();
            SelectedReportViewModel?.RaisePropertyChangedHierarchically();
        }
        #endregion

        #region Zone Layout

        /// <summary>
        /// Guarda el layout actual.
        /// </summary>
        public void SaveLayout()
        {
            // Nothing is saved when no disposition is shown.
            ReportDisposition?.SaveLayouts();
        }
        #endregion

        #region Goto Dashboard Home
        /// <summary>
        /// Clearing the selection makes LoadReportDisposition empty the presenter, so no report is
        /// shown.
        /// </summary>
        private void GoToDashboardHome()
        {
            SaveLayout();
            SelectedReportViewModel = null;
        }
        #endregion

        #region ReceptionObject

        #region ReceivingObject

        /// <summary>
        /// Items reach the selected panel only when a report is selected, has a selected panel and
        /// is not read-only; otherwise they are ignored. RecibirExpresion and ReceiveFunction
        /// follow the same rule.
        /// </summary>
        public void RecibirObjeto(ICommonBusinessItem o)
        {
            if (SelectedReportViewModel?.SelectedPanelView is not null && !SelectedReportViewModel.IsReadOnly)
                SelectedReportViewModel?.SelectedPanelView.PasarAConsulta(o);
        }
        #endregion

        #region ReceiveExpression

        public void RecibirExpresion(IExpression exp)
        {
            if (SelectedReportViewModel?.SelectedPanelView is not null && !SelectedReportViewModel.IsReadOnly)
                SelectedReportViewModel?.SelectedPanelView.PasarExpresionAConsulta(exp);
        }
        #endregion

        #region ReceiveFunction

        public void ReceiveFunction(ICommonBusinessItem bi , CustomSqlFunctions op)
        {
            if (SelectedReportViewModel?.SelectedPanelView is not null && !SelectedReportViewModel.IsReadOnly)
                SelectedReportViewModel?.SelectedPanelView.PassFunctionToQuery(bi, op);
        }
        #endregion

        #endregion

        /// <summary>
        /// Null before the template is applied.
        /// </summary>
        public TreeView TreeViewCatalog()
        {
            return _CatalogViewer?.TreeViewCatalog;
        }

        /// <summary>
        /// Expands the catalog and switches the navigator to it, so the catalog is shown.
        /// </summary>
        public void OnLocalizeBussinesItem()
        {
            IsCatalogExpanded = true;
            SelectedNavigatorView = DashboardNavigatorViews.Catalog;
        }
    }
}
