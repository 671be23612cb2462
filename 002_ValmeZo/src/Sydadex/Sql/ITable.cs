namespace Sydadex.Sql
{
    public interface ITable
    {
        string Schema { get; }
        string Name { get; }
        /// <summary>
        /// The alias the table has in a query (its name when it has none).
        /// </summary>
        string TableAlias { get; set; }
    }
}
