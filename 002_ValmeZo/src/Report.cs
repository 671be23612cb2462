using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A report of a dashboard: its sheets, one of them shown (EsVisible).
    /// </summary>
    [SDL("REPORT")]
    public class Report : IReport, IReportBase, IDocumentableTreeItemContainer
    {
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
        public string Name { get; set; }
        public bool IsVisible { get; set; }
        public List<Sheet> Sheets { get; set; } = new List<Sheet>();
        /// <summary>
        /// The report's own filters, over all its sheets.
        /// </summary>
        public MultiPredicate Predicados { get; set; } = new MultiPredicate();

        Dashboard _Dashboard;
        public Dashboard Dashboard => _Dashboard;
        IDashboard IReport.Dashboard => _Dashboard;

        internal void Link(Dashboard dashboard)
        {
            _Dashboard = dashboard;
            foreach (var s in Sheets) s.Link(this);
        }

        public Sheet NewSheet(string name)
        {
            var sheet = new Sheet { Nombre = name };
            sheet.Link(this);
            Sheets.Add(sheet);
            return sheet;
        }

        /// <summary>
        /// Puts a sheet in the report at that place (Sheets.Count: last).
        /// </summary>
        public void InsertSheet(Sheet sheet, int index)
        {
            sheet.Link(this);
            Sheets.Insert(index, sheet);
        }

        public void RemoveSheet(Sheet sheet) => Sheets.Remove(sheet);

        /// <summary>
        /// A copy of the report with new identifiers, put after it in its dashboard.
        /// </summary>
        public Report Duplicate()
        {
            var copy = Copy();
            var reports = Dashboard.Reports;
            reports.Insert(reports.IndexOf(this) + 1, copy);
            copy.Link(Dashboard);
            return copy;
        }

        /// <summary>
        /// A copy of the report with new identifiers, in no dashboard yet.
        /// </summary>
        public Report Copy()
        {
            var copy = this.SydadexClone();
            copy.Guid = System.Guid.NewGuid().ToString();
            foreach (var s in copy.Sheets) s.Guid = System.Guid.NewGuid().ToString();
            copy.IsVisible = false;
            return copy;
        }

        /// <summary>
        /// The catalog's parameters that the report's queries read (as @Name in their items'
        /// definitions or their filters).
        /// </summary>
        public IEnumerable<Parameter> ParametersUsed
        {
            get
            {
                var names = Sheets.SelectMany(s => s.Paneles).Select(p => p.Consulta).Where(q => q != null)
                    .SelectMany(q => q.Columns.Select(c => c.BusinessItem?.Definition).Append(q.Predicates.Condition()))
                    .Append(Predicados.Condition()).Where(e => e != null).SelectMany(e => e.ParameterNames()).ToList();
                return (Dashboard?.Catalogo?.Parameters).EmptyIfNull().Where(p => names.Any(p.Name.EsIgualA));
            }
        }

        public override string ToString() => Name;
    }
}
