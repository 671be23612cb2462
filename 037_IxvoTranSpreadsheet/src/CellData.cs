/*
 * Holds a cell's saved values with a source column and row and a last column and row, each set
 * only by the internal constructor.
 */
using System;
using System.Collections;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents cell's persistence state
	/// </summary>
	[Serializable]
	public class CellData
	{
		internal CellData(IDictionary values,
			int sourceColumn, int sourceRow, int lastColumn, int lastRow)
		{
			// Keeps the caller's dictionary reference without copying it.
			Values = values;
			SourceColumn = sourceColumn;
			SourceRow = sourceRow;
			LastColumn = lastColumn;
			LastRow = lastRow;
		}

		internal IDictionary Values { get; private set; }

		internal int SourceColumn { get; private set; }

		internal int SourceRow { get; private set; }

		internal int LastColumn { get; private set; }

		internal int LastRow { get; private set; }
	}
}
