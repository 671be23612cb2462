using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ValmeZo;
using DorsaVel.Paneles;

namespace DorsaVel.Reports
{
    /// <summary>
    /// Edits a query's top filter: on or off, how many rows (or what percentage), by which column.
    /// </summary>
    public class PanelSelectTop : PanelBase
    {
        readonly TopFilter Filter;
        readonly CheckBox Enabled = new CheckBox { Content = "TOP", Margin = new Thickness(3) };
        readonly TextBox Count = new TextBox { Margin = new Thickness(3), MinWidth = 60 };
        readonly CheckBox Percent = new CheckBox { Content = "%", Margin = new Thickness(3) };
        readonly ComboBox Column = new ComboBox { Margin = new Thickness(3), MinWidth = 150 };
        readonly ComboBox Order = new ComboBox { Margin = new Thickness(3), ItemsSource = new[] { OrderMode.Desc, OrderMode.Asc } };

        PanelSelectTop(TopFilter filter, Query query) : base("TOP")
        {
            Filter = filter;
            Enabled.IsChecked = filter.IsEnabled;
            Count.Text = filter.Top.ToString();
            Percent.IsChecked = filter.Percent;
            Column.ItemsSource = query?.Columns.Select(c => c.Alias).ToList();
            Column.SelectedItem = filter.OrderColumn;
            Order.SelectedItem = filter.OrderMode;
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(6) };
            foreach (var c in new UIElement[] { Enabled, Count, Percent, Column, Order }) row.Children.Add(c);
            Content = row;
        }

        public override bool GuardarCambios()
        {
            if (!int.TryParse(Count.Text, out var top) || top <= 0) return false;
            Filter.IsEnabled = Enabled.IsChecked == true;
            Filter.Top = top;
            Filter.Percent = Percent.IsChecked == true;
            Filter.OrderColumn = (string)Column.SelectedItem;
            Filter.OrderMode = (OrderMode)(Order.SelectedItem ?? OrderMode.Desc);
            return true;
        }

        /// <summary>
        /// Whether the user accepted a change of the filter (the filter itself, changed).
        /// </summary>
        public static PanelResult<TopFilter> Show(TopFilter filter, Query query) => new PanelResult<TopFilter>(VentanaBase.MostrarVentana(new PanelSelectTop(filter, query)), filter);
    }
}
