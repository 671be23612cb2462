namespace Sydadex.Sql
{
    /// <summary>
    /// A text that scripts of an environment name ({Key}) and that is replaced by Value before
    /// they run.
    /// </summary>
    [SDL("REPLACEMENT", SerializationModes.SimpleValue)]
    public interface IReplacement
    {
        string Key { get; set; }
        string Value { get; set; }
    }
}
