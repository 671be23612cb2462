using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DorsaVel
{
    /// <summary>
    /// The session's trace of what the application did: named steps, with the time the timed ones
    /// took (Trace listeners, such as the log, receive them). A step added while another one runs
    /// is one of its items; the others stand at the root until a step takes them in
    /// (SessionStep.AddOrphanItems).
    /// </summary>
    public static class SessionInformation
    {
        internal static readonly List<SessionStep> RootSteps = new List<SessionStep>();

        [ThreadStatic]
        private static SessionStep Running;

        public static SessionStep Add(string step)
        {
            var info = new SessionStep(step);
            lock (RootSteps)
            {
                if (Running == null)
                    RootSteps.Add(info);
                else
                    Running.Items.Add(info);
            }
            Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} {1}", info.Start, step), "Session");
            return info;
        }

        /// <summary>
        /// Runs the step and records it with the time it took.
        /// </summary>
        public static SessionStep Add(string step, Action action)
        {
            var info = Add(step);
            var outer = Running;
            Running = info;
            var watch = Stopwatch.StartNew();
            try
            {
                action();
            }
            finally
            {
                Running = outer;
                info.Duration = watch.Elapsed;
                Trace.WriteLine(string.Format("{0} ({1} ms)", step, watch.ElapsedMilliseconds), "Session");
            }
            return info;
        }
    }
}
