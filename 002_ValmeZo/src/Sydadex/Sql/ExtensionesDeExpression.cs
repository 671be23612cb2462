using System.Linq;
using Sydadex.Sql.Lambda;

namespace Sydadex.Sql
{
    public static class ExtensionesDeExpression
    {
        public static bool IsBusinessItem(this IExpression e) => e is BusinessItemExpression;

        public static IBusinessItem BusinessItem(this IExpression e) => (e as BusinessItemExpression)?.Item;

        /// <summary>
        /// Whether the expression is an aggregate function call (sum, count...).
        /// </summary>
        public static bool IsAggregate(this IExpression e) =>
            e is FunctionExpression f && f.IsAggregate || e is ParenthesisExpression p && p.Inner.IsAggregate();
    }
}
