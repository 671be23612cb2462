/*
 * Holds four strings describing one cell: the book, the sheet, the cell and its value. Each is
 * exposed through a plain get/set property that stores exactly what it is given. Every field
 * starts as null, and nothing here checks or converts them.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class CellInfo
    {
        private string book = null;
        private string sheet = null;
        private string cell = null;
        private string cellValue = null;

        public CellInfo()
        {
        }

        public string Book
        {
            get { return book; }
            set { book = value; }
        }

        public string Sheet
        {
            get { return sheet; }
            set { sheet = value; }
        }

        public string Cell
        {
            get { return cell; }
            set { cell = value; }
        }

        public string Value
        {
            get { return cellValue; }
            set { cellValue = value; }
        }
    }
}
