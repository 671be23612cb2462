using System;
using System.Globalization;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Watches the input language of the keyboard's target and calls Handler with the new culture
    /// each time it changes, first when started. It asks NativeMethods twice a second.
    /// </summary>
    internal static class CultureHandler
    {
        private static Timer timer;
        private static CultureInfo culture;

        /// <summary>Gets or sets the window handle of the keyboard that is told of the changes.</summary>
        public static IntPtr Handle { get; set; }

        /// <summary>Gets or sets the method called with the new input culture.</summary>
        public static Action<CultureInfo> Handler { get; set; }

        public static void Start()
        {
            if (timer == null)
            {
                timer = new Timer();
                timer.Interval = 500;
                timer.Tick += new EventHandler(OnTick);
            }
            culture = null;
            timer.Start();
            OnTick(null, EventArgs.Empty);
        }

        private static void OnTick(object sender, EventArgs e)
        {
            CultureInfo current = NativeMethods.CurrentCulture;
            if (current.Equals(culture))
                return;
            culture = current;
            if (Handler != null && Control.FromHandle(Handle) != null)
                Handler(current);
        }
    }
}
