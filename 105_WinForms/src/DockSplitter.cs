/*
 * A splitter hidden from the toolbox, set up for double-buffered user painting with a transparent
 * background so the parent shows through it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

[ToolboxItem(false)]
class DockSplitter : Splitter
{
    public DockSplitter()
    {
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        BackColor = Color.Transparent;
    }
}
