using System.Data;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Shows the rows that a query gives on a data source (a column's list of allowed values).
    /// </summary>
    public static class PanelValores
    {
        public static void Mostrar(IDataSource dataSource, string sql)
        {
            var table = new DataTable();
            using (var connection = dataSource.CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                using (var reader = command.ExecuteReader())
                    table.Load(reader);
            }
            PanelDataTable.Show(table);
        }
    }
}
