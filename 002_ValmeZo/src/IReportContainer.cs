using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// A folder of a dashboard's report list.
    /// </summary>
    public interface IReportContainer : IContainer<IReportBase>, IReportBase, IDocumentableTreeItemContainer
    {
        List<IReportBase> Items { get; }
    }
}
