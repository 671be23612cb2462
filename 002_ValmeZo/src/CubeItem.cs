using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    [SDL("CUBE ITEM")]
    public class CubeItem : ICubeItem
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public bool AutomaticName { get; set; }
        public IExpression Expression { get; set; }
        public List<ICubeItem> Subitems { get; set; }

        /// <summary>
        /// A measure aggregates: its expression, or the definition of the business item it names,
        /// is an aggregate (sum, count...). Any other item is a dimension.
        /// </summary>
        public bool IsMeasure() => Expression.IsAggregate() || (Expression.BusinessItem()?.Definition).IsAggregate();

        /// <summary>
        /// The row-level value the cube stores for the item: for a measure, what it aggregates.
        /// </summary>
        public IExpression RowExpression()
        {
            var e = Expression.IsBusinessItem() ? Expression.BusinessItem().Definition : Expression;
            while (e is ParenthesisExpression p) e = p.Inner;
            return IsMeasure() && e is FunctionExpression f && f.Arguments.Count > 0 ? f.Arguments[0] : e;
        }

        public override string ToString() => Name;
    }
}
