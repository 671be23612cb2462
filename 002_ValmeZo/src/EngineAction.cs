using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Something the engine does (run a query, show a grid or chart, a job), with the log of what
    /// it did.
    /// </summary>
    [SDL("ACTION")]
    public abstract class EngineAction
    {
        public List<string> AllLogMessages { get; set; } = new List<string>();

        public abstract void Invoke(EngineContext engine);

        protected void Log(string message) => AllLogMessages.Add(message);

        readonly List<System.Exception> Exceptions = new List<System.Exception>();

        /// <summary>
        /// The errors the action met while it ran (each also logged).
        /// </summary>
        public IEnumerable<System.Exception> AllExceptions() => Exceptions;

        public void AddException(System.Exception ex)
        {
            Exceptions.Add(ex);
            Log(ex.Message);
        }

        /// <summary>
        /// The log as text, one message a line (with a header naming the action when asked).
        /// </summary>
        public string TextLog(EngineContext engine, bool withHeader) =>
            (withHeader ? GetType().Name.Underlined() + System.Environment.NewLine : "") + AllLogMessages.JoinLines();
    }
}
