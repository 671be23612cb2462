/*
 * Represents a single cell or a rectangular range, optionally tied to a sheet, as two CellIndex
 * corners plus a kind that marks whole-column and whole-row ranges. Text is parsed by stripping an
 * optional sheet prefix, splitting on ':' and classifying the two halves; the other constructors
 * take corners directly. Every constructor ends in PrecomputeHashCode, which orders the corners
 * and fills the cached bounds that Contains, Intersect, Width and Height read. Translate,
 * ToAbsolute, RenameSheet and the other transforms return new instances.
 */
namespace IxvoTran.Spreadsheet
{
	using System;
	using System.Text.RegularExpressions;

	public partial class CellRef
	{
		static CellRef()
		{
			var options = RegexOptions.Compiled;
			sheetRegex = new Regex(@"^(('(?<esheet>(([^']|(''))+))')|(?<sheet>(" + regexSheet + @")))!", options);
			columnRegex = new Regex(@"^\$?(" + regexColumn + @")$", options);
			rowRegex = new Regex(@"^\$?(" + regexRow + @")$", options);
			// Invalid is assigned here rather than at its declaration because parsing it needs
			// sheetRegex, which must already exist.
			Invalid = new CellRef("#REF!");
		}

		public CellRef(string reference)
		{
			string[] refs;
			var match = sheetRegex.Match(reference, 0);

			if (match != null && match.Success && match.Index == 0)
			{
				int sheetLength = 0;
				string sheetName = null;

				Group g = match.Groups["sheet"];
				if (g.Success)
				{
					sheetName = g.Value;
					sheetLength = g.Length;
				}
				else
				{
					// A quoted sheet name is captured by the "esheet" group.
					g = match.Groups["esheet"];
					if (g.Success)
					{
						// In a quoted name, '' stands for one quote. For "'Q1 Data'!B3" the group
						// is "Q1 Data", sheetLength is 9 counting both quotes, and Substring(10)
						// also skips the '!' to leave "B3".
						sheetName = g.Value.Replace("''", "'");
						sheetLength = g.Length + 2;
					}
				}

                if (!String.IsNullOrEmpty(sheetName))
                {
                    this.sheetRef = sheetName;
                    reference = reference.Substring(sheetLength + 1);
                }
			}
			else if (reference.LastIndexOfAny(new char[] { '!', '.' }) != -1)
			{
				topLeft = CellIndex.Invalid;
				bottomRight = CellIndex.Invalid;
				refType = CellRefType.Standard;
				PrecomputeHashCode();
				return;
			}

			// Empty pieces are dropped, so "A1:" reads as the single cell A1, while three or more
			// pieces make the reference invalid.
			refs = reference.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

			if (refs.Length == 1)
			{
				topLeft = new CellIndex(refs[0].Trim());
				bottomRight = new CellIndex(refs[0].Trim());
				refType = CellRefType.Standard;
			}
			else if (refs.Length == 2)
			{
				var l = refs[0].Trim();
				var r = refs[1].Trim();

				// Both halves are tested against the column-only and row-only patterns, and the
				// column test is checked first. A range becomes whole-column or whole-row only
				// when both halves share that shape; a mixed pair falls through to plain CellIndex
				// parsing.
				var lcm = columnRegex.Match(l);
				var rcm = columnRegex.Match(r);
				var lrm = rowRegex.Match(l);
				var rrm = rowRegex.Match(r);

				if (lcm.Success && rcm.Success)
				{
					int lc = CellIndex.GetColumnIndex(lcm.Groups["col"].Value);
					int rc = CellIndex.GetColumnIndex(rcm.Groups["col"].Value);
					// Column indexes must lie in 0..MaxColumn-1. "B:D" becomes corners (1,0) and
					// (3,MaxRow-1), and each half's '$' prefix sets only its column flag.
					if (lc < 0 || lc >= Constants.MaxColumn || rc < 0 || rc >= Constants.MaxColumn)
					{
						topLeft = CellIndex.Invalid;
						bottomRight = CellIndex.Invalid;
						refType = CellRefType.Standard;
					}
					else
					{
						bool aL = l.StartsWith("$");
						bool aR = r.StartsWith("$");
						topLeft = new CellIndex(lc, aL, 0, false);
						bottomRight = new CellIndex(rc, aR, Constants.MaxRow - 1, false);
						refType = CellRefType.WholeColumn;
					}
				}
                else if (lrm.Success && rrm.Success)
                {
                    // Whole-row halves are one-based row numbers, so "2:5" becomes rows 1 and 4
                    // spanning every column. int.Parse throws on digits beyond the int range.
                    int lr = int.Parse(lrm.Groups["row"].Value) - 1;
                    int rr = int.Parse(rrm.Groups["row"].Value) - 1;
                    if (lr < 0 || lr >= Constants.MaxRow || rr < 0 || rr >= Constants.MaxRow)
                    {
                        topLeft = CellIndex.Invalid;
                        bottomRight = CellIndex.Invalid;
                        refType = CellRefType.Standard;
                    }
                    else
                    {
                        bool aL = l.StartsWith("$");
                        bool aR = r.StartsWith("$");
                        topLeft = new CellIndex(0, false, lr, aL);
                        bottomRight = new CellIndex(Constants.MaxColumn - 1, false, rr, aR);
                        refType = CellRefType.WholeRow;
                    }
                }
                else
				{
					topLeft = new CellIndex(l);
					bottomRight = new CellIndex(r);
					refType = CellRefType.Standard;
				}
			}
			else
			{
				topLeft = CellIndex.Invalid;
				bottomRight = CellIndex.Invalid;
				refType = CellRefType.Standard;
			}

			PrecomputeHashCode();
		}

