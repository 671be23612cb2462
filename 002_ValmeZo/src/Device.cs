using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ValmeZo
{
    /// <summary>
    /// The machine the application runs on.
    /// </summary>
    public static class Device
    {
        public static bool IsControlKeyDown => (Control.ModifierKeys & Keys.Control) != 0;

        public static bool IsShiftKeyDown => (Control.ModifierKeys & Keys.Shift) != 0;

        public static bool IsControlShiftKeyDown => IsControlKeyDown && IsShiftKeyDown;

        public static Architecture RunningProcessorArchitecture => RuntimeInformation.ProcessArchitecture;

        public static string FrameworkDescription => RuntimeInformation.FrameworkDescription;

        /// <summary>
        /// An identifier of this machine (from its name and user).
        /// </summary>
        public static string DeviceGuid => (Environment.MachineName + "|" + Environment.UserName).MD5();
    }
}
