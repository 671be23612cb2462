namespace ValmeZo
{
    /// <summary>
    /// A documentable entry of a dashboard's tree that holds others: the dashboard, a folder, a
    /// report (its sheets).
    /// </summary>
    public interface IDocumentableTreeItemContainer : IDocumentableTreeItem
    {
    }
}
