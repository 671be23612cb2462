/*
 * Carries one cell's book, sheet, cell and value as plain strings, each stored in a private field
 * and read or replaced without any checks.
 */
namespace A
{
    internal class CellValueInfo
    {
        /// <summary>
        /// Every property stays null until assigned.
        /// </summary>
        public CellValueInfo() { }

        private string book;

        public string Book
        {
            get { return book; }
            set { book = value; }
        }

        private string sheet;

        public string Sheet
        {
            get { return sheet; }
            set { sheet = value; }
        }

        private string cell;

        public string Cell
        {
            get { return cell; }
            set { cell = value; }
        }

        private string val;

        public string Value
        {
            get { return val; }
            set { val = value; }
        }
    }
}
