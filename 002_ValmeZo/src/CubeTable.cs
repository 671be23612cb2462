using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The table of a cube that stores an atomic query's rows, under the alias of the source table
    /// it reads.
    /// </summary>
    public class CubeTable : Table
    {
        public ICommonCatalog Catalog { get; set; }
        public SelectStm Query { get; }

        public CubeTable(Cube cube, SelectStm atomicQuery)
        {
            Query = atomicQuery;
            var source = atomicQuery.Tables.First();
            Name = source.Name;
            TableAlias = source.TableAlias;
        }
    }
}
