namespace Sydadex.Sql
{
    [SDL("TABLE")]
    public class Table : ITable
    {
        public string Schema { get; set; }
        public string Name { get; set; }
        string _TableAlias;
        public string TableAlias { get => _TableAlias ?? Name; set => _TableAlias = value; }

        public Table() { }

        public Table(string schema, string name)
        {
            Schema = schema;
            Name = name;
        }

        /// <summary>
        /// [schema].[name], or [name] without a schema.
        /// </summary>
        public string FullName => Schema.IsNullOrEmpty() ? Name.EncorchetaSiToca() : $"{Schema.EncorchetaSiToca()}.{Name.EncorchetaSiToca()}";

        public override string ToString() => FullName;

        /// <summary>
        /// The same table (schema, name and alias): the tables of a definition read back are copies.
        /// </summary>
        public override bool Equals(object obj) => obj is Table t && t.FullName.EsIgualA(FullName) && t.TableAlias.EsIgualA(TableAlias);

        public override int GetHashCode() => (FullName + " " + TableAlias).ToLowerInvariant().GetHashCode();
    }
}
