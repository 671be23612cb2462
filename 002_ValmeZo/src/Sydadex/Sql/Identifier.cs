namespace Sydadex.Sql
{
    /// <summary>
    /// An object a statement names: [schema.]name, and where it names it.
    /// </summary>
    public class Identifier
    {
        public string Schema { get; }
        public string Name { get; }
        public IdentifierType Type { get; }

        public Identifier(string schema, string name, IdentifierType type)
        {
            Schema = schema;
            Name = name;
            Type = type;
        }

        /// <summary>
        /// schema.name, or the name alone.
        /// </summary>
        public string FullName => Schema.IsNullOrEmpty() ? Name : Schema + "." + Name;

        /// <summary>
        /// Whether a name ("schema.name", or "name" when either has no schema) names this object.
        /// </summary>
        public bool EsIgualA(string name)
        {
            if (name == null) return false;
            var i = name.LastIndexOf('.');
            return i < 0 ? Name.EsIgualA(name) : FullName.EsIgualA(name) || Schema.IsNullOrEmpty() && Name.EsIgualA(name.Substring(i + 1));
        }

        public override string ToString() => FullName;
    }
}
