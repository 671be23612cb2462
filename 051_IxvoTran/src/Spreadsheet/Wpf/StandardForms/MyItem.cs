namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Represents a cell together with its book, sheet and value.
    /// </summary>
    class MyItem
    {
        /// <summary>
        /// Gets or sets name of the book.
        /// </summary>
        private string book;
        /// <summary>
        /// None of the setters check their input, so null or empty names pass through unchanged.
        /// </summary>
        public string Book
        {
            get { return book; }
            set { book = value; }
        }

        /// <summary>
        /// Gets or sets name of the sheet.
        /// </summary>
        private string sheet;
        public string Sheet
        {
            get { return sheet; }
            set { sheet = value; }
        }

        /// <summary>
        /// Gets or sets cell token.
        /// </summary>
        private string cell;
        /// <summary>
        /// Stored as given; nothing checks that it matches the sheet.
        /// </summary>
        public string Cell
        {
            get { return cell; }
            set { cell = value; }
        }

        /// <summary>
        /// Gets or sets value of a cell.
        /// </summary>
        private string itemValue;
        /// <summary>
        /// The value is held as text only, so numbers, dates and formulas reach callers exactly as
        /// stored, with no parsing or formatting here.
        /// </summary>
        public string Value
        {
            get { return itemValue; }
            set { itemValue = value; }
        }
    }
}
