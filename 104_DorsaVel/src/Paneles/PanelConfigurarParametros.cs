using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Asks the values of the parameters a query uses that have none yet; the values are kept by
    /// what depends on them.
    /// </summary>
    public class PanelConfigurarParametros : PanelBase
    {
        readonly IParameterDependent Dependent;
        readonly List<(Parameter parameter, TextBox value)> Fields = new List<(Parameter, TextBox)>();

        PanelConfigurarParametros(IParameterDependent dependent, IEnumerable<Parameter> parameters) : base(Common.Language.Literals.Parameters)
        {
            Dependent = dependent;
            var grid = new Grid { Margin = new Thickness(6) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            foreach (var p in parameters)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var label = new Label { Content = p.Name };
                var value = new TextBox { Text = p.Value?.ToString(), Margin = new Thickness(3), MinWidth = 200 };
                Grid.SetRow(label, Fields.Count);
                Grid.SetRow(value, Fields.Count);
                Grid.SetColumn(value, 1);
                grid.Children.Add(label);
                grid.Children.Add(value);
                Fields.Add((p, value));
            }
            Content = grid;
        }

        public override bool GuardarCambios()
        {
            var values = Dependent.Parameters.EmptyIfNull().ToList();
            foreach (var (parameter, value) in Fields)
            {
                var kept = values.FirstOrDefault(v => v.Name.EsIgualA(parameter.Name));
                if (kept == null) values.Add(kept = new Parameter { Name = parameter.Name });
                kept.Value = new SydadexExpression(value.Text);
            }
            Dependent.Parameters = values;
            return true;
        }

        /// <summary>
        /// Opens the panel when some of the parameters have no value yet.
        /// </summary>
        public static void ShowIfNeeded(IParameterDependent dependent, IEnumerable<Parameter> parameters, ICommonCatalog catalog)
        {
            var missing = parameters.Where(p => !dependent.Parameters.EmptyIfNull().Any(v => v.Name.EsIgualA(p.Name) && v.Value != null && !v.Value.IsNull())).ToList();
            if (missing.Count > 0) VentanaBase.MostrarVentana(new PanelConfigurarParametros(dependent, missing));
        }
    }
}
