using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Runs a statement on the context's connection.
    /// </summary>
    [SDL("EXECUTE")]
    public class ExecuteQueryAction : EngineAction
    {
        public string Statement { get; set; }

        public override void Invoke(EngineContext engine) =>
            Log($"{engine.ExecuteNonQuery(Statement)} rows");
    }
}
