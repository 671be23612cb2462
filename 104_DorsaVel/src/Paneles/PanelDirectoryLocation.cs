using System.Windows;
using System.Windows.Controls;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Chooses a folder location: a folder of this machine (picked in the folder dialog) or the
    /// address of a folder of another drive, typed.
    /// </summary>
    public class PanelDirectoryLocation : PanelBase
    {
        readonly ComboBox Drive = new ComboBox { Margin = new Thickness(3), ItemsSource = System.Enum.GetValues(typeof(PanelDirectoryLocationDrives)) };
        readonly TextBox Path = new TextBox { Margin = new Thickness(3), MinWidth = 300 };

        PanelDirectoryLocation(IDirectoryLocation location) : base(Common.Language.Literals.Location)
        {
            Drive.SelectedItem = PanelDirectoryLocationDrives.Local;
            Path.Text = location?.Localizator;
            var browse = new Button { Content = "...", Margin = new Thickness(3) };
            browse.Click += (s, e) =>
            {
                var folder = SelectFolderDialog.SelectFolder(new SelectFolderDialogOptions { InitialDirectory = Path.Text.ToDirectoryInfo() });
                if (folder != null) Path.Text = folder.FullName;
            };
            browse.SetBinding(IsEnabledProperty, new System.Windows.Data.Binding(nameof(ComboBox.SelectedItem)) { Source = Drive, Converter = new LocalDriveConverter() });
            var row = new DockPanel { Margin = new Thickness(6) };
            DockPanel.SetDock(Drive, Dock.Left);
            DockPanel.SetDock(browse, Dock.Right);
            row.Children.Add(Drive);
            row.Children.Add(browse);
            row.Children.Add(Path);
            Content = row;
        }

        class LocalDriveConverter : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, System.Type t, object p, System.Globalization.CultureInfo c) => Equals(value, PanelDirectoryLocationDrives.Local);
            public object ConvertBack(object value, System.Type t, object p, System.Globalization.CultureInfo c) => throw new System.NotSupportedException();
        }

        /// <summary>
        /// The chosen location; the given one when the user cancels.
        /// </summary>
        public static IDirectoryLocation Show(IDirectoryLocation location)
        {
            var panel = new PanelDirectoryLocation(location);
            return VentanaBase.MostrarVentana(panel) && panel.Path.Text.IsNotNullOrEmpty() ? new DirectoryLocation(panel.Path.Text) : location;
        }
    }
}
