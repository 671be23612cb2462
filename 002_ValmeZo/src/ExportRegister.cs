using System.Diagnostics;
using System.IO;

namespace ValmeZo
{
    /// <summary>
    /// Records what leaves the program: each file exported and each copy to the clipboard, in the
    /// trace, as Audit records the session.
    /// </summary>
    public static class ExportRegister
    {
        /// <summary>
        /// Nothing for a cancelled export (no file).
        /// </summary>
        public static void RegisterExport(FileInfo file)
        {
            if (file != null) Trace.TraceInformation("Exported {0} ({1})", file.FullName, Audit.Session.UserName);
        }

        public static void RegisterCopy(string text, string dashboardName) =>
            Trace.TraceInformation("Copied {0} characters from {1} ({2})", text?.Length ?? 0, dashboardName, Audit.Session.UserName);
    }
}
