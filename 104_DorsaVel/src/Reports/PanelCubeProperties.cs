using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Paneles;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// A cube's properties: the names of its items (Properties) and the query that reads its rows
    /// (SQL, read only). Accepting renames the items; a new cube opens only when accepted. No
    /// diagram of the cube stands, so the Diagram page is not shown.
    /// </summary>
    public class PanelCubeProperties : PanelBase
    {
        /// <summary>
        /// An item of the cube and the name the user gives it.
        /// </summary>
        public class CubeItemName
        {
            public ICubeItem Item { get; }
            public string Name { get; set; }
            public CubeItemName(ICubeItem item) { Item = item; Name = item.Name; }
        }

        readonly List<CubeItemName> Items;

        private PanelCubeProperties(Cube cube) : base(Common.Language.Literals.LocalCube)
        {
            Items = cube.LeafItems().Select(i => new CubeItemName(i)).ToList();
            var names = new DataGrid { ItemsSource = Items, AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false };
            names.Columns.Add(new DataGridTextColumn { Header = Common.Language.Literals.Name, Binding = new System.Windows.Data.Binding(nameof(CubeItemName.Name)), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            var sql = new TextBox { Text = cube.FullJoinQuery().SQL(), IsReadOnly = true, AcceptsReturn = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            var tabs = new TabControl();
            tabs.Items.Add(new TabItem { Header = Common.Language.Literals.Properties, Content = names });
            tabs.Items.Add(new TabItem { Header = "SQL", Content = sql });
            Content = tabs;
            StartSize = new Size(500, 400);
        }

        public override bool GuardarCambios()
        {
            foreach (var i in Items.Where(i => i.Name != i.Item.Name))
            {
                i.Item.Name = i.Name;
                i.Item.AutomaticName = false;
            }
            return base.GuardarCambios();
        }

        /// <summary>
        /// A cube just chosen: the dashboard on it opens only if this is accepted.
        /// </summary>
        public static bool NewCube(Cube cube) => VentanaBase.MostrarVentana(new PanelCubeProperties(cube));

        /// <summary>
        /// The cube of an open dashboard: accepted, the dashboard reloads its catalog from it.
        /// </summary>
        public static bool EditCube(Cube cube) => VentanaBase.MostrarVentana(new PanelCubeProperties(cube));
    }
}
