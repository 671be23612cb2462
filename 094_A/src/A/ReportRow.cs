/*
 * Holds one report row: an item with its resource, or with a null item a group header for that
 * resource. Values starts empty, and others fill it with (value, display text) pairs indexed like
 * report.Columns.
 */
using A;

namespace A
{
    internal class ReportRow
    {
        private IxvoTran.Scheduling.Item item;
        private IxvoTran.Scheduling.Resource resource;
        private System.Collections.Generic.List<Pair<object, string>> values;
        public ReportRow(IxvoTran.Scheduling.Item item) : this(item, null) { }
        public ReportRow(IxvoTran.Scheduling.Item item, IxvoTran.Scheduling.Resource resource)
        {
            this.item = item;
            this.resource = resource;
            values = new System.Collections.Generic.List<Pair<object, string>>();
        }
        public IxvoTran.Scheduling.Item Item { get { return item; } }
        public IxvoTran.Scheduling.Resource Resource { get { return resource; } }
        public System.Collections.Generic.List<Pair<object, string>> Values { get { return values; } }
    }
}
