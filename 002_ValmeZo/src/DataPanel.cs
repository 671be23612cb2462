using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A panel that shows the result of a query (Consulta).
    /// </summary>
    [SDL("DATA PANEL")]
    public class DataPanel : IPanel
    {
        public Query Consulta { get; set; } = new Query();

        /// <summary>
        /// Raised when the panel's query must run again (its views listen).
        /// </summary>
        public event System.EventHandler ConsultaReejecutada;

        public void ReejecutarConsulta() => ConsultaReejecutada?.Invoke(this, System.EventArgs.Empty);

        ISheet _Sheet;
        public ISheet Sheet => _Sheet;
        public void SetSheet(ISheet sheet) => _Sheet = sheet;
    }
}
