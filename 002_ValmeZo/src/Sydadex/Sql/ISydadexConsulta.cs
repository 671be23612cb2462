namespace Sydadex.Sql
{
    /// <summary>
    /// A query of Sydadex SQL: its statement text, run against a data source.
    /// </summary>
    [SDL("QUERY", SerializationModes.SimpleValue)]
    public interface ISydadexConsulta
    {
        string Statement { get; set; }
    }
}
