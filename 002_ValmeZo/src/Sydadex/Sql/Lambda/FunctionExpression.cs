using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql.Lambda
{
    /// <summary>
    /// A function call: name(arg, ...).
    /// </summary>
    [SDL("FUNCTION EXPRESSION")]
    public class FunctionExpression : IExpression
    {
        static readonly string[] Aggregates = { "sum", "count", "avg", "min", "max", "countdistinct" };

        public string Name { get; set; }
        public List<IExpression> Arguments { get; set; }

        public FunctionExpression() { }

        public FunctionExpression(string name, IEnumerable<IExpression> arguments)
        {
            Name = name;
            Arguments = arguments.ToList();
        }

        public bool IsAggregate => Aggregates.Contains(Name.ToLowerInvariant());

        public IEnumerable<ITable> TablesUsed() => Arguments.SelectMany(a => a.TablesUsed()).Distinct();

        public override string ToString() => $"{Name}({string.Join(", ", Arguments)})";
    }
}
