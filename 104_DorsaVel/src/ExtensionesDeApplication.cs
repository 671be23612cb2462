using System.Linq;
using System.Windows;

namespace DorsaVel
{
    public static class ExtensionesDeApplication
    {
        /// <summary>
        /// The application's active window, or its main window when none is active.
        /// </summary>
        public static Window GetActiveWindow(this Application app) =>
            app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
    }
}
