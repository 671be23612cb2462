namespace ValmeZo
{
    /// <summary>
    /// A document of reports (a dashboard): read-only ones can't be changed.
    /// </summary>
    public interface IDashboard
    {
        bool IsReadOnly { get; }
    }
}
