using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql.Lambda
{
    /// <summary>
    /// A number, a quoted string or a keyword, kept as written.
    /// </summary>
    [SDL("LITERAL EXPRESSION")]
    public class LiteralExpression : IExpression
    {
        public string Text { get; set; }

        public LiteralExpression() { }

        public LiteralExpression(string text) => Text = text;

        public IEnumerable<ITable> TablesUsed() => Enumerable.Empty<ITable>();

        public override string ToString() => Text;
    }
}
