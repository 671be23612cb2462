using System.Collections.Generic;
using Sydadex.Sql;

namespace Sydadex.Etl
{
    public class Entorno : IEnvironment
    {
        public string Name { get; set; }
        public List<IReplacement> Replacements { get; set; }
        public IDataSource Datasource { get; set; }
        public NamedColor BackgroundColor { get; set; }
        public SqlDialect Dialect { get; set; }

        public override string ToString() => Name;
    }
}
