/*
 * Reads an OpenDocument spreadsheet archive and rebuilds its content in a Workbook. Import resets
 * the shared style dictionaries and suspends undo, then ImportFile opens the zip archive, loads
 * content.xml and styles.xml, and works through them in a fixed order. Number formats and named
 * styles from styles.xml are registered before the automatic styles of content.xml, so that
 * parent-style lookups find their targets. Sheets are created by name before validations, which
 * resolve their sheet by reference; each sheet then imports columns, rows, cells, conditional
 * formats, drawings and frozen panes, and database ranges become auto-filters last. Nested style
 * classes hold the parsed properties and copy them onto the workbook's styles, rows, columns,
 * series and charts through their ApplyTo methods, while the methods share state through instance
 * fields that Import reinitializes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IxvoTran.Spreadsheet
{
	using System.Xml;
	using System.Xml.Linq;
	using System.Linq;
	using System.Globalization;
	using System.Drawing;
	using System.IO;
	using System.Text.RegularExpressions;
	using IxvoTran.Zip;
	using IxvoTran.Spreadsheet.Charts;
	using IxvoTran.Spreadsheet.Expressions;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Imports calc archives in workbooks.
	/// </summary>
	public class CalcImporter
	{
		#region Static

		/// <summary>
		/// The three patterns are used by ProcessFormat to strip a bracketed wrapper from condition
		/// values; the double-quote pattern decides which of the other two does the removal.
		/// </summary>
		private static readonly Regex reValidationDoubleQuote = new Regex(@"^\[""(.+)""\]$", RegexOptions.Compiled);
		private static readonly Regex reValidationSingleQuote = new Regex(@"^\[([>=<\*/\+\-\^ &gt;º&deg; M:;&amp;%@t,\.,';”!“'=/\w\-]*)\]$", RegexOptions.Compiled);
		private static readonly Regex reValidationAny = new Regex(@"^\[[>=<\*/\+\-\^ &gt;º&deg; M:;&amp;%@t,\.,';”!“'=/\w\-]*\]$", RegexOptions.Compiled);

		/// <summary>
		/// Namespace roots for the element and attribute lookups; the switch statements in
		/// ImportColumns, ImportRows and ImportRow compare against the same URIs written out in
		/// "{uri}local" form, so the two must stay in step.
		/// </summary>
		private static XNamespace oNsOffice = @"urn:oasis:names:tc:opendocument:xmlns:office:1.0";
		private static XNamespace oNsTable = @"urn:oasis:names:tc:opendocument:xmlns:table:1.0";
		private static XNamespace oNsText = @"urn:oasis:names:tc:opendocument:xmlns:text:1.0";
		private static XNamespace oNsStyle = @"urn:oasis:names:tc:opendocument:xmlns:style:1.0";
		private static XNamespace oNsFo = @"urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";
		private static XNamespace oNsNumber = @"urn:oasis:names:tc:opendocument:xmlns:datastyle:1.0";
		private static XNamespace oNsCalcExt = @"urn:org:documentfoundation:names:experimental:calc:xmlns:calcext:1.0";
		private static XNamespace oNsDraw = @"urn:oasis:names:tc:opendocument:xmlns:drawing:1.0";
		private static XNamespace oNsSvg = @"urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0";
		private static XNamespace oNsXlink = @"http://www.w3.org/1999/xlink";
		private static XNamespace oNsChart = @"urn:oasis:names:tc:opendocument:xmlns:chart:1.0";
		private static XNamespace oNsConfig = @"urn:oasis:names:tc:opendocument:xmlns:config:1.0";

		#endregion Static

		#region Workbook

		/// <summary>
		/// Open from the start of ImportFile until its finally block closes it; ImportFreezedPanes,
		/// ProcessChart and ProcessImage read entries from it, so they only work while called
		/// inside ImportFile.
		/// </summary>
		private Archive archive;
		/// <summary>
		/// Receives the sheets, validations and auto-filters; set by Import before any parsing
		/// starts.
		/// </summary>
		private Workbook targetWorkbook;
		/// <summary>
		/// Parsed content.xml, kept so that sheets, validations and database ranges can each be
		/// queried from it in turn.
		/// </summary>
		private XDocument saDoc;
		private string sForder;
		/// <summary>
		/// Style dictionaries keyed by style:name, filled by ProcessStyles; a later style with an
		/// existing name replaces the earlier entry because assignment goes through the indexer.
		/// </summary>
		private Dictionary<string, CellStyle> saCellStyles;
		private Dictionary<string, RowStyle> saRowStyles;
		private Dictionary<string, ColumnStyle> saColumnStyles;
		private Dictionary<string, ChartStyle> saChartStyles;
		private Dictionary<string, CalcTextStyle> saTextStyles;
		/// <summary>
		/// Parsed number formats keyed by style:name; CellFormat.Load also reads from it so that
		/// style:map entries can reuse earlier formats.
		/// </summary>
		private Dictionary<string, CellFormat> saCellFormats;
		/// <summary>
		/// Validation templates keyed by table:name; ImportRow copies them per cell region, so this
		/// must be filled before any sheet is imported.
		/// </summary>
		private Dictionary<string, Validation> saValidations;

		/// <summary>
		/// Import a calc file to a workbook.
		/// </summary>
		/// <param name="filePath">The path of the file to import.</param>
		/// <param name="workbook">The workbook that receives the imported data.</param>
		public void Import(string filePath, Workbook workbook)
		{
			// Every dictionary except the validations is replaced here, so styles from an earlier
			// import never leak into this one.
			targetWorkbook = workbook;
			sForder = Path.GetDirectoryName(filePath);
			saCellStyles = new Dictionary<string, CellStyle>();
			saRowStyles = new Dictionary<string, RowStyle>();
			saColumnStyles = new Dictionary<string, ColumnStyle>();
			saChartStyles = new Dictionary<string, ChartStyle>();
			saTextStyles = new Dictionary<string, CalcTextStyle>();
			saCellFormats = new Dictionary<string, CellFormat>();

			// Undo is switched off for the whole import so that filling the workbook records no
			// undo steps; the saved value is restored at the end.
			bool undo = workbook.UndoEnabled;
			workbook.UndoEnabled = false;

			workbook.BeginInit();
			// Existing sheets are removed; the workbook ends up with exactly the sheets named in
			// content.xml.
			workbook.Worksheets.Clear();

			ImportFile(filePath);

			workbook.EndInit();
			workbook.UndoEnabled = undo;
		}

		private void ImportFile(string file)
		{
			// The archive is opened before the try block, so a failure to open skips the finally
			// block and there is nothing to close.
			archive = IxvoTran.Zip.Archive.Open(file);
			try
			{
			// content.xml is loaded first and kept in saDoc; styles.xml is read next but only its
			// office:styles element is kept.
			using (Stream localeFont = archive.GetUnzipStream(@"content.xml"))
			{
				saDoc = Utilities.XDocumentLoad(localeFont);
			}

			using (Stream localeFont = archive.GetUnzipStream(@"styles.xml"))
			{
				// Named styles and data formats from styles.xml are processed before the automatic
				// styles below, because GetCellStyle looks up a parent style by name and throws if
				// the parent is not registered yet.
				XElement documentStyles = Utilities.XDocumentLoad(localeFont).Root.Element(oNsOffice + "styles");
				if (documentStyles != null)
				{
					// Process styles
					ProcessStyles(documentStyles);
				}
			}

			// Process styles
			XElement autoStyles = saDoc.Root.Element(oNsOffice + "automatic-styles");
			// Automatic styles in content.xml may name a parent from styles.xml, which is why this
			// call comes second.
			if (autoStyles != null)
			{
				ProcessStyles(autoStyles);
			}

			// The sheets are all added before the validations, which may refer to any of them, are read.
			List<XElement> sheetXmls = saDoc.Descendants(oNsOffice + "body").Descendants(oNsTable + @"table").ToList();
			// Sheets are created in document order from each table's table:name; a table without
			// that attribute throws here.
			foreach (XElement sheetXml in sheetXmls)
			{
				targetWorkbook.Worksheets.Add(sheetXml.Attribute(oNsTable + "name").Value);
			}

			// Creates validations
			IEnumerable<XElement> dataValidations = saDoc.Descendants(oNsOffice + "body").Descendants(oNsTable + @"content-validations").Elements(oNsTable + @"content-validation");
			// Validations are read from every content-validations element in the body; a duplicate
			// table:name makes Dictionary.Add throw ArgumentException.
			saValidations = new Dictionary<string, Validation>();
			foreach (XElement valXml in dataValidations)
			{
				ImportValidation(valXml);
			}

			// Each sheet is looked up again by name so the same Worksheet created above receives
			// its content.
			foreach (XElement sheetXml in sheetXmls)
			{
				string worksheetName = sheetXml.Attribute(oNsTable + "name").Value;
				Worksheet sheet = targetWorkbook.Worksheets[worksheetName];

				// IsLoading and BeginInit bracket the sheet import and are reset afterwards in the
				// opposite order.
				sheet.IsLoading = true;
				sheet.BeginInit();
				// Import sheet
				ImportSheet(sheetXml, sheet);
				sheet.EndInit();
				sheet.IsLoading = false;
			}

			// Auto-filters come last because they look up sheets and ranges that must already
			// exist.
			foreach (XElement autoFilter in saDoc.Descendants(oNsOffice + "body").Descendants(oNsTable + "database-ranges").Elements(oNsTable + "database-range"))
			{
				ImportAutoFilter(autoFilter);
			}
			}
			finally
			{
				// Closing happens even when parsing throws, so the archive handle is never left
				// open.
				archive.Close();
			}
		}

		#endregion Workbook

		#region Import sheet


		/// <summary>
		/// Walks column definitions in document order and returns the index one past the last
		/// column handled. Repeats, styles and visibility are applied to a column range; groups and
		/// header or plain column wrappers recurse with the running start index, so nested
		/// definitions keep counting from where the outer level stopped.
		/// </summary>
		private int ImportColumns(XElement columns, Worksheet sheet, int startColumn)
		{
			foreach (XElement column in columns.Elements())
			{
				// XName.ToString yields "{namespace}local", so each case label must carry the full
				// namespace URI; elements with other names are ignored and do not advance the
				// column index.
				switch (column.Name.ToString())
				{
					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-column":
						int repeat = 1;
						XAttribute repeatAtt = column.Attribute(oNsTable + "number-columns-repeated");
						// The repeat count is clamped by LimitRepeat so a very large
						// number-columns-repeated value cannot run past the last column.
						if (repeatAtt != null)
							repeat = LimitRepeat(int.Parse(repeatAtt.Value, CultureInfo.InvariantCulture), startColumn, Constants.MaxColumn);
						CellStyle cellStyleC = null;
						XAttribute styleAttC = column.Attribute(oNsTable + "default-cell-style-name");
						// The indexer throws KeyNotFoundException if the default cell style name
						// was never registered.
						if (styleAttC != null)
							cellStyleC = saCellStyles[styleAttC.Value];

						ColumnStyle columnStyle = null;
						XAttribute attColStyle = column.Attribute(oNsTable + "style-name");
						if (attColStyle != null)
							columnStyle = saColumnStyles[attColStyle.Value];
						// The column style sets width first; the default cell style is then
						// written into the same range's Style.
						if (columnStyle != null)
							columnStyle.ApplyTo(sheet.Columns[startColumn, startColumn + repeat - 1]);

						if (cellStyleC != null)
							cellStyleC.ApplyTo(sheet.Columns[startColumn, startColumn + repeat - 1].Style);

						// Colapsed columns
						XAttribute visibilityColumn = column.Attribute(oNsTable + "visibility");
						if (visibilityColumn != null)
						{
							// Both "collapse" and "filter" hide the columns; any other value
							// leaves them visible.
							if (visibilityColumn.Value == "collapse" || visibilityColumn.Value == "filter")
								sheet.Columns[startColumn, startColumn + repeat - 1].Style.IsHidden = true;
						}

						// Advancing by the clamped repeat keeps the next definition aligned; with
						// start 3 and a repeat of 4, columns 3 to 6 are styled and the next
						// definition starts at 7.
						startColumn += repeat;
						break;
					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-column-group":
						// The recursive call returns one past the group's last column, so the
						// group covers startColumn to endColumnGroup - 1; for a group of columns 2
						// to 4 the call returns 5.
						int endColumnGroup = ImportColumns(column, sheet, startColumn);
						sheet.Columns[startColumn, endColumnGroup -1].Group();
						startColumn = endColumnGroup;

						XAttribute displayGroup = column.Attribute(oNsTable + "display");
						// A display value of "false" marks the column just after the group as
						// collapsed, guarded so the index stays below MaxColumn.
						if (displayGroup != null && displayGroup.Value == "false" && startColumn < Constants.MaxColumn)
							sheet.Columns[startColumn].IsCollapsedInternal = true;

						break;

					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-header-columns":
					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-columns":
						// Header and plain column wrappers add no grouping; they only forward the
						// running index.
						startColumn = ImportColumns(column, sheet, startColumn);
						break;
				}
			}
			return startColumn;
		}
		/// <summary>
		/// Walks row definitions like ImportColumns, returning the index one past the last row
		/// handled. Cell style regions gathered on the way are appended to cellRegions, which the
		/// caller hands to the sheet in one call.
		/// </summary>
		private int ImportRows(XElement rows, Worksheet sheet, int startRow, List<PlainRegion> cellRegions)
		{
			foreach (XElement row in rows.Elements())
			{
				switch (row.Name.ToString())
				{
					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-row-group":
						// The group spans startRow to endR - 1; a group holding rows 10 to 14
						// returns 15 and rows 10 to 14 are grouped.
						int endR = ImportRows(row, sheet, startRow, cellRegions);
						sheet.Rows[startRow, endR - 1].Group();
						startRow = endR;

						// If the display attribute is false - the rows are colapsed by default.
						XAttribute rowDisplay = row.Attribute(oNsTable + "display");
						// The flag is set on the row after the group, guarded so the index stays
						// below MaxRow.
						if (rowDisplay != null && rowDisplay.Value == "false" && startRow < Constants.MaxRow)
							sheet.Rows[startRow].IsCollapsedInternal = true;
						break;

					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-header-rows":
					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-rows":
						startRow = ImportRows(row, sheet, startRow, cellRegions);
						break;

					case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-row":
						// Repeat times
						int repeat = 1;
						XAttribute repeatRow = row.Attribute(oNsTable + "number-rows-repeated");
						if (repeatRow != null)
							repeat = LimitRepeat(int.Parse(repeatRow.Value, CultureInfo.InvariantCulture), startRow, Constants.MaxRow);

						RowStyle rowStyle = null;
						XAttribute attRowStyle = row.Attribute(oNsTable + "style-name");
						if (attRowStyle != null)
							rowStyle = saRowStyles[attRowStyle.Value];
						// Row height is applied to the whole repeated block before cells are read.
						if (rowStyle != null)
							rowStyle.ApplyTo(sheet.Rows[startRow, startRow + repeat - 1]);

						// Check if rows are hidden
						XAttribute visibility = row.Attribute(oNsTable + "visibility");
						if (visibility != null)
						{
							// "collapse", "filter" and the combined "collapse filter" hide the
							// rows; other values leave them visible.
							if (visibility.Value == "collapse" || visibility.Value == "filter" || visibility.Value == "collapse filter")
								sheet.Rows[startRow, startRow + repeat - 1].Style.IsHidden = true;
						}

						// ImportRow returns the index after the repeated block, whether or not any
						// cell content was found.
						startRow = ImportRow(row, sheet, startRow, repeat, cellRegions);
						break;
				}
			}
			return startRow;
		}
		/// <summary>
		/// Imports one table-row element that stands for the given number of repeated rows,
		/// returning the index after them. A row whose children are all empty and carry at most a
		/// repeat attribute is skipped without creating cells; otherwise each repeated row walks
		/// the same cell elements again from column 0.
		/// </summary>
		private int ImportRow(XElement rowE, Worksheet sheet, int startRow, int rows, List<PlainRegion> cellRegions)
		{
			bool cells = false;
			IEnumerable<XElement> elements = rowE.Elements();
			foreach (XElement cell in elements)
			{
					
				//Check for empty cell
				if (!cell.IsEmpty || cell.Elements().Count() > 0)
				{
					// Any child with content or nested elements means the row must be imported;
					// the scan stops at the first such child.
					cells = true;
					break;
				}
				
				// A child whose only attribute is number-columns-repeated adds nothing; for
				// example a lone empty table-cell repeated many times across the row does not
				// count as content.
				int att = cell.Attributes().Count();
				if (att > 0 && !(cell.Attribute(oNsTable + "number-columns-repeated") != null && att <= 1))
				{
					cells = true;
					break;
				}
			}

			// The elements sequence is enumerated again for each repeated row, so every repeated
			// row receives the same styles, merges, annotations and values.
			if (cells)
			{
				// Create each new row
				for (int i = 0; i < rows; i++)
				{
					// Column positions restart at 0 for every row and advance by each cell's
					// repeat count.
					int startColumn = 0;
					// Create each new cell
					foreach (XElement cell in elements)
					{
						switch (cell.Name.ToString())
						{
							case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}table-cell":
							case @"{urn:oasis:names:tc:opendocument:xmlns:table:1.0}covered-table-cell":
								int repeat = 1;
								XAttribute attRepeat = cell.Attribute(oNsTable + "number-columns-repeated");
								if (attRepeat != null)
								{
									// Covered cells of a merge are counted too, so the column
									// index stays aligned with the underlying grid.
									repeat = LimitRepeat(int.Parse(attRepeat.Value, CultureInfo.InvariantCulture), startColumn, Constants.MaxColumn);
								}

								// Process Cell Region
								XAttribute styleName = cell.Attribute(oNsTable + "style-name");
								XAttribute validationName = cell.Attribute(oNsTable + "content-validation-name");
								// A region is recorded only when the cell has a style or a
								// validation; unstyled cells add nothing to cellRegions.
								if (styleName != null || validationName != null)
								{
									PlainRegion region = new PlainRegion();
									// The rectangle is column, row, width, height, so a cell
									// repeated 3 times at column 2 of row 5 covers columns 2 to 4
									// of row 5.
									region.FromRect(new Rectangle(startColumn, startRow, repeat, 1));

									// Each region gets its own Style object; the named cell style
									// is copied into it rather than shared.
									Style style = new Style(sheet);
									if (styleName != null)
									{
										// An unknown style name throws KeyNotFoundException from
										// the indexer.
										CellStyle cellStyle = saCellStyles[styleName.Value];
										if (cellStyle != null)
											cellStyle.ApplyTo(style);
									}

									if (validationName != null)
									{
										// Unlike styles, an unknown validation name is tolerated:
										// TryGetValue leaves the variable null and the copy is
										// skipped.
										saValidations.TryGetValue(validationName.Value, out Validation validation);
										if (validation != null)
										{
											// A fresh Validation bound to this sheet and style is
											// filled from the shared template, so each region owns
											// its own instance.
											Validation validationCopy = new Validation(sheet, style);
											validationCopy.AllowBlankCells = validation.AllowBlankCells;
											validationCopy.Type = validation.Type;
											validationCopy.Operator = validation.Operator;
											validationCopy.FirstInvariant = validation.FirstInvariant;
											validationCopy.SecondInvariant = validation.SecondInvariant;
											validationCopy.ShowError = validation.ShowError;
											validationCopy.ErrorAction = validation.ErrorAction;
											validationCopy.ErrorMessage = validation.ErrorMessage;
											validationCopy.ErrorTitle = validation.ErrorTitle;
											validationCopy.ShowInputMessage = validation.ShowInputMessage;
											validationCopy.InputMessage = validation.InputMessage;
											validationCopy.InputTitle = validation.InputTitle;
											validationCopy.ShowDropdownList = validation.ShowDropdownList;
											validationCopy.SortListEntries = validation.SortListEntries;
											style.Validation = validationCopy;
										}
									}

									// The region carries the style, and through it the validation,
									// as its data for SetCellRegions.
									region.Data = style;

									cellRegions.Add(region);
								}
								// Merging
								// Spanned columns
								int colspan = 1;
								// Spans default to 1, meaning no merge.
								int rowspan = 1;
								XAttribute colspanAttribute = cell.Attribute(oNsTable + "number-columns-spanned");
								if (colspanAttribute != null)
								{
									colspan = int.Parse(colspanAttribute.Value, CultureInfo.InvariantCulture);
								}
								// Spanned rows
								XAttribute rowspanAttribute = cell.Attribute(oNsTable + "number-rows-spanned");
								if (rowspanAttribute != null)
								{
									rowspan = int.Parse(rowspanAttribute.Value, CultureInfo.InvariantCulture);
								}

								if (colspan > 1 || rowspan > 1)
								{
									// Merge takes the top-left and bottom-right corners; a cell at
									// column 1, row 4 spanning 3 columns and 2 rows merges columns
									// 1 to 3 of rows 4 to 5.
									sheet.Merge(startColumn, startRow, startColumn + colspan - 1, startRow + rowspan - 1);
								}

								// Drawings, annotations and hyperlinks are attached only at the
								// first column of a repeated cell.
								ImportCellPivotTable(cell, sheet, sheet.Cells[startColumn, startRow]);
								ProcessCellAnnotation(cell, sheet.Cells[startColumn, startRow]);
								ProcessCellHyperlink(cell, sheet.Cells[startColumn, startRow]);

								// A repeated cell writes its value into each of its columns.
								object data = GetValue(cell);
								// GetValue returns null for cells without a readable value; those
								// still advance the column index by their repeat count.
								if (data != null)
								{
									// The same value object is written into each repeated column,
									// moving startColumn one step per write.
									for (int j = 0; j < repeat; j++)
									{
										sheet.Cells[startColumn, startRow].SetData(data, 0, 0, false, true);
										startColumn++;
									}
								}
								else
								{
									startColumn += repeat;
								}
								break;
						}

					}
					// Move the new row down
					startRow++;
				}
			}
			else
			{
				// Skipped rows still move the index so later rows land in the right place.
				startRow += rows;
			}
			return startRow;
		}

		/// <summary>
		/// Clamps a repeat count into 1 .. max - start. With max 100 and start 40, a repeat of 1000
		/// becomes 60; when start is already at or beyond max the result is 1, so callers always
		/// advance.
		/// </summary>
		private static int LimitRepeat(int repeat, int start, int max)
		{
			return Math.Max(1, Math.Min(repeat, max - start));
		}

		/// <summary>
		/// Imports one table element into its sheet: column definitions, then rows and cells, then
		/// the collected style regions, conditional formats, data pilot drawings and finally frozen
		/// panes.
		/// </summary>
		private void ImportSheet(XElement sheetE, Worksheet sheet)
		{
			// Columns must be ready before rows - the grid can't propose a size for the row if there are no columns.

			// Process columns
			ImportColumns(sheetE, sheet, 0);

			// Regions from every row are gathered first and handed to the sheet in a single
			// SetCellRegions call.
			List<PlainRegion> cellRegions = new List<PlainRegion>();
			// Process Rows
			ImportRows(sheetE, sheet, 0, cellRegions);
			sheet.Styles.SetCellRegions(cellRegions);

			// Process Conditional Formats                                                          
			ImportConditionalFormats(sheetE, sheet);

			// Drawings inside data-pilot-tables are imported with no anchor cell, so they are not
			// tied to a cell position.
			XElement dataAreas = sheetE.Element(oNsTable + "data-pilot-tables");
			if (dataAreas != null)
			{
				ImportCellPivotTable(dataAreas, sheet, null);
			}

			// Frozen panes come from settings.xml, which is read again for every sheet.
			ImportFreezedPanes(sheet);

		}
		#endregion Process sheet

		#region Process Cell

		/// <summary>
		/// Converts a cell's office:value-type into a cell value: text or FormattedText for
		/// strings, bool, Number, Date or TimeSpan. Cells with a missing value attribute, or a type
		/// not listed, return null so the caller writes nothing.
		/// </summary>
		private object GetValue(XElement cellE)
		{
			object data = null;

			// A cell without office:value-type is treated as a string cell.
			string valueType = (cellE.Attribute(oNsOffice + "value-type") != null) ? cellE.Attribute(oNsOffice + "value-type").Value : "string";
			switch (valueType)
			{
				case @"string":
					// Only the first text:p is read; further paragraphs in the same cell are
					// ignored.
					XElement textE = cellE.Element(oNsText + "p");
					// A string cell without a paragraph yields null rather than an empty string.
					if (textE == null)
						break;
					// Check for a RichText string
					if (textE.Elements(oNsText + "span").Count() > 0)
					{
						// Handle rich text
						FormattedText ft = new FormattedText();
						// Collects unstyled text between spans; each time a span begins, the
						// pending text is flushed as a run of its own.
						StringBuilder stringText = new StringBuilder();
						// Span elements
						foreach (XNode cellPart in textE.Nodes())
						{
							if (cellPart is XText)
								stringText.Append(((XText)cellPart).Value);
							else if (cellPart is XElement)
							{
								XElement cellElemPart = (XElement)cellPart;
								// A text:s element stands for a run of spaces whose count is in
								// text:c; without that attribute nothing is appended.
								if (cellElemPart.Name == oNsText + "s")
								{
									XAttribute attC = cellElemPart.Attribute(oNsText + "c");
									if (attC != null)
									{
										// For example text "a", a text:s with c="3" and text "b"
										// give "a   b" in the buffer.
										int count = int.Parse(attC.Value, CultureInfo.InvariantCulture);
										stringText.Append(' ', count);
									}
								}
								else if (cellElemPart.Name == oNsText + "span")
								{
									// Flushing before the span keeps the original order: plain
									// text, then the styled span.
									if (stringText.Length > 0)
									{
										ft.Runs.Add(new Run() { Text = stringText.ToString() });
										stringText.Clear();
									}

									// The span's own text is gathered by ProcessCellTextValue, so
									// nested spaces inside the span are expanded as well.
									Run run = new Run() { Text = ProcessCellTextValue(cellElemPart) };


									//Text styles to the runs
									XAttribute styleAtt = cellElemPart.Attribute(oNsText + "style-name");
									// An unknown span style name is skipped, leaving the run
									// unstyled.
									if (styleAtt != null && this.saTextStyles.TryGetValue(styleAtt.Value, out CalcTextStyle cts))
									{
										cts.ApplyTo(run);
									}


									ft.Runs.Add(run);
								}
								else
								{
									// Other inline elements, such as links, contribute only their
									// inner text.
									stringText.Append(cellElemPart.Value);
								}
							}

						}
						// Text after the last span becomes a final unstyled run.
						if (stringText.Length > 0)
						{
							ft.Runs.Add(new Run() { Text = stringText.ToString() });
						}

						data = ft;
					}
					else
						data = ProcessCellTextValue(textE);
					// A paragraph "x" followed by a span "y" gives two runs, "x" then "y"; a
					// paragraph without spans gives a plain string.
					break;

				case "boolean":
					XAttribute valueA = cellE.Attribute(oNsOffice + "boolean-value");
					if (valueA == null)
						break;
					// bool.Parse accepts only "true" or "false", case-insensitively, and throws
					// for anything else.
					data = bool.Parse(valueA.Value);
					break;
				case "float":
				case "percentage":
				case "currency":
					XAttribute valueAtt = cellE.Attribute(oNsOffice + "value");
					if (valueAtt == null)
						break;
					// Percentages and currencies keep only their numeric value; for example
					// office:value "0.25" becomes the number 0.25 with no format attached here.
					data = new Number(double.Parse(valueAtt.Value, CultureInfo.InvariantCulture));
					break;
				case "date":
					// Create DateTime object
					XAttribute valueDate = cellE.Attribute(oNsOffice + "date-value");
					if (valueDate == null)
						break;
					// The date text is parsed with the invariant culture and wrapped in a Date.
					data = new Date(DateTime.Parse(valueDate.Value, CultureInfo.InvariantCulture));
					break;
				case "time":
					// Create DateTime object
					XAttribute valueTime = cellE.Attribute(oNsOffice + "time-value");
					// time-value holds an XML duration; for example "PT12H30M00S" becomes a
					// TimeSpan of 12 hours 30 minutes.
					if (valueTime != null)
						data = System.Xml.XmlConvert.ToTimeSpan(valueTime.Value);
					break;
			}
			return data;
		}

		/// <summary>
		/// Flattens a paragraph or span into plain text: text nodes are copied, text:s elements
		/// become the number of spaces in text:c, and any other element contributes its full inner
		/// text.
		/// </summary>
		private string ProcessCellTextValue(XElement cellE)
		{
			StringBuilder stringText = new StringBuilder();
			// Span elements
			foreach (XNode cellPart in cellE.Nodes())
			{
				if (cellPart is XText)
					stringText.Append(((XText)cellPart).Value);
				else if (cellPart is XElement)
				{
					XElement cellElemPart = (XElement)cellPart;
					if (cellElemPart.Name == oNsText + "s")
					{
						XAttribute attC = cellElemPart.Attribute(oNsText + "c");
						if (attC != null)
						{
							int count = int.Parse(attC.Value, CultureInfo.InvariantCulture);
							stringText.Append(' ', count);
						}
					}
					else
					{
						stringText.Append(cellElemPart.Value);
					}
				}

			}

			return stringText.ToString();
		}
		#endregion Process cell

		#region Overatll Styles Nodes

		/// <summary>
		/// Registers every style child of a styles element. Number, currency, date, text and time
		/// styles become CellFormat entries; style:style entries are dispatched by style:family
		/// into the cell, row, column, chart or text dictionaries, and other elements or families
		/// are ignored.
		/// </summary>
		private void ProcessStyles(XElement stylesXml)
		{
			foreach (XElement style in stylesXml.Elements())
			{
				// Number styles are handled first and skip the family dispatch below.
				if (style.Name == oNsNumber + "currency-style" || style.Name == oNsNumber + "date-style" || style.Name == oNsNumber + "number-style"
					|| style.Name == oNsNumber + "text-style" || style.Name == oNsNumber + "time-style")
				{
					XAttribute nameStyle = style.Attribute(oNsStyle + "name");
					// The format dictionary is passed in so that a style:map can prepend formats
					// registered earlier, either in this element or in a previous ProcessStyles
					// call.
					CellFormat cf = CellFormat.Load(style, saCellFormats);
					saCellFormats[nameStyle.Value] = cf;
					continue;
				}

				// Anything that is neither a data style nor style:style, such as default styles,
				// is skipped.
				if (style.Name != oNsStyle + "style")
					continue;

				// Get Styles and add to the workbook
				XAttribute name = style.Attribute(oNsStyle + "name");
				XAttribute type = style.Attribute(oNsStyle + "family");

				// A style:style without style:family throws when its value is read.
				if (type.Value == "table-cell")
				{
					saCellStyles[name.Value] = GetCellStyle(style);
				}
				else if (type.Value == "table-row")
				{
					//Regions containd width heigh and visibillity styles
					saRowStyles[name.Value] = GetRowStyle(style);
				}
				else if (type.Value == "table-column")
				{
					//Regions containd width heigh and visibillity styles
					saColumnStyles[name.Value] = GetColumnStyle(style);
				}
				else if (type.Value == "chart")
				{
					saChartStyles[name.Value] = GetChartStyles(style);
				}
				else if (type.Value == "text")
				{
					saTextStyles[name.Value] = GetTextStyles(style);
				}
			}
		}

		/// <summary>
		/// Builds a CellStyle from a style:style element, starting from its parent when one is
		/// named. Font, colour, underline, fill, alignment, borders and wrapping are read from
		/// text, cell and paragraph property elements; only attributes present in the XML change
		/// the defaults.
		/// </summary>
		private CellStyle GetCellStyle(XElement style)
		{
			CellStyle cs = new CellStyle();
			// The source element is kept on the style object and is not read in this method.
			cs.temp = style;

			// Get Parent
			XAttribute parentAtt = style.Attribute(oNsStyle + "parent-style-name");
			if (parentAtt != null)
			{
				// The parent must already be registered or the indexer throws; this is why
				// styles.xml is processed before the automatic styles.
				cs.ParentStyle = saCellStyles[parentAtt.Value];
				// Italic, underline and wrap are copied from the parent because CellStyle.ApplyTo
				// writes these three flags unconditionally and would otherwise reset the parent's
				// values.
				cs.FontItalic = cs.ParentStyle.FontItalic;
				cs.FontUnderline = cs.ParentStyle.FontUnderline;
				cs.Wrap = cs.ParentStyle.Wrap;
			}

			XAttribute dataStyle = style.Attribute(oNsStyle + "data-style-name");
			// A data style is attached only if that format was registered earlier; an unknown name
			// is ignored.
			if (dataStyle != null && saCellFormats.ContainsKey(dataStyle.Value)) { cs.Format = saCellFormats[dataStyle.Value]; }

			// Get Properties
			XElement textPropE = style.Element(oNsStyle + "text-properties");
			if (textPropE != null)
			{
				// Font name
				XAttribute fontAtt = textPropE.Attribute(oNsStyle + "font-name");
				if (fontAtt != null)
					cs.FontName = fontAtt.Value;

				// Font size
				XAttribute fontSize = textPropE.Attribute(oNsStyle + "font-size");
				// style:font-size is read as a plain number; fo:font-size below is read through
				// Measure and wins when both are present.
				if (fontSize != null)
					cs.FontSize = double.Parse(fontSize.Value, CultureInfo.InvariantCulture);

				fontSize = textPropE.Attribute(oNsFo + "font-size");
				if (fontSize != null)
					cs.FontSize = new Measure(fontSize.Value).Amount;

				// Font italic
				XAttribute fontStyle = textPropE.Attribute(oNsFo + "font-style");
				if (fontStyle != null)
					cs.FontItalic = fontStyle.Value == "italic";

				// Font bold
				XAttribute fontWeight = textPropE.Attribute(oNsFo + "font-weight");
				// The weight string is stored as is; ApplyTo treats only "bold" as bold.
				if (fontWeight != null)
					cs.FontWeight = fontWeight.Value;

				XAttribute color = textPropE.Attribute(oNsFo + "color");
				if (color != null)
					cs.TextColor = ProcessColor(color.Value);

				//font underline
				XAttribute textUnderline = textPropE.Attribute(oNsStyle + "text-underline-style");
				// Any underline style other than "none" turns underline on.
				if (textUnderline != null)
					cs.FontUnderline = textUnderline.Value != "none";

			}

			//fill color
			XElement fillColor = style.Element(oNsStyle + "table-cell-properties");
			if (fillColor != null)
			{
				// Colours go through ProcessColor, so only "#"-prefixed values are kept;
				// "transparent" becomes null and leaves the fill unset.
				XAttribute backgroundColor = fillColor.Attribute(oNsFo + "background-color");
				if (backgroundColor != null)
					cs.FillColor = ProcessColor(backgroundColor.Value);

				XAttribute alignAtt = fillColor.Attribute(oNsStyle + "vertical-align");
				if (alignAtt != null)
					cs.VerticalAlignment = ProcessVrailignment(alignAtt.Value);

				// fo:border sets all four sides first; the per-side attributes read after it
				// overwrite single sides.
				XAttribute borderAtt = fillColor.Attribute(oNsFo + "border");
				if (borderAtt != null)
				{
					// "none" leaves the side unchanged instead of clearing it.
					if (borderAtt.Value != "none")
						cs.ReadBorder(Direction.None, borderAtt.Value);
				}

				XAttribute topBorderAtt = fillColor.Attribute(oNsFo + "border-top");
				if (topBorderAtt != null)
				{
					if (topBorderAtt.Value != "none")
						cs.ReadBorder(Direction.Up, topBorderAtt.Value);
				}

				XAttribute leftBorderAtt = fillColor.Attribute(oNsFo + "border-left");
				if (leftBorderAtt != null)
				{
					if (leftBorderAtt.Value != "none")
						cs.ReadBorder(Direction.Left, leftBorderAtt.Value);
				}

				XAttribute rightBorderAtt = fillColor.Attribute(oNsFo + "border-right");
				if (rightBorderAtt != null)
				{
					if (rightBorderAtt.Value != "none")
						cs.ReadBorder(Direction.Right, rightBorderAtt.Value);
				}

				XAttribute bottomBorderAtt = fillColor.Attribute(oNsFo + "border-bottom");
				if (bottomBorderAtt != null)
				{
					if (bottomBorderAtt.Value != "none")
						cs.ReadBorder(Direction.Down, bottomBorderAtt.Value);
				}

				// Only "wrap" enables wrapping; "no-wrap" clears it and overrides any value copied
				// from the parent.
				XAttribute wrapTextAtt = fillColor.Attribute(oNsFo + "wrap-option");
				if (wrapTextAtt != null)
					cs.Wrap = (wrapTextAtt.Value == "wrap");
			}

			// Get Properties
			XElement paragrapPropE = style.Element(oNsStyle + "paragraph-properties");
			if (paragrapPropE != null)
			{
				// Halignment
				XAttribute horAlignAtt = paragrapPropE.Attribute(oNsFo + "text-align");
				// Horizontal alignment lives on paragraph properties, not on the table cell
				// properties read above.
				if (horAlignAtt != null)
					cs.HorizontalAlignment = ProcessHalignment(horAlignAtt.Value);
			}

			return cs;
		}

		/// <summary>
		/// Only the row height is taken from table-row-properties; a style without it leaves Height
		/// null, and RowStyle.ApplyTo then changes nothing.
		/// </summary>
		private RowStyle GetRowStyle(XElement style)
		{
			RowStyle rs = new RowStyle();

			// Get Properties
			XElement rowProp = style.Element(oNsStyle + "table-row-properties");
			if (rowProp != null)
			{
				XAttribute height = rowProp.Attribute(oNsStyle + "row-height");
				if (height != null)
					rs.Height = ProcessMeasure(height.Value);
			}

			return rs;
		}

		/// <summary>
		/// Only the column width is read; a null width makes ColumnStyle.ApplyTo do nothing.
		/// </summary>
		private ColumnStyle GetColumnStyle(XElement style)
		{
			ColumnStyle cs = new ColumnStyle();

			// Get Properties
			XElement colProp = style.Element(oNsStyle + "table-column-properties");
			if (colProp != null)
			{
				XAttribute width = colProp.Attribute(oNsStyle + "column-width");
				if (width != null)
					cs.Width = ProcessMeasure(width.Value);
			}

			return cs;
		}

		/// <summary>
		/// Builds a ChartStyle from a chart style element: fonts and text colour from text
		/// properties, symbol, orientation, stacking, explosion and axis scale from graphic
		/// properties, and line and fill settings from chart properties.
		/// </summary>
		private ChartStyle GetChartStyles(XElement style)
		{
			ChartStyle cs = new ChartStyle();
			cs.temp = style;

			// Text properties
			XElement textPropE = style.Element(oNsStyle + "text-properties");
			if (textPropE != null)
			{
				// Font name
				XAttribute fontAtt = textPropE.Attribute(oNsFo + "font-name");
				// Chart fonts are read from the fo namespace here, unlike cell styles, which read
				// style:font-name.
				if (fontAtt != null)
					cs.FontName = fontAtt.Value;

				// Font size
				XAttribute fontSize = textPropE.Attribute(oNsFo + "font-size");
				// The font size keeps only the Measure amount, dropping the unit.
				if (fontSize != null)
					cs.FontSize = new Measure(fontSize.Value).Amount;

				// Font italic
				XAttribute fontStyle = textPropE.Attribute(oNsFo + "font-style");
				if (fontStyle != null)
					cs.FontStyle = fontStyle.Value;

				// Font bold
				XAttribute fontWeight = textPropE.Attribute(oNsFo + "font-weight");
				if (fontWeight != null)
					cs.FontWeight = fontWeight.Value;

				XAttribute colorAtt = textPropE.Attribute(oNsFo + "color");
				if (colorAtt != null)
					cs.TextColor = ProcessColor(colorAtt.Value);
			}

			// Graphic Properties
			XElement graphicPropE = style.Element(oNsStyle + "graphic-properties");
			if (graphicPropE != null)
			{
				// Symbol
				XAttribute symbolAtt = graphicPropE.Attribute(oNsChart + "symbol-name");
				if (symbolAtt != null)
					cs.Symbol = symbolAtt.Value;

				// Orientation
				XAttribute orientation = graphicPropE.Attribute(oNsChart + "vertical");
				// chart:vertical "true" means vertical orientation; ProcessChartAttrib turns a
				// column chart with vertical orientation into a bar chart.
				if (orientation != null)
					cs.Orientation = orientation.Value == "true" ? Orientation.Vertical : Orientation.Horizontal;

				// Stacked
				XAttribute stacked = graphicPropE.Attribute(oNsChart + "stacked");
				if (stacked != null)
					cs.Stacked = stacked.Value == "true";

				// Exploded
				XAttribute expl = graphicPropE.Attribute(oNsChart + "pie-offset");
				// The mere presence of pie-offset marks the style as exploded, whatever its value.
				if (expl != null)
					cs.Exploded = true;

				// Min value
				XAttribute minattrib = graphicPropE.Attribute(oNsChart + "minimum");
				// Axis scale values are parsed with invariant number formatting, so "0.5" reads
				// the same in every locale.
				if (minattrib != null)
					cs.Minimum = float.Parse(minattrib.Value, NumberFormatInfo.InvariantInfo);

				// Max value
				XAttribute maxattrib = graphicPropE.Attribute(oNsChart + "maximum");
				if (maxattrib != null)
					cs.Maximum = float.Parse(maxattrib.Value, NumberFormatInfo.InvariantInfo);

				// Major unit
				XAttribute majorAtt = graphicPropE.Attribute(oNsChart + "interval-major");
				if (majorAtt != null)
					cs.MajorUnit = float.Parse(majorAtt.Value, NumberFormatInfo.InvariantInfo);

				// The divisor is stored as is; ChartStyle.ApplyTo derives the minor unit from it
				// together with the minimum and maximum.
				XAttribute minorDivisorAtt = graphicPropE.Attribute(oNsChart + "interval-minor-divisor");
				if (minorDivisorAtt != null)
					cs.MinorUnitDivisor = float.Parse(minorDivisorAtt.Value, NumberFormatInfo.InvariantInfo);
			}

			XElement graphicProE = style.Element(oNsStyle + "chart-properties");
			if (graphicProE != null)
			{
				XAttribute varyGraphicsAtt = graphicProE.Attribute(oNsSvg + "auto-position-of-axis-labels");
				if (varyGraphicsAtt == null) { varyGraphicsAtt = graphicProE.Attribute(oNsDraw + "auto-position-of-axis-labels"); }

				// Line width and colour below are applied unless auto-position-of-axis-labels is
				// present and equal to "false"; a missing attribute allows them.
				bool varyGraphics = (varyGraphicsAtt == null || varyGraphicsAtt != null && varyGraphicsAtt.Value != "false");

				XAttribute border = graphicProE.Attribute(oNsSvg + "border-width");
				if (border != null && varyGraphics)
					cs.LineWidth = new Measure(border.Value);

				XAttribute borderColor = graphicProE.Attribute(oNsSvg + "border-color");
				if (borderColor != null && varyGraphics)
					cs.LineColor = ProcessColor(borderColor.Value);

				// The flag is recomputed from the draw namespace alone before the draw border
				// colour is considered.
				varyGraphicsAtt = graphicProE.Attribute(oNsDraw + "auto-position-of-axis-labels");
				varyGraphics = (varyGraphicsAtt == null || varyGraphicsAtt != null && varyGraphicsAtt.Value != "false");

				XAttribute strokeAtt = graphicProE.Attribute(oNsDraw + "stroke");
				if (strokeAtt != null)
				{
					// Only dash, solid and dotted map to a dash style; other stroke values leave
					// LineStyle null.
					switch (strokeAtt.Value)
					{
						case "dash":
							cs.LineStyle = DashStyle.Dash;
							break;
						case "solid":
							cs.LineStyle = DashStyle.Solid;
							break;
						case "dotted":
							cs.LineStyle = DashStyle.Dot;
							break;
					}
				}

				borderColor = graphicProE.Attribute(oNsDraw + "border-color");
				// The draw border colour is stored as the text colour, replacing any colour taken
				// from the text properties.
				if (borderColor != null && varyGraphics)
					cs.TextColor = ProcessColor(borderColor.Value);

				XAttribute bgColor = graphicProE.Attribute(oNsDraw + "column-fill-color");
				bool darkenColor = (bgColor == null || bgColor != null && bgColor.Value != "false");
				XAttribute calcColor = graphicProE.Attribute(oNsDraw + "column-fill-color");
				// The fill is taken from draw:column-fill-color unless that attribute's value is
				// "false".
				if (calcColor != null && darkenColor)
					cs.FillColor = ProcessColor(calcColor.Value);
			}

			return cs;
		}

		/// <summary>
		/// Builds a CalcTextStyle for text spans from text-properties: font name, size, bold,
		/// italic, underline, strike-through, super- or subscript and colour.
		/// </summary>
		private CalcTextStyle GetTextStyles(XElement style)
		{
			CalcTextStyle cts = new CalcTextStyle();

			XElement textPropertiesE = style.Element(oNsStyle + "text-properties");
			if (textPropertiesE != null)
			{
				XAttribute fontNameAtt = textPropertiesE.Attribute(oNsStyle + "font-name");
				if (fontNameAtt != null)
				{
					cts.FontName = fontNameAtt.Value;
				}

				XAttribute fontSizeAtt = textPropertiesE.Attribute(oNsFo + "font-size");
				if (fontSizeAtt != null)
				{
					string rawValue = fontSizeAtt.Value;
					// A trailing "pt" is cut before parsing, so "10pt" becomes 10; any other unit
					// makes double.Parse throw.
					if (rawValue.EndsWith("pt"))
					{
						rawValue = rawValue.Substring(0, rawValue.Length - 2);
					}

					cts.FontSize = double.Parse(rawValue, CultureInfo.InvariantCulture);
				}
				XAttribute fontBoldAtt = textPropertiesE.Attribute(oNsFo + "font-weight");
				if (fontBoldAtt != null)
				{
					cts.FontBold = (fontBoldAtt.Value == "bold");
				}

				XAttribute fontItalicAtt = textPropertiesE.Attribute(oNsFo + "font-style");
				if (fontItalicAtt != null)
				{
					cts.FontItalic = (fontItalicAtt.Value == "italic");
				}

				XAttribute fontUnderlineAtt = textPropertiesE.Attribute(oNsStyle + "text-underline-style");
				if (fontUnderlineAtt != null)
				{
					cts.FontUnderlined = (fontUnderlineAtt.Value != "none");
				}

				XAttribute fontStikeOutAtt = textPropertiesE.Attribute(oNsStyle + "text-line-through-style");
				if (fontStikeOutAtt != null)
				{
					cts.FontStrikeout = (fontStikeOutAtt.Value != "none");
				}

				XAttribute textPosAtt = textPropertiesE.Attribute(oNsStyle + "text-position");
				if (textPosAtt != null)
				{
					// Only the exact values "super" and "sub" are recognized; positions given as
					// percentages set neither flag.
					if (textPosAtt.Value == "super")
					{
						cts.Superscript = true;
					}

					if (textPosAtt.Value == "sub")
					{
						cts.Subscript = true;
					}
				}

				XAttribute colorAtt = textPropertiesE.Attribute(oNsFo + "color");
				if (colorAtt != null)
				{
					// ColorTranslator.FromHtml reads the colour here, unlike ProcessColor used for
					// cell and chart styles.
					cts.Color = ColorTranslator.FromHtml(colorAtt.Value);
				}
			}

			return cts;
		}

		#endregion Overatll Styles Nodes

		#region Styles Propery Nodes

		/// <summary>
		/// Maps fo:text-align to the grid's alignment; "justify" and unknown values fall back to
		/// Default.
		/// </summary>
		private HorizontalAlignment ProcessHalignment(string alignment)
		{
			switch (alignment)
			{
				case "center":
					return HorizontalAlignment.Center;
				case "justify":
					return HorizontalAlignment.Default;
				case "start":
					return HorizontalAlignment.Left;
				case "end":
					return HorizontalAlignment.Right;
				default:
					return HorizontalAlignment.Default;
			}
		}

		/// <summary>
		/// Maps style:vertical-align; "automatic" and unknown values become Default.
		/// </summary>
		private VerticalAlignment ProcessVrailignment(string alignment)
		{
			switch (alignment)
			{
				case "bottom":
					return VerticalAlignment.Bottom;
				case "middle":
					return VerticalAlignment.Middle;
				case "top":
					return VerticalAlignment.Top;
				default:
					return VerticalAlignment.Default;
			}
		}

		/// <summary>
		/// Turns "#rrggbb" into an opaque Color by prefixing alpha "ff"; "#ff0000" becomes
		/// "ffff0000", which parses to opaque red. Strings without "#" return null, and hex strings
		/// of other lengths are parsed without the alpha prefix.
		/// </summary>
		private static Color? ProcessColor(string color)
		{
			if (color.StartsWith("#"))
			{
				color = color.Substring(1);
				if (color.Length == 6)
					color = "ff" + color;
				return Color.FromArgb(int.Parse(color, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
			}
			return null;
		}

		/// <summary>
		/// Thin wrapper that lets row heights and column widths share one parsing call.
		/// </summary>
		private Measure ProcessMeasure(string size)
		{
			return new Measure(size);
		}

		/// <summary>
		/// Strips a bracketed wrapper from a condition value before it becomes a formula. Values
		/// that do not start with '[' and end with ']' pass through unchanged; an empty string
		/// throws at the first index.
		/// </summary>
		private string ProcessFormat(string stringValue)
		{
			if (stringValue[0] == '[')
			{
				if (stringValue[stringValue.Length - 1] == ']')
				{
					// The double-quote form chooses the single-quote pattern for removal and then
					// collapses doubled quotes into one; every other bracketed value is matched
					// against the broader pattern instead.
					Match match = reValidationDoubleQuote.Match(stringValue, 0);
					if (match != null && match.Success)
					{
						stringValue = reValidationSingleQuote.Replace(stringValue, "");
						stringValue = stringValue.Replace("\"\"", "\"");
					}
					else
					{
						stringValue = reValidationAny.Replace(stringValue, "");
					}
				}
			}

			return stringValue;
		}

		#endregion

		#region Import Validations
		/// <summary>
		/// Reads a validation XML node and ties it to a validated range if present.
		/// </summary>
		/// <param name="validationXml">The validation element.</param>
		private void ImportValidation(XElement validationXml)
		{

			// Reads one content-validation into a template stored under its table:name. The
			// cell-range-address is preferred and base-cell-address is the fallback; a validation
			// with neither is skipped and never reaches saValidations, so cells naming it get no
			// validation.
			XAttribute refrenceAttr = validationXml.Attribute(oNsTable + "cell-range-address") ?? validationXml.Attribute(oNsTable + "base-cell-address");
			if (refrenceAttr == null)
			{
				return;
			}

			// The reference decides the owning sheet and, through TopLeft, the origin cell of the
			// validation.
			CellRef cr = new CellRef(refrenceAttr.Value);
			// The sheet named by the reference must already exist, which ImportFile ensures by
			// creating all sheets first.
			Validation validation = new Validation(targetWorkbook.Worksheets[cr.SheetRef], null);

			// A validation without table:name throws here.
			string name = validationXml.Attribute(oNsTable + "name").Value;

			XAttribute conditionAtt = validationXml.Attribute(oNsTable + "condition");
			if (conditionAtt != null)
			{
				// The condition sets type, operator and the invariant values; without it the
				// defaults of Validation remain.
				ParseValidationCondition(conditionAtt.Value, validation);
			}

			validation.OriginColumn = cr.TopLeft.Column;
			validation.OriginRow = cr.TopLeft.Row;

			XAttribute ignoredAtt = validationXml.Attribute(oNsTable + "display-list");
			if (ignoredAtt != null)
			{
				// Any display-list value other than "unsorted" turns sorting on.
				validation.SortListEntries = (ignoredAtt.Value != "unsorted");
			}

			XAttribute blankAtt = validationXml.Attribute(oNsTable + "allow-empty-cell");
			if (blankAtt != null)
			{
				// bool.Parse throws for values other than "true" or "false".
				validation.AllowBlankCells = bool.Parse(blankAtt.Value);
			}

			XElement inpE = validationXml.Element(oNsTable + "help-message");
			if (inpE != null)
			{
				XAttribute titleAtt = inpE.Attribute(oNsTable + "title");
				if (titleAtt != null)
				{
					validation.InputTitle = titleAtt.Value;
				}

				XAttribute showInpAtt = inpE.Attribute(oNsTable + "display");
				if (showInpAtt != null)
				{
					// The help message's display flag controls whether the input message is shown.
					validation.ShowInputMessage = bool.Parse(showInpAtt.Value);
				}

				XElement inpMessageE = inpE.Element(oNsText + "p");
				if (inpMessageE != null)
				{
					// Only the first paragraph of the help text is used as the input message.
					validation.InputMessage = inpMessageE.Value;
				}
			}

			XElement eventE = validationXml.Element(oNsTable + "error-message");
			if (eventE != null)
			{
				XAttribute displayAtt = eventE.Attribute(oNsTable + "message-type");
				if (displayAtt != null)
				{
					// message-type must name a ValidationErrorAction member, compared without
					// case; otherwise Enum.Parse throws ArgumentException.
					validation.ErrorAction = (ValidationErrorAction)Enum.Parse(typeof(ValidationErrorAction), displayAtt.Value, true);
				}

				XAttribute titleAtt = eventE.Attribute(oNsTable + "title");
				if (titleAtt != null)
				{
					validation.ErrorTitle = titleAtt.Value;
				}

				XAttribute showErrAtt = eventE.Attribute(oNsTable + "display");
				if (showErrAtt != null)
				{
					validation.ShowError = bool.Parse(showErrAtt.Value);
				}

				XElement errMessageE = eventE.Element(oNsText + "p");
				if (errMessageE != null)
				{
					validation.ErrorMessage = errMessageE.Value;
				}
			}

			// Add throws on a duplicate name rather than replacing the earlier validation.
			saValidations.Add(name, validation);
		}

		/// <summary>
		/// Parses the OpenDocument validation conditions.
		/// </summary>
		/// <param name="condtionText">The condition text.</param>
		/// <param name="validation">The validation to set up.</param>
		private void ParseValidationCondition(string condtionText, Validation validation)
		{
			/*
			 * in-list: validation-type="list"
			 * (isNumber(),and(,(cell-content()&gt;=200),(cell-content()&lt;=300)))) Between
			 * cell-content()=(5*5))
			 * cell-content-is-text(()=(&quot;test&quot;) Equal
			 * cell-content-is-text()!=(&quot;stest&quot;) NotEqual
			 * cell-content()&lt;100
			 * cell-content()&gt;100
			 * cell-content()&gt;=(1000-1000)
			 * cell-content()&lt;=1000
			 */

			// Types
			string valueBetween = @"[^(),;\s]+";
			// valueBetween matches one token without brackets, commas, semicolons or whitespace;
			// valueDate and valueValues match a run of characters up to a line break.
			string valueDate = @".+";
			string valueValues = @".+";

			// Picks the type from the first function name found, checked in this order: whole
			// number, decimal, date, time, list, text length. A condition naming none of them
			// leaves the type unchanged.
			if (condtionText.IndexOf("is-true-formula(oooc:ISNUMBER(") > -1)
				validation.Type = ValidationType.WholeNumber;
			else if (condtionText.IndexOf("is-decimal-number(") > -1)
				validation.Type = ValidationType.Decimal;
			else if (condtionText.IndexOf("is-true-formula(oooc:ISDATE(") > -1)
				validation.Type = ValidationType.Date;
			else if (condtionText.IndexOf("is-true-formula(oooc:ISTIME(") > -1)
				validation.Type = ValidationType.Time;
			else if (condtionText.IndexOf("in-list") > -1)
			{
				validation.Type = ValidationType.List;
				validation.ShowDropdownList = true;
				// Each line of the condition text becomes one match; the matches are joined with
				// commas and the trailing comma removed, so a single-line condition becomes one
				// entry holding the whole text.
				MatchCollection splittedValues = Regex.Matches(condtionText, valueDate);
				string newString = string.Empty;
				foreach (object value in splittedValues)
					newString = newString + value?.ToString() + ',';
				if (newString.Length > 0)
					validation.FirstInvariant = newString.Remove(newString.Length - 1, 1);
			}
			else if (condtionText.IndexOf("is-true-formula(oooc:LEN(") > -1)
				validation.Type = ValidationType.TextLength;

			// "not-between" also contains "between", so it is excluded here and handled by its own
			// branch.
			if (condtionText.IndexOf("between") > -1 && condtionText.IndexOf("not-between") == -1)
			{
				string[] valuePerCondition = condtionText.Split(new string[] { "between" }, StringSplitOptions.None);
				validation.Operator = ComparisonOperator.Between;
				// Tokens are taken from the text after the keyword; "(10,20)" yields "10" and
				// "20", and only exactly two tokens set the bounds.
				MatchCollection splittedValues = Regex.Matches(valuePerCondition[1], valueBetween);
				if (splittedValues.Count == 2)
				{
					validation.FirstInvariant = splittedValues[0].Value;
					validation.SecondInvariant = splittedValues[1].Value;
					return;
				}
			}

			else if (condtionText.IndexOf("not-between") > -1)
			{
				string[] valuePerCondition = condtionText.Split(new string[] { "not-between" }, StringSplitOptions.None);
				validation.Operator = ComparisonOperator.NotBetween;
				// Same token rule as for between; a part with more or fewer than two tokens leaves
				// the bounds unset.
				MatchCollection splittedValues = Regex.Matches(valuePerCondition[1], valueBetween);
				if (splittedValues.Count == 2)
				{
					validation.FirstInvariant = splittedValues[0].Value;
					validation.SecondInvariant = splittedValues[1].Value;
					return;
				}
			}
			else if ((condtionText.IndexOf("cell-content()") > -1) || (condtionText.IndexOf("is-true-formula(oooc:LEN(") > -1))
			{
				// The text after "cell-content()" or "cell-content-is-text()" starts with the
				// comparison operator; "cell-content()>=100" leaves ">=100".
				string[] valuePerCondition = condtionText.Split(new string[] { "cell-content()", "cell-content-is-text()" }, StringSplitOptions.None);
				// The first one or two characters choose the operator: "<=" gives LessThanOrEqual,
				// a lone "<" LessThan, and likewise for ">"; "!" gives NotEqual and "=" Equal.
				if (valuePerCondition[1][0] == '<')
				{
					validation.Operator = (valuePerCondition[1][1] == '=') ? ComparisonOperator.LessThanOrEqual : ComparisonOperator.LessThan;
				}
				else if (valuePerCondition[1][0] == '>')
				{
					validation.Operator = (valuePerCondition[1][1] == '=') ? ComparisonOperator.GreaterThanOrEqual : ComparisonOperator.GreaterThan;
				}
				else if (valuePerCondition[1].StartsWith("!", StringComparison.InvariantCulture))
				{
					validation.Operator = ComparisonOperator.NotEqual;
				}
				else if (valuePerCondition[1][0] == '=')
				{
					validation.Operator = ComparisonOperator.Equal;
				}

				// After the operator characters are trimmed, the rest must be a single line;
				// ">=100" becomes "100" and both invariants become "=100".
				MatchCollection splittedValues = Regex.Matches(valuePerCondition[1].TrimStart('<', '>', '=', '!'), valueValues);
				if (splittedValues.Count == 1)
				{
					validation.FirstInvariant = validation.SecondInvariant = '=' + splittedValues[0]?.ToString();
				}
			}
		}

		#endregion Import Validations

		#region Cell Properties
		/// <summary>
		/// Turns an office:annotation into the cell's note: every paragraph is joined with a line
		/// break, then the display flag and the svg size are copied onto the CellAnnotation created
		/// by SetAnnotation.
		/// </summary>
		private void ProcessCellAnnotation(XElement cellXml, Cell cell)
		{

			XElement errorE = cellXml.Element(oNsOffice + "annotation");
			if (errorE != null)
			{
				IEnumerable<XElement> errorEle = errorE.Descendants(oNsText + "p");
				// Each paragraph gets a trailing line break, so paragraphs "A" and "B" become "A",
				// newline, "B", newline.
				string text = string.Empty;
				foreach (XElement eErrE in errorEle)
					text = text + eErrE.Value + Environment.NewLine;
				// SetAnnotation must run before Annotation.CellAnnotation is read, since the
				// settings below are made on the object it creates.
				cell.SetAnnotation(text);
				CellAnnotation cellE = cell.Annotation.CellAnnotation;

				XAttribute showAtt = errorE.Attribute(oNsOffice + "display");
				if (showAtt != null)
				{
					// bool.Parse throws for values other than "true" or "false".
					cellE.ShowAlways = bool.Parse(showAtt.Value);
				}

				XAttribute widthAtt = errorE.Attribute(oNsSvg + "width");
				if (widthAtt != null)
				{
					cellE.Width = new Measure(widthAtt.Value);
				}

				XAttribute heightAtt = errorE.Attribute(oNsSvg + "height");
				if (heightAtt != null)
				{
					cellE.Height = new Measure(heightAtt.Value);
				}
			}
		}

		private void ProcessCellHyperlink(XElement cellXml, Cell cell)
		{
			// Create hyperlink
			XElement textPE = cellXml.Element(oNsText + "p");
			if (textPE != null)
			{
				// Link element
				XElement linkE = textPE.Element(oNsText + "a");
				if (linkE != null)
				{
					// A link without href stays a web address with an empty address.
					HyperlinkType hyperType = HyperlinkType.WebAddress;
					string address = string.Empty;
					string subAddress = string.Empty;

					XAttribute xlink = linkE.Attribute(oNsXlink + "href");
					if (xlink != null)
					{
						address = xlink.Value;
						if (address.IndexOf("mailto:") > -1) // email address
						{
							hyperType = HyperlinkType.EmailAddress;
							if (address.IndexOf("?subject=") > -1)
							{
								string[] separator = address.Split(new string[] { @"?subject=" }, StringSplitOptions.None);
								address = separator[0];
								subAddress = separator[1];
							}
						}
						else if (address.IndexOf("http://") == -1 && address.IndexOf("https://") == -1) // File path
						{
							hyperType = HyperlinkType.ExistingFile;
							if (address.IndexOf("|") > -1)
							{
								// Text after the first '|' is the location inside the file; any
								// further '|' parts are dropped.
								string[] separate = address.Split(new string[] { @"|" }, StringSplitOptions.None);
								address = separate[0];
								subAddress = separate[1];

								// The last dot becomes '!', so "Sheet2.B4" turns into "Sheet2!B4";
								// a name with more dots keeps all but the last one.
								int index = subAddress.LastIndexOf('.');
								//It is a cell reference not a file path
								if (index != -1)
								{
									subAddress = subAddress.Substring(0, index) + @"!" + subAddress.Substring(index + 1);
								}

								// An empty path before '|' means a location in this workbook, so
								// the location moves into address and subAddress is cleared.
								if (string.IsNullOrEmpty(address))
								{
									hyperType = HyperlinkType.CurrentWorkbook;
									address = subAddress;
									subAddress = string.Empty;
								}
							}
						}
					}

					cell.SetHyperlink(hyperType, address, subAddress);

					// Link tooltip
					if (xlink != null)
					{
						// The tooltip always holds the raw href, not the split address.
						cell.Hyperlink.ToolTip = xlink.Value;
					}
				}
			}
		}
		#endregion cell properties

		#region Import CFs
		/// <summary>
		/// Adds the calcext conditional formats of one table to the style of their target range;
		/// formats whose range is missing or invalid are skipped.
		/// </summary>
		private void ImportConditionalFormats(XElement tableElement, Worksheet worksheet)
		{
			IStyle style = null;
			foreach (XElement conditionalFormatElement in tableElement.Elements(oNsCalcExt + "conditional-formats").Descendants(oNsCalcExt + "conditional-format"))
			{
				CellRef cellrange = null;
				XAttribute rangeAttr = conditionalFormatElement.Attribute(oNsCalcExt + "target-range-address");
				// The target address is converted by Utilities.ToRefString before CellRef parses
				// it.
				if (rangeAttr != null)
					cellrange = new CellRef(Utilities.ToRefString(rangeAttr.Value));

				// Each format gets the Style of a new CellRange over its own target; the variable
				// declared outside the loop is reassigned every time.
				if (cellrange != null && cellrange.IsValid)
					style = new CellRange(worksheet, cellrange).Style;
				else
					continue;

				Manipulations(conditionalFormatElement, style);
			}
		}

		/// <summary>
		/// Turns each calcext:condition of one format into a new conditional format on the given
		/// style, first as a cell-value rule and then refined by ProcessCondition.
		/// </summary>
		private void Manipulations(XElement rule, IStyle style)
		{
			foreach (XElement manipulation in rule.Elements(oNsCalcExt + "condition"))
			{
				// One conditional format is added per condition, in document order.
				IConditionalFormat cf = style.ConditionalFormats.Add();
				cf.Type = ConditionalFormatType.CellValue;

				XAttribute condition = manipulation.Attribute(oNsCalcExt + "value");
				// A condition without calcext:value throws when its value is read.
				ProcessCondition(condition.Value, cf);

				XAttribute applyStyleNameAttr = manipulation.Attribute(oNsCalcExt + "apply-style-name");
				if (applyStyleNameAttr != null)
				{
					string name = applyStyleNameAttr.Value;
					// The named cell style is written into the conditional format's own style; an
					// unknown name is skipped.
					if (saCellStyles.ContainsKey(name) && saCellStyles[name] != null)
						saCellStyles[name].ApplyTo(cf.Style);
				}
			}
		}

		/// <summary>
		/// Parses one condition string into operator, type and formula invariants. Prefixed
		/// functions are checked first; anything else is treated as a leading comparison operator
		/// followed by a value. The invariants are set through a cast to ConditionalFormat.
		/// </summary>
		private void ProcessCondition(string stringValue, IConditionalFormat format)
		{

			// reValues matches runs of digits and minus signs only, so exactly two such runs must
			// appear for the bounds to be set.
			string reValues = @"[0-9-]+";
			string reString = @".+";

			if (stringValue.StartsWith(@"cell-content-is-between(", StringComparison.InvariantCulture))
			{
				string[] values = stringValue.Split(new string[] { "cell-content-is-between(" }, StringSplitOptions.None);
				format.Operator = ComparisonOperator.Between;
				// "cell-content-is-between(10,20)" yields "10" and "20", which become "=10" and
				// "=20".
				MatchCollection valN = Regex.Matches(values[1], reValues);
				if (valN.Count == 2)
				{
					(format as ConditionalFormat).FirstInvariant = '=' + valN[0].Value;
					(format as ConditionalFormat).SecondInvariant = '=' + valN[1].Value;
					return;
				}
			}
			else if (stringValue.StartsWith(@"cell-content-is-not-between(", StringComparison.InvariantCulture))
			{
				string[] values = stringValue.Split(new string[] { "cell-content-is-not-between(" }, StringSplitOptions.None);
				format.Operator = ComparisonOperator.NotBetween;
				MatchCollection valN = Regex.Matches(values[1], reValues);
				if (valN.Count == 2)
				{
					(format as ConditionalFormat).FirstInvariant = '=' + valN[0].Value;
					(format as ConditionalFormat).SecondInvariant = '=' + valN[1].Value;
					return;
				}
			}
			else if (stringValue.StartsWith(@"cell-content()=", StringComparison.InvariantCulture))
			{
				// Equality against an expression switches the type to Expression and uses the same
				// formula for both invariants; "cell-content()=A1" gives "=A1" twice.
				string[] values = stringValue.Split(new string[] { "cell-content()=" }, StringSplitOptions.None);
				format.Type = ConditionalFormatType.Expression;
				format.Operator = ComparisonOperator.Equal;
				(format as ConditionalFormat).FirstInvariant = '=' + values[1];
				(format as ConditionalFormat).SecondInvariant = '=' + values[1];
				return;
			}
			else if (stringValue.StartsWith(@"cell-content-text-begins-with(", StringComparison.InvariantCulture) ||
					stringValue.StartsWith(@"cell-content-is-text(", StringComparison.InvariantCulture))
			{
				// The argument lies between the first '(' and the last ')':
				// "cell-content-is-text(abc)" gives "abc".
				int start = stringValue.IndexOf('(');
				int fin = stringValue.LastIndexOf(')');
				string substr = stringValue.Substring(start + 1, fin - start - 1);
				// begins-with maps to Contain and is-text to NotContain.
				if (stringValue.StartsWith(@"cell-content-text-begins-with(", StringComparison.InvariantCulture))
					format.Operator = ComparisonOperator.Contain;
				else
					format.Operator = ComparisonOperator.NotContain;
				(format as ConditionalFormat).FirstInvariant = substr;
				return;
			}
			else if (stringValue.StartsWith(@"cell-content()=""", StringComparison.InvariantCulture) ||
					stringValue.StartsWith(@"cell-content-is-text()=""", StringComparison.InvariantCulture))
			{
				// The text is taken between the first and last single quote, and doubled double
				// quotes are collapsed.
				int start = stringValue.IndexOf('\'');
				int fin = stringValue.LastIndexOf('\'');
				string substr = stringValue.Substring(start + 1, fin - start - 1);
				substr = substr.Replace(@"""""", @"""");

				format.Operator = ComparisonOperator.Contain;
				(format as ConditionalFormat).FirstInvariant = substr;

			}
			else
			{

				// A leading "<=" gives LessThanOrEqual and a lone "<" LessThan, likewise for ">";
				// "!" gives NotEqual and "=" Equal, and an empty string throws at the first index.
				if (stringValue[0] == '<')
				{
					format.Operator = (stringValue.Length > 1 && stringValue[1] == '=') ? ComparisonOperator.LessThanOrEqual : ComparisonOperator.LessThan;
				}
				else if (stringValue[0] == '>')
				{
					format.Operator = (stringValue.Length > 1 && stringValue[1] == '=') ? ComparisonOperator.GreaterThanOrEqual : ComparisonOperator.GreaterThan;
				}
				else if (stringValue.StartsWith("!", StringComparison.InvariantCulture))
				{
					format.Operator = ComparisonOperator.NotEqual;
				}
				else if (stringValue[0] == '=')
				{
					format.Operator = ComparisonOperator.Equal;
				}

				// After the operator characters are trimmed, a single-line value such as "5" from
				// ">=5" becomes "=5" in both invariants, after ProcessFormat has stripped any
				// bracketed wrapper.
				MatchCollection values = Regex.Matches(stringValue.TrimStart('<', '>', '=', '!'), reString);
				if (values.Count == 1)
				{
					(format as ConditionalFormat).FirstInvariant = (format as ConditionalFormat).SecondInvariant = '=' + ProcessFormat(values[0].ToString());
				}
			}

		}

		#endregion Conditional Formatting

		#region Freazed

		/// <summary>
		/// Sets frozen column and row counts from settings.xml: HorizontalSplitMode becomes the
		/// column count and VerticalSplitMode the row count.
		/// </summary>
		private void ImportFreezedPanes(Worksheet actSheet)
		{
			XDocument settingsXml;
			using (Stream styleFontEnd = archive.GetUnzipStream(@"settings.xml"))
			{
				settingsXml = Utilities.XDocumentLoad(styleFontEnd);
			}

			// The first matching config-item anywhere in the settings is used, so every sheet
			// receives the values of that first item; a missing item leaves null and int.Parse is
			// then handed null.
			XElement columnSplit = settingsXml.Root.Descendants(oNsConfig + "config-item").Where(e => e.Attribute(oNsConfig + "name").Value == "HorizontalSplitMode").FirstOrDefault();
			actSheet.FrozenColumnCount = int.Parse(columnSplit.Value);

			XElement rowSplit = settingsXml.Root.Descendants(oNsConfig + "config-item").Where(e => e.Attribute(oNsConfig + "name").Value == "VerticalSplitMode").FirstOrDefault();
			actSheet.FrozenRowCount = int.Parse(rowSplit.Value);
		}
		#endregion Freazed

		#region Import PT

		/// <summary>
		/// Imports the charts and pictures contained in an element and anchors them to a <see cref="Cell"/> if one is given.
		/// </summary>
		/// <param name="datatPilotXml">The element that contains the drawings.</param>
		/// <param name="owner">The worksheet that receives the drawings.</param>
		/// <param name="cell">The anchor cell, or null.</param>
		private void ImportCellPivotTable(XElement datatPilotXml, Worksheet owner, Cell cell)
		{
			// Each draw:plot-area below the element becomes a chart when it has a draw:axis child,
			// or a picture when it has a draw:image child; plot areas with neither are ignored.
			foreach (XElement dataPointE in datatPilotXml.Descendants(oNsDraw + "plot-area"))
			{
				if (dataPointE.Element(oNsDraw + "axis") != null)
				{
					// The chart is created on the sheet before it is positioned and filled, so a
					// chart whose content file is missing still exists, empty.
					Chart chart = owner.Drawing.AddChart();
					ProcessChartObject(dataPointE, chart, cell);
					ProcessChart(dataPointE, owner, chart);
				}
				else
				{
					XElement imageE = dataPointE.Element(oNsDraw + "image");
					if (imageE != null)
					{
						// Create Picture
						Picture image = owner.Drawing.AddPicture();
						// Pictures share the positioning code with charts through
						// InteractiveObject.
						ProcessChartObject(dataPointE, image, cell);
						ProcessImage(dataPointE, owner, image);
					}
				}

			}
		}

		/// <summary>
		/// Process a <see cref="InteractiveObject"/> and appends it to a <see cref="Cell"/> .
		/// </summary>
		/// <param name="chartE">The drawing element.</param>
		/// <param name="owner">The object to position.</param>
		/// <param name="cell">The anchor cell, or null.</param>
		private void ProcessChartObject(XElement chartE, InteractiveObject owner, Cell cell)
		{
			// Size and offsets are taken from svg attributes through Measure; missing attributes
			// keep the object's defaults.
			XAttribute widthAtt = chartE.Attribute(oNsSvg + "width");
			if (widthAtt != null)
			{
				owner.Width = new Measure(widthAtt.Value);
			}

			XAttribute heightAtt = chartE.Attribute(oNsSvg + "height");
			if (heightAtt != null)
			{
				owner.Height = new Measure(heightAtt.Value);
			}

			XAttribute left = chartE.Attribute(oNsSvg + "x");
			if (left != null)
			{
				owner.HorizontalOffset = new Measure(left.Value);
			}

			XAttribute top = chartE.Attribute(oNsSvg + "y");
			if (top != null)
			{
				owner.VerticalOffset = new Measure(top.Value);
			}

			// With an anchor cell the object is tied to that cell's column and row; without one
			// the anchor is left unchanged.
			if (cell != null)
			{
				owner.Anchor = ObjectAnchor.ToCell;
				owner.FromColumn = cell.Column;
				owner.FromRow = cell.Row;
			}
		}

		/// <summary>
		/// Processes a chart for a worksheet.
		/// </summary>
		/// <param name="chartXml">XML data source.</param>
		/// <param name="worksheet">The worksheet that owns the chart.</param>
		/// <param name="activeChart">Active <see cref="Chart"/>.</param>
		private void ProcessChart(XElement chartXml, Worksheet worksheet, Chart activeChart)
		{
			// Process the content.xml
			XAttribute chartItem = chartXml.Element(oNsDraw + "frame").Attribute(oNsXlink + "href");
			// The chart's data lives in a separate content.xml inside the archive; the path comes
			// from the href of the draw:frame child, and a plot area without draw:frame throws
			// when its attribute is read.
			if (chartItem != null)
			{
				// Process the content.xml file
				string chartPath = chartItem.Value.Replace(@"./", "") + @"/content.xml";
				XDocument chartDoc = null;
				{
					// Charts are optional so the file may not exist
					if (archive.ContainsFile(chartPath))
						using (Stream localeFont = archive.GetUnzipStream(chartPath))
						{
							// Only an existing entry is read; otherwise chartDoc stays null and
							// the chart keeps its defaults.
							chartDoc = Utilities.XDocumentLoad(localeFont);
						}
				}

				if (chartDoc != null)
				{
					// Chart styles go into the same dictionaries as sheet styles, so names
					// repeated across charts overwrite earlier entries.
					XElement chartContent = chartDoc.Root.Element(oNsOffice + "styles");
					if (chartContent != null)
					{
						ProcessStyles(chartContent);
					}

					XElement autoStyles = chartDoc.Root.Element(oNsOffice + "automatic-styles");
					if (autoStyles != null)
					{
						// Process the styles
						ProcessStyles(autoStyles);
					}

					// The chart element is reached through office:body and office:chart; a
					// document missing either throws.
					XElement settings = chartDoc.Root.Element(oNsOffice + "body").Element(oNsOffice + "chart").Element(oNsChart + "chart");

					// These flags gather series-level traits that ProcessChartAttrib uses to
					// refine the chart type once every series has been read.
					bool hasLine = false;
					bool hasFill = false;
					bool hasExploded = false;

					XAttribute type = settings.Attribute(oNsChart + "class");
					if (type != null)
					{
						// The class is prefixed, so "chart:bar" yields "bar"; unmapped classes
						// keep the chart's current type, and a value without ':' throws.
						switch (type.Value.Split(':')[1])
						{
							case "bar":
								activeChart.Type = ChartType.Column;
								break;
							case "circle":
								activeChart.Type = ChartType.Pie;
								break;
							case "line":
								activeChart.Type = ChartType.Line;
								break;
							case "area":
								activeChart.Type = ChartType.Area;
								break;
							case "scatter":
								activeChart.Type = ChartType.ScatterWithMarks;
								break;
							case "ring":
								activeChart.Type = ChartType.Donut;
								break;
							case "bubble":
								activeChart.Type = ChartType.Bubble;
								break;
							case "radar":
								activeChart.Type = ChartType.RadarWithLinesAndMarks;
								break;

						}
					}

					// Load chart attrib styles
					XAttribute chartStyle = settings.Attribute(oNsChart + "style-name");
					if (chartStyle != null)
					{
						// A style name not in saChartStyles throws KeyNotFoundException here and
						// at the other chart style lookups.
						this.saChartStyles[chartStyle.Value].ApplyTo(activeChart, ChartPart.Chart);
					}
					////Get title
					XElement titleE = settings.Element(oNsChart + "title");
					if (titleE != null)
					{
						// Load title attrib styles
						XAttribute titleStyle = titleE.Attribute(oNsChart + "style-name");
						if (titleStyle != null)
						{
							this.saChartStyles[titleStyle.Value].ApplyTo(activeChart, ChartPart.Title);
						}

						XElement titleTextE = titleE.Element(oNsText + "p");
						if (titleTextE != null)
						{
							activeChart.Title = titleTextE.Value;
						}
					}

					// Load legend
					XElement legend = settings.Element(oNsChart + "legend");
					// A chart without a legend element gets its legend hidden; with one, the
					// position and style are taken from its attributes.
					if (legend != null)
					{
						XAttribute legendPosAtt = legend.Attribute(oNsChart + "legend-position");

						if (legendPosAtt != null)
						{
							// "start" maps to Left and "end" to RightMiddle; unknown positions
							// leave the default.
							switch (legendPosAtt.Value)
							{
								case "start":
									activeChart.LegendPosition = LegendPosition.Left;
									break;
								case "top":
									activeChart.LegendPosition = LegendPosition.Top;
									break;
								case "end":
									activeChart.LegendPosition = LegendPosition.RightMiddle;
									break;
								case "bottom":
									activeChart.LegendPosition = LegendPosition.Bottom;
									break;
							}
						}

						// Load legend styles
						XAttribute legendStyle = legend.Attribute(oNsChart + "style-name");
						if (legendStyle != null)
						{
							this.saChartStyles[legendStyle.Value].ApplyTo(activeChart, ChartPart.Legend);
						}
					}
					else
						activeChart.ShowLegend = false; // No legend, hide it

					// Holds the category range when an axis defines one; every series then takes
					// it as its labels.
					string valuesInvariant = null;

					// Content System - plot-area:
					XElement plotAreaE = settings.Element(oNsChart + "plot-area");
					if (plotAreaE != null)
					{
						// Data is plotted by column unless a category range turns out to be a row
						// vector.
						PlotBy plot = PlotBy.Column;

						foreach (XElement axisE in plotAreaE.Elements(oNsChart + "axis"))
						{
							XAttribute dimensionAtt = axisE.Attribute(oNsChart + "dimension");
							if (dimensionAtt != null)
							{
								string dimension = dimensionAtt.Value;
								AxisSettings axis = null;

								// Only x and y axes get titles, grid lines and styles; others such
								// as z are skipped but can still supply categories.
								switch (dimension)
								{
									case "x":
										axis = activeChart.XAxisSettings;
										break;
									case "y":
										axis = activeChart.YAxisSettings;
										break;
								}

								if (axis != null)
								{
									// Set title text
									XElement titleTextE = axisE.Element(oNsChart + "title");
									if (titleTextE != null)
									{
										// Title paragraphs are joined with a trailing line break
										// after each one, as in cell annotations.
										IEnumerable<XElement> te = titleTextE.Descendants(oNsText + "p");
										string text = string.Empty;
										foreach (XElement textE in te)
											text = text + textE.Value + Environment.NewLine;

										axis.Title = text;

										XAttribute titleStyle = titleTextE.Attribute(oNsChart + "style-name");
										if (titleStyle != null)
										{
											this.saChartStyles[titleStyle.Value].ApplyTo(activeChart, dimension == "x" ? ChartPart.AxisX : ChartPart.AxisY);
										}
									}

									// Get grid lines
									if (axisE.Element(oNsChart + "grid") != null)
										axis.ShowMajorGridLines = true;

									// Axis styles
									XAttribute axisStyle = axisE.Attribute(oNsChart + "style-name");
									if (axisStyle != null)
									{
										this.saChartStyles[axisStyle.Value].ApplyTo(activeChart, dimension == "x" ? ChartPart.AxisX : ChartPart.AxisY);
									}
								}

								XElement categoriesE = axisE.Element(oNsChart + "categories");
								if (categoriesE != null)
								{
									// The categories element must carry table:cell-range-address,
									// or reading its value throws.
									valuesInvariant = Utilities.ToRefString(categoriesE.Attribute(oNsTable + "cell-range-address").Value);
									CellRef catRef = new CellRef(valuesInvariant);
									// A category range lying along a row means the series are laid
									// out in rows.
									if (catRef.IsRowVector)
									{
										plot = PlotBy.Row;
									}
								}
							}

							// This block sits inside the axis loop, so the data source is set
							// again for every axis element, each time from the same plot-area
							// range.
							XAttribute rangeRef = plotAreaE.Attribute(oNsTable + "cell-range-address");
							if (rangeRef != null)
							{
								bool markers = false;
								bool lines = false;
								XAttribute interpolationAtt = plotAreaE.Attribute(oNsChart + "interpolation");
								if (interpolationAtt != null)
								{
									// "spline" sets both lines and markers; "cubic-spline" sets
									// lines only and "cubic-spline-symbol" markers only.
									lines = (interpolationAtt.Value == "cubic-spline" || interpolationAtt.Value == "spline");
									markers = (interpolationAtt.Value == "cubic-spline-symbol" || interpolationAtt.Value == "spline");
								}

								CellRef cellRef = null;
								// The range attribute may list several ranges separated by
								// whitespace; they are merged into one reference with
								// Utilities.UnionCellRefs.
								string[] parts = System.Text.RegularExpressions.Regex.Split(rangeRef.Value, @"\s+");
								foreach (string part in parts)
								{
									CellRef cellref2 = new CellRef(Utilities.ToRefString(part.ToString()));
									cellRef = (cellRef == null) ? cellref2 : Utilities.UnionCellRefs(cellRef, cellref2);
								}

								// The merged reference becomes a formula by prefixing "=".
								activeChart.SetDataSource(@"=" + cellRef.ToString(), plot, markers, lines, true);
							}

							// Plot area style
							XAttribute wallsStyle = plotAreaE.Attribute(oNsChart + "style-name");
							if (wallsStyle != null)
							{
								ChartStyle currentStyle = this.saChartStyles[wallsStyle.Value];
								currentStyle.ApplyTo(activeChart, ChartPart.PlotArea);
								// Only orientation and stacking are passed on here; series traits
								// are passed after all series are read.
								ProcessChartAttrib(activeChart, currentStyle.Orientation, currentStyle.Stacked, null, null, null);
							}
						}

						////Floor wall
						XElement floorStyle = plotAreaE.Element(oNsChart + "floor");
						if (floorStyle != null)
						{
							XAttribute styleName = floorStyle.Attribute(oNsChart + "style-name");
							if (styleName != null)
							{
								// The floor style is applied to the plot area as well, after the
								// walls style.
								this.saChartStyles[styleName.Value].ApplyTo(activeChart, ChartPart.PlotArea);
							}
						}

						////Series
						// Clean old series
						activeChart.Series.Clear();
						// Series are cleared just before and rebuilt from the chart:series
						// elements, replacing those created by SetDataSource.
						foreach (XElement element in plotAreaE.Elements(oNsChart + "series"))
						{
							IxvoTran.Spreadsheet.Charts.Series serie = activeChart.Series.Add();

							XAttribute valuesAtt = element.Attribute(oNsChart + "values-cell-range-address");
							if (valuesAtt != null)
							{
								CellRef nameRef = new CellRef(Utilities.ToRefString(valuesAtt.Value));
								// The values range becomes the series values formula.
								serie.ValuesInvariant = @"=" + nameRef.ToString();
							}

							XElement domainE = element.Element(oNsChart + "domain");
							if (domainE != null)
							{
								CellRef dr = new CellRef(Utilities.ToRefString(domainE.Attribute(oNsTable + "cell-range-address").Value));
								serie.LabelsInvariant = @"=" + dr.ToString();
							}

							// When the chart has a category range, it replaces the labels taken
							// from the series domain.
							if (valuesInvariant != null)
							{
								serie.LabelsInvariant = @"=" + valuesInvariant;
							}

							XAttribute labelAtt = element.Attribute(oNsChart + "label-cell-address");
							if (labelAtt != null)
							{
								CellRef labelRef = new CellRef(Utilities.ToRefString(labelAtt.Value));
								// The label cell becomes the series name formula.
								serie.NameInvariant = @"=" + labelRef.ToString();
							}

							XAttribute graphicAtt = element.Attribute(oNsChart + "style-name");
							if (graphicAtt != null)
							{
								ChartStyle currentStyle = this.saChartStyles[graphicAtt.Value];
								currentStyle.ApplyTo(serie);

								// A series symbol implies markers, but the "~" symbol clears the
								// flag again; since each series overwrites it, the last styled
								// series with a symbol decides.
								if (currentStyle.Symbol != null)
								{
									hasLine = true;
								}

								if (currentStyle.Symbol == "~")
								{
									hasLine = false;
								}

								// A line colour on any series sets the fill flag used to choose
								// between scatter and line variants.
								if (currentStyle.LineColor != null)
								{
									hasFill = true;
								}

								if (currentStyle.Exploded)
								{
									hasExploded = true;
								}
							}
						}

						// The chart type is refined only when at least one series trait was found.
						if (hasLine || hasFill || hasExploded)
						{
							ProcessChartAttrib(activeChart, null, null, hasLine, hasFill, hasExploded);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adjusts the chart type from orientation, stacking and series traits. Checks run in
		/// order, so a column chart with vertical orientation first becomes Bar and, if stacked,
		/// then BarStacked; a null argument counts as false.
		/// </summary>
		private void ProcessChartAttrib(Chart chart, Orientation? orientation, bool? stacked, bool? hasMark, bool? isFilled, bool? isExploded)
		{
			if (orientation != null)
			{
				if (orientation == Orientation.Vertical && chart.Type == ChartType.Column)
				{
					chart.Type = ChartType.Bar;
				}
			}
			// The stacked flag is named line here; it only drives the stacked bar and column
			// variants.
			bool line = stacked != null && (bool)stacked;
			bool explod = isExploded != null && (bool)isExploded;
			bool mark = hasMark != null && (bool)hasMark;
			bool fill = isFilled != null && (bool)isFilled;
			// Non-short-circuit & on two bools gives the same result as && here.
			if (chart.Type == ChartType.Bar & line)
			{
				chart.Type = ChartType.BarStacked;
			}

			if (chart.Type == ChartType.Column & line)
			{
				chart.Type = ChartType.ColumnStacked;
			}

			if (chart.Type == ChartType.Pie & explod)
			{
				chart.Type = ChartType.PieExploded;
			}

			if (chart.Type == ChartType.Donut & explod)
			{
				chart.Type = ChartType.DonutExploded;
			}

			// Markers alone give LineMarks; markers with fill give LineWithMarks, the second check
			// overriding the first.
			if (chart.Type == ChartType.Line)
			{
				if (mark) { chart.Type = ChartType.LineMarks; }
				if (fill && mark) { chart.Type = ChartType.LineWithMarks; }
			}

			// For scatter charts fill decides whether lines are drawn, and markers add marks: fill
			// only gives ScatterWithLines, both give ScatterWithLinesAndMarks.
			if (chart.Type == ChartType.ScatterWithMarks)
			{
				if (mark && fill) { chart.Type = ChartType.ScatterWithLinesAndMarks; }
				if (!mark && fill) { chart.Type = ChartType.ScatterWithLines; }
			}
		}

		/// <summary>
		/// Processes an image.
		/// </summary>
		/// <param name="chartXml">The drawing element.</param>
		/// <param name="worksheet">The worksheet that owns the picture.</param>
		/// <param name="actPicture">The picture to load.</param>
		private void ProcessImage(XElement chartXml, Worksheet worksheet, Picture actPicture)
		{
			// The href of the draw:image child is used directly as an entry path inside the
			// archive; a missing entry leaves the picture empty.
			XAttribute imageItem = chartXml.Element(oNsDraw + "image").Attribute(oNsXlink + "href");
			if (imageItem != null)
			{
				string relationPath = imageItem.Value;
				if (archive.ContainsFile(relationPath))
				{
					// The picture is decoded from the unzipped entry stream.
					actPicture.Source = Image.FromStream(archive.GetUnzipStream(relationPath));
				}
			}
		}
		#endregion Import Pivot Table Data

		#region AutoFilter

		/// <summary>
		/// Processes AutoFilter XML.
		/// </summary>
		/// <param name="filterXml">The database range element.</param>
		private void ImportAutoFilter(XElement filterXml)
		{
			// Make sure the xml has what we need
			bool hasFilters = false;
			// Turns one database-range into an auto-filter on its sheet. Ranges with no filter
			// buttons and no children, with a non-column orientation, or with an unusable target
			// address are skipped.
			XAttribute autoAttribute = filterXml.Attribute(oNsTable + "display-filter-buttons");
			bool showFilterButton = autoAttribute != null && autoAttribute.Value == "true";
			if (showFilterButton || filterXml.Elements().Count() > 0)
				hasFilters = true;

			if (!hasFilters)
				return;

			// A missing orientation counts as column; any other value skips the range.
			XAttribute areaElem = filterXml.Attribute(oNsTable + "orientation");
			if (areaElem != null && areaElem.Value != "column")
				return;

			XAttribute database = filterXml.Attribute(oNsTable + "target-range-address");
			if (database == null)
				return;

			// Get the range.
			string[] refs = database.Value.Split(new char[] { ':' });

			// Only an address made of exactly two parts around one ':' is used, such as
			// "Sheet1.A1:Sheet1.D20".
			if (refs.Length != 2)
				return;

			// Parse the first two parts of the reference and get the infomration we need.
			CellRef startCellRef = new CellRef(refs[0]);
			// Both ends must parse, lie on the same sheet, and that sheet must exist.
			CellRef endCellRef = new CellRef(refs[1]);

			if (!startCellRef.IsValid || !endCellRef.IsValid)
				return;

			if (startCellRef.SheetRef != endCellRef.SheetRef)
				return;

			Worksheet destinationSheet = targetWorkbook.Worksheets[startCellRef.SheetRef];
			if (destinationSheet == null)
				return;

			AutoFilter newFilter = new AutoFilter(destinationSheet);
			// The filter range runs from the first reference's top-left to the second's
			// bottom-right.
			newFilter.Range = destinationSheet.CellRanges[startCellRef.Left, startCellRef.Top, endCellRef.Right, endCellRef.Bottom];

			// FilterList gets one slot per column of the range, so a range over columns A to D has
			// four slots indexed 0 to 3.
			for (int i = newFilter.Range.Left; i <= newFilter.Range.Right; i++)
			{
				newFilter.FilterList.Add(null);
			}

			// Get all the filters.
			XElement filterEnd = filterXml.Element(oNsTable + "filter");
			// Conditions are read only from the first table:filter element and are grouped by
			// field-number, the column offset inside the range.
			if (filterEnd != null)
			{
				// Iterate over the filters.
				IEnumerable<IGrouping<string, XElement>> items = filterEnd.Elements().Descendants(oNsTable + "filter-condition").GroupBy(e => e.Attribute(oNsTable + "field-number").Value);

				foreach (IGrouping<string, XElement> item in items)
				{
					// A group is skipped when its key is not an integer or is negative.
					if (!int.TryParse(item.Key, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out int column) || column < 0 || item.Count() == 0)
						continue;

					Filter filter = null;

					// Get the first and second Column Items and process them.
					foreach (XElement actItem in item.Take(2))
					{
						// A condition with child elements lists explicit values; one without them
						// uses an operator and a single value.
						if (actItem.HasElements)
						{
							filter = new Filter();

							// Get the values
							List<AutoFilterValue> criteriaValue = new List<AutoFilterValue>();
							foreach (XElement valueElement in actItem.Elements(oNsTable + "filter-set-item"))
							{
								XAttribute valueElementAttr = valueElement.Attribute(oNsTable + "value");
								if (valueElementAttr != null)
								{
									// Differentiate the value that we got, its type and add it once to the array.
									string val = valueElementAttr.Value;
									double valV = 0;
									bool boolV = false;
									// Each value is typed: numbers parse as numbers, "true" and
									// "false" become 1 and 0, and anything else stays a string.
									if (double.TryParse(val, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valV))
									{
										criteriaValue.Add(new AutoFilterValue(valV, val, AutoFilterValue.TypeNumber, targetWorkbook.Localization));
									}
									else if (bool.TryParse(val, out boolV))
									{
										criteriaValue.Add(new AutoFilterValue(boolV ? 1 : 0, val, AutoFilterValue.TypeNumber, targetWorkbook.Localization));
									}
									else
									{
										criteriaValue.Add(new AutoFilterValue(val, val, AutoFilterValue.TypeString, targetWorkbook.Localization));
									}
								}
							}
							// A value list replaces any criteria of a previous condition for the
							// same column.
							filter.Criteria1 = criteriaValue.ToArray();
							filter.Operator = AutoFilterOperator.FilterValues;
						}
						else
						{
							XAttribute attributeFilter = actItem.Attribute(oNsTable + "operator");
							XAttribute attributeValues = actItem.Attribute(oNsTable + "value");

							// Both operator and value must be present, otherwise the condition is
							// ignored.
							if (attributeFilter != null && attributeValues != null)
							{
								string csFilter = null;

								// Value
								string filterVal = attributeFilter.Value;
								string filterCriteria = attributeValues.Value;

								// Get the operator to determine the type of the filtration.
								switch (filterVal)
								{
									// Plain comparisons are joined with their value; "!=" becomes
									// "<>", so operator "!=" with value 5 gives "<>5".
									case "=":
									case ">":
									case "<":
									case ">=":
									case "<=":
									case "!=":
										{
											if (filterVal == "!=")
												filterVal = "<>";
											csFilter = string.Format("{0}{1}", filterVal, filterCriteria);
											break;
										}
									// Text operators become wildcard comparisons: begins "ab"
									// gives "=ab*", contains gives "=*ab*", ends gives "=*ab", and
									// the negated forms use "<>" instead of "=".
									case "begins":
										{
											filterVal = "=";
											csFilter = string.Format("{0}{1}*", filterVal, filterCriteria);
											break;
										}
									case "contains":
										{
											filterVal = "=";
											csFilter = string.Format("{0}*{1}*", filterVal, filterCriteria);
											break;
										}
									case "ends":
										{
											filterVal = "=";
											csFilter = string.Format("{0}*{1}", filterVal, filterCriteria);
											break;
										}
									case "!begins":
										{
											filterVal = "<>";
											csFilter = string.Format("{0}{1}*", filterVal, filterCriteria);
											break;
										}
									case "!contains":
										{
											filterVal = "<>";
											csFilter = string.Format("{0}*{1}*", filterVal, filterCriteria);
											break;
										}
									case "!ends":
										{
											filterVal = "<>";
											csFilter = string.Format("{0}*{1}", filterVal, filterCriteria);
											break;
										}
									// Empty tests ignore the value; "empty" gives "=" and "!empty"
									// gives "<>".
									case "empty":
										{
											filterVal = "=";
											csFilter = filterVal;
											break;
										}
									case "!empty":
										{
											filterVal = "<>";
											csFilter = filterVal;
											break;
										}
									case "match":
									case "!match":
										// Pattern matches are not translated; continue moves
										// straight on to the next condition of the same column.
										continue;
								}

								// The same Filter is reused for the second condition of a column,
								// so both criteria end up on one object.
								filter = filter ?? new Filter();
								if (csFilter != null)
								{
									// Create the criteria string we need to pass.
									if (filter.Criteria1 == null)
									{
										// The first criterion also sets how the two combine: a
										// parent element named table:and gives And, any other
										// parent gives Or.
										filter.Operator = (actItem.Parent.Name == oNsTable + "and") ? AutoFilterOperator.And : AutoFilterOperator.Or;
										filter.Criteria1 = csFilter;
									}
									else
									{
										// The second condition fills Criteria2 and keeps the
										// operator chosen by the first.
										filter.Criteria2 = csFilter;
									}
								}
								else
								{
									// Set the operator
									if (filterVal == "bottom percent")
									{
										filter.Operator = AutoFilterOperator.Bottom10Percent;
									}
									else if (filterVal == "bottom values")
									{
										filter.Operator = AutoFilterOperator.Bottom10Items;
									}
									else if (filterVal == "top percent")
									{
										filter.Operator = AutoFilterOperator.Top10Percent;
									}
									else if (filterVal == "top values")
									{
										filter.Operator = AutoFilterOperator.Top10Items;
									}

									// Set the condtion to be the top amount that we have
									filter.Criteria1 = filterCriteria;
								}
							}
						}
					}

					if (filter != null)
					{
						// A built filter is switched on and placed at its column offset inside the
						// range.
						filter.On = true;
						filter.ShowButton = showFilterButton;
						newFilter.FilterList[column] = filter;
					}
				}
			}

			// Columns without a condition get an empty Filter, so no slot of FilterList is left
			// null.
			for (int i = 0; i < newFilter.FilterList.Count; i++)
			{
				// Skip already filtered columns.
				if (newFilter.FilterList[i] == null)
				{
					newFilter.FilterList[i] = new Filter();
				}
			}

			// Assigning the filter to the sheet happens last, after every slot is filled.
			destinationSheet.AutoFilter = newFilter;
		}

		#endregion AutoFilter

		#region Style classes

		/// <summary>
		/// Parsed cell style properties, copied onto a grid style by ApplyTo and, for conditional
		/// formats, onto a rule's style. The border fields are filled by ReadBorder, one group per
		/// side.
		/// </summary>
		internal class CellStyle
		{
			public Color? BorderLeftColor;
			public Measure BorderLeftSize;
			public DashStyle? BorderLeftStyle;
			public Color? BorderTopColor;
			public Measure BorderTopSize;
			public DashStyle? BorderTopStyle;
			public Color? BorderRightColor;
			public Measure BorderRightSize;
			public DashStyle? BorderRightStyle;
			public Color? BorderBottomColor;
			public Measure BorderBottomSize;
			public DashStyle? BorderBottomStyle;
			/// <summary>
			/// The source style element, stored by GetCellStyle and not read in the shown methods.
			/// </summary>
			public XElement temp;

			/// <summary>
			/// Copies the style onto the target, parent first, so the child's own settings override
			/// inherited ones. Properties left null or zero are skipped, but italic, underline and
			/// wrap are always written.
			/// </summary>
			public void ApplyTo(IStyle style)
			{
				if (Id != 0)
					style.Id = Id;

				// The parent chain is applied recursively, so a grandparent's values come first.
				if (ParentStyle != null)
					ParentStyle.ApplyTo(style);

				if (Format != null)
					Format.ApplyTo(style);

				if (FontName != null)
				{
					// Apply the font only if it is installed
					using (System.Drawing.Font font = new System.Drawing.Font(FontName, 8f))
					{
						// A font that is not installed is replaced by a fallback family when
						// constructed, so the names differ and the requested name is not applied.
						if (font.Name == FontName)
							style.FontName = FontName;
					}
				}

				if (FontSize != 0)
					style.FontSize = FontSize;

				// Any weight other than "bold", including numeric weights, clears bold.
				if (FontWeight != null)
					style.FontBold = FontWeight == "bold";

				// These three flags have no unset state, so they overwrite whatever the parent
				// applied; GetCellStyle copies the parent's values to keep them.
				style.FontItalic = FontItalic;
				style.FontUnderline = FontUnderline;
				style.WrapText = Wrap;

				if (TextColor.HasValue)
					style.TextColor = TextColor.Value;

				if (FillColor.HasValue)
					style.Background = new IxvoTran.Drawing.SolidBrush(FillColor.Value);

				if (this.HorizontalAlignment.HasValue)
					style.HorizontalAlignment = this.HorizontalAlignment.Value;

				if (this.VerticalAlignment.HasValue)
					style.VerticalAlignment = this.VerticalAlignment.Value;

				// Each border part is applied separately; a side with only a width keeps the
				// target's colour and dash style.
				if (BorderLeftSize != null)
					style.BorderLeftSize = BorderLeftSize;
				if (BorderLeftColor.HasValue)
					style.BorderLeftColor = BorderLeftColor;
				if (BorderLeftStyle.HasValue)
					style.BorderLeftStyle = BorderLeftStyle;

				if (BorderTopSize != null)
					style.BorderTopSize = BorderTopSize;
				if (BorderTopColor.HasValue)
					style.BorderTopColor = BorderTopColor;
				if (BorderTopStyle.HasValue)
					style.BorderTopStyle = BorderTopStyle;

				if (BorderRightSize != null)
					style.BorderRightSize = BorderRightSize;
				if (BorderRightColor.HasValue)
					style.BorderRightColor = BorderRightColor;
				if (BorderRightStyle.HasValue)
					style.BorderRightStyle = BorderRightStyle;

				if (BorderBottomSize != null)
					style.BorderBottomSize = BorderBottomSize;
				if (BorderBottomColor.HasValue)
					style.BorderBottomColor = BorderBottomColor;
				if (BorderBottomStyle.HasValue)
					style.BorderBottomStyle = BorderBottomStyle;
			}

			/// <summary>
			/// Parses a border shorthand of width, line style and colour separated by spaces, then
			/// stores the result on one side or, for Direction.None, on all four. "0.06pt solid
			/// #000000" gives width 0.06pt, Solid and black.
			/// </summary>
			public void ReadBorder(Direction type, string data)
			{
				Color? color = null;
				Measure size = null;
				DashStyle? dashStyle = null;

				// Width, line style and color separated by spaces
				string[] parts = data.Split(' ');
				// Split always returns at least one element, so the width is always read from the
				// first part.
				if (parts.Length != 0)
				{
					size = new Measure(parts[0]);
					if (parts.Length > 1)
					{
						// Only "dashed" and "dotted" are distinguished; every other line style,
						// such as double, becomes Solid.
						switch (parts[1])
						{
							case "dashed":
								dashStyle = DashStyle.Dash;
								break;
							case "dotted":
								dashStyle = DashStyle.Dot;
								break;
							default:
								dashStyle = DashStyle.Solid;
								break;
						}
					}

					// A colour without "#" is dropped by ProcessColor and the side's colour
					// becomes null.
					if (parts.Length > 2)
						color = ProcessColor(parts[2]);
				}

				// Assigning all three values also overwrites earlier values with null when a part
				// is missing.
				if (type == Direction.Left || type == Direction.None)
				{
					BorderLeftColor = color;
					BorderLeftSize = size;
					BorderLeftStyle = dashStyle;
				}

				if (type == Direction.Up || type == Direction.None)
				{
					BorderTopColor = color;
					BorderTopSize = size;
					BorderTopStyle = dashStyle;
				}

				if (type == Direction.Right || type == Direction.None)
				{
					BorderRightColor = color;
					BorderRightSize = size;
					BorderRightStyle = dashStyle;
				}

				if (type == Direction.Down || type == Direction.None)
				{
					BorderBottomColor = color;
					BorderBottomSize = size;
					BorderBottomStyle = dashStyle;
				}
			}

			public CellStyle ParentStyle { get; set; }

			public CellFormat Format { get; set; }

			/// <summary>
			/// A nonzero Id is copied onto the target style; zero means none.
			/// </summary>
			public int Id { get; set; }

			public Color? TextColor { get; set; }

			public string FontName { get; set; }

			/// <summary>
			/// Zero means no size was read, and ApplyTo leaves the target's size unchanged.
			/// </summary>
			public double FontSize { get; set; }

			public string FontWeight { get; set; }

			public bool FontItalic { get; set; }

			public bool FontUnderline { get; set; }

			public bool FontStrikeout { get; set; }

			public bool Wrap { get; set; }

			public Color? FillColor { get; set; }

			public HorizontalAlignment? HorizontalAlignment { get; set; }

			public VerticalAlignment? VerticalAlignment { get; set; }
		}

		/// <summary>
		/// Holds a row height read from a row style; a null height leaves the target untouched.
		/// </summary>
		internal class RowStyle
		{
			public void ApplyTo(Row row)
			{
				if (Height != null)
					row.Height = Height;
			}

			public void ApplyTo(RowRange rowRange)
			{
				if (Height != null)
					rowRange.Style.Height = Height;
			}

			public Measure Height { get; set; }
		}

		/// <summary>
		/// Holds a column width read from a column style; a null width leaves the target untouched.
		/// </summary>
		internal class ColumnStyle
		{
			public void ApplyTo(Column column)
			{
				if (Width != null)
					column.Width = Width;
			}

			public void ApplyTo(ColumnRange columnRange)
			{
				if (Width != null)
					columnRange.Style.Width = Width;
			}

			public Measure Width { get; set; }
		}

		/// <summary>
		/// Parsed chart style properties. One instance can be applied to several chart parts; each
		/// ApplyTo call routes every set property to the member that matches the part, and parts
		/// without such a member are skipped.
		/// </summary>
		internal class ChartStyle
		{
			public XElement temp;

			/// <summary>
			/// Series receive only line and fill settings; fonts and axis scale are ignored here.
			/// </summary>
			public void ApplyTo(IxvoTran.Spreadsheet.Charts.Series series)
			{
				if (LineColor.HasValue)
					series.LineColor = LineColor.Value;

				if (LineWidth != null)
					series.LineSize = LineWidth;

				if (LineStyle.HasValue)
					series.LineStyle = LineStyle;

				if (FillColor.HasValue)
					series.Fill = new IxvoTran.Drawing.SolidBrush(FillColor.Value);
			}

			/// <summary>
			/// Routes each set property to the matching member of the chart for the given part.
			/// Font properties reach the chart, title, legend and axis titles; fills reach the
			/// chart, plot area and legend; line settings reach the chart, plot area, legend and
			/// both axes.
			/// </summary>
			public void ApplyTo(Chart chart, ChartPart part)
			{
				if (FontName != null)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.FontName = FontName;
							break;
						case ChartPart.Title:
							chart.TitleFontName = FontName;
							break;
						case ChartPart.Legend:
							chart.LegendFontName = FontName;
							break;
						case ChartPart.AxisX:
							chart.XAxisSettings.TitleFontName = FontName;
							break;
						case ChartPart.AxisY:
							chart.YAxisSettings.TitleFontName = FontName;
							break;
					}
				}

				if (FontSize.HasValue)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.FontSize = FontSize.Value;
							break;
						case ChartPart.Title:
							chart.TitleFontSize = FontSize;
							break;
						case ChartPart.Legend:
							chart.LegendFontSize = FontSize;
							break;
						case ChartPart.AxisX:
							chart.XAxisSettings.TitleFontSize = FontSize;
							break;
						case ChartPart.AxisY:
							chart.YAxisSettings.TitleFontSize = FontSize;
							break;
					}
				}

				if (FontWeight != null)
				{
					bool bold = FontWeight == "bold";
					switch (part)
					{
						case ChartPart.Chart:
							chart.FontBold = bold;
							break;
						case ChartPart.Title:
							chart.TitleFontBold = bold;
							break;
						case ChartPart.Legend:
							chart.LegendFontBold = bold;
							break;
						case ChartPart.AxisX:
							chart.XAxisSettings.TitleFontBold = bold;
							break;
						case ChartPart.AxisY:
							chart.YAxisSettings.TitleFontBold = bold;
							break;
					}
				}

				if (FontStyle != null)
				{
					bool italic = FontStyle == "italic";
					switch (part)
					{
						case ChartPart.Chart:
							chart.FontItalic = italic;
							break;
						case ChartPart.Title:
							chart.TitleFontItalic = italic;
							break;
						case ChartPart.Legend:
							chart.LegendFontItalic = italic;
							break;
						case ChartPart.AxisX:
							chart.XAxisSettings.TitleFontItalic = italic;
							break;
						case ChartPart.AxisY:
							chart.YAxisSettings.TitleFontItalic = italic;
							break;
					}
				}

				// A style with a symbol applied to the whole chart switches it to a line chart
				// with marks.
				if (Symbol != null && part == ChartPart.Chart)
					chart.Type = ChartType.LineMarks;

				// Text colour is applied only to the chart, title and legend; axis parts keep
				// theirs.
				if (TextColor.HasValue)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.TextColor = TextColor.Value;
							break;
						case ChartPart.Title:
							chart.TitleTextColor = TextColor.Value;
							break;
						case ChartPart.Legend:
							chart.LegendTextColor = TextColor.Value;
							break;
					}
				}

				if (FillColor.HasValue)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.Fill = new IxvoTran.Drawing.SolidBrush(FillColor.Value);
							break;
						case ChartPart.PlotArea:
							chart.PlotFill = new IxvoTran.Drawing.SolidBrush(FillColor.Value);
							break;
						case ChartPart.Legend:
							chart.LegendFill = new IxvoTran.Drawing.SolidBrush(FillColor.Value);
							break;
					}
				}

				if (LineStyle.HasValue)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.LineStyle = LineStyle;
							break;
						case ChartPart.PlotArea:
							chart.PlotBorderStyle = LineStyle;
							break;
						case ChartPart.Legend:
							chart.LegendBorderStyle = LineStyle;
							break;
						case ChartPart.AxisX:
						case ChartPart.AxisY:
							chart.AxisStyle = LineStyle;
							break;
					}
				}

				if (LineWidth != null)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.LineSize = LineWidth;
							break;
						case ChartPart.PlotArea:
							chart.PlotBorderSize = LineWidth;
							break;
						case ChartPart.Legend:
							chart.LegendBorderSize = LineWidth;
							break;
						case ChartPart.AxisX:
						case ChartPart.AxisY:
							chart.AxisSize = LineWidth;
							break;
					}
				}

				if (LineColor.HasValue)
				{
					switch (part)
					{
						case ChartPart.Chart:
							chart.LineColor = LineColor.Value;
							break;
						case ChartPart.PlotArea:
							chart.PlotBorderColor = LineColor.Value;
							break;
						case ChartPart.Legend:
							chart.LegendBorderColor = LineColor.Value;
							break;
						case ChartPart.AxisX:
						case ChartPart.AxisY:
							chart.AxisColor = LineColor.Value;
							break;
					}
				}

				if (part == ChartPart.AxisX)
				{
					// Axis scale values are written even when null, so an axis style without them
					// clears earlier settings.
					chart.XAxisSettings.Minimum = Minimum;
					chart.XAxisSettings.Maximum = Maximum;
					chart.XAxisSettings.MajorUnit = MajorUnit;
					// The minor unit is derived as range divided by divisor; minimum 0, maximum
					// 100 and divisor 5 give 20.
					if (MinorUnitDivisor.HasValue && Maximum.HasValue && Minimum.HasValue)
						chart.XAxisSettings.MinorUnit = (Maximum - Minimum) / MinorUnitDivisor;
				}

				if (part == ChartPart.AxisY)
				{
					chart.YAxisSettings.Minimum = Minimum;
					chart.YAxisSettings.Maximum = Maximum;
					chart.YAxisSettings.MajorUnit = MajorUnit;
					if (MinorUnitDivisor.HasValue && Maximum.HasValue && Minimum.HasValue)
						chart.YAxisSettings.MinorUnit = (Maximum - Minimum) / MinorUnitDivisor;
				}
			}

			public int Id { get; set; }

			public Measure LineWidth { get; set; }

			public Color? LineColor { get; set; }

			public DashStyle? LineStyle { get; set; }

			public Color? TextColor { get; set; }

			public Color? FillColor { get; set; }

			public string Symbol { get; set; }

			/// <summary>
			/// Stays at the enum default when the style has no chart:vertical attribute.
			/// </summary>
			public Orientation Orientation { get; set; }

			public bool Stacked { get; set; }

			public bool Exploded { get; set; }

			public double? Minimum { get; set; }

			public double? Maximum { get; set; }

			public double? MajorUnit { get; set; }

			public double? MinorUnitDivisor { get; set; }

			public string FontName { get; set; }

			public double? FontSize { get; set; }

			public string FontStyle { get; set; }

			public string FontWeight { get; set; }
		}

		/// <summary>
		/// Holds a number format string assembled from an OpenDocument data style; ApplyTo sets it
		/// only when it is not empty.
		/// </summary>
		internal class CellFormat
		{
			public void ApplyTo(IStyle style)
			{
				if (!string.IsNullOrEmpty(Format))
					style.Format = Format;
			}

			/// <summary>
			/// A part counts as long only when number:style is exactly "long".
			/// </summary>
			private static bool IsLong(XElement partE)
			{
				XAttribute styleAtt = partE.Attribute(oNsNumber + "style");
				return styleAtt != null && styleAtt.Value == "long";
			}

			/// <summary>
			/// Translates a data style element into a format string by appending one token per
			/// child element in order. Date and time styles are handled separately and return
			/// early; other styles build digits, text, currency symbols and mapped sub-formats.
			/// </summary>
			public static CellFormat Load(XElement element, Dictionary<string, CellFormat> cellFormats)
			{
				CellFormat cellFormat = new CellFormat();
				// Starting from an empty string lets every part append with +=.
				cellFormat.Format = "";

				// Date and time formats
				if (element.Name == oNsNumber + "date-style" || element.Name == oNsNumber + "time-style")
				{
					// Date and time parts are concatenated without separators; separators come
					// from number:text children, so year long, "-", month long, "-", day long
					// gives "yyyy-mm-dd".
					string part = "";
					foreach (XElement partE in element.Elements())
					{
						if (partE.Name == oNsNumber + "year")
						{
							part = IsLong(partE) ? "yyyy" : "yy";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "month")
						{
							// Textual months use names: long gives "mmmm", short "mmm"; numeric
							// months give "mm" or "m".
							XAttribute textualAtt = partE.Attribute(oNsNumber + "textual");
							bool textual = textualAtt != null && textualAtt.Value == "true";
							if (IsLong(partE))
								part = textual ? "mmmm" : "mm";
							else
								part = textual ? "mmm" : "m";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "day")
						{
							part = IsLong(partE) ? "dd" : "d";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "hours")
						{
							part = IsLong(partE) ? "hh" : "h";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "minutes")
						{
							// Minutes use the same "mm" or "m" tokens as numeric months.
							part = IsLong(partE) ? "mm" : "m";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "seconds")
						{
							part = IsLong(partE) ? "ss" : "s";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "day-of-week")
						{
							part = IsLong(partE) ? "dddd" : "ddd";
							cellFormat.Format += part;
						}
						else if (partE.Name == oNsNumber + "am-pm")
						{
							cellFormat.Format += "AM/PM";
						}
						else if (partE.Name == oNsNumber + "text")
						{
							// Literal text is appended as written, without quoting.
							cellFormat.Format += partE.Value;
						}
					}

					return cellFormat;
				}

				// Number, currency, percentage and text formats
				foreach (XElement partE in element.Elements())
				{
					if (partE.Name == oNsNumber + "number")
					{
						// Reads minimum integer digits, decimal places and grouping for one number
						// part; missing attributes count as 0 or false.
						int integerDigits = 0;
						int decimalPlaces = 0;
						bool grouping = false;
						string number = "";

						XAttribute integerAtt = partE.Attribute(oNsNumber + "min-integer-digits");
						if (integerAtt != null)
							integerDigits = int.Parse(integerAtt.Value, CultureInfo.InvariantCulture);

						XAttribute decimalAtt = partE.Attribute(oNsNumber + "decimal-places");
						if (decimalAtt != null)
							decimalPlaces = int.Parse(decimalAtt.Value, CultureInfo.InvariantCulture);

						XAttribute groupingAtt = partE.Attribute(oNsNumber + "grouping");
						if (groupingAtt != null)
							grouping = bool.Parse(groupingAtt.Value);

						// With grouping at least four digit places are written so one comma fits
						// in.
						int digits = integerDigits;
						if (grouping && digits < 4)
							digits = 4;

						// Digits are built right to left, "0" for required and "#" for optional
						// places, and a comma goes in after the third. With 1 integer digit and
						// grouping: "0", "#0", "##0", ",##0", then "#,##0".
						for (int i = 0; i < digits; i++)
						{
							number = (i < integerDigits ? "0" : "#") + number;
							if (grouping && i == 2)
								number = "," + number;
						}

						// Decimal places append "." and that many zeros; adding 2 places to
						// "#,##0" gives "#,##0.00".
						if (decimalPlaces > 0)
						{
							number += ".";
							for (int i = 0; i < decimalPlaces; i++)
								number += "0";
						}

						cellFormat.Format += number;
					}
					else if (partE.Name == oNsNumber + "text")
					{
						cellFormat.Format += partE.Value;
					}
					else if (partE.Name == oNsNumber + "currency-symbol")
					{
						// The currency symbol is wrapped as "[$" + symbol + "]" and appended at
						// its position among the parts.
						cellFormat.Format = cellFormat.Format + "[$" + partE.Value + "]";
					}
					else if (partE.Name == oNsStyle + "map")
					{
						// A map prepends the referenced format and a ";" to what has been built so
						// far; a map to a format "0.00" turns the current text into "0.00;"
						// followed by it. Unknown names are ignored.
						XAttribute mapStyleAtt = partE.Attribute(oNsStyle + "apply-style-name");
						if (mapStyleAtt != null && cellFormats.ContainsKey(mapStyleAtt.Value))
							cellFormat.Format = cellFormats[mapStyleAtt.Value].Format + ";" + cellFormat.Format;
					}
				}

				return cellFormat;
			}

			/// <summary>
			/// An empty string means no format, and ApplyTo leaves the target's format unchanged.
			/// </summary>
			public string Format { get; set; }
		}

		#endregion Style classes
	}
}
