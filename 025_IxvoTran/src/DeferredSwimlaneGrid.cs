/*
 * Adapts one swimlane grid interface onto another, either forwarding each setter straight to the
 * wrapped grid or, when built with the deferred flag, queuing it as a closure to replay later.
 * Getters always read the wrapped grid directly, so in deferred mode they return values from
 * before any queued setter has run.
 */
using System;
using System.Security.Permissions;
using System.Collections.Generic;

internal class DeferredSwimlaneGrid : IxvoTran.Layout.ISwimlaneGrid {
    private IxvoTran.Diagramming.Wpf.Layout.ISwimlaneGrid grid;
    /// <summary>
    /// Set only in the constructor; it decides for every setter whether the call is made now or
    /// queued.
    /// </summary>
    private bool deferred;
    private List<Action> pendingActions;
    public DeferredSwimlaneGrid(IxvoTran.Diagramming.Wpf.Layout.ISwimlaneGrid a, bool b) {
        this.grid = a;
        this.deferred = b;
        this.pendingActions = new List<Action>();
    }
    public void SetRowCount(int a) {
        if (this.deferred) {
            // The closure keeps the argument passed now, so two calls with different counts queue
            // two separate actions and neither overwrites the other.
            this.pendingActions.Add(() => this.grid.SetRowCount(a));
        } else {
            this.grid.SetRowCount(a);
        }
    }
    public void SetColumnCount(int a) {
        if (this.deferred) {
            this.pendingActions.Add(() => this.grid.SetColumnCount(a));
        } else {
            this.grid.SetColumnCount(a);
        }
    }
    public int GetRowCount() {
        return this.grid.GetRowCount();
    }
    public int GetColumnCount() {
        return this.grid.GetColumnCount();
    }
    public void SetRowHeight(int a, double b) {
        if (this.deferred) {
            this.pendingActions.Add(() => this.grid.SetRowHeight(a, b));
        } else {
            this.grid.SetRowHeight(a, b);
        }
    }
    public void SetColumnWidth(int a, double b) {
        if (this.deferred) {
            this.pendingActions.Add(() => this.grid.SetColumnWidth(a, b));
        } else {
            this.grid.SetColumnWidth(a, b);
        }
    }
    public double GetRowHeight(int a) {
        return this.grid.GetRowHeight(a);
    }
    public double GetColumnWidth(int a) {
        return this.grid.GetColumnWidth(a);
    }
    public void SetLeftMargin(double a) {
        if (this.deferred) {
            this.pendingActions.Add(() => this.grid.SetLeftMargin(a));
        } else {
            this.grid.SetLeftMargin(a);
        }
    }
    public void SetTopMargin(double a) {
        if (this.deferred) {
            this.pendingActions.Add(() => this.grid.SetTopMargin(a));
        } else {
            this.grid.SetTopMargin(a);
        }
    }
    /// <summary>
    /// Runs the queued setters in the order they were added; the list is not cleared, so a second
    /// call replays every action again.
    /// </summary>
    internal void RunPendingActions() {
        foreach (Action b in pendingActions) {
            b();
        }
    }
}
