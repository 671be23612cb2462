using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql.Lambda
{
    /// <summary>
    /// A column of a table: alias.[column].
    /// </summary>
    [SDL("COLUMN EXPRESSION")]
    public class ColumnExpression : IExpression
    {
        public ITable Table { get; set; }
        public string Column { get; set; }

        public ColumnExpression() { }

        public ColumnExpression(ITable table, string column)
        {
            Table = table;
            Column = column;
        }

        public IEnumerable<ITable> TablesUsed() => Table == null ? Enumerable.Empty<ITable>() : new[] { Table };

        public override string ToString() => Table == null ? Column.EncorchetaSiToca() : $"{Table.TableAlias}.{Column.EncorchetaSiToca()}";
    }
}
