/*
 * Drag tool for the calendar's resource view, which works in one of two modes. In the row-resize
 * mode, horizontal mouse travel changes the row header width. In the other mode, a resource header
 * is dragged onto another resource's header separator to move it within its collection. UpdateDrag
 * runs on each mouse move: its first call records the start point, and later calls track the
 * current target. Draw paints a guide line, Complete applies the change through AdjustResize(true)
 * and raises Completed, and Cancel only raises Canceled without changing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed class ResourceDragOperation :
	CalendarTool
{
    EventHandler canceled;
    EventHandler completed;
    Calendar calendar;

    bool resizingRows;

    // this member is null if we're not resizing rows
    Resource resource;

    Resource target;
    Rectangle targetRect;
    bool resizing;
    Point resizeStart;
    Point resizeEnd;
    int resizeVal;

    /// <summary>
    /// The parameterless form selects the row-resize mode and has no dragged resource.
    /// </summary>
    public ResourceDragOperation(Calendar cal) : this(cal, null, true)
    {
    }

    public ResourceDragOperation(Calendar cal, Resource res, bool resizing)
    {
        calendar = cal;
        resource = res;
        resizingRows = resizing;
        this.resizing = false;
    }

    /// <summary>
    /// Only the first call records resizeStart, while resizeEnd follows every call. When
    /// HitTestInfo is null, the previous target and targetRect are kept. targetRect stays non-empty
    /// only while the mouse is over a header separator of a resource other than the dragged one.
    /// </summary>
    public void UpdateDrag(HitTestArgs e)
    {
        if (resizing == false)
        {
            resizeStart = e.Mouse;
            resizing = true;
        }
        else resizeEnd = e.Mouse;

        resizeEnd = e.Mouse;
        if (e.HitTestInfo != null)
        {
            target = e.Resource;
            if (e.HitTestInfo.Result == HitTestResult.HeaderSeparator &&
                target != resource)
                targetRect = e.HitTestInfo.Bounds;
            else
                targetRect = Rectangle.Empty;
        }

        AdjustResize(false);
    }

    /// <summary>
    /// With moveRes set to false, this only computes resizeVal for Draw. With true, it applies the
    /// change. For example, a start X of 100 and an end X of 130 give resizeVal 30, and
    /// RowHeaderSize grows by 30.
    /// </summary>
    private void AdjustResize(bool moveRes)
    {
        // adjust resource view
        ResourceViewSettings settings = calendar.ResourceViewSettings;

        if (resizingRows)
        {
            resizeVal = resizeEnd.X - resizeStart.X;

            if (moveRes)
                settings.RowHeaderSize += resizeVal;
        }
        else if (moveRes && target != null && target != resource && !targetRect.IsEmpty)
        {
            int targetIndex = -1;
            int resourceIndex = -1;
            // The collection is chosen by the target's type, and the dragged resource is cast to
            // that same type.
            if (target is Contact)
            {
                targetIndex = calendar.Contacts.IndexOf((Contact)target);
                resourceIndex = calendar.Contacts.IndexOf((Contact)resource);
            }
            else if (target is Task)
            {
                targetIndex = calendar.Tasks.IndexOf((Task)target);
                resourceIndex = calendar.Tasks.IndexOf((Task)resource);
            }
            else if (target is Location)
            {
                targetIndex = calendar.Locations.IndexOf((Location)target);
                resourceIndex = calendar.Locations.IndexOf((Location)resource);
            }
            else
            {
                targetIndex = calendar.Resources.IndexOf(target);
                resourceIndex = calendar.Resources.IndexOf(resource);
            }

            // A drop on the lower half of the target inserts the resource after it instead of
            // before it.
            if (resizeEnd.Y > targetRect.Y + targetRect.Height / 2)
                targetIndex++;

            // RemoveAt runs before Insert, so every index past the dragged item shrinks by one.
            // For example, with A B C D E, drag B (index 1) onto the lower half of D (index 3).
            // The target becomes 4, then 3, and the result is A C D B E.
            if (resourceIndex < targetIndex)
                targetIndex--;

            if (target is Contact)
            {
                calendar.Contacts.RemoveAt(resourceIndex);
                calendar.Contacts.Insert(targetIndex, (Contact)resource);
            }
            else if (target is Task)
            {
                calendar.Tasks.RemoveAt(resourceIndex);
                calendar.Tasks.Insert(targetIndex, (Task)resource);
            }
            else if (target is Location)
            {
                calendar.Locations.RemoveAt(resourceIndex);
                calendar.Locations.Insert(targetIndex, (Location)resource);
            }
            else
            {
                calendar.Resources.RemoveAt(resourceIndex);
                calendar.Resources.Insert(targetIndex, resource);
            }
        }
    }

    public void Cancel()
    {
        if (canceled != null)
            canceled(this, EventArgs.Empty);
    }

    public void Complete(Point where)
    {
        resizeEnd = where;
        AdjustResize(true);

        if (completed != null)
            completed(this, EventArgs.Empty);
    }

    public void Draw(IxvoTran.Drawing.IGraphics canvas)
    {
        if (resizingRows)
        {
            // The guide line sits at the contents' left edge, shifted by the current horizontal
            // drag distance.
            Rectangle r = calendar.Root.ContentsBounds;

            int x = r.Left + resizeVal;
            canvas.DrawLine(Pens.Black, x, r.Top, x, r.Bottom);
        }
        else if (!targetRect.IsEmpty)
        {
            // This uses the same half test as AdjustResize, so the line marks the edge where the
            // resource will land.
            if (resizeEnd.Y > targetRect.Y + targetRect.Height / 2)
                canvas.DrawLine(Pens.Black,
                    targetRect.Left, targetRect.Bottom,
                    targetRect.Right, targetRect.Bottom);
            else
                canvas.DrawLine(Pens.Black,
                    targetRect.Left, targetRect.Top,
                    targetRect.Right, targetRect.Top);
        }
    }

    public bool RequiresRedraw
    {
        get { return true; }
    }

    public Cursor Cursor
    {
        get 
        {
            if (resizingRows)
                return calendar.RowHeaderResizeCursor;
            else if (!targetRect.IsEmpty)
                return calendar.ItemMoveCursor;
            else
                return calendar.ItemNoDragCursor;
        }
    }

    public event EventHandler Canceled
    {
        add { canceled += value; }
        remove { canceled -= value; }
    }

    public event EventHandler Completed
    {
        add { completed += value; }
        remove { completed -= value; }
    }
}
