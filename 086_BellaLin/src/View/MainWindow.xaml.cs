/*
 * Code-behind for the main window, which shows a dashboard loaded either from a file name or from
 * an existing Dashboard. Each constructor creates an AppViewModel and assigns it as DataContext
 * before building the XAML, then wires panels, the palette gallery and, outside tests, static
 * dashboard and report events. The static handlers marshal onto the window's dispatcher and are
 * detached when the window closes. Closing saves the content layout and then asks the dashboard
 * whether it may close. Panels can raise CerrarArchivo through this window to signal closing the
 * current file.
 */
using ValmeZo;
using Sydadex.Data;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Controls;
using DorsaVel.Converters;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BellaLin.View;

[DesignerGenerated()]
public partial class MainWindow : MainWindowBase, IControlWithCatalogView
{
    public static readonly Comando ComandoDeshabilitado = Comando.ComandoDeshabilitado;

    private IAmazonKey amazonKey;
    private EventHandler CerrarArchivoEvent;
    private readonly AppViewModel AppViewModel;

    /// <summary>
    /// True only when a view model exists and it currently holds a dashboard.
    /// </summary>
    public override bool IsAnyDocumentOpened => AppViewModel?.Dashboard is not null;

    /// <summary>
    /// Custom accessors make subscribing lock-free: each loop reads the current delegate, builds
    /// the combined or reduced one and swaps it in with CompareExchange, retrying if another thread
    /// changed the field in between.
    /// </summary>
    public event EventHandler CerrarArchivo
    {
        add
        {
            EventHandler handler = CerrarArchivoEvent;
            EventHandler eventHandler;
            do
            {
                eventHandler = handler;
                EventHandler combined = (EventHandler)System.Delegate.Combine(eventHandler, value);
                handler = System.Threading.Interlocked.CompareExchange(ref CerrarArchivoEvent, combined, eventHandler);
            }
            while ((object)handler != eventHandler);
        }
        remove
        {
            EventHandler handler = CerrarArchivoEvent;
            EventHandler eventHandler;
            do
            {
                eventHandler = handler;
                EventHandler remaining = (EventHandler)System.Delegate.Remove(eventHandler, value);
                handler = System.Threading.Interlocked.CompareExchange(ref CerrarArchivoEvent, remaining, eventHandler);
            }
            while ((object)handler != eventHandler);
        }
    }

    public DocumentInfo GetDocumentInfo()
    {
        return AppViewModel?.GetDocumentInfo();
    }

    internal ReportDefinition OpenedPath()
    {
        return AppViewModel?.Dashboard?.ReportDefinition;
    }

    public MainWindow(string filename)
    {
        Loaded += delegate
        {
            OnLoaded();
        };
        Closing += Window_Closing;
        // The order matters: DataContext is set before InitializeComponent so XAML bindings
        // resolve against the view model, and InitializeWithDataContext runs afterwards because it
        // uses named controls that InitializeComponent creates.
        AppViewModel = new AppViewModel(this, filename);
        DataContext = AppViewModel;
        InitializeComponent();
        InitializeWithDataContext();
    }

    public MainWindow(Dashboard dashboard)
    {
        Loaded += delegate
        {
            OnLoaded();
        };
        Closing += Window_Closing;
        AppViewModel = new AppViewModel(this, dashboard);
        DataContext = AppViewModel;
        InitializeComponent();
        InitializeWithDataContext();
    }

    private void InitializeWithDataContext()
    {
        // These events are static, so without the Closed unsubscription they would keep
        // referencing this window after it closes; test runs skip them entirely.
        if (!CurrentDomain.IsTesting)
        {
            Dashboard.ImposibleAccederCatalogo += OnDashboardCatalogInaccessible;
            ReportDefinition.AskReportPasswordEvent += OnReportDefinitionAskPaswword;
            Closed += delegate
            {
                Dashboard.ImposibleAccederCatalogo -= OnDashboardCatalogInaccessible;
                ReportDefinition.AskReportPasswordEvent -= OnReportDefinitionAskPaswword;
            };
        }
        PanelNuevo.EstablecerDataContext(AppViewModel);
        PanelAbrir.EstablecerDataContext(AppViewModel);
        InitializeGalleryPallete();
    }

    private void OnLoaded()
    {
        Activate();
        SessionInformation.Add(ValmeZo.Language.Literals.WpfApplicationLoaded);
    }

    protected override void OnContentRendered(EventArgs e)
    {
        base.OnContentRendered(e);
        // Shows any error from the initial load only after the content has rendered.
        AppViewModel.ShowInitialLoadExceptionIfExists();
    }

