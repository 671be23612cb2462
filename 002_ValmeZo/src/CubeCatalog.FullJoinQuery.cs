using Sydadex.Sql;

namespace ValmeZo
{
    public partial class CubeCatalog
    {
        /// <summary>
        /// The cube's full join query, whose columns the items are matched against.
        /// </summary>
        public SelectStm FullJoinQuery { get; set; }
    }
}
