using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Asks the user to choose one of a list of objects (with a filter box over their text).
    /// </summary>
    public class PanelSeleccionObjeto : PanelBase
    {
        readonly ListBox List = new ListBox();

        PanelSeleccionObjeto(string title, System.Collections.IEnumerable objects, bool showFilter, DataTemplate template, object selected) : base(title ?? string.Empty)
        {
            var view = CollectionViewSource.GetDefaultView(objects.Cast<object>().ToList());
            List.ItemsSource = view;
            List.ItemTemplate = template;
            List.SelectedItem = selected;
            List.MouseDoubleClick += (s, e) => { if (List.SelectedItem != null && GuardarCambios()) Window.GetWindow(this).DialogResult = true; };
            var panel = new DockPanel { Margin = new Thickness(6) };
            if (showFilter)
            {
                var filter = new TextBox { Margin = new Thickness(0, 0, 0, 4) };
                filter.TextChanged += (s, e) => view.Filter = o => filter.Text.Length == 0 || (o?.ToString() ?? string.Empty).IndexOf(filter.Text, System.StringComparison.CurrentCultureIgnoreCase) >= 0;
                DockPanel.SetDock(filter, Dock.Top);
                panel.Children.Add(filter);
            }
            panel.Children.Add(List);
            Content = panel;
        }

        /// <summary>
        /// The object chosen; the default one when the user cancels.
        /// </summary>
        public static T SelectSingleResultOrDefaultSelected<T>(PanelSeleccionObjetoOptions<T> options)
        {
            var panel = new PanelSeleccionObjeto(options.Title, options.Objects, options.ShowFilter, options.ItemTemplate, options.DefaultSelected) { StartSize = options.StartSize };
            return VentanaBase.MostrarVentana(panel) && panel.List.SelectedItem is T t ? t : options.DefaultSelected;
        }
    }
}
