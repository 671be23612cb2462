namespace Sydadex.Sql
{
    public interface ICreateTable : IInstruccion
    {
        /// <summary>
        /// Whether the table is a fact table: its foreign keys reference other tables.
        /// </summary>
        bool IsFactTable { get; }
    }
}
