using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a range of consecutive columns on Worksheet.
	/// </summary>
	public class ColumnRange : IEnumerable<Column>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnRange"/> class.
        /// </summary>
        /// <param name="worksheet">The worksheet to which the columns belong.</param>
        /// <param name="left">Zero based index of the leftmost column.</param>
        /// <param name="right">Zero based index of the rigthmost column.</param>
        internal ColumnRange(Worksheet worksheet, int left, int right)
        {
            // Left and Right are not checked here. If Left is greater than Right, IsInRange never
            // holds and the range enumerates as empty, while Style still receives both bounds.
            Worksheet = worksheet;
            Left = left;
            Right = right;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>An <see cref="IEnumerator{T}" /> that can be used to iterate through the collection.</returns>
        public IEnumerator<Column> GetEnumerator()
        {
            // Each enumeration creates fresh Column objects. They share state through the
            // worksheet's storage, not through object identity.
            return GetColumns().Select(ToColumn).GetEnumerator();
        }

        /// <summary>Returns the column storages of the worksheet that lie within the range.</summary>
        /// <returns>A collection of <see cref="ColumnStorage"/> objects in the range.</returns>
        internal IEnumerable<ColumnStorage> GetColumns()
        {
            // Only entries present in the column storage are visited, so columns whose settings
            // are all default are not yielded. For example, with Left 2, Right 4 and storage only
            // for column 3, one column is returned.
            return Worksheet.ColumnStorage.Where(IsInRange);
        }

        private Column ToColumn(ColumnStorage column)
        {
            return new Column(Worksheet, column.Index);
        }

        private bool IsInRange(ColumnStorage col)
        {
            // Both bounds are inclusive: Left 2 and Right 4 cover columns 2, 3 and 4.
            return Left <= col.Index &&
                col.Index <= Right;
        }
        
        /// <summary>
        /// Groups the columns in the range.
        /// </summary>
        /// <returns>Whether the operation was successful.</returns>
        public bool Group()
        {
            // Grouping is done by the proxy spanning Left through Right, and its result is
            // returned as is.
            return Style.Group();
        }

        /// <summary>
        /// Ungroups the columns in the range.
        /// </summary>
        /// <returns>Whether the operation was successful.</returns>
        public bool Ungroup()
        {
            return Style.Ungroup();
        }
		#region Worksheet

		private Worksheet worksheet;

		/// <summary>Gets the worksheet to which the columns in the range belong.</summary>
		/// <returns>The worksheet, to which the columns belong.</returns>
		internal Worksheet Worksheet
		{
			get { return worksheet; }
			private set { worksheet = value; }
		}
		#endregion

        #region Style
        /// <summary>
        /// Gets the user defined range's style.
        /// </summary>
        public IColumnStyle Style
        {
            get { return Worksheet.Styles.GetColumnProxy(Left, Right); }
        }
        #endregion

        #region Width
        /// <summary>
        /// Gets or sets the width of the columns in the range.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns a value of the class <see cref="Measure"/>.
        /// </para>
        /// </remarks>
        public Measure Width
        {
            get
            {
                // The style value is returned as is. Unlike Column.Width, there is no fallback to
                // the worksheet's default width and no zero for hidden columns.
                return Style.Width;
            }
            set
            {
                Style.Width = value;
            }
        }
        #endregion

        #region IsHidden
        /// <summary>
        /// Gets or sets whether the columns in the range are hidden.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns a value <see langword="true"/> 
        /// if the columns are hidden, <see langword="false"/> or 
        /// <see langword="null"/> .
        /// </para>
        /// </remarks>
        public bool? IsHidden
        {
            get
            {
                return Style.IsHidden;
            }
            set
            {
                Style.IsHidden = value;
            }
        }
        #endregion

        #region OutlineLevel
        /// <summary>
        /// Gets or sets the outline level of the columns in the range
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns an integer outline level or <see langword="null"/>.
        /// </para>
        /// </remarks>
        public int? OutlineLevel
        {
            get
            {
                return Style.OutlineLevel;
            }
            set
            {
                // A null value passes this check, because lifted comparisons with null are false,
                // and is forwarded to the style.
                if (value < 0 || value > Constants.MaxOutlineLevel)
                    throw new ArgumentOutOfRangeException("value",
                        string.Format("Outline level must be between 0 and {0}.",
                        Constants.MaxOutlineLevel));

                Style.OutlineLevel = value;
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Gets the range's validation.
        /// </summary>
        public IValidation Validation
        {
            get { return Style.Validation; }
        }
        #endregion

        #region ConditionalFormats
        /// <summary>
        /// Gets the user defined range's conditional formats.
        /// </summary>
        public IConditionalFormatCollection ConditionalFormats
        {
            get { return Style.ConditionalFormats; }
        }
        #endregion


        #region Left

        Int32 left;

        /// <summary>
        /// Gets the zero based index of the leftmost column in the range.
        /// </summary>
        public Int32 Left
        {
            get { return left; }
            private set { left = value; }
        }
        #endregion

        #region Right

        Int32 right;

        /// <summary>
        /// Gets the zero based index of the rightmost column in the range.
        /// </summary>
        public Int32 Right
        {
            get { return right; }
            private set { right = value; }
        }
        #endregion
    }
}
