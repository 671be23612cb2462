using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// The plain form of the panels written in code: one row a field, its label on the left.
    /// </summary>
    static class Formulario
    {
        public static Grid Crear(params (string label, UIElement field)[] fields)
        {
            var grid = new Grid { Margin = new Thickness(6) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < fields.Length; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var label = new Label { Content = fields[i].label };
                Grid.SetRow(label, i);
                Grid.SetRow(fields[i].field, i);
                Grid.SetColumn(fields[i].field, 1);
                grid.Children.Add(label);
                grid.Children.Add(fields[i].field);
            }
            return grid;
        }
    }
}
