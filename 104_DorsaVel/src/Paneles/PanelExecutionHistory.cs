using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Shows every Sydadex SQL a panel sent to run, the first one first.
    /// </summary>
    public static class PanelExecutionHistory
    {
        public static void Show(IEnumerable<SydadexSqlExecutionRequest> requests) =>
            PanelTexto.Show(string.Join("\n\n", requests.Select(PanelSqlExecutionRequest.Text)), new PanelTextOptions { Title = "SQL", Monospaced = true });
    }
}
