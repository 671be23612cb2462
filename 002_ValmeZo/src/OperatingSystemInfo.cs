using System;

namespace ValmeZo
{
    public class OperatingSystemInfo
    {
        public string FullName => Environment.OSVersion.VersionString;

        /// <summary>
        /// The system, the runtime, the machine and the process's architecture, one a line.
        /// </summary>
        public string SystemInfo =>
            string.Join(Environment.NewLine, FullName, ".NET " + Environment.Version, Environment.MachineName, (Environment.Is64BitProcess ? "64" : "32") + " bits");
    }
}
