using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    /// <summary>
    /// A filter over one business item: a filter item's own condition, or the values of a
    /// dimension that the rows must (or, with Exclude, must not) take.
    /// </summary>
    [SDL("PREDICATE")]
    public class Predicate : PredicateBase
    {
        public ICommonBusinessItem BusinessItem { get; set; }
        public List<object> Values { get; set; } = new List<object>();
        /// <summary>
        /// The sheet the filter is set on, of a report's filters (null: the whole report).
        /// </summary>
        public string SheetGuid { get; set; }

        public static Predicate CreatePredicate(ICommonBusinessItem item) => new Predicate { BusinessItem = item };

        public static Predicate CreatePredicate(ObjetoFiltrado filtered) =>
            new Predicate { BusinessItem = filtered.Objeto, Values = filtered.Valores.EmptyIfNull().ToList() };

        static string Literal(object v) =>
            v == null ? "NULL" : v is string || v is System.DateTime ? "'" + System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'"
            : System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);

        public override IExpression Condition()
        {
            if (BusinessItem?.Definition == null) return null;
            IExpression condition;
            if (BusinessItem.EsFiltro())
                condition = new ParenthesisExpression(BusinessItem.Definition);
            else if (Values.Count == 0)
                return null;
            else
                condition = new BinaryExpression("IN", BusinessItem.Definition, new LiteralExpression("(" + string.Join(", ", Values.Select(Literal)) + ")"));
            return Exclude ? new BinaryExpression("NOT", new LiteralExpression(string.Empty), new ParenthesisExpression(condition)) : condition;
        }

        public override string GetToolTip() =>
            BusinessItem == null ? null : Values.Count == 0 ? BusinessItem.Name
            : BusinessItem.Name + (Exclude ? " ∉ " : " ∈ ") + string.Join(", ", Values.Select(v => BusinessItem.FormatValue(v)));

        public override string ToString() => BusinessItem?.Name;
    }
}
