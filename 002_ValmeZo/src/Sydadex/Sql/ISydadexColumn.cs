namespace Sydadex.Sql
{
    /// <summary>
    /// A column of a SELECT: an expression and the alias it is returned under.
    /// </summary>
    public interface ISydadexColumn
    {
        string Alias { get; set; }
        IExpression Expression { get; set; }
    }
}
