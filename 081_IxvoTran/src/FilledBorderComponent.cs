using System.Drawing;

/// <summary>
/// A border component that fills its area with a background brush.
/// </summary>
class FilledBorderComponent : IxvoTran.Charting.Components.BorderComponent
{
    public override void Draw(IxvoTran.Charting.RenderContext rc)
    {
        // The fill is drawn before the base border so the border lines stay visible on top.
        RectangleF rect = new RectangleF(0, 0, (float)ActualWidth, (float)ActualHeight);

        // Background must be set before drawing, or CreateGdiBrush is called on null.
        using (System.Drawing.Brush b = Background.CreateGdiBrush(rect))
            rc.Graphics.FillRectangle(b, rect);

        base.Draw(rc);
    }

    IxvoTran.Drawing.Brush background;

    public IxvoTran.Drawing.Brush Background
    {
        get { return background; }
        set { background = value; }
    }
}
