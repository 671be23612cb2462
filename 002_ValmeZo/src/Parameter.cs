using System.Collections.Generic;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A named value that queries read as @Name. Its value is an expression (a constant or a
    /// business item); AvailableBusinessItemsGuids limits the business items it may take (all when
    /// empty).
    /// </summary>
    [SDL("PARAMETER")]
    public class Parameter
    {
        public string Name { get; set; }
        public SydadexExpression Value { get; set; }
        public List<string> AvailableBusinessItemsGuids { get; set; }
        public override string ToString() => Name;
    }
}
