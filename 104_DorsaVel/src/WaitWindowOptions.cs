using System;

namespace DorsaVel
{
    /// <summary>
    /// What the wait window shows and does: its header and the work it waits for; with
    /// ThrowExecutionExceptions, the work's error is thrown to the caller.
    /// </summary>
    public class WaitWindowOptions
    {
        public string Header { get; set; }
        public Action Action { get; set; }
        public bool ThrowExecutionExceptions { get; set; }
    }
}
