using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ValmeZo
{
    /// <summary>
    /// The columns of a query, in their order.
    /// </summary>
    public class QueryColumnCollection : ObservableCollection<QueryColumn>
    {
        public QueryColumnCollection() { }

        public QueryColumnCollection(IEnumerable<QueryColumn> columns) : base(columns) { }
    }
}
