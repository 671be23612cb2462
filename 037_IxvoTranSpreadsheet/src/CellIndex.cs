/*
 * Parses, formats and shifts one spreadsheet cell position, held as a zero-based column and row
 * that each carry their own absolute flag. Text in either the R/C form or the lettered form is
 * accepted. Every constructor ends by resetting out-of-range positions and caching the hash, and
 * no method changes the fields afterwards. Translate, ToAbsolute and ToRelative always return new
 * instances.
 */
namespace IxvoTran.Spreadsheet
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;

    public partial class CellIndex
    {
		/// <summary>
		/// Both patterns are anchored at both ends, so only a whole-string match counts. In the R/C
		/// pattern a plain number marks an absolute part and a bracketed number marks a relative
		/// one.
		/// </summary>
		static CellIndex()
		{
			RegexOptions options = RegexOptions.None;
			options = RegexOptions.Compiled;

			referenceRegex = new Regex(@"^(?<col>" + regexColumn + @")(?<row>" + regexRow + @")$", options);
			referenceRegexOld = new Regex(@"^R(?<row>(\[\d+\])|(\d+))C(?<col>(\[\d+\])|(\d+))$", options);
		}

		public CellIndex(string reference)
		{
            // The R/C form is tried first, and the lettered form only when it fails. For example,
            // "R[3]C2" gives row 2 relative and column 1 absolute, because both numbers are
            // one-based.
            var match = referenceRegexOld.Match(reference);
            if (match != null && match.Index == 0 && match.Success && match.Length == reference.Length)
            {
                var columnString = match.Groups["col"].Value;
                if (columnString.StartsWith("[") && columnString.EndsWith("]"))
                {
                    columnString = columnString.Trim(new char[] {'[', ']'});
                    columnAbsolute = false;
                } 
                else
                {
                    columnAbsolute = true;
                }
                column = Int32.Parse(columnString) - 1;

                var rowString = match.Groups["row"].Value;
                if (rowString.StartsWith("[") && rowString.EndsWith("]"))
                {
                    rowString = rowString.Trim(new char[] { '[', ']' });
                    rowAbsolute = false;
                }
                else
                {
                    rowAbsolute = true;
                }
                row = Int32.Parse(rowString) - 1;
            }
            else
            {
                match = referenceRegex.Match(reference);

                if (match != null && match.Index == 0 && match.Success && match.Length == reference.Length)
                {
                    column = GetColumnIndex(match.Groups["col"].Value.TrimStart('$'));
                    columnAbsolute = match.Groups["c_abs"].Value == "$";
                    row = Int32.Parse(match.Groups["row"].Value.TrimStart('$')) - 1;
                    rowAbsolute = match.Groups["r_abs"].Value == "$";

                    // to support Excel 2007 XLSX files
                    if (column > Constants.MaxColumn && column <= Constants.MaxExcelColumn)
                    {
                        column = Constants.MaxColumn;
                    }
                }
                else
                {
                    column = -1;
                    columnAbsolute = false;
                    row = -1;
                    rowAbsolute = false;
                }
            }

			ValidateBounds();
			PrecomputeHashCode();
		}

		public CellIndex(int column, int row)
		{
			this.column = column;
			this.columnAbsolute = false;
			this.row = row;
			this.rowAbsolute = false;
			ValidateBounds();
			PrecomputeHashCode();
		}

		public CellIndex(int column, bool columnAbsolute, int row, bool rowAbsolute)
		{
			this.column = column;
			this.columnAbsolute = columnAbsolute;
			this.row = row;
			this.rowAbsolute = rowAbsolute;
			ValidateBounds();
			PrecomputeHashCode();
		}

		/// <summary>
		/// Only values above the maxima are reset. Negative positions, such as those left by
		/// Translate with a negative offset, pass through; IsValid reports them false and ToString
		/// prints them as "R0C0".
		/// </summary>
		private void ValidateBounds()
		{
			if (column > Constants.MaxColumn || row > Constants.MaxRow)
			{
				column = -1;
				columnAbsolute = false;
				row = -1;
				rowAbsolute = false;
			}
		}

		public static string Translate(string value, int dcolumn, int drow)
		{
			return new CellIndex(value).Translate(dcolumn, drow).ToString();
		}

		/// <summary>
		/// Absolute parts ignore the offset. Relative B2 (1,1) moved by (2,3) becomes D5 (3,4),
		/// while $B2 moved the same way stays in column B and becomes $B5.
		/// </summary>
		public CellIndex Translate(int dcolumn, int drow)
		{
			int newColumn = column, newRow = row;
			if (!columnAbsolute) newColumn += dcolumn;
			if (!rowAbsolute) newRow += drow;
			return new CellIndex(newColumn, columnAbsolute, newRow, rowAbsolute);
		}

		public CellIndex ToAbsolute()
		{
			return new CellIndex(this.column, true, this.row, true); 
		}

        public CellIndex ToRelative()
        {
            return new CellIndex(this.column, false, this.row, false);
        }

        public override string ToString()
		{
			if (column < 0 || row < 0) return "R0C0";

			return String.Format("{0}{1}{2}{3}",
				columnAbsolute ? "$" : "", GetColumnLetter(column),
				rowAbsolute ? "$" : "", row + 1);
        }

        /// <summary>
        /// Brackets are written here for relative parts, as the parser reads them, so the
        /// absolute flags survive a round trip through this format.
        /// </summary>
        public string ToOldStringFormat()
        {
            var sb = new StringBuilder();

            sb.Append("R");

            if (!rowAbsolute) sb.Append("[");
            sb.Append(row + 1);
            if (!rowAbsolute) sb.Append("]");

            sb.Append("C");

            if (!columnAbsolute) sb.Append("[");
            sb.Append(column + 1);
            if (!columnAbsolute) sb.Append("]");

            return sb.ToString();
        }

		public override int GetHashCode()
		{
			return hashCode;
		}
		
		private void PrecomputeHashCode()
		{
            // Column and row are shifted by different amounts before the XOR, so swapping them
            // usually changes the hash. The absolute flags are left out, which keeps the hash
            // consistent with both Equals overloads.
            hashCode = (column << 26 | column >> 6) ^ (row << 7 | row >> 25);
		}

		public override bool Equals(object obj)
		{
			// This overload compares position only, whereas Equals(CellIndex) also compares both
			// absolute flags.
			if (!(obj is CellIndex))
				return false;
			CellIndex other = (CellIndex)obj;
			return other.row == this.row && other.column == this.column;
		}

		public bool Equals(CellIndex other)
		{
			return other.row == this.row && other.rowAbsolute == this.rowAbsolute && other.column == this.column && other.columnAbsolute == this.columnAbsolute;
		}
		
		public static bool operator ==(CellIndex a, CellIndex b)
		{
			// The static object.Equals gives true for two nulls and false for one null; otherwise
			// it calls the Equals(object) override, so == and != ignore the absolute flags.
			return CellIndex.Equals(a, b);
		}
		
		public static bool operator !=(CellIndex a, CellIndex b)
		{
			return !CellIndex.Equals(a, b);
		}

        private static Regex referenceRegex;
        private static Regex referenceRegexOld;

        /// <summary>
        /// Produces bijective base-26 letters, where digits is one less than the letter count. For
        /// index 26, number is 27 and digits is 1. At n=1 the increment is 26, and (27-26-1)/26
        /// gives 'A'; at n=0 the increment is 0, and 26 % 26 gives 'A'. The result is "AA".
        /// </summary>
        public static string GetColumnLetter(int columnIndex)
		{
			string letter = "";
			int number = columnIndex + 1;
			int numbers = 26;
			int digits = (int)(Math.Log((numbers - 1) * (number + 1)) 
				/ Math.Log(numbers)) - 1;

			for (int n = digits; n >= 0; n--)
			{
				long increment = (long)(Math.Pow(numbers, (n + 1)) - 1) 
					/ (numbers - 1) - 1;
				if (number > increment)
					letter += (char)((number - increment - 1) 
						/ (int)Math.Pow(numbers, n) % numbers + 65);
			}

			return letter;
		}

        public static int GetColumnIndex(string columnLetter)
        {
            return GetColumnIndex(columnLetter, 0, columnLetter.Length);
        }

        /// <summary>
        /// Letters count as bijective base 26 with A or a worth 1, and one is subtracted at the
        /// end. "AB" gives 1*26+2 = 28, so the result is 27. An empty span returns -1.
        /// </summary>
        public static int GetColumnIndex(string value, int start, int length)
        {
            int index = 0;
            for (int i = start, n = start + length; i < n; i++)
            {
                char c = value[i];
                int iLetter = (c >= 'a' ? c - 'a' : c - 'A') + 1;
                index *= 26;
                index += iLetter;
            }

            return index - 1;
        }

		public int Column
		{
			get { return column; }
		}
		public bool ColumnAbsolute
		{
			get { return columnAbsolute; }
		}
		public int Row
		{
			get { return row; }
		}
		public bool RowAbsolute
		{
			get { return rowAbsolute; }
		}
		public bool IsValid
		{
			get { return column >= 0 && row >= 0; }
		}

		private int hashCode;
		private int column;
		private bool columnAbsolute;
		private int row;
		private bool rowAbsolute;

		/// <summary>
		/// The bounds check leaves -1 unchanged, so this instance keeps -1/-1 and IsValid is false.
		/// </summary>
		public static readonly CellIndex Invalid = new CellIndex(-1, -1);
    }
}
