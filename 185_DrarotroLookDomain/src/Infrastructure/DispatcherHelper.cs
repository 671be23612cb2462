using System.Windows.Threading;

namespace Drarotro.Look.Infrastructure
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Lets the dispatcher run what is queued (layout, bindings) before going on.
        /// </summary>
        public static void DoEvents()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate { return null; }), null);
        }
    }
}
