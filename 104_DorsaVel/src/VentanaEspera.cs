using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel
{
    /// <summary>
    /// A modal window that shows a header while a work runs on a worker thread, and closes when it
    /// ends.
    /// </summary>
    public class VentanaEspera : Window
    {
        Exception Error;

        VentanaEspera(WaitWindowOptions options)
        {
            Title = options.Header;
            Content = new StackPanel
            {
                Margin = new Thickness(20),
                Children = { new TextBlock { Text = options.Header }, new ProgressBar { IsIndeterminate = true, Height = 14, Margin = new Thickness(0, 10, 0, 0) } }
            };
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            Owner = Application.Current?.GetActiveWindow();
            if (Owner == this) Owner = null;
            Loaded += async (s, e) =>
            {
                try { await Task.Run(options.Action); }
                catch (Exception ex) { Error = ex; }
                DialogResult = Error == null;
            };
        }

        /// <summary>
        /// Whether the work ended without error.
        /// </summary>
        public static bool MostrarDialogo(WaitWindowOptions options)
        {
            var window = new VentanaEspera(options);
            var ok = window.ShowDialog() == true;
            if (window.Error != null && options.ThrowExecutionExceptions) ExceptionDispatchInfo.Capture(window.Error).Throw();
            return ok;
        }
    }
}
