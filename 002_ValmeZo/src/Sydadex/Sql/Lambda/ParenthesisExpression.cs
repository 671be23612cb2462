using System.Collections.Generic;

namespace Sydadex.Sql.Lambda
{
    public class ParenthesisExpression : IExpression
    {
        public IExpression Inner { get; }

        public ParenthesisExpression(IExpression inner) => Inner = inner;

        public IEnumerable<ITable> TablesUsed() => Inner.TablesUsed();

        public override string ToString() => $"({Inner})";
    }
}
