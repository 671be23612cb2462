/*
 * Exposes a worksheet's cells as Cell objects built on demand from a column and row, a reference
 * string or a CellIndex. Enumeration walks the worksheet's CellStorage and wraps each stored entry
 * in a new Cell, so only stored cells are visited. The indexers create a Cell for a requested
 * position. The string and CellIndex indexers return null for invalid input, and the string
 * indexer also returns null for references that are not a single cell or that name another sheet.
 */
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Collections;

namespace IxvoTran.Spreadsheet
{
	public class CellCollection : IEnumerable<Cell>
	{
		internal CellCollection(Worksheet worksheet)
		{
			Worksheet = worksheet;
		}

		class Cells : IEnumerator<Cell>
		{
			private Worksheet worksheet;
			private IEnumerator<CellStorage> enumerator;

			public Cells(Worksheet worksheet, CellCollection collection)
			{
				this.worksheet = worksheet;
				this.enumerator = collection.Worksheet.CellStorage.GetEnumerator();
			}

			public void Dispose()
			{
				this.enumerator.Dispose();
			}

			public bool MoveNext()
			{
				return this.enumerator.MoveNext();
			}

			public void Reset()
			{
				this.enumerator.Reset();
			}

			object System.Collections.IEnumerator.Current
			{
				get { return this.Current; }
			}

			public Cell Current
			{
				get
				{
					var cs = this.enumerator.Current;
					// A new Cell is made on each read, so two reads of Current give separate
					// objects for the same position.
					return new Cell(this.worksheet, cs.Column, cs.Row);
				}
			}
		}

		public IEnumerator<Cell> GetEnumerator()
		{
			return new Cells(Worksheet, this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new Cells(Worksheet, this);
		}

		internal Cell GetFast(string r)
		{
			int i = 0;
			for (; i < r.Length && !char.IsDigit(r[i]); i++ ) { } // letters
			int col = CellIndex.GetColumnIndex(r, 0, i);
			// The row digits are 1-based, so for "B12" the letters stop at i=1 and row becomes
			// 12-1=11.
			int row = Utilities.ParseIntFast(r, i, r.Length - i) - 1;
			return new Cell(this.Worksheet, col, row);
		}

		public Cell this[int column, int row]
		{
			get
			{
				// No bounds check is made here.
				return new Cell(this.Worksheet, column, row);
			}
		}

		public Cell this[string reference]
		{
			get
			{
				CellRef cr = new CellRef(reference);
                if (!cr.IsValid)
                    return null;
                if (!cr.IsPoint)
                    return null;

				// Unqualified references are taken as this sheet, and qualified ones must name it.
				if (!string.IsNullOrEmpty(cr.SheetRef) && !Utilities.SameName(Worksheet.Name, cr.SheetRef))
					return null;

                return new Cell(Worksheet, cr.Left, cr.Top);
            }
		}

		public Cell this[CellIndex index]
		{
			get 
			{
				if (!index.IsValid)
					return null;

				var cr = new CellRef(index);
				return new Cell(this.Worksheet, cr.Left, cr.Top);
			}
		}

		internal Worksheet Worksheet 
		{ 
			get { return this.worksheet; }
			private set { this.worksheet = value; }
		}

		private Worksheet worksheet;
	}
}
