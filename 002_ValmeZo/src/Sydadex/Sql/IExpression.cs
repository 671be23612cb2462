using System.Collections.Generic;

namespace Sydadex.Sql
{
    /// <summary>
    /// An expression of Sydadex SQL (a column, a business item, a function call, an operation, a
    /// literal). ToString gives its SQL text.
    /// </summary>
    public interface IExpression
    {
        /// <summary>
        /// The tables the expression reads, in the order they first appear.
        /// </summary>
        IEnumerable<ITable> TablesUsed();
    }
}
