/*
 * Holds a copied block's cell values together with the column and row where the copy started and
 * the last column and row it covers. Every member is internal with a private setter, so only the
 * constructor fills them.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using System.Collections;

    /// <summary>
    /// Represents a set of cell values that can be copied to the clipboard.
    /// </summary>
    [System.Serializable]
    public class CellData
    {
#pragma warning disable CS1591
        internal CellData(IDictionary values, int sourceColumn, int sourceRow, int lastColumn, int lastRow)
        {
            this.Values = values;
            this.SourceColumn = sourceColumn;
            this.SourceRow = sourceRow;
            this.LastColumn = lastColumn;
            this.LastRow = lastRow;
        }

        /// <summary>
        /// Values is a non-generic IDictionary; this class does not fix its key or value types.
        /// </summary>
        internal IDictionary Values
        {
            get;
            private set;
        }
        internal int SourceColumn
        {
            get;
            private set;
        }
        internal int SourceRow
        {
            get;
            private set;
        }
        internal int LastColumn
        {
            get;
            private set;
        }
        internal int LastRow
        {
            get;
            private set;
        }
#pragma warning restore CS1591
    }
}
