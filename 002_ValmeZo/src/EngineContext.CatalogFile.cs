using Sydadex.Sql;

namespace ValmeZo
{
    public partial class EngineContext
    {
        /// <summary>
        /// The catalog file the context's actions run against.
        /// </summary>
        public IFileLocation CatalogFile { get; set; }
    }
}