		/// <summary>
		/// Builds the text and then parses it, so start and end must use a syntax the string
		/// constructor accepts.
		/// </summary>
		public static CellRef FromRange(string start, string end, string sheetRef = null)
		{
			return new CellRef((sheetRef != null ? Utilities.EscapeSheetName(sheetRef) + "!" : "") + start + ":" + end);
		}

		public CellRef(int column, int row) : this(column, row, null) { }

		public CellRef(int column, int row, string sheetRef)
		{
			topLeft = new CellIndex(column, row);
			bottomRight = new CellIndex(column, row);
			this.sheetRef = sheetRef;
			refType = CellRefType.Standard;
			PrecomputeHashCode();
		}

		public CellRef(CellIndex cellIndex) : this(cellIndex, (string)null) { }

		public CellRef(CellIndex cellIndex, string sheetRef)
		{
			topLeft = cellIndex;
			bottomRight = cellIndex;
			this.sheetRef = sheetRef;
			refType = CellRefType.Standard;
			PrecomputeHashCode();
		}

		public CellRef(CellIndex topLeft, CellIndex bottomRight) : this(topLeft, bottomRight, null, CellRefType.Standard) { }

		public CellRef(CellIndex topLeft, CellIndex bottomRight, string sheetRef) : this(topLeft, bottomRight, sheetRef, CellRefType.Standard) { }
		
		public CellRef(CellIndex topLeft, CellIndex bottomRight, string sheetRef, CellRefType refType)
		{
			this.topLeft = topLeft;
			this.bottomRight = bottomRight;
			this.sheetRef = sheetRef;
			this.refType = refType;
			PrecomputeHashCode();
		}

		public CellRef(int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow) : 
			this(topLeftColumn, topLeftRow, bottomRightColumn, bottomRightRow, null) { }

		public CellRef(int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow, string sheetRef)
		{
			topLeft = new CellIndex(topLeftColumn, topLeftRow);
			bottomRight = new CellIndex(bottomRightColumn, bottomRightRow);
			this.sheetRef = sheetRef;
			refType = CellRefType.Standard;
			PrecomputeHashCode();
		}

