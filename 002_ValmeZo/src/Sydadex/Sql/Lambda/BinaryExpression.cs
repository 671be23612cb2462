using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql.Lambda
{
    /// <summary>
    /// An operation between two expressions: left op right.
    /// </summary>
    [SDL("BINARY EXPRESSION")]
    public class BinaryExpression : IExpression
    {
        public string Operator { get; set; }
        public IExpression Left { get; set; }
        public IExpression Right { get; set; }

        public BinaryExpression() { }

        public BinaryExpression(string op, IExpression left, IExpression right)
        {
            Operator = op;
            Left = left;
            Right = right;
        }

        public IEnumerable<ITable> TablesUsed() => Left.TablesUsed().Concat(Right.TablesUsed()).Distinct();

        public override string ToString()
        {
            var l = Left.ToString();
            var r = Right.ToString();
            return l.Length == 0 ? $"{Operator} {r}" : r.Length == 0 ? $"{l} {Operator}" : $"{l} {Operator} {r}";
        }
    }
}
