using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// The dialog window that shows a panel with its OK and Cancel buttons; OK saves the panel's
    /// changes (PanelBase.GuardarCambios) and closes it unless the panel refuses.
    /// </summary>
    public class VentanaBase : Window
    {
        public PanelBase Panel { get; }

        VentanaBase(PanelBase panel)
        {
            Panel = panel;
            Title = panel.Titulo;
            Owner = Application.Current?.MainWindow != null && Application.Current.MainWindow.IsLoaded ? Application.Current.MainWindow : null;
            WindowStartupLocation = Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            if (!panel.StartSize.IsEmpty && !panel.IsAutoSizeVentana)
            {
                Width = panel.StartSize.Width;
                Height = panel.StartSize.Height;
            }
            else
                SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = panel.IsWidthSizable || panel.IsHeightSizable ? ResizeMode.CanResize : ResizeMode.NoResize;

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(6) };
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(3), Visibility = panel.MostrarBtnAceptar ? Visibility.Visible : Visibility.Collapsed };
            ok.Click += (s, e) => Panel.Aceptar();
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(3), Visibility = panel.MostrarBtnCancelar ? Visibility.Visible : Visibility.Collapsed };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var dock = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            if (panel.Ribbon != null)
            {
                DockPanel.SetDock(panel.Ribbon, Dock.Top);
                dock.Children.Add(panel.Ribbon);
            }
            dock.Children.Add(buttons);
            dock.Children.Add(panel);
            Content = dock;
        }

        public static VentanaBase Create(PanelBase panel) => new VentanaBase(panel);

        /// <summary>
        /// Shows the panel in a modal window; true when the user accepted and the changes were saved.
        /// </summary>
        public static bool MostrarVentana(PanelBase panel) => Create(panel).ShowDialog() == true;
    }
}
