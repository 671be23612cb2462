using IxvoTran.UI.WinForms;

/// <summary>
/// The popup that slides an auto-hidden dock window out of its edge: the DockHostForm. The dock
/// windows and the title bar buttons know it by this name.
/// </summary>
internal class AutoHideForm : DockHostForm
{
    public AutoHideForm(DockControl dockControl)
        : base(dockControl)
    {
    }
}
