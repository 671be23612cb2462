using System;
using System.Runtime.InteropServices;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Wrapper class for native methods used in the charting control
    /// </summary>
    public class NativeMethods
    {

        // Dll imports
        [DllImport("Dwmapi.dll", EntryPoint = "DwmGetCompositionTimingInfo")]
        public static extern int DwmGetCompositionTimingInfo(IntPtr hwnd, ref DWM_TIMING_INFO pTimingInfo);


    } // NativeMethods class
} // IxvoTran.RealTimeCharting.Wpf
