using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Shows the rows of a query as a chart: the first column the arguments, the others the series.
    /// </summary>
    [SDL("CHART")]
    public class ChartAction : EngineAction
    {
        public string Query { get; set; }
        public ChartSerieType SerieType { get; set; }

        public ObjectData GetChart(EngineContext engine) =>
            new ObjectData { SydadexSql = Query, Data = engine.ExecuteQuery(Query) };

        public override void Invoke(EngineContext engine) => Log($"{GetChart(engine).Data.Count} points");
    }
}
