using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Controls;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Edits a data source: its kind and, with the editor of that kind, its connection (and its
    /// name for a named connection). Accepting gives a new data source; cancelling, the one it
    /// started with.
    /// </summary>
    public class PanelDataSource : PanelBase
    {
        static readonly Dictionary<Type, Func<DataSourceBaseControl>> Editors = new Dictionary<Type, Func<DataSourceBaseControl>>
        {
            [typeof(DatasourceSqlServer)] = () => new SqlServerDatasourceControl(),
            [typeof(DatasourceSqlServerFile)] = () => new SqlServerFileDatasourceControl(),
            [typeof(DatasourceGeneric)] = () => new GenericDatasourceControl(),
            [typeof(DatasourceNamed)] = () => new NamedDatasourceControl()
        };

        public static IEnumerable<Type> AllDataSourceTypes() => Editors.Keys.ToList();

        readonly PanelDataSourceOptions Options;
        readonly ContentControl Editor = new ContentControl();
        readonly TextBox Nombre = new TextBox();
        DataSourceBaseControl Control;

        public IDataSource Result { get; private set; }

        PanelDataSource(PanelDataSourceOptions options) : base(Common.Language.Literals.Connection)
        {
            Options = options;
            var tipos = (options.AvailableDataSourceTypes ?? AllDataSourceTypes()).Where(Editors.ContainsKey).ToList();
            var combo = new ComboBox { ItemsSource = tipos, DisplayMemberPath = "Name", Margin = new Thickness(3) };
            combo.SelectionChanged += (s, e) => Mostrar((Type)combo.SelectedItem);
            var panel = new DockPanel { Margin = new Thickness(6) };
            DockPanel.SetDock(combo, Dock.Top);
            panel.Children.Add(combo);
            if (options.IsNamedDataSource)
            {
                Nombre.Text = options.DefaultValue?.Name;
                Nombre.Margin = new Thickness(3);
                DockPanel.SetDock(Nombre, Dock.Top);
                panel.Children.Add(Nombre);
            }
            panel.Children.Add(Editor);
            Content = panel;
            StartSize = new Size(500, 400);
            combo.SelectedItem = options.DefaultValue != null && tipos.Contains(options.DefaultValue.GetType()) ? options.DefaultValue.GetType() : tipos.FirstOrDefault();
        }

        void Mostrar(Type tipo)
        {
            Control = tipo == null ? null : Editors[tipo]();
            if (Control != null)
                Control.DataSource = Options.DefaultValue?.GetType() == tipo ? Options.DefaultValue.SydadexClone() : (IDataSource)Activator.CreateInstance(tipo);
            Editor.Content = Control;
        }

        public override bool GuardarCambios()
        {
            if (Control == null) return false;
            ((ViewModelClon<IDataSource>)Control.DataContext).Apply();
            Result = Control.DataSource;
            if (Options.IsNamedDataSource) Result.Name = Nombre.Text;
            return true;
        }

        public static IDataSource Select(PanelDataSourceOptions options)
        {
            var panel = new PanelDataSource(options);
            return VentanaBase.MostrarVentana(panel) ? panel.Result : options.DefaultValue;
        }
    }
}
