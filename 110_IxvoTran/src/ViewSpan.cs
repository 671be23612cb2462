/// <summary>
/// Stores one time span with fixed start and end times, plus mutable floating-point bounds and
/// layout markers. RenderBounds converts the bounds to integers by truncating each field toward
/// zero, so (10.7, 3.9, 20.9, 5.2) becomes (10, 3, 20, 5). IsVisible needs both width and height
/// above zero, so a span built without bounds gets RectangleF.Empty and is not visible. The
/// hidden-item flags and visible item count are plain stored values with no checks.
/// </summary>
internal class ViewSpan : CellItem {
    private System.DateTime startTime;
    private System.DateTime endTime;
    private System.Drawing.RectangleF bounds;
    private bool hiddenItemsAbove;
    private bool hiddenItemsBelow;
    private int visibleItemCount;
    public ViewSpan(System.DateTime start, System.DateTime end) : this(start, end, System.Drawing.RectangleF.Empty) {
    }
    public ViewSpan(System.DateTime start, System.DateTime end, System.Drawing.RectangleF bounds) {
        startTime = start;
        endTime = end;
        this.bounds = bounds;
    }
    public System.DateTime StartTime {
        get {
            return startTime;
        }
    }
    public System.DateTime EndTime {
        get {
            return endTime;
        }
    }
    public System.Drawing.RectangleF Bounds {
        get {
            return bounds;
        }
        set {
            bounds = value;
        }
    }
    public System.Drawing.Rectangle RenderBounds {
        get {
            return new System.Drawing.Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
        }
    }
    public bool IsVisible {
        get {
            return bounds.Width > 0f && bounds.Height > 0f;
        }
    }
    public bool ContainsHiddenItemsAbove {
        get {
            return hiddenItemsAbove;
        }
        set {
            hiddenItemsAbove = value;
        }
    }
    public bool ContainsHiddenItemsBelow {
        get {
            return hiddenItemsBelow;
        }
        set {
            hiddenItemsBelow = value;
        }
    }
    public int VisibleItemCount {
        get {
            return visibleItemCount;
        }
        set {
            visibleItemCount = value;
        }
    }
}
