using System.Diagnostics;
using System.Windows.Threading;

namespace DorsaVel
{
    public static class ExtensionesDeSessionInfo
    {
        /// <summary>
        /// Waits until the application has done the work the step left (layout, drawing) and records
        /// the time it took from the step's start.
        /// </summary>
        public static void WaitIdle(this SessionStep step)
        {
            Dispatcher.CurrentDispatcher.Invoke(() => { }, DispatcherPriority.ApplicationIdle);
            step.TimeToIdle = System.DateTime.Now - step.Start;
            Trace.WriteLine(string.Format("{0} idle ({1} ms)", step.Name, (long)step.TimeToIdle.Value.TotalMilliseconds), "Session");
        }
    }
}
