namespace ValmeZo
{
    /// <summary>
    /// A sheet of a report.
    /// </summary>
    public interface ISheet
    {
        IReport Report { get; }
    }
}
