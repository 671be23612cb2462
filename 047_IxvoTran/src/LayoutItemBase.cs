internal abstract partial class LayoutItemBase : IConnectorLink, IxvoTran.Layout.Routable, IAnnotatedElement, ILayoutHost {
    private int priority;
    private object tag;
    private bool flagged;
    /// <summary>
    /// Set by SetRoute and read or cleared through Dirty. No other code in this class resets it.
    /// </summary>
    private bool dirty;

    protected LayoutItemBase() {
    }

    /// <summary>
    /// Ignores the route contents and only marks the item dirty, so a subclass that needs the
    /// points must override this.
    /// </summary>
    public virtual void SetRoute(System.Collections.ArrayList route) {
        this.dirty = true;
    }

    public abstract void Attach(ILayoutContext context);

    /// <summary>
    /// Relocation is a zero-length MoveBy. It reuses whatever position update a subclass's MoveBy
    /// performs, without shifting the item.
    /// </summary>
    public virtual void Relocate() {
        this.MoveBy(0.0, 0.0);
    }

    public abstract void Refresh();

    public abstract void MoveBy(double dx, double dy);

    public bool isFlagged {
        get {
            return this.flagged;
        }
        set {
            this.flagged = value;
        }
    }

    public bool Dirty {
        get {
            return this.dirty;
        }
        set {
            this.dirty = value;
        }
    }

    public int Priority {
        get {
            return this.priority;
        }
        set {
            this.priority = value;
        }
    }

    public object Tag {
        get {
            return this.tag;
        }
        set {
            this.tag = value;
        }
    }

    public abstract ITreeMapNode OtherEnd(ITreeMapNode end);

    public abstract bool IntersectsBounds(Microsoft.Maui.Graphics.Rect rect);

    public abstract ITreeMapNode Destination { get; }

    public abstract ITreeMapNode Origin { get; }

    public abstract IxvoTran.Layout.PointList Points { get; set; }

    public abstract IxvoTran.Layout.RouteDescriptor CreateRouteDescriptor();

    public abstract void ApplyRoute(
      System.Collections.Generic.List<IxvoTran.PointI> route,
      IxvoTran.Layout.RouteDescriptor descriptor,
      IxvoTran.Layout.PointList points);

    public abstract Microsoft.Maui.Graphics.Rect GetBounds();

    /// <summary>
    /// Forwards to the abstract GetBounds, so both names report the same rectangle.
    /// </summary>
    public Microsoft.Maui.Graphics.Rect GetBounds2() {
        return this.GetBounds();
    }

    public abstract System.Collections.IDictionary tags { get; }

    public abstract double weight { get; }

    public abstract System.Collections.IDictionary data { get; }

    public abstract object Item { get; }

    public abstract bool IsFrozen { get; }

    public abstract bool IgnoreLayout { get; }
}
