namespace ValmeZo
{
    /// <summary>
    /// An entry of a dashboard's report list (the report explorer shows each by its name).
    /// </summary>
    public interface IReportBase : IDocumentableTreeItem
    {
        string Name { get; set; }
    }
}
