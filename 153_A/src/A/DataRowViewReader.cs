/*
 * Adapts a DataRowView to KIP through TypeDescriptor, whose property descriptors for the view
 * stand for its columns. Name lookup in ContainsProp is case-sensitive, since Find is called
 * without ignoring case.
 */
namespace A
{
    using System.ComponentModel;
    using System.Data;

    internal class DataRowViewReader : KIP
    {
        private DataRowView row;

        public DataRowViewReader(DataRowView dataRowView)
        {
            this.row = dataRowView;
        }

        public bool ContainsProp(string name)
        {
            return TypeDescriptor.GetProperties(this.row)
                .Find(name, false) != null;
        }

        public object GetProperty(string name)
        {
            return TypeDescriptor.GetProperties(this.row)[name]
				.GetValue(this.row);
        }
    }
}
