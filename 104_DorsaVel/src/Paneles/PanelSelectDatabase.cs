using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Chooses a database of a SQL Server (the server's list of databases; a name can also be
    /// typed).
    /// </summary>
    public class PanelSelectDatabase : PanelBase
    {
        readonly ComboBox Databases = new ComboBox { IsEditable = true, Margin = new Thickness(6) };

        PanelSelectDatabase(DatasourceSqlServer server, string current) : base(Common.Language.Literals.Database)
        {
            Databases.ItemsSource = server.NewEngineContext().ExecuteQuery("SELECT name FROM sys.databases ORDER BY name").Select(r => r["name"]).ToList();
            Databases.Text = current;
            Content = Databases;
            StartSize = new Size(350, 120);
        }

        /// <summary>
        /// The chosen database; the current one when the user cancels.
        /// </summary>
        public static string Show(DatasourceSqlServer server, string current)
        {
            var panel = new PanelSelectDatabase(server, current);
            return VentanaBase.MostrarVentana(panel) ? panel.Databases.Text : current;
        }
    }
}
