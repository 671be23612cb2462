using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a range of rows.
	/// </summary>
	public class RowRange : IEnumerable<Row>
	{
		private Worksheet _worksheet;

		internal Worksheet Worksheet
		{
			get { return _worksheet; }
			private set { _worksheet = value; }
		}

		/// <summary>
		/// Initializes a new instance of the RowRange class.
		/// </summary>
		/// <param name="worksheet">The worksheet to which the rows belong.</param>
		/// <param name="top">The index of the first row in the range.</param>
		/// <param name="bottom">The index of the last row in the range.</param>
		internal RowRange(Worksheet worksheet, int top, int bottom)
		{
			Worksheet = worksheet;
			Top = top;
			Bottom = bottom;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Gets enumerator for all rows in the range.
		/// </summary>
		/// <returns>An enumerator that can be used to iterate through the Rows.</returns>
		public IEnumerator<Row> GetEnumerator()
		{
			// Yields a new Row for each stored entry in the range, and only for those. Rows with
			// no storage entry are skipped. A Row holds only the worksheet and an index, so two
			// instances with the same index share the same storage.
			return GetRows().Select(a => new Row(Worksheet, a.Index)).GetEnumerator();
		}

		internal IEnumerable<RowStorage> GetRows()
		{
			// Both ends are inclusive: Top 2 and Bottom 4 match stored indexes 2, 3 and 4.
			return Worksheet.RowStorage.Where(a => (Top <= a.Index && a.Index <= Bottom));
		}

		/// <summary>
		/// Groups (outlines) the rows in the row range into a collapsible group.
		/// </summary>
		/// <returns>true, if a new level of outlining was added, otherwise - false.</returns>
		public bool Group()
		{
			// Grouping is done by the style proxy for the whole range.
			return Style.Group();
		}

		/// <summary>
		/// Ungroups (outlines) the rows in the row range.
		/// </summary>
		/// <returns>true, if a level of outlining was removed, otherwise - false.</returns>
		public bool Ungroup()
		{
			return Style.Ungroup();
		}

		#region Properties

		/// <summary>
		/// Gets the style of the rows.
		/// </summary>
		/// <remarks>
		/// The Style object shows the style of the whole range.
		/// </remarks>
		public IRowStyle Style
		{
			get
			{
				// A new proxy covering Top to Bottom is built on every access.
				return Worksheet.Styles.GetRowProxy(Top, Bottom);
			}
		}

		/// <summary>
		/// Gets/sets the height of the rows.
		/// </summary>
		public Measure Height
		{
			get { return Style.Height; }
			set { Style.Height = value; }
		}

		/// <summary>
		/// Gets/sets whether the rows are hidden.
		/// </summary>
		public bool? IsHidden
		{
			get { return Style.IsHidden; }
			set { Style.IsHidden = value; }
		}

        /// <summary>
        /// Gets/sets the outline level of the rows.
        /// </summary>
        /// <remarks>
        /// The value must be between 0 and <see cref="IxvoTran.Spreadsheet.Constants.MaxOutlineLevel"/>. A value of zero represents no outlining at all.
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
                // so null reaches Style.OutlineLevel.
                if (value < 0 || value > Constants.MaxOutlineLevel)
					throw new ArgumentOutOfRangeException("value", string.Format(Localizer.Localization.InvalidOutlineLevel, Constants.MaxOutlineLevel));
				Style.OutlineLevel = value;
            }
        }

		/// <summary>
		/// Gets the validation rule object. Can be used to query and change the rows' validation rule.
		/// </summary>
		public IValidation Validation { get { return Style.Validation; } }

		/// <summary>
		/// Gets the conditional format collection. Can be used to add conditional rules to the rows.
		/// </summary>
		public IConditionalFormatCollection ConditionalFormats { get { return Style.ConditionalFormats; } }

		/// <summary>
		/// Gets the top index of the range.
		/// </summary>
		public int Top { get; private set; }

		/// <summary>
		/// Gets the bottom index of the range.
		/// </summary>
		public int Bottom { get; private set; }
		#endregion
	}
}
