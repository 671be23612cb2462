/*
 * Hosts helper elements over a diagram and paints its lane grid, sized to the diagram's bounds
 * rather than the space offered. The diagram supplies the size, the magnifier dimensions and the
 * lane grid. Callers change children through Add, Remove and RemoveStateChildren, each of which
 * invalidates arrangement so ArrangeCore places them again by type. OnRender draws the upper or
 * lower lane pass chosen at construction, shifted by the offset fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

// A visual layer that hosts diagram helper elements and draws the lane grid.
internal class DiagramLaneLayer : UIElement {

    internal DiagramLaneLayer(Diagram diag, bool upper) {
        this.Diagram = diag;
        this.UpperLane = upper;
        // The collection is parented to this layer, so its elements become this layer's visual
        // children.
        this.children = new VisualCollection(this);
    }

    // Determines the desired control size.
    protected override Size MeasureCore(Size available) {
        // The reported size is always the diagram bounds, whatever space is offered.
        base.MeasureCore(this.Diagram.Bounds.Size);

        foreach (UIElement child in children) {
            if (child is Magnifier) {
                // A magnifier gets a fixed size from the diagram's magnifier width and height, not
                // the available space.
                child.Measure(MagnifierSize);
                continue;
            }

            child.Measure(available);
        }

        return this.Diagram.Bounds.Size;
    }

    protected override void OnRender(DrawingContext ctx) {
        // draw the lane
        if (this.Diagram.EnableLanesEffective) {
            // Which grid pass runs is fixed by the flag given at construction.
            if (this.UpperLane)
                this.Diagram.LaneGrid.OnRenderUpper(ctx, this.LaneOffsetX, this.LaneOffsetY);
            else
                this.Diagram.LaneGrid.OnRenderLower(ctx, this.LaneOffsetX, this.LaneOffsetY);
        }
        
        // Call OnRender event
        this.Diagram.OnDiagramRendered(new DiagramEventArgs(ctx));
    }

    // Gets a child at the specified index.
    protected override Visual GetVisualChild(int index) {
        return this.children[index];
    }

    // Gets the count of child visuals.
    protected override int VisualChildrenCount {
        get { return this.children.Count; }
    }

    // Adds a render visual to the child collection.
    internal void Add(UIElement el) {
        this.children.Add(el);
        this.InvalidateArrange();
    }

    // Removes a render visual from the child collection.
    internal void Remove(UIElement el) {
        this.children.Remove(el);
        this.InvalidateArrange();
    }

    // Removes all alignment guides from the child collection.
    internal void RemoveStateChildren() {
        // Guides are gathered first so the collection is not changed while it is being enumerated.
        List<AlignmentGuide> toRemove = new List<AlignmentGuide>();
        foreach (UIElement el in this.children) {
            AlignmentGuide item = el as AlignmentGuide;
            if (item != null) {
                toRemove.Add(item);
            }
        }
        
        foreach (AlignmentGuide item in toRemove)
            this.children.Remove(item);

        this.InvalidateArrange();
    }

    protected override void ArrangeCore(Rect finalRect) {
        base.ArrangeCore(finalRect);

        foreach (UIElement child in children) {
            AlignmentGuide item = child as AlignmentGuide;
            if (item != null)
                item.Arrange(item.GetStartBounds());                
            else {
                Control control = child as Control;
                if (control != null && DiagramView.GetIsEditor(control)) {
                    double x = Canvas.GetLeft(control);
                    double y = Canvas.GetTop(control);
                    // Editors keep their attached canvas position and their own explicit width and
                    // height.
                    control.Arrange(new Rect(x, y, control.Width, control.Height));
                } else {
                    Magnifier mag = child as Magnifier;
                    if (mag != null) {
                        // The magnifier sits at the layer's origin.
                        mag.Arrange(new Rect(this.MagnifierSize));
                    } else {
                        ItemPresenter meter = child  as ItemPresenter;
                        if (meter != null) {
                            meter.ArrangeAt(0, 0, false);
                        }
                    }
                }
            }
        }
    }

    private Size MagnifierSize {
        get { return new Size(this.Diagram.MagnifierWidth, this.Diagram.MagnifierHeight); }
    }

    internal Diagram Diagram {
        get { return this.diag; }
        set { this.diag = value; }
    }

    internal bool UpperLane {
        get { return this.upperLane; }
        set { this.upperLane = value; }
    }

    private Diagram diag;
    private bool upperLane;
    private VisualCollection children;
    internal double LaneOffsetX;
    internal double LaneOffsetY;
}
