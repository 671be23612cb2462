/*
 * Holds a movable layout copy of one node: its bounds and center, kept in step with each other, a
 * Z value, lists of incoming and outgoing AnnealingLinks, an index and an integer-keyed data
 * table. It is built either from a LayoutNode, whose Bounds are copied once at construction, or
 * from a bare Rect with no origin. Later changes to Center or Bounds move only this object; none
 * of the code here writes them back to the origin node.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;


[Marker(ItemKind.Layout)]
internal class NodeLayout {
    #region Members

    private LayoutNode origin;
    private Rect bounds;
    private Point center;
    private double z;

    private List<AnnealingLink> inLinks;
    private List<AnnealingLink> outLinks;

    private Hashtable runtimeData;
    private int index;

    internal object tag;
    #endregion

    #region Constructors

    // Node created from original diagram
    public NodeLayout(LayoutNode origin) {
        runtimeData = new Hashtable();
        inLinks = new List<AnnealingLink>();
        outLinks = new List<AnnealingLink>();

        this.origin = origin;
        bounds = origin.Bounds;
        // The center is the middle of the bounds; for example, bounds (10,20,40,30) give a center
        // of (30,35).
        center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        z = 0;
    }
    // Special node not linked with any original diagram element
    public NodeLayout(Rect bounds) {
        runtimeData = new Hashtable();
        inLinks = new List<AnnealingLink>();
        outLinks = new List<AnnealingLink>();

        this.origin = null;
        this.bounds = bounds;
        this.center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
    }
    #endregion

    #region Associated Data

    public object GetData(int key) {
        // A missing key returns null, the same result as a key stored with a null value.
        if (!runtimeData.ContainsKey(key))
            return null;

        return runtimeData[key];
    }

    public void SetData(int key, object data) {
        runtimeData[key] = data;
    }

    #endregion

    #region Properties

    // link to the diagram node that originated this layout node
    // null if this is a special layout node
    public LayoutNode Node {
        get { return origin; }
    }
    public virtual List<AnnealingLink> InLinks {
        get { return inLinks; }
    }
    public virtual List<AnnealingLink> OutLinks {
        get { return outLinks; }
    }

    public virtual int LinkCount {
        get { return inLinks.Count + outLinks.Count; }
    }

    public virtual Point Center {
        get { return center; }
        set {
            // Moving the center shifts the bounds by the same delta and keeps their size; for
            // example, moving the center from (30,35) to (50,35) moves X from 10 to 30.
            bounds.Offset(
                value.X - center.X,
                value.Y - center.Y
                );
            center = value;
        }
    }

    public double Z {
        get { return z; }
        set { z = value; }
    }

    public Rect Bounds {
        get { return bounds; }
        set {
            bounds = value;
            // Setting Bounds recomputes the center, so Center and Bounds always describe the same
            // rectangle.
            center.X = bounds.X + bounds.Width / 2;
            center.Y = bounds.Y + bounds.Height / 2;
        }
    }

    public int Index {
        get { return index; }
        set { index = value; }
    }
    #endregion
}
