using System;

namespace ValmeZo
{
    /// <summary>
    /// A dashboard being opened whose catalog can't be read. A handler that tells the user sets
    /// Handled, and the dashboard opens without its catalog; else the error stops the opening.
    /// </summary>
    public class DashboardCatalogErrorEventArgs : EventArgs
    {
        public Dashboard Dashboard { get; }
        public Exception Exception { get; }
        public bool Handled { get; set; }

        public DashboardCatalogErrorEventArgs(Dashboard dashboard, Exception exception)
        {
            Dashboard = dashboard;
            Exception = exception;
        }
    }
}
