namespace ValmeZo
{
    /// <summary>
    /// A report of a dashboard: its sheets with their panels.
    /// </summary>
    public interface IReport
    {
        IDashboard Dashboard { get; }
    }
}