		/// <summary>
		/// All four absolute flags are set, and ValidateBounds still runs on each corner.
		/// </summary>
		public static CellRef MakeAbsolute(int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow, string sheetRef)
		{
			return new CellRef(new CellIndex(topLeftColumn, true, topLeftRow, true), new CellIndex(bottomRightColumn, true, bottomRightRow, true), sheetRef);
		}

		public static CellRef MakeAbsolute(int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow, string sheetRef, CellRefType refType)
		{
			return new CellRef(new CellIndex(topLeftColumn, true, topLeftRow, true), new CellIndex(bottomRightColumn, true, bottomRightRow, true), sheetRef, refType);
		}

		public override string ToString()
        {
			// Whole-column ranges print letters only and whole-row ranges print numbers only,
			// matching the shapes the string constructor recognizes.
			if (IsWholeColumn)
			{
				string tl = (topLeft.ColumnAbsolute ? "$" : "") + CellIndex.GetColumnLetter(topLeft.Column);
				string br = (bottomRight.ColumnAbsolute ? "$" : "") + CellIndex.GetColumnLetter(bottomRight.Column);
				var s = string.Format("{0}:{1}", tl, br);

				return string.IsNullOrEmpty(sheetRef) ?
					s : string.Format("{0}!{1}", Utilities.EscapeSheetName(sheetRef), s);
			}
            else if (IsWholeRow)
			{
				string tl = (topLeft.RowAbsolute ? "$" : "") + (topLeft.Row + 1).ToString();
				string br = (bottomRight.RowAbsolute ? "$" : "") + (bottomRight.Row + 1).ToString();
				var s = string.Format("{0}:{1}", tl, br);

				return string.IsNullOrEmpty(sheetRef) ?
					s : string.Format("{0}!{1}", Utilities.EscapeSheetName(sheetRef), s);
			}   
			else if (!String.IsNullOrEmpty(sheetRef))
			{
                // Corners are compared with CellIndex !=, which ignores absolute flags, so $A$1:A1
                // prints as just "$A$1".
                return (topLeft != bottomRight) ?
                    string.Format("{0}!{1}:{2}", Utilities.EscapeSheetName(sheetRef), topLeft.ToString(), bottomRight.ToString()) :
                    string.Format("{0}!{1}", Utilities.EscapeSheetName(sheetRef), topLeft.ToString());
			}
			else
			{
				return (topLeft != bottomRight) ?
					string.Format("{0}:{1}", topLeft.ToString(), bottomRight.ToString()) :
					string.Format("{0}", topLeft.ToString());
			}
		}
		
		/// <summary>
		/// Follows the same layout as ToString, but each part is a one-based number with brackets
		/// around relative parts. A relative whole-column range over B to D prints as "C[2]:C[4]".
		/// </summary>
		public string ToOldStringFormat()
		{
            if (IsWholeColumn)
            {
                string tl = "C" + (topLeft.ColumnAbsolute ? "" : "[") + (topLeft.Column + 1).ToString() + (topLeft.ColumnAbsolute ? "" : "]");
                string br = "C" + (bottomRight.ColumnAbsolute ? "" : "[") + (bottomRight.Column + 1).ToString() + (bottomRight.ColumnAbsolute ? "" : "]");
                var s = string.Format("{0}:{1}", tl, br);

                return string.IsNullOrEmpty(sheetRef) ?
                    s : string.Format("{0}!{1}", Utilities.EscapeSheetName(sheetRef), s);
            }
            else if (IsWholeRow)
            {
                string tl = "R" + (topLeft.RowAbsolute ? "" : "[") + (topLeft.Row + 1).ToString() + (topLeft.RowAbsolute ? "" : "]");
                string br = "R" + (bottomRight.RowAbsolute ? "" : "[") + (bottomRight.Row + 1).ToString() + (bottomRight.RowAbsolute ? "" : "]");
                var s = string.Format("{0}:{1}", tl, br);

                return string.IsNullOrEmpty(sheetRef) ?
                    s : string.Format("{0}!{1}", Utilities.EscapeSheetName(sheetRef), s);
            }
            else if (!String.IsNullOrEmpty(sheetRef))
            {
                return (topLeft != bottomRight) ?
                    string.Format("{0}!{1}:{2}", Utilities.EscapeSheetName(sheetRef), topLeft.ToOldStringFormat(), bottomRight.ToOldStringFormat()) :
                    string.Format("{0}!{1}", Utilities.EscapeSheetName(sheetRef), topLeft.ToOldStringFormat());
            }
            else
            {
                return (topLeft != bottomRight) ?
                    string.Format("{0}:{1}", topLeft.ToOldStringFormat(), bottomRight.ToOldStringFormat()) :
                    string.Format("{0}", topLeft.ToOldStringFormat());
            }
		}

