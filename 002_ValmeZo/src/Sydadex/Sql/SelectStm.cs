using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sydadex.Sql
{
    /// <summary>
    /// A SELECT statement: its columns over its first table and the joins that bring the others,
    /// with an optional WHERE condition; grouped by its non-aggregated columns when any column
    /// aggregates.
    /// </summary>
    public class SelectStm : ISydadexConsulta
    {
        /// <summary>
        /// The select's SQL; a text set is parsed as one select of the same form.
        /// </summary>
        public string Statement
        {
            get => ToString();
            set
            {
                var select = value.ParseSingleSelect();
                Columns = select?.Columns ?? new List<ISydadexColumn>();
                Where = select?.Where;
            }
        }

        public List<ISydadexColumn> Columns { get; set; } = new List<ISydadexColumn>();
        public List<ITable> Tables { get; set; } = new List<ITable>();
        public List<IJoin> Joins { get; set; } = new List<IJoin>();
        public IExpression Where { get; set; }

        public IEnumerable<ITable> TablesUsed() => Tables.Concat(Columns.SelectMany(c => c.Expression.TablesUsed())).Distinct();

        public override string ToString()
        {
            var sb = new StringBuilder("SELECT ");
            sb.Append(string.Join(", ", Columns.Select(c => c.ToString())));
            var tables = TablesUsed().ToList();
            if (tables.Count > 0)
            {
                var first = tables[0];
                sb.Append(" FROM ").Append(TableText(first));
                foreach (var t in tables.Skip(1))
                {
                    var join = Joins.FirstOrDefault(j => Equals(j.RightTable, t) || Equals(j.LeftTable, t));
                    if (join == null)
                        sb.Append(" CROSS JOIN ").Append(TableText(t));
                    else
                        sb.Append(" INNER JOIN ").Append(TableText(t)).Append(" ON ").Append(join.Condition);
                }
            }
            if (Where != null) sb.Append(" WHERE ").Append(Where);
            var aggregated = Columns.Where(c => c.Expression.IsAggregate()).ToList();
            if (aggregated.Count > 0 && aggregated.Count < Columns.Count)
                sb.Append(" GROUP BY ").Append(string.Join(", ", Columns.Except(aggregated).Select(c => c.Expression.ToString())));
            return sb.ToString();
        }

        static string TableText(ITable t)
        {
            var name = t is Table tb ? tb.FullName : t.Name.EncorchetaSiToca();
            return t.TableAlias == t.Name ? name : $"{name} AS {t.TableAlias}";
        }
    }
}
