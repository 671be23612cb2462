using System.Diagnostics;

namespace ValmeZo
{
    /// <summary>
    /// The usage audit of the applications. Posting it goes to the maker's audit service, which
    /// isn't reached here: TryPostSession writes the session to the trace log and reports that it
    /// wasn't posted.
    /// </summary>
    public static class Audit
    {
        public static SessionInfo Session { get; } = new SessionInfo { Product = EntryAssembly.AssemblyProduct };

        public static bool TryPostSession()
        {
            Trace.TraceInformation("Session not posted: {0}", Session.JsonSerialize());
            return false;
        }
    }
}
