namespace ValmeZo
{
    /// <summary>
    /// A documentable entry of a dashboard's tree (a sheet, a report, a folder); an undocumented
    /// one shows the documentation of its nearest documented parent (AllParents).
    /// </summary>
    public interface IDocumentableTreeItem : IDocumentable
    {
    }
}
