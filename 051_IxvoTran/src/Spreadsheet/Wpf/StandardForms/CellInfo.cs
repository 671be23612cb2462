/*
 * Stores four separate strings behind get/set properties that return exactly what was last
 * assigned, with no checks or links between them.
 */
namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class CellInfo
    {
        #region Private fields

        private string book;
        private string sheet;
        private string cell;
        private string value;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns nothing, so each property reads null until set.
        /// </summary>
        public CellInfo()
        {
        }

        #endregion

        #region Public properties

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
            get { return this.value; }
            // The this. prefix is needed because the setter's parameter is also named value;
            // without it the parameter would be assigned to itself and the field would never
            // change.
            set { this.value = value; }
        }

        #endregion
    }
}
