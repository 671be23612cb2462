using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A folder of a dashboard's report list: reports and other folders.
    /// </summary>
    [SDL("REPORT FOLDER")]
    public class ReportContainer : IReportContainer
    {
        public string Name { get; set; }
        public List<IReportBase> Items { get; set; } = new List<IReportBase>();

        Dashboard _Dashboard;
        public Dashboard Dashboard => _Dashboard;

        internal void Link(Dashboard dashboard)
        {
            _Dashboard = dashboard;
            Dashboard.LinkItems(Items, dashboard);
        }

        public void AddItem(IReportBase item) => InsertItem(item, null);

        public void InsertItem(IReportBase item, IReportBase indexItem)
        {
            Dashboard.InsertInto(Items, item, indexItem);
            Dashboard.LinkItems(new[] { item }, _Dashboard);
        }

        public void RemoveItem(IReportBase item) => Items.Remove(item);

        public override string ToString() => Name;
    }
}
