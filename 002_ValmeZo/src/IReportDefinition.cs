namespace ValmeZo
{
    /// <summary>
    /// An entry of a server's report list: a report or a folder of them (ReportDefinition).
    /// </summary>
    public interface IReportDefinition
    {
    }
}
