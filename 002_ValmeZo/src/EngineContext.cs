using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// What an action runs with: the connection its queries go to, the catalogs their names are
    /// read against, how they are parsed, and the markdown templates of a document.
    /// </summary>
    public partial class EngineContext : IEngineContext
    {
        public IDataSource Connection { get; set; }
        public IEnumerable<ICommonCatalog> Catalogs { get; set; } = Enumerable.Empty<ICommonCatalog>();
        public ParseOptions ParseOptions { get; set; } = new ParseOptions();
        public MarkdownOptions MarkdownOptions { get; set; }

        /// <summary>
        /// A context without connection or catalogs.
        /// </summary>
        public static EngineContext Default() => new EngineContext();
    }
}
