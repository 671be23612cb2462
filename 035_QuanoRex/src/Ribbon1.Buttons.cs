/*
 * Mirrors a DevExpress bar item tree into the Excel ribbon's help menu and wires the ribbon button
 * handlers. LoadHelpButton walks the items of a RibbonButtonAyuda, and LoadButton turns each one
 * into a ribbon control, recursing into submenus. Each control keeps its source item in Tag, and
 * the localization methods read it back later to relabel the menu. Every command handler runs its
 * work through EjecutaSiEstadoCorrecto, which shows any exception to the user. When the help menu
 * opens, it shows or hides the diagnostic buttons based on the Ctrl key and can enable the main
 * buttons.
 */
namespace QuanoRex;

using ValmeZo;
using ValmeZo.Language;
using QuanoRex.View;
using DorsaVel;
using DorsaVel.Controls;
using Microsoft.Office.Tools.Ribbon;
using MicrosoftExcel = Microsoft.Office.Interop.Excel;

public partial class Ribbon1
{
    /// <summary>
    /// Assigned in Ribbon_Load, so it stays null until the ribbon has loaded.
    /// </summary>
    private static Ribbon1? _Singleton;

    #region Botón Editar consulta

    private void btnConsulta_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
    {
        this.EjecutaSiEstadoCorrecto(QuanoRexController.EditCurrentQuery);
    }
    #endregion

    #region Botón Propiedades
    private void btnWorkbookProperties_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
    {
        void accion()
        {
            // Comparing with true treats both a null and a false result as "nothing changed"; only
            // a confirmed dialog refreshes the loads button.
            if (PanelWorkbookProperties.Show(ExcelApp.ActiveWorkbook) == true)
                UpdateLoadsButtonState();
        }
        this.EjecutaSiEstadoCorrecto(accion);
    }
    #endregion

    #region Menú de ayuda
    private RibbonMenu? btnHelpButton;
    private RibbonButton? btnGarbageCollector;
    private RibbonButton? btnSessionInfo;
    /// <summary>
    /// Mirrors the last value passed to HabilitarDeshabilitarBotones, so opening the help menu can
    /// enable the buttons when they are still off.
    /// </summary>
    private bool _AreButtonsEnabled = false;

    private void LoadHelpButton()
    {
        var ayuda = new RibbonButtonAyuda();
        btnHelpButton = this.Factory.CreateRibbonMenu();
        btnHelpButton.ItemsLoading += btnHelpButtonOnItemsLoading;
        btnHelpButton.Image = (System.Drawing.Bitmap?)Recursos.BitmapImage("/Resources/img/32x32/about.png").ToBitmap();
        btnHelpButton.Enabled = true;
        // A dynamic menu raises ItemsLoading each time it opens, and PerformDynamicLayout can
        // re-render it.
        btnHelpButton.Dynamic = true;
        btnHelpButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;

        foreach (DevExpress.Xpf.Bars.BarItem btn in ayuda.Items)
        {
            var control = LoadButton(btn);
            // The localization methods cast Tag back to BarItem to read its Content, so every
            // control added here must carry its source item.
            control.Tag = btn;
            btnHelpButton.Items.Add(control);
        }
        btnHelpButton.ShowImage = true;
        Group2.Items.Add(btnHelpButton);
    }

    /// <summary>
    /// Builds controls recursively: a BarSubItem becomes a RibbonMenu holding its children, a
    /// separator becomes a RibbonSeparator, and anything else becomes a button.
    /// </summary>
    private RibbonControl LoadButton(DevExpress.Xpf.Bars.BarItem btn)
    {
        RibbonControl control;
        if (btn is DevExpress.Xpf.Bars.BarSubItem subitem)
        {
            var menu = this.Factory.CreateRibbonMenu();
            foreach (DevExpress.Xpf.Bars.BarItem btn2 in subitem.Items)
            {
                var control2 = LoadButton(btn2);
                control2.Tag = btn2;
                menu.Items.Add(control2);
            }
            control = menu;
        }
        else if (btn is DevExpress.Xpf.Bars.BarItemSeparator)
        {
            control = this.Factory.CreateRibbonSeparator();
        }
        else
        {
            var ribbonBtn = this.Factory.CreateRibbonButton();
            ribbonBtn.Enabled = btn.IsEnabled;
            if (btn.Glyph is not null)
                ribbonBtn.Image = btn.Glyph.ToBitmap();
            if (btn.Command is not null)
            {
                // Keeps these two buttons so btnHelpButtonOnItemsLoading can show or hide them.
                if (btn.Command == HelpOptions.RunGarbageCollectorCommand)
                    btnGarbageCollector = ribbonBtn;
                else if (btn.Command == HelpOptions.SessionInfoCommand)
                    btnSessionInfo = ribbonBtn;

                // About and global options go to local handlers, which add key-modifier and
                // relabel behaviour. Other commands run with their CommandParameter inside the
                // state gate. An item with no Command gets no click handler.
                if (btn.Command == HelpOptions.AboutCommand)
                    ribbonBtn.Click += (_, _) => btnHelpButtonOnClick();
                else if (btn.Command == HelpOptions.GlobalOptionsCommand)
                    ribbonBtn.Click += (_, _) => btnHelpButtonLanguageOnClick();
                else
                    ribbonBtn.Click += (_, _) => this.EjecutaSiEstadoCorrecto(() => btn.Command.Execute(btn.CommandParameter));
            }
            control = ribbonBtn;
        }
        return control;
    }

