/*
 * Creates a borderless-looking companion window that starts fully transparent and never takes
 * focus when shown. White is both the back color and the transparency key, so unpainted areas are
 * see-through; the owning frame fades it in.
 */
using System.Windows.Forms;
using System.Drawing;

internal class ShadowForm : Form
{
    public ShadowForm()
    {
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        TransparencyKey = Color.White;
        BackColor = Color.White;
        ShowInTaskbar = false;
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        StartPosition = FormStartPosition.Manual;

        Opacity = 0;
    }

    /// <summary>
    /// Returning true keeps showing the shadow from stealing activation from the window it
    /// accompanies.
    /// </summary>
    protected override bool ShowWithoutActivation
    {
        get
        {
            return true;
        }
    }
}
