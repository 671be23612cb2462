using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A join of a diagram's table: the join and the diagram of the table it reaches.
    /// </summary>
    public class JoinBase
    {
        public IJoin Join { get; set; }
        public IDiagram Diagram { get; set; }
    }
}