    private void LocalizeButtonsLabels()
    {
        btnEditarConsulta.Label = Literals.EditQuery;
        btnActualizarTodo1.Label = Literals.UpdateAll;
        btnActualizarTodo2.Label = Literals.UpdateAll;
        btnActualizarConsulta.Label = Literals.UpdateQuery;
        btnExecuteLoads.Label = Literals.ExecuteLoads;
        btnWorkbookProperties.Label = Literals.Properties;
        // Depends on LoadHelpButton having run first, since btnHelpButton is created there.
        btnHelpButton.Label = Literals.Help;

        foreach (RibbonControl item in btnHelpButton.Items)
        {
            LocalizeHelpItem(item);
        }
    }

    private void LocalizeHelpItem(RibbonControl item)
    {
        if (item is RibbonButton button)
        {
            LocalizeHelpRibbonButton(button);
        }
        else if (item is RibbonMenu menu)
        {
            LocalizeHelpRibbonMenu(menu);
        }
    }

    private void LocalizeHelpRibbonButton(RibbonButton btn)
    {
        // A null Content leaves the label null.
        btn.Label = ((DevExpress.Xpf.Bars.BarItem)btn.Tag).Content?.ToString();
    }

    private void LocalizeHelpRibbonMenu(RibbonMenu menu)
    {
        menu.Label = ((DevExpress.Xpf.Bars.BarItem)menu.Tag).Content?.ToString();

        foreach (RibbonControl item in menu.Items)
        {
            LocalizeHelpItem(item);
        }
    }

    private void btnHelpButtonOnItemsLoading(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
    {
        // The garbage-collector and session-info entries are visible only if Ctrl is held while
        // the menu opens.
        btnGarbageCollector.Visible = Device.IsControlKeyDown;
        btnSessionInfo.Visible = Device.IsControlKeyDown;
        // Turns the main buttons on lazily, but only when they are off and a workbook is active.
        if (_AreButtonsEnabled == false && ExcelApp.ActiveWorkbook is not null)
            HabilitarDeshabilitarBotones(true);

        // Re-renders the menu so the visibility changes made above take effect.
        btnHelpButton.PerformDynamicLayout();
    }

    #endregion

    #region Ribbon: Actualizar todo
    private void ActualizarTodo()
    {
        this.EjecutaSiEstadoCorrecto(() => QuanoRexController.UpdateAll());
    }
    #endregion

    #region Ribbon: Actualiar consulta la actual
    private void ActualizarConsultaActual()
    {
        this.EjecutaSiEstadoCorrecto(() => QuanoRexController.UpdateCurrentQuery());
    }
    #endregion

    #region Botón Ejecutar cargas
    private void btnExecuteLoads_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
    {
        this.EjecutaSiEstadoCorrecto(() => { QuanoRexController.ExecuteLoads(ExcelApp.ActiveWorkbook); });
    }
    #endregion

    private void btnHelpButtonOnClick()
    {
        void action()
        {
            // Checks Ctrl before Shift, so holding both shows the last action.
            if (Device.IsControlKeyDown)
                QuanoRexController.ShowLastAction();
            else if (Device.IsShiftKeyDown)
                HelpOptions.SessionInfo();
            else
                HelpOptions.AbrirAcercaDe(true);
        }
        this.EjecutaSiEstadoCorrecto(action);
    }

    private void btnHelpButtonLanguageOnClick()
    {
        void action()
        {
            // Captures the language before the dialog opens. The labels are rebuilt only if the
            // dialog reports success and the language actually changed.
            var lng = Config.Common.InterfaceLanguage;
            if (HelpOptions.GlobalOptions() && Config.Common.InterfaceLanguage != lng)
                LocalizeButtonsLabels();
        }
        this.EjecutaSiEstadoCorrecto(action);
    }
}
