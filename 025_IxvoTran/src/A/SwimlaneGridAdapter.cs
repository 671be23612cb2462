/*
 * Forwards swimlane grid reads and writes to an ISwimlaneGrid. Writes happen at once, or, when the
 * adapter is built with readOnly set, each write is queued as a delegate that ApplyChanges runs
 * later in call order. Reads always go straight to the grid, so while writes are queued, reads
 * return the grid's values from before those writes.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf.Layout;

namespace A
{
    internal class SwimlaneGridAdapter : HJ
    {
        private ISwimlaneGrid grid;
        private bool deferChanges;
        private List<System.Action> pendingActions;
        public SwimlaneGridAdapter(ISwimlaneGrid swimlaneItem, bool readOnly)
        {
            grid = swimlaneItem;
            // deferChanges is set here and never changed afterwards, so an adapter either queues
            // every write or queues none.
            deferChanges = readOnly;
            pendingActions = new List<System.Action>();
        }

        public void SetRowCount(int value)
        {
            if (deferChanges)
            {
                // The delegate captures this call's value, so later calls queue their own values
                // and do not alter this one.
                pendingActions.Add(delegate() { grid.SetRowCount(value); });
            }
            else
                grid.SetRowCount(value);
        }

        public void SetColumnCount(int value)
        {
            if (deferChanges)
            {
                pendingActions.Add(delegate() { grid.SetColumnCount(value); });
            }
            else
                grid.SetColumnCount(value);
        }

        public int GetRowCount()
        {
            // A row count queued by SetRowCount is not visible here until ApplyChanges has run.
            return grid.GetRowCount();
        }

        public int GetColumnCount()
        {
            return grid.GetColumnCount();
        }

        public void SetRowHeight(int index, double value)
        {
            if (deferChanges)
            {
                pendingActions.Add(delegate() { grid.SetRowHeight(index, value); });
            }
            else
                grid.SetRowHeight(index, value);
        }

        public void SetColumnWidth(int index, double value)
        {
            if (deferChanges)
            {
                pendingActions.Add(delegate() { grid.SetColumnWidth(index, value); });
            }
            else
                grid.SetColumnWidth(index, value);
        }

        public double GetRowHeight(int index)
        {
            return grid.GetRowHeight(index);
        }

        public double GetColumnWidth(int index)
        {
            return grid.GetColumnWidth(index);
        }

        public void SetLeftMargin(double value)
        {
            if (deferChanges)
            {
                pendingActions.Add(delegate() { grid.SetLeftMargin(value); });
            }
            else
                grid.SetLeftMargin(value);
        }

        public void SetTopMargin(double value)
        {
            if (deferChanges)
            {
                pendingActions.Add(delegate() { grid.SetTopMargin(value); });
            }
            else
                grid.SetTopMargin(value);
        }

        internal void ApplyChanges()
        {
            // Queued writes run in the order they were made; when deferChanges is false the list
            // is empty and nothing runs.
            foreach (System.Action action in pendingActions)
                action();
        }
    }
}