		public override int GetHashCode()
		{
			return hashCode;
		}
		
		/// <summary>
		/// Besides the hash, this step orders the corners and fills the cached bounds, so every
		/// constructor must call it last. "C3:A1" becomes A1 and C3, and each new corner keeps the
		/// flags of the old corner in its position.
		/// </summary>
		private void PrecomputeHashCode()
		{
            if (topLeft.Column > bottomRight.Column || topLeft.Row > bottomRight.Row)
            {
                var tl = new CellIndex(
                    Math.Min(topLeft.Column, bottomRight.Column), topLeft.ColumnAbsolute, 
                    Math.Min(topLeft.Row, bottomRight.Row), topLeft.RowAbsolute);
                var br = new CellIndex(
                    Math.Max(topLeft.Column, bottomRight.Column), bottomRight.ColumnAbsolute, 
                    Math.Max(topLeft.Row, bottomRight.Row), bottomRight.RowAbsolute);
                topLeft = tl;
                bottomRight = br;
            }
            // The hash is taken after the corners are reordered.
			int h1 = topLeft.GetHashCode();
			int h2 = bottomRight.GetHashCode();
			// h2 is shifted before the XOR so that a single-cell range, whose two corners are
			// equal, does not cancel to zero. The sheet name is lower-cased, so names differing
			// only in case hash alike, and the kind is mixed into the top bits.
			hashCode = h1 ^ ((h2 << 13) | (h2 >> 19));
			if (sheetRef != null)
				hashCode ^= sheetRef.ToLower().GetHashCode();
            if (refType != CellRefType.Standard)
                hashCode ^= (int)refType << 28;
            // For whole-column and whole-row kinds, the bounds span the full extent of the other
            // dimension, so Width, Height and Contains see whole columns or rows.
            if (refType == CellRefType.WholeColumn)
			{
                left = topLeft.Column;
                right = bottomRight.Column;
                top = 0;
                bottom = Constants.MaxRow - 1;
            }
            else if (refType == CellRefType.WholeRow)
			{
                left = 0;
                right = Constants.MaxColumn - 1;
                top = topLeft.Row;
                bottom = bottomRight.Row;
			}
			else
            {
                left = topLeft.Column;
                top = topLeft.Row;
                right = bottomRight.Column;
                bottom = bottomRight.Row;
            }
        }

		public override bool Equals(object obj)
		{
			if (!(obj is CellRef))
				return false;
			CellRef other = (CellRef)obj;
            // Corners are compared with Equals(CellIndex), which includes the absolute flags. A1
            // and $A$1 therefore differ here even though CellIndex == treats them as equal. The
            // kind and the sheet must match as well.
            return this.refType == other.refType &&
                this.topLeft.Equals(other.topLeft) &&
				this.bottomRight.Equals(other.bottomRight) &&
				Utilities.SameName(this.sheetRef, other.sheetRef);
		}

		public bool Equals(CellRef other)
		{
            if (other == null)
                return false;
            return this.refType == other.refType &&
                this.topLeft.Equals(other.topLeft) &&
				this.bottomRight.Equals(other.bottomRight) &&
				Utilities.SameName(this.sheetRef, other.sheetRef);
        }

		public static bool operator ==(CellRef a, CellRef b)
		{
			// The static object.Equals makes two nulls equal and one null unequal; otherwise the
			// Equals(object) override decides.
			return CellRef.Equals(a, b);
		}
		