    private void InitializeGalleryPallete()
    {
        GalleryDropDownPopupMenu galleryMenu = (GalleryDropDownPopupMenu)btnColorPalette.PopupControl;
        galleryMenu.Opening += OnColorPalletePopupOpening;
        // Binds each palette gallery item's IsChecked two-way to the selected panel's
        // PredefinedPalette through AreEqualConverter, passing the item's own DataContext as the
        // converter parameter.
        foreach (GalleryItem item in galleryMenu.Gallery.Groups.SelectMany((GalleryItemGroup g) => g.Items))
        {
            Binding binding = new();
            // The format call produces the path
            // SelectedReportViewModel.SelectedPanelViewModel.PredefinedPalette.
            binding.Path = new PropertyPath(string.Format("{0}.{1}.{2}", "SelectedReportViewModel", "SelectedPanelViewModel", "PredefinedPalette"));
            binding.Converter = AreEqualConverter.Singleton;
            binding.ConverterParameter = item.DataContext;
            binding.Mode = BindingMode.TwoWay;
            binding.Source = DataContext;
            item.SetBinding(GalleryItem.IsCheckedProperty, binding);
        }
    }

    private void OnColorPalletePopupOpening(object sender, CancelEventArgs e)
    {
        ((System.Windows.Controls.Primitives.Popup)(GalleryDropDownPopupMenu)sender).Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
    }

    private void RaiseCerrarArchivo()
    {
        // The delegate is read into a local once, so a concurrent removal cannot empty it between
        // the null check and the call.
        EventHandler cerrarArchivoEvent = CerrarArchivoEvent;
        cerrarArchivoEvent?.Invoke(this, EventArgs.Empty);
    }

    private void OnPanelCerrarArchivo(object sender, EventArgs e)
    {
        RaiseCerrarArchivo();
    }

    private void OnBeforeSave(object sender, SaveEventArgs e)
    {
        ComprobacionesPreviasGuardado();
    }

    internal void ComprobacionesPreviasGuardado()
    {
        // With no content loaded there is no layout to save, so the step is skipped.
        if (WindowContent is not null)
        {
            WindowContent.SaveLayout();
        }
    }

    /// <summary>
    /// Saves the layout first, then allows closing when there is no dashboard or the dashboard
    /// itself allows it.
    /// </summary>
    internal bool PermisoParaCerrar()
    {
        ComprobacionesPreviasGuardado();
        Dashboard dashboard = AppViewModel?.Dashboard;
        return dashboard is null || dashboard.PermisoParaCerrar();
    }

    private void OnDashboardCatalogInaccessible(DashboardCatalogErrorEventArgs e)
    {
        // Dispatcher.Invoke is synchronous, so the message is shown and Handled is set before the
        // code that raised the event continues, whatever thread raised it.
        base.Dispatcher.Invoke(new Action(delegate
        {
            var dashboard = e.Dashboard;
            Exception exception = e.Exception;
            // Only the application's main window shows the error with a Change Catalog action;
            // other windows still mark the event handled.
            if (DorsaVel.SydadexApplication.Current.MainWindow == this)
            {
                Comando comando = new(ValmeZo.Language.Literals.ChangeCatalog, (object _) =>
                {
                    ExtensionesDeReport.ChangeCatalog(dashboard);
                }, null)
                {
                    Icono = Recursos.BitmapImage("/Resources/img/16x16/recycle.png")
                };
                DorsaVelMessajeBox.Show(new Message(exception.Message.AddFinalPointIfMissing().AddCrLf(), MessageType.Error)
                {
                    Excepcion = exception
                }, new[] { comando.ToDorsaVelMessageBoxComandInfo(true) });
            }
            e.Handled = true;
        }));
    }

    private void OnReportDefinitionAskPaswword(ReportDefinition def, AskPasswordEventArgs e)
    {
        // The synchronous invoke guarantees Password or Cancel is set before the requesting code
        // reads the event arguments.
        base.Dispatcher.Invoke(new Action(delegate
        {
            PanelResult<string> panelResult = PanelPasswordField.Show(new PanelPasswordFieldOptions
            {
                WindowTitle = ValmeZo.Language.Literals.DocumentPassword,
                Information = ValmeZo.Language.Literals.ThisDocumentIsProtectedWithPassword,
                StartSize = new Size(375.0, 130.0)
            });
            // Accepting supplies the typed password; dismissing the panel cancels the request
            // instead of sending an empty password.
            if (panelResult.IsAccepted)
            {
                e.Password = panelResult.Value;
            }
            else
            {
                e.Cancel = true;
            }
        }));
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Cancelling here keeps the window open when unsaved-change or layout checks refuse.
        if (!PermisoParaCerrar())
        {
            e.Cancel = true;
        }
    }

    public TreeView TreeViewCatalog()
    {
        return WindowContent.TreeViewCatalog();
    }

    public void OnLocalizeBussinesItem()
    {
        WindowContent.OnLocalizeBussinesItem();
    }
}
