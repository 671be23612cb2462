using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Chooses the SQL Server connection the local cubes are built in.
    /// </summary>
    public static class PanelSelectDefaultConnection
    {
        public static void Show()
        {
            var selected = PanelDataSource.Select(new PanelDataSourceOptions
            {
                DefaultValue = Config.Common.DefaultCubeConnection,
                AvailableDataSourceTypes = new[] { typeof(Sydadex.Sql.DatasourceSqlServer) }
            });
            if (selected != Config.Common.DefaultCubeConnection)
            {
                Config.Common.DefaultCubeConnection = (Sydadex.Sql.DatasourceSqlServer)selected;
                Config.Common.Save();
            }
        }
    }
}
