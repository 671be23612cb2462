using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql.Lambda
{
    /// <summary>
    /// A reference to a business item of a catalog: it reads what the item's definition reads and
    /// stands for that definition in SQL.
    /// </summary>
    [SDL("BUSINESS ITEM EXPRESSION")]
    public class BusinessItemExpression : IExpression
    {
        public IBusinessItem Item { get; set; }

        public BusinessItemExpression() { }

        public BusinessItemExpression(IBusinessItem item) => Item = item;

        public IEnumerable<ITable> TablesUsed() => Item.Definition?.TablesUsed() ?? Enumerable.Empty<ITable>();

        public override string ToString() => Item.Definition?.ToString() ?? Item.Name.EncorchetaSiToca();
    }
}
