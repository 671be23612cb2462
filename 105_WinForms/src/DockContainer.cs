/*
 * Lines up docked panels along one edge of the dock control and is visible only while it holds at
 * least one. Each added or removed child triggers a re-layout and a layout-changed notice on the
 * shared dock control.
 */
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.UI.WinForms;

[System.ComponentModel.ToolboxItem(false)]
class DockContainer : IxvoTran.UI.WinForms.DockPanel
{
    public DockContainer(DockControl dockControl) : base(dockControl)
    {
        Visible = false;
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);

        Control c = e.Control;
        if(c is IxvoTran.UI.WinForms.DockPanel)
            (c as IxvoTran.UI.WinForms.DockPanel).DockStyle = DockStyle;

        ArrangePanels();
        dockControl.RaiseLayoutChanged();
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
        base.OnControlRemoved(e);

        ArrangePanels();
        dockControl.RaiseLayoutChanged();
    }

    void ArrangePanels()
    {
        int n = 0;
        for (int i = 0; i < Controls.Count; i++ )
        {
            IxvoTran.UI.WinForms.DockPanel panel = Controls[i] as IxvoTran.UI.WinForms.DockPanel;

            // Clearing Dock makes the explicit Location below take effect instead of WinForms
            // docking.
            panel.Dock = DockStyle.None;
            if (panel.DockStyle == DockStyle.Left ||
                panel.DockStyle == DockStyle.Right)
            {
                // Left and right panels stack downward at their edge, and n grows by height plus
                // AutoHideOffset. With heights 100 and 80 and an offset of 4, they land at y 0 and
                // 104.
                panel.Location = (panel.DockStyle == DockStyle.Left) ?
                    new Point(0,n) : new Point(Width - panel.Width, n);
                n += panel.Height + dockControl.AutoHideOffset;
            }
            else
            {
                // Top, bottom and any other style stack across from x = 0 in the same way, using
                // widths.
                panel.Location = (panel.DockStyle == DockStyle.Top) ?
                    new Point(n,0) : new Point(n,Height - panel.Height);
                n += panel.Width + dockControl.AutoHideOffset;
            }
        }

        Visible = Controls.Count > 0;
    }
}
