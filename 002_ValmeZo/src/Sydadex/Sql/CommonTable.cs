namespace Sydadex.Sql
{
    /// <summary>
    /// A table known by its schema and name only, as an ETL project's CREATE TABLE declares it.
    /// </summary>
    public class CommonTable : Table
    {
        public CommonTable() { }

        public CommonTable(string schema, string name) : base(schema, name) { }
    }
}