		public static bool operator !=(CellRef a, CellRef b)
		{
			return !CellRef.Equals(a, b);
		}

        private static Regex sheetRegex;
        private static Regex columnRegex;
        private static Regex rowRegex;

        public static bool IsValidRef(string value)
		{
			return new CellRef(value).IsValid;
		}

		public CellRef ToAbsolute()
		{
            return new CellRef(topLeft.ToAbsolute(), bottomRight.ToAbsolute(), sheetRef, refType);
		}

		public CellRef ToRelativeAndLocal()
		{
            return new CellRef(topLeft.ToRelative(), bottomRight.ToRelative(), null, refType);
		}

		/// <summary>
		/// Makes every part absolute, and fills in the given sheet only when this reference has
		/// none.
		/// </summary>
		public CellRef Normalize(string sheetRef)
		{
			return new CellRef(
				topLeft.ToAbsolute(), bottomRight.ToAbsolute(),
				String.IsNullOrEmpty(this.sheetRef) ? sheetRef : this.sheetRef, refType);
		}

		public CellRef Translate(int dcolumn, int drow)
		{
			// A whole-column range moves only its columns, with the rows pinned to 0 and MaxRow-1,
			// and whole rows mirror this. Relative "B:D" translated by (2,5) becomes "D:F".
			if (IsWholeColumn)
			{
                int newTLColumn = topLeft.Column;
                if (!topLeft.ColumnAbsolute) newTLColumn += dcolumn;

                int newBRColumn = bottomRight.Column;
				if (!bottomRight.ColumnAbsolute) newBRColumn += dcolumn;

                var newTopLeft = new CellIndex(newTLColumn, topLeft.ColumnAbsolute, 0, false);
                var newBottomRight = new CellIndex(newBRColumn, bottomRight.ColumnAbsolute, Constants.MaxRow - 1, false);

                return new CellRef(newTopLeft, newBottomRight, sheetRef, refType);
			}
			else if (IsWholeRow)
			{
                int newTLRow = topLeft.Row;
                if (!topLeft.RowAbsolute) newTLRow += drow;

                int newBRRow = bottomRight.Row;
                if (!bottomRight.RowAbsolute) newBRRow += drow;
			
                var newTopLeft = new CellIndex(0, false, newTLRow, topLeft.RowAbsolute);
                var newBottomRight = new CellIndex(Constants.MaxColumn - 1, false, newBRRow, bottomRight.RowAbsolute);

                return new CellRef(newTopLeft, newBottomRight, sheetRef, refType);
			}
            else
            {
                // Each corner shifts on its own, and absolute parts stay fixed. A corner moved out
                // of range becomes invalid, so IsValid turns false.
                return new CellRef(
                    topLeft.Translate(dcolumn, drow), bottomRight.Translate(dcolumn, drow), sheetRef);
            }
        }

		public CellRef RenameSheet(string sheetName)
		{
			return new CellRef(topLeft, bottomRight, sheetName, refType);
		}

		public CellRef RefactorSheet(string oldName, string newName)
		{
			if (Utilities.SameName(sheetRef, oldName))
				return RenameSheet(newName);

			return this;
		}

		/// <summary>
		/// Reads the cached bounds and ignores the sheet name.
		/// </summary>
		public bool Contains(CellIndex cellIndex)
		{
			return Left <= cellIndex.Column && cellIndex.Column <= Right && Top <= cellIndex.Row && cellIndex.Row <= Bottom;
		}

        /// <summary>
        /// Returns true when this cell reference contains the specified one.
        /// </summary>
        public bool Contains(CellRef cellRef)
        {
            // Unlike Contains(CellIndex), this overload also requires the sheet names to pass
            // SameName.
            return Left <= cellRef.left && cellRef.right <= this.right &&
                   Top <= cellRef.top && cellRef.bottom <= Bottom &&
                   Utilities.SameName(sheetRef, cellRef.SheetRef);
        }

