using IxvoTran.UI.WinForms;

/// <summary>
/// The frame of a floating dock window: the borderless UndockedFrame with its own title bar,
/// border and buttons. The dock windows and the title bar buttons know it by this name.
/// </summary>
internal class DockForm : UndockedFrame
{
    public DockForm(DockControl dockControl)
        : base(dockControl)
    {
    }
}
