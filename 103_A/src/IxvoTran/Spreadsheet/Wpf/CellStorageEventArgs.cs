/*
 * Carries one CellStorage as event data, set once by the constructor and read-only afterward.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    internal class CellStorageEventArgs : System.EventArgs
    {
        public CellStorageEventArgs(CellStorage cellStorage)
        {
            this.CellStorage = cellStorage;
        }

        public CellStorage CellStorage { get; private set; }
    }
}
