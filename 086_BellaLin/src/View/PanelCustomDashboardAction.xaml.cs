/*
 * Edits a custom dashboard action in a dialog and validates it before it is saved. Show builds the
 * panel and returns whether the dialog was accepted. The chosen file is held in ExecutableFile and
 * is written back to Executable only when the save succeeds.
 */
using System.IO;
using System.Windows;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;

namespace BellaLin.View;

public partial class PanelCustomDashboardAction : PanelBase
{
    [ModelProperty] public new string Name { get; set; }
    [ModelProperty] public string Description { get; set; }
    [ModelProperty] public string Executable { get; set; }
    [ModelProperty] public string Arguments { get; set; }
    [ModelProperty] public DirectoryInfo ExecutionDirectory { get; set; }

    public FileInfo ExecutableFile { get; set; }

    private PanelCustomDashboardAction(CustomDashboardAction action) : base(Literals.CustomAction)
    {

        InitializeComponent();

        // ExecutableFile carries no ModelProperty attribute, so edits to it reach the action only
        // through the Executable assignment on save.
        ExecutableFile = action.GetExecutableFile();

        EstablecerViewModel(action, false);

        StartSize = new Size(610, 280);
        IsHeightSizable = true;
        AcceptIconVisible = false;

    }

    public override bool GuardarCambios()
    {

        // Checks run in order: a file is chosen, the file exists, then a name is given. The first
        // failure shows its message and cancels the save.
        if (ExecutableFile == null)
        {
            UserInteraction.Box(Literals.AFileToExecuteMustBeSelected);
            return false;
        }
        else if (!ExecutableFile.ExistsNow())
        {
            UserInteraction.Box(Literals.FileNotFoundOrNotAccessibleExceptionMessage);
            return false;
        }
        else if (Name.IsNullOrEmpty())
        {
            UserInteraction.Box(Literals.TheNameMustBeSpecified);
            return false;
        }
        else
        {
            // When Files.FindExecutable finds nothing for the bare file name, the full path is
            // stored; otherwise only the name is kept.
            Executable = Files.FindExecutable(ExecutableFile.Name) == null ? ExecutableFile.FullName : ExecutableFile.Name;
            return base.GuardarCambios();
        }
    }

    public static bool Show(CustomDashboardAction action)
    {
        return VentanaBase.MostrarVentana(new PanelCustomDashboardAction(action));
    }

}
