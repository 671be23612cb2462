using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Shows the rows of a query as a grid.
    /// </summary>
    [SDL("GRID")]
    public class GridAction : EngineAction
    {
        public string Query { get; set; }

        public ObjectData GetGrid(EngineContext engine) =>
            new ObjectData { SydadexSql = Query, Data = engine.ExecuteQuery(Query) };

        public override void Invoke(EngineContext engine) => Log($"{GetGrid(engine).Data.Count} rows");
    }
}
