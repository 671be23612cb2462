using System.Collections.Generic;
using System.Linq;

namespace ValmeZo
{
    /// <summary>
    /// The documentation of a dashboard's entries and user items. Where it would be kept, and how
    /// it would be shown or edited, stands nowhere: nothing is documented, and opening or editing
    /// it tells the user so.
    /// </summary>
    public static class ExtensionesDeDocumentable
    {
        public static bool IsDocumented(this IDocumentable item) => false;

        public static void OpenDocumentation(this IDocumentable item) => UserInteraction.BoxWarning(Language.Literals.DocumentationIsNotAvailable);

        public static void EditDocumentation(this IDocumentable item) => UserInteraction.BoxWarning(Language.Literals.DocumentationIsNotAvailable);

        /// <summary>
        /// The entries holding the item, the nearest first: a sheet's report, then the folders
        /// holding the report, then the dashboard.
        /// </summary>
        public static IEnumerable<IDocumentableTreeItemContainer> AllParents(this IDocumentableTreeItem item)
        {
            var parents = new List<IDocumentableTreeItemContainer>();
            if (item is Sheet sheet)
            {
                if (sheet.Report == null) return parents;
                parents.Add(sheet.Report);
                item = sheet.Report;
            }
            var dashboard = (item as Report)?.Dashboard ?? (item as ReportContainer)?.Dashboard;
            if (dashboard == null) return parents;
            parents.AddRange(FoldersHolding(dashboard.Reports, item as IReportBase).Reverse());
            parents.Add(dashboard);
            return parents;
        }

        /// <summary>
        /// The folders from the list down to the one holding the item (empty: none holds it).
        /// </summary>
        static IEnumerable<IReportContainer> FoldersHolding(IEnumerable<IReportBase> items, IReportBase item)
        {
            foreach (var folder in items.OfType<IReportContainer>())
            {
                if (folder.Items.Contains(item)) return new[] { folder };
                var inner = FoldersHolding(folder.Items, item).ToList();
                if (inner.Count > 0) return new[] { folder }.Concat(inner);
            }
            return Enumerable.Empty<IReportContainer>();
        }
    }
}
