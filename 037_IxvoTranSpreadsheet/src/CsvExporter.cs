using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
#pragma warning disable 1591

#nullable enable

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Exports spreadsheet content to CSV format
	/// </summary>
	public class CsvExporter
	{		
		#region Properties
		/// <summary>
		/// Gets or sets the encoding.
		/// </summary>
		/// <value>The encoding.</value>
		public Encoding Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}
		Encoding encoding = System.Text.Encoding.UTF8;

		/// <summary>
		/// Gets or sets a character that represents the separator
		/// </summary>
		public char Separator
		{
			get { return separator; }
			set { separator = value; }
		}
		char separator = ',';

		/// <summary>
		/// Gets or sets the quote
		/// </summary>
		/// <value>The quote.</value>
		public char Quote
		{
			get { return quote; }
			set { quote = value; }
		}
		char quote = '"';
		
		/// <summary>
		/// Gets or sets whether strings should be enclosed with quotes
		/// </summary>
		/// <value><c>true</c> if quote strings; otherwise, <c>false</c>.</value>
		public bool QuoteStrings
		{
			get { return quoteStrings; }
			set { quoteStrings = value; }
		}
		bool quoteStrings;
		#endregion

		#region Lifecycle
		/// <summary>
		/// Initializes a new instance of the CsvExporter class.
		/// </summary>
		public CsvExporter()
		{
		}
		#endregion


		#region Exporting
		/// <summary>
		/// Exports the complete worksheet to a CSV file.
		/// </summary>
		/// <param name="worksheet">The worksheet.</param>
		/// <param name="filePath">The path to the created CSV file.</param>
		public void Export(Worksheet worksheet, string filePath)
		{
			this.worksheet = worksheet;

			// Undo is switched off for the duration of the export, and the previous setting is put
			// back afterwards.
			bool undoEnabled = worksheet.Workbook.UndoEnabled;
			worksheet.Workbook.UndoEnabled = false;

			try
			{
				DoExportFile(filePath);
			}
			finally
			{
				worksheet.Workbook.UndoEnabled = undoEnabled;
			}
		}

		/// <summary>
		/// Exports a range from a worksheet to CSV.
		/// </summary>
		/// <param name="range">The range.</param>
		/// <param name="stream">The stream to export the CSV.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void Export(CellRange range, Stream stream)
		{
			this.worksheet = range.Worksheet;

			bool undoEnabled = worksheet.Workbook.UndoEnabled;
			worksheet.Workbook.UndoEnabled = false;

			try
			{
				DoExportRange(range, stream);
			}
			finally
			{
				worksheet.Workbook.UndoEnabled = undoEnabled;
			}
		}

		/// <summary>
		/// Performs exporting
		/// </summary>
		/// <param name="filePath">The file path.</param>
		void DoExportFile(string filePath)
		{
			// A value that contains the separator, the quote or a line feed is wrapped in quotes,
			// so it reads back as one field. For example, with ',' as separator, a,b is written as
			// "a,b".
			quoteChars = new char[] { Separator, Quote, '\n' };

			// Passing false for append overwrites any existing file. Leaving the using block
			// flushes and closes the writer.
			using (StreamWriter writer = file = new StreamWriter(filePath, false, encoding))
			{
				// Every row and column of the cell storage is written, so empty cells become empty
				// fields between separators.
				for (int row = 0; row < worksheet!.CellStorage.Rows; row++)
				{
					var rowData = new List<Cell>();

					for (int col = 0; col < worksheet.CellStorage.Columns; col++)
					{
						// The Cells indexer takes the column first and the row second.
						rowData.Add(worksheet.Cells[col, row]);
					}

					ExportRow(rowData);
				}
			}
		}

		/// <summary>
		/// Performs exporting
		/// </summary>
		/// <param name="rangeToExport">The range to export.</param>
		/// <param name="stream">The stream.</param>
		void DoExportRange(CellRange rangeToExport, Stream stream)
		{
			quoteChars = new char[] { Separator, Quote, '\n' };

			// This writer over the caller's stream is only flushed, never disposed, so the stream
			// stays open for the caller.
			file = new StreamWriter(stream, encoding);
			for (int row = rangeToExport.Top; row <= rangeToExport.Bottom; row++)
			{
				var rowData = new List<Cell>();

				for (int col = rangeToExport.Left; col <= rangeToExport.Right; col++)
				{
					rowData.Add(worksheet!.Cells[col, row]);
				}

				ExportRow(rowData);
			}

			file.Flush();
		}

		/// <summary>
		/// Exports a row.
		/// </summary>
		/// <param name="row">The row.</param>
		private void ExportRow(List<Cell> row)
		{
			var doubleQuote = new string(Quote, 2);
			for (int i = 0; i < row.Count(); i++)
			{
				// The formatted display text is written, not the raw data. A null display value
				// becomes an empty field.
				string value = row[i].GetDisplayValue() ?? string.Empty;
				var isString = row[i].Data is string;

				// Quote characters are doubled before the quoting test. For example, say "hi"
				// becomes say ""hi"", which then contains a quote and is written as "say ""hi""".
				value = value.Replace(Quote.ToString(), doubleQuote);
				if (i > 0)
				{
					// The separator goes before every field except the first, so a row never ends
					// with a separator.
					file!.Write(Separator);
				}

				// The raw data type matters only when QuoteStrings is set. Otherwise only the
				// characters in quoteChars force quoting.
				if (value.IndexOfAny(quoteChars!) > -1 || isString && QuoteStrings)
				{
					file!.Write(string.Format("{0}{1}{0}", Quote, value));
				}
				else
				{
					file!.Write(value);
				}
			}
			file!.WriteLine();
		}
		#endregion

		#region Private Members
		/// <summary>
		/// The worksheet.
		/// </summary>
		Worksheet? worksheet;

		/// <summary>
		/// A writer used to export the CSV file output.
		/// </summary>
		StreamWriter? file;

		/// <summary>
		/// Characters, which if are present in a cell the cell should be inside quotes
		/// </summary>
		char[]? quoteChars;
		#endregion
	}
}
