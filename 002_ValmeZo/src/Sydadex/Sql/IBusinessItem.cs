using System.Collections.Generic;

namespace Sydadex.Sql
{
    /// <summary>
    /// A named item of a catalog (a dimension, a measure, a folder of items) defined by an
    /// expression over the catalog's tables.
    /// </summary>
    public interface IBusinessItem
    {
        string Name { get; set; }
        IExpression Definition { get; set; }
        ICatalog Catalog { get; }
        IEnumerable<IBusinessItem> Items { get; set; }
    }
}
