using System;
using System.Drawing;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.DiagramChanged event.
/// </summary>
/// <remarks>
/// Use the RedrawCacheImage and RebuildBackground properties to determine what
/// kind of repainting the diagram needs. You should also check what is the
/// SourceView to find if the invalidation event originated from a view whose state
/// has not changed (a view is considered unchanged if it is not the source of the
/// DiagramChanged event). If you control the Diagram-View relation directly, please
/// use the SetChanged method of the View class to inform other views about the invalidation.
/// </remarks>
public class RepaintEventArgs : EventArgs
{
    private RectangleF invalidRect;
    private bool redrawCacheImage;
    /// <summary>
    /// Stays null unless the source-view constructor is used; null means no view is named as the
    /// source of the change.
    /// </summary>
    private object sourceView;

    /// <summary>
    /// Initializes a new instance of the RepaintEventArgs class.
    /// </summary>
    /// <param name="invalidRect">The invalidated area of the diagram.</param>
    public RepaintEventArgs(RectangleF invalidRect)
        : this(invalidRect, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RepaintEventArgs class.
    /// </summary>
    /// <param name="invalidRect">The invalidated area of the diagram.</param>
    /// <param name="redrawCacheImage">Indicates if the invalidated area of the diagram needs to be redrawn.</param>
    public RepaintEventArgs(RectangleF invalidRect, bool redrawCacheImage)
    {
        this.invalidRect = invalidRect;
        this.redrawCacheImage = redrawCacheImage;
    }

    /// <summary>
    /// Initializes a new instance of the RepaintEventArgs class.
    /// </summary>
    /// <param name="invalidRect">The invalidated area of the diagram.</param>
    /// <param name="sourceView">The diagram view that raised this event.</param>
    public RepaintEventArgs(RectangleF invalidRect, object sourceView)
        : this(invalidRect, false)
    {
        // Assigned after the chained constructor runs, which leaves sourceView as the only field
        // that this overload sets on top of the other.
        this.sourceView = sourceView;
    }

    /// <summary>
    /// Gets the invalidated area of the diagram that needs to be redrawn.
    /// </summary>
#if XAMARIN
    // The Xamarin.Forms platforms' renderers read it in the platform's rectangle.
    public Xamarin.Forms.Rectangle InvalidRect
    {
        get { return invalidRect.ToXamarin(); }
    }
#else
    public RectangleF InvalidRect
    {
        get { return invalidRect; }
    }
#endif

    /// <summary>
    /// Gets the indication if the invalidated region of the diagram needs to be redrawn.
    /// </summary>
    public bool RedrawCacheImage
    {
        get { return redrawCacheImage; }
    }

    /// <summary>
    /// Gets the last view that raised this event.
    /// </summary>
    public object SourceView
    {
        get { return sourceView; }
    }
}
