using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// The settings every application shares (Config.Common), opened on one of its pages. Only the
    /// registered servers' page is written (the one its callers open): add a server (a name and a
    /// folder) or remove one; accepting saves the configuration, which raises
    /// CommonConfiguration.Changed. The other views show no page.
    /// </summary>
    public class PanelGlobalOptions : PanelBase
    {
        readonly ObservableCollection<RegisteredServer> Servers = new ObservableCollection<RegisteredServer>(Config.Common.Servers ?? Enumerable.Empty<RegisteredServer>());
        readonly ListBox Lista = new ListBox { DisplayMemberPath = nameof(RegisteredServer.Name) };

        private PanelGlobalOptions(PanelGlobalOptionsViews view) : base(Common.Language.Literals.Configuration)
        {
            if (view != PanelGlobalOptionsViews.RegisteredServers) return;
            Lista.ItemsSource = Servers;
            var add = new Button { Content = "+", Margin = new Thickness(3), Command = new Comando(_ => AddServer()) };
            var remove = new Button { Content = Common.Language.Literals.Delete, Margin = new Thickness(3), Command = new Comando(_ => Servers.Remove((RegisteredServer)Lista.SelectedItem), _ => Lista.SelectedItem != null) };
            var barra = new StackPanel { Orientation = Orientation.Horizontal };
            barra.Children.Add(add);
            barra.Children.Add(remove);
            var panel = new DockPanel();
            DockPanel.SetDock(barra, Dock.Top);
            panel.Children.Add(barra);
            panel.Children.Add(Lista);
            Content = panel;
            StartSize = new Size(500, 350);
        }

        void AddServer()
        {
            var name = PanelCampoTexto.PreguntarTexto(Common.Language.Literals.ServerName, Common.Language.Literals.Server);
            if (name.IsNullOrEmpty()) return;
            var location = PanelDirectoryLocation.Show(null);
            if (location != null) Servers.Add(new RegisteredServer { Name = name, Location = location });
        }

        public override bool GuardarCambios()
        {
            Config.Common.Servers = Servers.ToList();
            Config.Common.Save();
            return base.GuardarCambios();
        }

        public static bool Show(PanelGlobalOptionsViews view) => VentanaBase.MostrarVentana(new PanelGlobalOptions(view));
    }
}
