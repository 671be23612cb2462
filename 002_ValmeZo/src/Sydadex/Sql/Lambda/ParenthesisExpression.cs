using System.Collections.Generic;

namespace Sydadex.Sql.Lambda
{
    [SDL("PARENTHESIS EXPRESSION")]
    public class ParenthesisExpression : IExpression
    {
        public IExpression Inner { get; set; }

        public ParenthesisExpression() { }

        public ParenthesisExpression(IExpression inner) => Inner = inner;

        public IEnumerable<ITable> TablesUsed() => Inner.TablesUsed();

        public override string ToString() => $"({Inner})";
    }
}
