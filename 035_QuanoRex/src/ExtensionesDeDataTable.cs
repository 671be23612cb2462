using System;
using System.Data;
using System.IO;
using System.Linq;
using ValmeZo;

namespace QuanoRex
{
    /// <summary>
    /// A query result as the XML an Excel XML map is made from and filled with: a "Root" element
    /// holding one element per row, named as the table ("result" when it has no name, and always in
    /// the Table* modes a refreshed table is mapped with).
    /// </summary>
    internal static class ExtensionesDeDataTable
    {
        static readonly Type[] ExcelTypes = { typeof(string), typeof(bool), typeof(DateTime), typeof(decimal), typeof(double), typeof(float),
            typeof(long), typeof(int), typeof(short), typeof(byte), typeof(ulong), typeof(uint), typeof(ushort), typeof(sbyte) };

        /// <summary>
        /// Columns of types a cell can't hold (guids, times, bytes…) become text columns.
        /// </summary>
        public static void MakeExcelSerializable(DataTable dt)
        {
            foreach (var column in dt.Columns.Cast<DataColumn>().Where(c => !ExcelTypes.Contains(c.DataType)).ToList())
            {
                var text = new DataColumn(column.ColumnName + "\u0001", typeof(string));
                dt.Columns.Add(text);
                text.SetOrdinal(column.Ordinal);
                foreach (DataRow row in dt.Rows)
                    row[text] = row[column] is DBNull ? (object)DBNull.Value : Convert.ToString(row[column]);
                dt.Columns.Remove(column);
                text.ColumnName = column.ColumnName;
            }
        }

        /// <summary>
        /// IgnoreSchema and TableDataOnly give the rows; WriteSchema the schema followed by the
        /// rows; TableSchemaWithoutResultColumn the schema alone.
        /// </summary>
        public static string ToXmlString(this DataTable dt, SchemaMode mode)
        {
            var table = dt.Copy();
            if (string.IsNullOrEmpty(table.TableName) || mode == SchemaMode.TableSchemaWithoutResultColumn || mode == SchemaMode.TableDataOnly)
                table.TableName = "result";
            var ds = new DataSet("Root");
            ds.Tables.Add(table);
            using (var writer = new StringWriter())
            {
                if (mode == SchemaMode.TableSchemaWithoutResultColumn)
                    ds.WriteXmlSchema(writer);
                else
                    ds.WriteXml(writer, mode == SchemaMode.WriteSchema ? XmlWriteMode.WriteSchema : XmlWriteMode.IgnoreSchema);
                return writer.ToString();
            }
        }
    }
}
