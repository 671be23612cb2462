using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
#if XAMARIN
using Color = Xamarin.Forms.Color;
#endif


/// <summary>
/// Settings passed along when drawing; a non-empty page rectangle means printing.
/// </summary>
internal sealed class RenderContext
{
    IGraphics target;
    Style overlayStyle;
    Brush overlayBrush;
    RectangleF pageRect;
    bool resourceHeaderTextsPerPage;

    Brush fillBrush;

    public RenderContext(IGraphics target)
        : this(target, RectangleF.Empty, null, null)
    {
    }

    public RenderContext(IGraphics target, RectangleF pageRect)
        : this(target, pageRect, null, null)
    {
    }

    /// <summary>
    /// The copy keeps the target and page rectangle but takes a new overlay; it has a white fill
    /// brush only when the source context had one.
    /// </summary>
    public RenderContext(RenderContext other, Style overlayStyle, Brush overlayBrush)
        : this(other.Target, other.PageRect, overlayStyle, overlayBrush)
    {
        this.UpdateFillBrush(other.fillBrush == null);
    }

    public RenderContext(IGraphics target, RectangleF pageRect, Style overlayStyle, Brush overlayBrush)
    {
        this.target = target;
        this.pageRect = pageRect;
        this.overlayStyle = overlayStyle;
        this.overlayBrush = overlayBrush;
        this.resourceHeaderTextsPerPage = false;
        this.fillBrush = null;
    }

    public IGraphics Target
    {
        get { return target; }
    }

    /// <summary>
    /// Returns true if the calendar is printing.
    /// </summary>
    public bool IsPrinting
    {
        get { return pageRect.IsEmpty == false; }
    }

    public RectangleF PageRect
    {
        get { return pageRect; }
    }

    public Style OverlayStyle
    {
        get { return overlayStyle; }
    }

    public bool ResourceHeaderTextsPerPage
    {
        get { return resourceHeaderTextsPerPage; }
        set { resourceHeaderTextsPerPage = value; }
    }

    public Brush OverlayBrush
    {
        get { return overlayBrush; }
    }

    /// <summary>
    /// Despite its name, passing true only sets the brush to null and does not dispose it; false
    /// creates a new white brush.
    /// </summary>
    public void UpdateFillBrush(bool dispose)
    {
        if (dispose)
            fillBrush = null;
        else
            fillBrush = new SolidBrush(Color.White);
    }

    public Brush FillBrush
    {
        get { return fillBrush; }
    }
}
