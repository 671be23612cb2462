using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.ViewControls
{
    /// <summary>
    /// The buttons that move the selected item of the list view beside the bar one place up or down
    /// in its list.
    /// </summary>
    public class SortableListControlButtonBar : UserControl
    {
        public SortableListControlButtonBar()
        {
            var bar = new StackPanel { Orientation = Orientation.Horizontal };
            bar.Children.Add(Boton("\u25B2", -1));
            bar.Children.Add(Boton("\u25BC", 1));
            Content = bar;
        }

        private Button Boton(string texto, int desplazamiento)
        {
            var boton = new Button { Content = texto, MinWidth = 30, Margin = new Thickness(2) };
            boton.Click += (s, e) => Mover(desplazamiento);
            return boton;
        }

        private void Mover(int desplazamiento)
        {
            var list = (Parent as Panel)?.Children.OfType<ListView>().FirstOrDefault();
            if (!(list?.ItemsSource is IList items) || list.SelectedItem == null)
                return;
            var item = list.SelectedItem;
            int to = items.IndexOf(item) + desplazamiento;
            if (to < 0 || to >= items.Count)
                return;
            items.Remove(item);
            items.Insert(to, item);
            list.SelectedItem = item;
        }
    }
}
