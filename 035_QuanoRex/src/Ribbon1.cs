/*
 * Builds the Excel ribbon and acts as the gate that every ribbon command passes through. The
 * constructor creates the designer controls, then the help menu, then the localized labels, in
 * that order because each step uses controls made by the step before it. Ribbon_Load initializes
 * the controller, sets the group title and publishes the instance as the singleton.
 * EjecutaSiEstadoCorrecto runs some one-time setup, fills a missing default catalog on the active
 * workbook, runs the action and shows any exception message.
 */
namespace QuanoRex;
using System;
using System.Linq;
using ValmeZo;
using QuanoRex.View;
using Sydadex.Sql;
using MicrosoftExcel = Microsoft.Office.Interop.Excel;

public partial class Ribbon1 : Microsoft.Office.Tools.Ribbon.RibbonBase
{
    private bool IsFirstTime = true;

    public Ribbon1()
        : base(Globals.Factory.GetRibbonFactory())
    {
        this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon_Load);

        this.InitializeComponent();
        var config = ValmeZo.Config.Common; // Reads configuration file if not loaded
        LoadHelpButton();
        LocalizeButtonsLabels();
    }

    private void Ribbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
    {
        QuanoRexController.Init();
        Group2.Label = $"{EntryAssembly.AssemblyProduct} {EntryAssembly.VersionDisplayString}";
        // Until Load fires, Singleton returns null.
        _Singleton = this;
    }

    internal static Ribbon1? Singleton
    {
        get { return _Singleton; }
    }

    public MicrosoftExcel.Application ExcelApp
    {
        get { return ThisAddIn.Excel; }
    }

    /// <summary>
    /// Enabling also recomputes the loads button visibility, because that visibility depends on the
    /// button's Enabled state.
    /// </summary>
    public void HabilitarDeshabilitarBotones(bool enabled)
    {
        _AreButtonsEnabled = enabled;
        btnActualizarConsulta.Enabled = enabled;
        btnActualizarTodo1.Enabled = enabled;
        btnActualizarTodo2.Enabled = enabled;
        btnExecuteLoads.Enabled = enabled;
        btnEditarConsulta.Enabled = enabled;
        btnWorkbookProperties.Enabled = enabled;
        UpdateLoadsButtonState();
    }

    // Updates btnExecuteLoads visibility based on current workbook configuration
    private void UpdateLoadsButtonState()
    {
        var config = ExcelApp.ActiveWorkbook.ExcelConfiguration();
        // Visible only when the button is enabled, the workbook configuration turns the flag on,
        // and Loads has entries.
        btnExecuteLoads.Visible = btnExecuteLoads.Enabled && config.ShowLoadsButton && config.Loads.IsNotNullOrEmpty();
    }

    // EjecutaSiEstadoCorrecto executes an operation if state validation succeeds; on failure it displays the error.
    public void EjecutaSiEstadoCorrecto(System.Action action)
    {
        try
        {
            if (EstadoCorrecto())
                action();
        }
        catch (Exception ex)
        {
            // Exceptions thrown by the state check or by the action are shown in a message box and
            // not rethrown.
            UserInteraction.Box(ex.Message, ex);
        }
    }

    // EstadoCorrecto verifies the application state before executing commands. Returns True if ready to run; False otherwise.
    private bool EstadoCorrecto()
    {
        if (IsFirstTime)
        {
            // Reads Application.Singleton and discards the value, so any work its getter does
            // happens before the first command runs.
            var _ = Application.Singleton;
            ThisAddIn.Excel.StatusBar = null;
            IsFirstTime = false;
        }
        if (ExcelApp.ActiveWorkbook is not null)
        {
            var config = ExcelApp.ActiveWorkbook.ExcelConfiguration();
            if (config.DefaultCatalog.IsNullOrEmpty())
            {
                // Falls back to the catalog of the last query; this gives null if Queries is null
                // or empty. The configuration is saved whatever the result.
                config.DefaultCatalog = config.Queries?.LastOrDefault()?.CatalogLocation;
                ExcelApp.ActiveWorkbook.SaveConfiguration(config);
            }
        }
        // Every path returns true, so the action always runs unless the setup above throws.
        return true;
    }
}
