/*
 * Adapts axis-style layout calls onto an ISwimlaneGrid: the X axis maps to rows, the Y axis to
 * columns, depth to the left margin and scale to the top margin. In undoable mode every setter is
 * deferred as a closure in methodQueue and reaches the grid only when Finish replays the queue in
 * insertion order; otherwise setters write straight through. Getters always read the grid
 * directly, so while changes are queued they return the values from before those changes.
 */
using System;
using System.Collections;
using IxvoTran.Diagramming.Layout;

class GridCallback : IAxisSettings
{
    ISwimlaneGrid grid;
    bool undoable;
    /// <summary>
    /// Deferred setter calls, kept in call order; each closure captures its own arguments, so
    /// SetXRange(2, 40) followed by SetXRange(2, 60) leaves row 2 at a height of 60 after Finish.
    /// </summary>
    ArrayList methodQueue;

    public GridCallback(ISwimlaneGrid grid, bool undoable)
    {
        this.grid = grid;
        this.undoable = undoable;
        this.methodQueue = new ArrayList();
    }

    public void SetXAxis(int value)
    {
        if (undoable)
        {
            methodQueue.Add(new Action(
                delegate()
                {
                    grid.SetRowCount(value);
                }));
            return;
        }

        grid.SetRowCount(value);
    }

    public void SetYAxis(int value)
    {
        if (undoable)
        {
            methodQueue.Add(
                new Action(
                delegate()
                {
                    grid.SetColumnCount(value);
                }));
            return;
        }

        grid.SetColumnCount(value);
    }

    public int GetXAxis()
    {
        return grid.GetRowCount();
    }

    public int GetYAxis()
    {
        return grid.GetColumnCount();
    }

    public void SetXRange(int index, double value)
    {
        if (undoable)
        {
            methodQueue.Add(
                new Action(
                delegate()
                {
                    grid.SetRowHeight(index, value);
                }));
            return;
        }

        grid.SetRowHeight(index, value);
    }

    public void SetYRange(int index, double value)
    {
        if (undoable)
        {
            methodQueue.Add(new Action(
                delegate()
                {
                    grid.SetColumnWidth(index, value);
                }));
            return;
        }

        grid.SetColumnWidth(index, value);
    }

    public double GetXRange(int index)
    {
        return grid.GetRowHeight(index);
    }

    public double GetYRange(int index)
    {
        return grid.GetColumnWidth(index);
    }

    public void SetDepth(double value)
    {
        if (undoable)
        {
            methodQueue.Add(new Action(
                delegate()
                {
                    grid.SetLeftMargin(value);
                }));
            return;
        }

        grid.SetLeftMargin(value);
    }

    public void SetScale(double value)
    {
        if (undoable)
        {
            methodQueue.Add(new Action(
                delegate()
                {
                    grid.SetTopMargin(value);
                }));
            return;
        }

        grid.SetTopMargin(value);
    }

    /// <summary>
    /// Runs the queued calls in the order they were added; the queue is not cleared, so calling
    /// Finish a second time applies every change again.
    /// </summary>
    internal void Finish()
    {
        foreach (Action method in methodQueue)
            method();
    }
}
