using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A catalog as a definition file (.metadata) holds it.
    /// </summary>
    [SerializationPriority(SerializationPriorities.Default)]
    public class CommonCatalog : ICommonCatalog
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IDataSource DataSource { get; set; }
        public IEnumerable<IBusinessItem> Items { get; set; }
        public List<ITable> Tables { get; set; }
        public List<IJoin> Joins { get; set; }
        public ServerEndpoints ServerEndpoints { get; set; }
        public IEnumerable<Parameter> Parameters { get; set; }
        public Languages DefaultLanguage { get; set; }
        public System.Uri DocumentationUrl { get; set; }

        public override string ToString() => Name;
    }
}
