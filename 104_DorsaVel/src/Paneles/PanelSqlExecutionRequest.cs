using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Shows a Sydadex SQL sent to run: when, on which data source, and its text.
    /// </summary>
    public static class PanelSqlExecutionRequest
    {
        public static void Show(SydadexSqlExecutionRequest request) =>
            PanelTexto.Show(Text(request), new PanelTextOptions { Title = "SQL", Monospaced = true });

        public static string Text(SydadexSqlExecutionRequest request) =>
            $"-- {request.Date} {request.DataSource}\n{request.SydadexSql}";
    }
}
