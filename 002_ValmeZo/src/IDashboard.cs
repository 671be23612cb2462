namespace ValmeZo
{
    /// <summary>
    /// A report (dashboard) of sheets and panels.
    /// </summary>
    public interface IDashboard
    {
    }
}
