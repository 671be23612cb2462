/*
 * Base for calendar view elements that form a tree. Each element keeps its calendar, its parent,
 * its bounds and a cached visible time range, and forwards painting, hit testing, bounds lookups
 * and item collection to its children. These traversals first refresh the cached range from
 * GetRangeStart and GetRangeEnd, then reach only children whose time span overlaps it. Child
 * coordinates are relative to the parent, so painting and hit testing shift by each child's Bounds
 * location.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using System.Drawing;
using IxvoTran.Drawing;

internal abstract class ViewElementBase : ViewElement {
    private Calendar calendar;
    private ViewElement parent;
    private Rectangle bounds;
    private Rectangle clientBounds;
    private Point scrollPosition;
    /// <summary>
    /// visibleStart and visibleEnd are written by each traversal before IsChildVisible reads them.
    /// Before any traversal both hold DateTime.MinValue.
    /// </summary>
    private System.DateTime visibleStart;
    private System.DateTime visibleEnd;
    public abstract void UpdateLayout();
    public abstract void Accept(ElementVisitor visitor);
    public abstract System.DateTime GetStartTime();
    public abstract System.DateTime GetEndTime();
    public abstract Resource GetFirstResource();
    public abstract Resource GetLastResource();
    public abstract System.DateTime GetRangeStart();
    public abstract System.DateTime GetRangeEnd();
    public abstract Rectangle ContentsBounds { get; }
    public abstract Rectangle HeaderBounds { get; }

    protected ViewElementBase(Calendar calendar, ViewElement owner) {
        this.calendar = calendar;
        this.parent = owner;
        this.scrollPosition = new Point(0, 0);
    }

    public virtual void PaintChildren(RenderContext bounds) {
        if (Children.Count == 0)
            return;
        
        IGraphics g = bounds.Target;
        // The transform is saved once and re-applied before each child, so one child's translation
        // does not add to the next. The saved transform is restored after the loop.
        System.Drawing.Drawing2D.Matrix transform = g.Transform.Clone();
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        foreach (ViewElement item in Children) {
            if (IsChildVisible(item)) {
                g.Transform = transform.Clone();
                g.TranslateTransform(item.Bounds.X, (float)item.Bounds.Y);
                item.PaintChildren(CreateChildContext(item, bounds));
            }
        }
        g.Transform = transform.Clone();
    }

    /// <summary>
    /// Paints visible children from last to first. Each child's transform is rebuilt from only the
    /// translation offsets of the incoming one, so the transform left afterwards holds just that
    /// translation.
    /// </summary>
    public void PaintChildrenReversed(RenderContext bounds) {
        IGraphics g = bounds.Target;
        float dx = g.Transform.OffsetX;
        float dy = g.Transform.OffsetY;
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        for (int i = Children.Count - 1; i >= 0; i--) {
            ViewElement item = Children[i];
            if (IsChildVisible(item)) {
                g.ResetTransform();
                g.TranslateTransform(dx, dy);
                g.TranslateTransform(item.Bounds.X, (float)item.Bounds.Y);
                item.PaintChildren(CreateChildContext(item, bounds));
            }
        }
        g.ResetTransform();
        g.TranslateTransform(dx, dy);
    }

    /// <summary>
    /// A child is shown when its span overlaps the cached range, with both ends exclusive. For a
    /// range of 09:00 to 17:00, a child from 17:00 to 18:00 or from 08:00 to 09:00 is hidden, while
    /// one from 16:30 to 17:30 is shown.
    /// </summary>
    public virtual bool IsChildVisible(ViewElement cv) {
        if (cv.GetEndTime() <= visibleStart)
            return false;
        if (cv.GetStartTime() >= visibleEnd)
            return false;
        return true;
    }

    protected virtual RenderContext CreateChildContext(ViewElement cv, RenderContext bounds) {
        return bounds;
    }

    public virtual Rectangle GetElementBounds(CalendarElement element, int instance) {
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        foreach (ViewElement item in Children) {
            if (IsChildVisible(item)) {
                Rectangle result = item.GetElementBounds(element, instance);
                if (!result.Equals(Rectangle.Empty))
                    return result;
            }
        }
        return Rectangle.Empty;
    }
    
    /// <summary>
    /// Depth-limited search: each level passes currentLength plus one, and any call past
    /// acceptedLength returns Empty. With acceptedLength 2 and a root call at 0, grandchildren
    /// still search and deeper levels stop. Visible children are numbered 0, 1, 2 in order.
    /// </summary>
    public virtual Rectangle GetElementBounds(CalendarElement element, int pathLength, int relativeInstance, int acceptedLength, int currentLength) {
        if (currentLength > acceptedLength)
            return Rectangle.Empty;

        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        int order = 0;
        foreach (ViewElement item in Children) {
            if (IsChildVisible(item)) {
                Rectangle result = item.GetElementBounds(element, pathLength, order++, acceptedLength, currentLength + 1);
                if (!result.Equals(Rectangle.Empty))
                    return result;
            }
        }
        return Rectangle.Empty;
    }

    public virtual void HitTest(System.Drawing.Point location, HitTestContext hitInfo) {
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        foreach (ViewElement item in Children) {
            if (!IsChildVisible(item))
                continue;

            // location is a Point copy, shifted into the child's coordinates for the call and
            // shifted back so later siblings see the parent's coordinates.
            location.X -= item.Bounds.X;
            location.Y -= item.Bounds.Y;
            item.HitTest(location, hitInfo);
            location.X += item.Bounds.X;
            location.Y += item.Bounds.Y;

            if (hitInfo.ShouldStop)
                break;
        }
        // Found item bounds are converted to root coordinates once, and GlobalItemBounds is set so
        // enclosing elements skip this conversion.
        if (hitInfo.Item != null && !hitInfo.GlobalItemBounds) {
            hitInfo.ItemBounds = ToRootBounds(this, hitInfo.ItemBounds);
            hitInfo.ItemBoundsNoBands = ToRootBounds(this, hitInfo.ItemBoundsNoBands);
            hitInfo.GlobalItemBounds = true;
        }
        if ((hitInfo.Result & (HitTestResult.ForwardArrow | HitTestResult.BackwardArrow)) > 0)
            hitInfo.Bounds = ToRootBounds(this, hitInfo.Bounds);
    }

    public virtual void CollectItems(ItemCollection items) {
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        foreach (ViewElement item in Children) {
            if (IsChildVisible(item))
                item.CollectItems(items);
        }
    }

    public virtual Rectangle FindItemBounds(Item item) {
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        foreach (ViewElement c in Children) {
            if (IsChildVisible(c)) {
                Rectangle result = c.FindItemBounds(item);
                if (!result.Equals(Rectangle.Empty))
                    return result;
            }
        }
        return Rectangle.Empty;
    }

    /// <summary>
    /// The new range goes to every child, visible or not.
    /// </summary>
    public virtual void SetRange(System.DateTime? a, System.DateTime? b) {
        visibleStart = GetRangeStart();
        visibleEnd = GetRangeEnd();
        foreach (ViewElement item in Children)
            item.SetRange(a, b);
    }

    protected virtual Style GetDateStyle(System.DateTime date) {
        return null;
    }

    protected void RequestRepaint() {
        OnRepaintRequested(false);
    }

    protected virtual void OnRepaintRequested(bool isScrolling) { }

    public virtual void Visit() { }

    /// <summary>
    /// Pre-order walk that reaches every child regardless of visibility.
    /// </summary>
    public bool AcceptAll(ElementVisitor visitor) {
        Accept(visitor);
        foreach (ViewElement child in Children)
            child.AcceptAll(visitor);
        return true;
    }

    public virtual System.DateTime GetDisplayStart() {
        return GetStartTime();
    }

    public virtual System.DateTime GetDisplayEnd() {
        return GetEndTime();
    }

    /// <summary>
    /// Only the date part of the argument is compared, inclusive at both ends. If start and end are
    /// both midnight of one day, any time on that day matches.
    /// </summary>
    public virtual bool ContainsDate(System.DateTime date) {
        return (GetStartTime() <= date.Date) &&
            ((date).Date <= GetEndTime());
    }

    public virtual bool CanDropItem(System.DateTime date, Resource resource, Item item) {
        return false;
    }

    public virtual bool CanDropAt(System.DateTime date) {
        return false;
    }

    public virtual void OnScroll(int range, int item) { }

    /// <summary>
    /// Adds the offset of this element and of each ancestor below the root; the root's own offset
    /// is not added. A rectangle at (1, 1) in a child at (10, 20), inside a parent at (5, 5) under
    /// the root, ends at (16, 26).
    /// </summary>
    public static Rectangle ToRootBounds(ViewElement cv, Rectangle rc) {
        if (cv.Parent == null)
            return rc;

        rc.Offset(cv.Bounds.X, cv.Bounds.Y);
        return ToRootBounds(cv.Parent, rc);
    }

    public bool IsWeekend(System.DayOfWeek dayOfWeek) {
        return dayOfWeek == Calendar.FirstWeekendDay || dayOfWeek == Calendar.SecondWeekendDay;
    }
    
    public bool IsWeekendDate(System.DateTime date) {
        return IsWeekend(date.DayOfWeek);
    }

    public virtual ViewElement Parent {
	    get { return parent; }
    }

    public virtual System.Collections.Generic.IList<ViewElement> Children {
        get { return EmptyItemList.GetInstance(); }
    }

    public virtual Rectangle Bounds {
        get { return bounds; }
        // Every assignment recomputes the client rectangle at the origin with the same size and
        // calls UpdateLayout, even when the value is unchanged.
        set {
            bounds = value;
            clientBounds = new Rectangle(0, 0, bounds.Width, bounds.Height);
            UpdateLayout();
        }
    }

    public virtual Rectangle ClientBounds {
        get { return clientBounds; }
    }

    public virtual int RowCount {
        get { return 1; }
    }

    public virtual int ColumnCount {
        get { return 1; }
    }

    public virtual int VisibleRowCount {
        get { return 1; }
    }

    public virtual int VisibleColumnCount {
        get { return 1; }
    }

    public System.Drawing.Point ScrollPosition {
        get { return scrollPosition; }
        // An unchanged position returns early. A change requests a repaint flagged as scrolling,
        // whereas RequestRepaint passes false.
        set {
            if (scrollPosition.Equals(value))
                return;
            scrollPosition = value;
            OnRepaintRequested(true);
        }
    }

    public virtual Orientation Orientation {
        get { return Orientation.Horizontal; }
    }

    protected Calendar Calendar {
        get { return calendar; }
    }
}
