/*
 * Adapts a DataRow to KIP. Property names are checked against the columns of the row's table, and
 * values are read from the row's fields.
 */
namespace A
{
    using System;
    using System.Data;

    internal class DataRowReader : KIP
    {
        private DataRow row;

        public DataRowReader(DataRow dataRow)
        {
            this.row = dataRow;
        }

        public bool ContainsProp(string name)
        {
            return row.Table.Columns.Contains(name);
        }

        public object GetProperty(string name)
        {
            return row.Field<object>(name);
        }
    }
}
