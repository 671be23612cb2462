using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    /// <summary>
    /// A group of predicates joined by AND (by OR when IsOr): a query's filters.
    /// </summary>
    [SDL("MULTIPREDICATE")]
    public class MultiPredicate : PredicateBase
    {
        public MultiPredicate() => Predicados = new PredicateCollection(this);

        public PredicateCollection Predicados { get; }

        /// <summary>
        /// The predicates as the definition stores them.
        /// </summary>
        public List<PredicateBase> Items
        {
            get => Predicados.ToList();
            set
            {
                Predicados.Clear();
                foreach (var p in value.EmptyIfNull()) Predicados.Add(p);
            }
        }

        public bool IsOr { get; set; }

        public override IExpression Condition()
        {
            var conditions = Predicados.Select(p => p.Condition()).Where(c => c != null).ToList();
            if (conditions.Count == 0) return null;
            IExpression result = conditions.Count == 1 ? conditions[0] : new ParenthesisExpression(
                conditions.Skip(1).Aggregate(conditions[0], (a, b) => new BinaryExpression(IsOr ? "OR" : "AND", a, b)));
            return Exclude ? new BinaryExpression("NOT", new LiteralExpression(string.Empty), new ParenthesisExpression(result)) : result;
        }

        public override string GetToolTip() => string.Join(IsOr ? " ∨ " : " ∧ ", Predicados.Select(p => p.GetToolTip()).Where(t => t.IsNotNullOrEmpty()));

        /// <summary>
        /// Adds what was dropped on the group: a predicate (moved here), a business item or a
        /// business item with values (a new predicate over it).
        /// </summary>
        public void DropItem(object item)
        {
            if (item is PredicateBase p) Predicados.AddPredicate(p);
            else if (item is ObjetoFiltrado f) Predicados.AddPredicate(Predicate.CreatePredicate(f));
            else if (item is ICommonBusinessItem bi && !bi.EsCarpeta()) Predicados.AddPredicate(Predicate.CreatePredicate(bi));
        }

        public void ClearPredicates() => Predicados.Clear();

        /// <summary>
        /// Filters the column by a value: its rows equal to it (Igual) or the others (Distinto).
        /// The column's earlier filter is replaced.
        /// </summary>
        public void FilterColumn(QueryColumn column, object value, OperatorType operatorType) => FilterColumnInSheet(column, value, operatorType, null);

        /// <summary>
        /// As FilterColumn, on the sheet of that guid only (null: everywhere); the column's earlier
        /// filter there is replaced.
        /// </summary>
        public void FilterColumnInSheet(QueryColumn column, object value, OperatorType operatorType, string sheetGuid)
        {
            foreach (var old in Predicados.OfType<Predicate>().Where(p => p.BusinessItem == column.BusinessItem && p.SheetGuid == sheetGuid).ToList()) Predicados.Remove(old);
            Predicados.AddPredicate(new Predicate { BusinessItem = column.BusinessItem, Values = { value }, Exclude = operatorType == OperatorType.Distinto, SheetGuid = sheetGuid });
            RequestUpdate();
        }
    }
}