		public bool Contains(string sheetName, int column, int row)
		{
			return Left <= column && column <= Right && Top <= row && row <= Bottom && Utilities.SameName(sheetRef, sheetName);
		}

		public bool Contains(int column, int row)
		{
			return Left <= column && column <= Right && Top <= row && row <= Bottom;
		}

		public CellRef Intersect(CellRef cellRef)
		{
			// A sheet mismatch counts only when both sides name a sheet, so an unnamed range can
			// intersect a named one. The result takes this reference's sheet and is a standard
			// range with relative corners. A1:C3 and B2:D4 overlap in columns 1-2 and rows 1-2,
			// giving B2:C3; an empty overlap gives null.
			if (!String.IsNullOrEmpty(this.sheetRef) && !String.IsNullOrEmpty(cellRef.sheetRef))
			{
				if (!Utilities.SameName(this.sheetRef, cellRef.sheetRef))
					return null;
			}

			int left = Math.Max(Left, cellRef.Left);
			int right = Math.Min(Right, cellRef.Right);
			int top = Math.Max(Top, cellRef.Top);
			int bottom = Math.Min(Bottom, cellRef.Bottom);

            return (right >= left && bottom >= top) ?
                new CellRef(left, top, right, bottom, this.sheetRef) : null;
        }

        public CellRef Intersect(int column, int row)
        {
            // A single cell is both a row vector and a column vector, and the row branch is
            // checked first, so only the column is tested. Any range that is neither kind of
            // vector returns null.
            if (this.IsRowVector)
            {
                if (Left <= column && column <= Right)
                    return new CellRef(column, this.topLeft.Row, this.sheetRef);
            }
            else if (this.IsColumnVector && (Top <= row && row <= Bottom))
            {
                return new CellRef(this.topLeft.Column, row, this.sheetRef);
            }

            return null;
        }

        /// <summary>
        /// Returns true when the cell references have common cell(s).
        /// </summary>
        public bool IntersectsWith(CellRef cellRef)
        {
            // Unlike Intersect, this requires both sheet names to pass SameName, then tests the
            // closed intervals for overlap on each axis.
            if (Utilities.SameName(this.sheetRef, cellRef.sheetRef))
            {
                return
                    this.Left <= cellRef.right &&
                    cellRef.left <= this.right &&
                    this.Top <= cellRef.bottom &&
                    cellRef.top <= this.bottom;
            }
            return false;
        }

		public bool IsMatrix
		{
            // True only when the range spans more than one row and more than one column.
            get { return (topLeft.Row != bottomRight.Row) && (topLeft.Column != bottomRight.Column); }
		}

		public bool IsRowVector
		{
            get { return topLeft.Row == bottomRight.Row; }
		}

		public bool IsColumnVector
		{
            get { return topLeft.Column == bottomRight.Column; }
		}

		public bool IsPoint
		{
			get { return topLeft == bottomRight; }
		}

		public bool IsValid
		{
			get { return topLeft.IsValid && bottomRight.IsValid; }
		}

        public int Left => left;

        public int Right => right;

		public int Top => top;

		public int Bottom => bottom;

		/// <summary>
		/// Computed from the cached bounds, so a whole-column range reports a Height of MaxRow.
		/// </summary>
		public int Width => Right - Left + 1;

		public int Height => Bottom - Top + 1;

		public CellIndex TopLeft
		{
			get { return topLeft; }
		}

		public CellIndex BottomRight
		{
			get { return bottomRight; }
		}

		public string SheetRef 
		{
			get { return sheetRef; }
		}

		public CellRefType RefType
		{
			get { return refType; }
		}

		public bool IsWholeColumn { get => refType == CellRefType.WholeColumn; }

		public bool IsWholeRow { get => refType == CellRefType.WholeRow; }

		private CellRefType refType;
		private CellIndex topLeft, bottomRight;
		private string sheetRef;
		private int hashCode;
        private int left, top, right, bottom;

		public static readonly CellRef Invalid;
	}
}
