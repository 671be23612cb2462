namespace Sydadex.Sql
{
    public static class ExtensionesDeSydadexConsulta
    {
        /// <summary>
        /// The SQL the query runs: its statement.
        /// </summary>
        public static string SQL(this ISydadexConsulta query) => query.Statement;

        public static string SydadexSql(this ISydadexConsulta query) => query.Statement;
    }
}
