using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// A window that shows the rows of a DataTable in a read-only grid.
    /// </summary>
    public class PanelDataTable : PanelBase
    {
        public PanelDataTable(DataTable table) : base(table.TableName)
        {
            Content = new DataGrid
            {
                ItemsSource = table.DefaultView,
                AutoGenerateColumns = true,
                IsReadOnly = true
            };
            StartSize = new Size(700, 500);
            MostrarBtnCancelar = false;
        }

        public static void Show(DataTable table) => VentanaBase.MostrarVentana(new PanelDataTable(table));
    }
}
