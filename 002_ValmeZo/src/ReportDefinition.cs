using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The reports a Sydadex server publishes (a folder or a report file), and the definition of a
    /// report file opened from anywhere.
    /// </summary>
    [SDL("REPORT DEFINITION")]
    public class ReportDefinition : ServerFileDefinition
    {
        public IEnumerable<ReportDefinition> AllReports() => Descendants().OfType<ReportDefinition>().Where(d => !d.IsFolder).ToList();
    }
}
