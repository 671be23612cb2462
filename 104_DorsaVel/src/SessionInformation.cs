using System;
using System.Diagnostics;

namespace DorsaVel
{
    /// <summary>
    /// The session's trace of what the application did: named steps, with the time the timed ones
    /// took (Trace listeners, such as the log, receive them).
    /// </summary>
    public static class SessionInformation
    {
        public static void Add(string step) => Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} {1}", DateTime.Now, step), "Session");

        /// <summary>
        /// Runs the step and records it with the time it took.
        /// </summary>
        public static void Add(string step, Action action)
        {
            var watch = Stopwatch.StartNew();
            try
            {
                action();
            }
            finally
            {
                Add(string.Format("{0} ({1} ms)", step, watch.ElapsedMilliseconds));
            }
        }
    }
}
