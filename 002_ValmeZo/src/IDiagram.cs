using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The tables of a query as a diagram: a table and the tables joined to it, each with its own
    /// joins.
    /// </summary>
    public interface IDiagram
    {
        ITable Table { get; }
        IEnumerable<JoinBase> Joins { get; }
    }
}
