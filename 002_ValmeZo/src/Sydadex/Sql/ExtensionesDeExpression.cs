using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The expression's text, as a select's columns write it.
        /// </summary>
        public static string SydadexSql(this IExpression e) => e?.ToString();

        // The expressions name business items by name alone (no guid form stands), so the text
        // with guids and the one without the needless ones are that text.
        public static string SydadexSqlWithGuids(this IExpression e) => e.SydadexSql();

        public static string SydadexSqlWithoutUnnecessaryGuids(this IExpression e) => e.SydadexSql();

        /// <summary>
        /// The names of the parameters the expression reads (@Name), its items' definitions included.
        /// </summary>
        public static IEnumerable<string> ParameterNames(this IExpression e) =>
            SqlTokenizer.Tokenize(e?.ToString() ?? "").Where(t => t.Kind == SqlTokenKind.Variable).Select(t => t.Text.Substring(1)).Distinct(StringComparer.OrdinalIgnoreCase);
    }
}
