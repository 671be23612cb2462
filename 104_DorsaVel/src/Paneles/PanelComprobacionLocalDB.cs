using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Checks that SQL Server LocalDB (where local cubes can be kept) answers on this machine.
    /// </summary>
    public static class PanelComprobacionLocalDB
    {
        public const string LocalDbServer = @"(localdb)\MSSQLLocalDB";

        public static void Mostrar() =>
            UserInteraction.Box(new Sydadex.Sql.DatasourceSqlServer { Server = LocalDbServer }.TestConnection());
    }
}
