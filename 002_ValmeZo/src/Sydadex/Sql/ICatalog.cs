using System.Collections.Generic;

namespace Sydadex.Sql
{
    /// <summary>
    /// A catalog: tables of a data source, how they join, and the business items defined on them.
    /// </summary>
    public interface ICatalog
    {
        string Name { get; set; }
        IDataSource DataSource { get; set; }
        IEnumerable<IBusinessItem> Items { get; set; }
        List<ITable> Tables { get; set; }
        List<IJoin> Joins { get; set; }
    }
}
