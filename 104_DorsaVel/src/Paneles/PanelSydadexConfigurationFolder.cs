using System.Windows;
using System.Windows.Controls;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Shows the folder where the applications keep their configuration, and opens it.
    /// </summary>
    public class PanelSydadexConfigurationFolder : PanelBase
    {
        PanelSydadexConfigurationFolder() : base(Common.Language.Literals.Configuration)
        {
            var path = new TextBox { Text = Config.Directory.FullName, IsReadOnly = true, Margin = new Thickness(3), MinWidth = 350 };
            var open = new Button { Content = Common.Language.Literals.Open, Margin = new Thickness(3) };
            open.Click += (s, e) => System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Config.Directory.FullName) { UseShellExecute = true });
            var row = new DockPanel { Margin = new Thickness(6) };
            DockPanel.SetDock(open, Dock.Right);
            row.Children.Add(open);
            row.Children.Add(path);
            Content = row;
            MostrarBtnCancelar = false;
        }

        public static void Show() => VentanaBase.MostrarVentana(new PanelSydadexConfigurationFolder());
    }
}
