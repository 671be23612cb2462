using System;
using System.Collections.Generic;
using System.Linq;

namespace DorsaVel
{
    /// <summary>
    /// One step of the session's trace (SessionInformation.Add): when it started, what it took and
    /// the steps it holds.
    /// </summary>
    public class SessionStep
    {
        public string Name { get; }
        public DateTime Start { get; } = DateTime.Now;
        public TimeSpan? Duration { get; internal set; }

        /// <summary>
        /// The time until the application was idle again after the step (ExtensionesDeSessionInfo.WaitIdle).
        /// </summary>
        public TimeSpan? TimeToIdle { get; internal set; }

        public List<SessionStep> Items { get; } = new List<SessionStep>();

        public SessionStep(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Takes in the steps recorded at the root after this one (the work it set going).
        /// </summary>
        public void AddOrphanItems()
        {
            lock (SessionInformation.RootSteps)
            {
                var orphans = SessionInformation.RootSteps.SkipWhile(s => s != this).Skip(1).ToList();
                Items.AddRange(orphans);
                SessionInformation.RootSteps.RemoveAll(orphans.Contains);
            }
        }
    }
}
