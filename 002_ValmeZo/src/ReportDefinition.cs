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
    public class ReportDefinition : ServerFileDefinition, IReportDefinition
    {
        string _FileName;
        /// <summary>
        /// The report's file name, with its extension: its file's, unless another is given.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string FileName
        {
            get => _FileName ?? (Location == null ? null : System.IO.Path.GetFileName(Location.Localizator));
            set => _FileName = value;
        }

        /// <summary>
        /// Where a Sydadex server takes the report to save (see ServerEndpoints.SaveReportUrl).
        /// </summary>
        public System.Uri SaveUrl { get; set; }

        /// <summary>
        /// Raised when a protected document of this definition is opened, to ask for its password.
        /// </summary>
        public static event System.Action<ReportDefinition, AskPasswordEventArgs> AskReportPasswordEvent;

        /// <summary>
        /// The password the user gives; null when no one is asked or the user cancels.
        /// </summary>
        internal string AskReportPassword()
        {
            var e = new AskPasswordEventArgs();
            AskReportPasswordEvent?.Invoke(this, e);
            return e.Cancel ? null : e.Password;
        }

        public IEnumerable<ReportDefinition> AllReports() => Descendants().OfType<ReportDefinition>().Where(d => !d.IsFolder).ToList();
    }
}
