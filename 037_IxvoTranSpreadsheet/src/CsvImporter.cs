using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
#pragma warning disable 1591

#nullable disable // In here we explicitly check for null where it can be, so ignoring these warnings

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Imports CSV content into a worksheet
	/// </summary>
	public class CsvImporter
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
		/// Gets or sets the separator.
		/// </summary>
		/// <value>The separator.</value>
		public char Separator
		{
			get { return separator; }
			set { separator = value; }
		}
		char separator = ',';

		/// <summary>
		/// Gets or sets the quote.
		/// </summary>
		/// <value>The quote.</value>
		public char Quote
		{
			get { return quote; }
			set { quote = value; }
		}
		char quote = '"';
		#endregion

		#region Importing
		/// <summary>
		/// Imports the CSV file.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="worksheet">The worksheet.</param>
		/// <returns>Imported value</returns>
		public bool Import(string filePath, Worksheet worksheet)
		{
			return Import(filePath, worksheet, -1);
		}

		/// <summary>
		/// Imports the CSV file.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="worksheet">The worksheet.</param>
		/// <param name="numberOfLines">The maximum number of lines to import; zero or less imports all lines</param>
		/// <returns>Imported value</returns>
		public bool Import(string filePath, Worksheet worksheet, int numberOfLines)
		{
			this.worksheet = worksheet;
			this.truncated = false;

			// Undo is switched off while cells are filled, and the previous setting is put back
			// afterwards.
			bool undoEnabled = worksheet.Workbook.UndoEnabled;
			worksheet.Workbook.UndoEnabled = false;

			// Existing content is removed first, so an import replaces the sheet rather than
			// merging into it.
			worksheet.Clear();
			DoImport(filePath, numberOfLines);

			worksheet.Workbook.UndoEnabled = undoEnabled;
			// Returns false when some fields lay beyond the last column and were dropped.
			return !truncated;
		}

		void DoImport(string filePath, int numberOfLines)
		{
			// -1 means no limit, because rowIndex counts up from 1 after the first row and never
			// equals -1.
			int maxLines = numberOfLines <= 0 ? -1 : numberOfLines;

			file = new StreamReader(filePath, encoding);

			List<string> parts = new List<string>();
			List<bool> isString = new List<bool>();
			int rowIndex = 0;

			// Cell assignments are bracketed by IsLoading and BeginInit, which EndInit and
			// IsLoading = false close after the last row.
			worksheet!.IsLoading = true;
			worksheet.BeginInit();

			while (GetNextRow(parts, isString))
			{
				int index = 0;
				for (int partIndex = 0; partIndex < parts.Count; ++partIndex)
				{
					string part = parts[partIndex];
					// Fields at or past Constants.MaxColumn are skipped and flagged, but the rest
					// of the row is still walked.
					if (index >= Constants.MaxColumn)
					{
						this.truncated = true;
					}
					else
					{
						// Quoted fields are stored as text without parsing, so "007" keeps its
						// leading zeros. Unquoted fields go through the value parser.
						if (isString[partIndex])
						{
							worksheet.Cells[index, rowIndex].Data = new Expressions.Text(part);
						}
						else
						{
							worksheet.Cells[index, rowIndex].Data = ParseValueOrDefault(part);
						}
						index++;
					}
				}
				rowIndex++;

				// Empty lines count toward the limit too, since each one still takes a row index.
				if (rowIndex == maxLines)
				{
					break;
				}
			}

			worksheet.EndInit();
			worksheet.IsLoading = false;

			file.Dispose();
		}
		#endregion

		/// <summary>
		/// Reads the next row.
		/// </summary>
		/// <param name="parts">The pieces of the row.</param>
		/// <param name="stringOrNumber">For each piece, whether it was a quoted string.</param>
		/// <returns><c>false</c> if the end of the file was reached; otherwise <c>true</c>.</returns>
		bool GetNextRow(List<string> parts, List<bool> stringOrNumber)
		{
			var line = file.ReadLine();
			if (line == null)
			{
				return false;
			}

			parts.Clear();
			stringOrNumber.Clear();

			// An empty line gives a row with no parts. It stays blank but still advances the row
			// index.
			if (line == string.Empty)
			{
				return true;
			}

			// GetNextPart leaves i on the separator or at the end, and the loop's i++ steps past
			// it. For a,b it reads a, stops at 1, then reads b from 2. A trailing separator, as in
			// a,, adds no final empty field. The line may be replaced by a continuation line when
			// a quoted field spans lines.
			for (int i = 0; line != null && i < line.Length; i++)
			{
				bool quoted;
				var part = GetNextPart(ref line, ref i, out quoted);
				parts.Add(part);
				stringOrNumber.Add(quoted);
			}

			return true;
		}

		/// <summary>
		/// Gets the next part.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="i">The starting index.</param>
		/// <param name="quoted">If true the next part is a quoted string</param>
		/// <returns>The next part.</returns>
		/// <remarks>The out parameter <paramref name="i"/> might change if the part has multiple lines</remarks>
		private string GetNextPart(ref string line, ref int i, out bool quoted)
		{
			quoted = false;
			StringBuilder part = new StringBuilder();
			bool isEnd;
			// The opening quote is kept in the buffer and stripped together with the closing one
			// at the end.
			if (line[i] == Quote)
			{
				quoted = true;

				part.Append(line[i]);
				// The quotes in the field so far; an even count means the last one closed it.
				int quotes = 1;
				isEnd = false;
				while (!isEnd)
				{
					// When the scan hits the end of the line before the field is closed, the next
					// physical line is appended after Environment.NewLine. Setting i to -1 lets
					// the pre-increment start at 0.
					if (i == line.Length)
					{
						string lineBreak = file.ReadLine();
						// A missing or empty next line ends the field.
						if (string.IsNullOrEmpty(lineBreak))
						{
							//Special case, this is the last new line symbol, seems that it does not affect the result
							isEnd = true;
						}
						else
						{
							line = lineBreak;
							i = -1;
							part.Append(Environment.NewLine);
						}
					}

					while (i < line.Length)
					{
						++i;
						if (i == line.Length)
						{
							// Reaching the end of a line closes the field only if the last
							// character is a closing quote, one not doubled.
							if (i > 0 && line[i - 1] == Quote && quotes % 2 == 0)
							{
								isEnd = true;
							}
							break;
						}

						// A separator ends the field only when a closing quote comes directly
						// before it, so in "a,b",c the first field is a,b, and in "a"",b",c it is
						// a",b: the doubled quote before the first comma leaves the field open.
						if ((line[i] == Separator) && (i > 0) && (line[i - 1] == Quote) && quotes % 2 == 0)
						{
							isEnd = true;
							break;
						}

						if (line[i] == Quote)
							quotes++;
						part.Append(line[i]);
					}
				}

				string res = part.ToString();
				// The outer quotes are removed and doubled quotes collapsed. For example, "say
				// ""hi""" becomes say "hi".
				if (res.Length > 0 && res[0] == Quote && res[res.Length - 1] == Quote)
				{
					res = res.Remove(0, 1);
					res = res.Remove(res.Length - 1, 1);
					res = res.Replace(new string(Quote, 2), Quote.ToString());
				}

				// An empty field is returned as null, for quoted and unquoted fields alike.
				return res != string.Empty ? res : null;
			}
			else
			{
				int pos = i;
				// An unquoted field runs up to the next separator, and i is left on that
				// separator.
				i = line.IndexOf(Separator, i);
				if (i == -1)
				{
					i = line.Length;
				}
				string str = line.Substring(pos, i - pos);
				return str != string.Empty ? str : null;
			}
		}

		/// <summary>
		/// Parsed the value and if parsing failed return the value it self
		/// </summary>
		/// <param name="value">Value to parse</param>
		/// <returns>Parsed value</returns>
		object ParseValueOrDefault(string value)
		{
			// A null part stays null. When ParseValue returns null, the raw string is stored
			// instead.
			if (value != null)
			{
				var parser = Expressions.ValueParser.ParseValue(value, this.worksheet!.Workbook.Locale);
				if (parser != null)
				{
					return parser;
				}
			}

			return value;
		}


		#region Private
		/// <summary>
		/// The worksheet.
		/// </summary>
		Worksheet worksheet;

		/// <summary>
		/// Used as a stream to load the CSV file
		/// </summary>
		StreamReader file;

		/// <summary>
		/// Specified that some cell data was truncated as it was outside the grid
		/// </summary>
		bool truncated;
		#endregion
	}
}
