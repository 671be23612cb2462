namespace Sydadex.Sql
{
    /// <summary>
    /// A condition a query's rows must meet.
    /// </summary>
    public interface IQueryPredicateBase
    {
    }
}
