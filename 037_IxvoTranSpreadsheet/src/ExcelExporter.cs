/*
 * Exports a Workbook to an XLSX file. It writes an embedded template package to the target path,
 * extracts it into a scratch folder beside it, rewrites the XML parts with LINQ to XML, then zips
 * the folder back over the target and deletes the folder. Export resets the per-export state
 * (shared-string, format and style dictionaries, and the font, fill and border lists) and calls
 * export, which handles worksheets in order. For each sheet, styles of the row, column and cell
 * regions are registered first, which sets each style's Index. Shared strings are collected next,
 * and only then is the sheet XML written, because cells refer to both by index. Cells with
 * comments or hyperlinks are gathered while the sheet is written; their parts, and drawing parts,
 * follow and share running counters for rId values and file numbers. Fonts, fills and borders
 * gathered across all sheets reach styles.xml only at the end, in logicalRowDoc.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using IxvoTran.Spreadsheet.Charts;
using IxvoTran.Spreadsheet.Expressions;

using Archive = IxvoTran.Zip.Archive;
using Brush = IxvoTran.Drawing.Brush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// This class allows to export workbooks to the XLSX file format.
	/// </summary>
	public class ExcelExporter
	{
		/// <summary>
		/// Backing field for View. When it is not null, export switches the view's active worksheet
		/// to each sheet in turn to read its selection, then restores the original one.
		/// </summary>
		private WorkbookView wbView;
		/// <summary>
		/// Gets or sets the workbook view associated with the exported workbook.
		/// </summary>
		public WorkbookView View
		{
			get
			{
				return wbView;
			}

			set
			{
				wbView = value;
			}
		}

		/// <summary>
		/// Matches a sheet name without spaces, an exclamation mark and two row numbers, such as
		/// "Data!3:7", capturing sheet, row and row2.
		/// </summary>
		static Regex selectFullRows = new Regex("^(?<sheet>[^ ]+)!(?<row>\\d+):(?<row2>\\d+)$", RegexOptions.Compiled);
		/// <summary>
		/// Matches a sheet name without spaces, an exclamation mark and two column tokens of word
		/// characters, such as "Data!B:D", capturing sheet, column and column2.
		/// </summary>
		static Regex selectFullColumns = new Regex("^(?<sheet>[^ ]+)!(?<column>(\\w|\\d)+):(?<column2>(\\w|\\d)+)$", RegexOptions.Compiled);

		/// <summary>
		/// Archive opened on the freshly written template copy; it is extracted and then closed
		/// before the same path is recreated as the output package.
		/// </summary>
		Archive outZip;
		Workbook document;
		/// <summary>
		/// Folder of the target file; the scratch folder subDir is derived from it, so the target
		/// folder must be writable.
		/// </summary>
		string directory;
		/// <summary>
		/// Scratch folder holding the extracted package while its parts are edited; export deletes
		/// it recursively once the package is rebuilt.
		/// </summary>
		string subDir;
		/// <summary>
		/// XML of the worksheet currently being written. saveStyle, saveDataValidation,
		/// saveDrawings, saveComments, saveHLinks and saveAutoFilter all insert into it, so it must
		/// be loaded for a sheet before that sheet's styles are registered.
		/// </summary>
		XDocument sheetDocument;
		XDocument contentTypesDoc;
		XDocument stylesDoc;
		/// <summary>
		/// Plain shared string to its index in sharedStrings.xml. It shares one index space with
		/// textResultsDic: each new entry takes the sum of both counts, which equals the position
		/// of the si element appended at that moment.
		/// </summary>
		Dictionary<string, int> sharedStringsDic;
		/// <summary>
		/// Rich text, keyed together with the cell that owns it, to its shared-string index. The
		/// cell is part of the key because the run fonts fall back to that cell's style.
		/// </summary>
		Dictionary<Pair<FormattedText, Cell>, int> textResultsDic;
		/// <summary>
		/// Differential formats used by conditional formatting, mapped to their zero-based position
		/// in the dxfs element.
		/// </summary>
		Dictionary<Dxf, int> difDic;
		/// <summary>
		/// Cell formats mapped to their position in cellXfs. New entries get count + 1, so the
		/// first one written gets 1 and position 0 stays with the xf already present in the
		/// template.
		/// </summary>
		Dictionary<Xf, int> xfDic;
		/// <summary>
		/// Number format code to numFmtId. Export seeds it with "General" at 164, so the first
		/// format added gets 164 + 1 = 165, the next 166, and so on.
		/// </summary>
		Dictionary<string, int> formatDic;
		/// <summary>
		/// Distinct fonts, fills and borders collected from every registered style across all
		/// sheets. A style's id is its position in the list plus the matching ind offset, and
		/// logicalRowDoc writes the lists in the same order.
		/// </summary>
		List<ExcelFont> fonts;
		List<ExcelFill> fills;
		List<ExcelBorder> borders;
		/// <summary>
		/// Worksheet active in the view when export began; it decides which sheet gets tabSelected
		/// and is restored at the end of Export.
		/// </summary>
		Worksheet wsSelected;
		/// <summary>
		/// Cells with an annotation, gathered by saveWorksheetXml for the current sheet and
		/// consumed by saveComments; it is reset for each worksheet.
		/// </summary>
		List<Cell> resComments;
		/// <summary>
		/// Cells with a hyperlink, gathered by saveWorksheetXml for the current sheet and consumed
		/// by saveHLinks; it is reset for each worksheet.
		/// </summary>
		List<Cell> resHLinks;

		/// <summary>
		/// Offset added to a font's list position to get its fontId. It is 0 because logicalRowDoc
		/// clears the fonts element and writes the list from the start, default font first.
		/// </summary>
		int indFonts;
		/// <summary>
		/// Offset for fillId. logicalRowDoc appends fills after the entries already in the
		/// template's fills element, so this must equal how many that element holds.
		/// </summary>
		int indFills = 2;
		/// <summary>
		/// Offset for borderId. As with fills, collected borders are appended after the template's
		/// existing border entries.
		/// </summary>
		int indBorders = 1;
		/// <summary>
		/// Workbook-wide number for drawing, comments and VML file names. saveDrawings advances it
		/// once per drawing part and saveComments twice, so no two parts share a name.
		/// </summary>
		int relCount = 1;
		/// <summary>
		/// Workbook-wide number shared by images and charts, so an image and a chart never get the
		/// same file number.
		/// </summary>
		int objectIndex = 1;

		private static XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		private static XNamespace drw = "http://schemas.openxmlformats.org/drawingml/2006/main";
		private static XNamespace pRelationType = "http://schemas.openxmlformats.org/package/2006/relationships";
		private static XNamespace rels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		private static XNamespace xdr = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
		private static XNamespace cht = "http://schemas.openxmlformats.org/drawingml/2006/chart";
		private static XNamespace chartRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/chart";
		private static XNamespace relType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
		private static XNamespace sharedStringsRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings";
		private static XNamespace cmtRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments";
		private static XNamespace drawingRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/drawing";
		private static XNamespace imgeRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";
		private static XNamespace hlinkRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink";
		private static XNamespace vmlDrawingRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/vmlDrawing";
		private static XNamespace contentTypes = "http://schemas.openxmlformats.org/package/2006/content-types";
		private static XNamespace xlm = "urn:schemas-microsoft-com:office:excel";
		private static XNamespace vml = "urn:schemas-microsoft-com:vml";

		/// <summary>
		/// Exports workbook to Excel (xlsx) file.
		/// </summary>
		/// <param name="workbook">Workbook to export.</param>
		/// <param name="filePath">Path of the file to export.</param>
		public void Export(Workbook workbook, string filePath)
		{
			// Per-export state is reset here, so one exporter instance can run several exports in
			// a row.
			document = workbook;

			directory = Path.GetDirectoryName(filePath);

			sharedStringsDic = new Dictionary<string, int>();
			textResultsDic = new Dictionary<Pair<FormattedText, Cell>, int>();
			difDic = new Dictionary<Dxf, int>();
			xfDic = new Dictionary<Xf, int>();

			formatDic = new Dictionary<string, int>();
			// Seeding "General" makes later formats start at 165 and lets conditional formats
			// using "General" reuse 164 instead of adding a duplicate numFmt.
			formatDic.Add("General", 164);

			fonts = new List<ExcelFont>();
			fills = new List<ExcelFill>();
			borders = new List<ExcelBorder>();

			// Position 0 of the font list is the workbook's default style font, matching indFonts
			// = 0 and the xf entries that use fontId 0.
			ExcelFont defaultFont = new ExcelFont();
			defaultFont.FontName = Style.DefaultStyle.FontName;
			defaultFont.FontSize = Style.DefaultStyle.FontSize;

			// Bold and italic are copied only when true, so the default font carries no explicit
			// false flags.
			if (Style.DefaultStyle.FontBold.GetValueOrDefault())
			{
				defaultFont.FontBold = Style.DefaultStyle.FontBold;
			}

			if (Style.DefaultStyle.FontItalic.GetValueOrDefault())
			{
				defaultFont.FontItalic = Style.DefaultStyle.FontItalic;
			}

			defaultFont.TextColor = Style.DefaultStyle.TextColor;

			fonts.Add(defaultFont);

			if (View != null)
			{
				this.wsSelected = View.ActiveWorksheet;
			}

			// Export changes View.ActiveWorksheet once per sheet. Undo is turned off for that time
			// and restored in finally, even when export throws.
			bool undoState = workbook.UndoEnabled;
			workbook.UndoEnabled = false;	// needed as the selected worksheet is changed multiple times cannot be reverted
			try
			{
				export(filePath);
			}
			finally
			{
				workbook.UndoEnabled = undoState;
			}

			// Puts back the worksheet that was active before export, since saveWorksheetXml left
			// the last exported sheet active.
			if (wsSelected != null)
			{
				View.ActiveWorksheet = wsSelected;
			}
		}
		
		private void export(string filePath)
		{
			// Scratch folder named "_" inside the target's folder; every part path below is built
			// from it with forward slashes.
			subDir = directory + "/_";

			// The embedded template package becomes the starting content of the target file.
			// FileMode.Create overwrites any existing file at that path.
			using (Stream stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.base.xlsx"))
			{
				byte[] templateBuffer = new byte[stream.Length];
				stream.Read(templateBuffer, 0, templateBuffer.Length);

				using (BinaryWriter writer = new BinaryWriter(File.Open(filePath, FileMode.Create)))
				{
					writer.Write(templateBuffer);
				}
			}

			// The template is extracted so parts can be loaded and saved as plain files. The
			// archive is closed only at the end, just before the path is rebuilt.
			outZip = Archive.Open(filePath);
			outZip.ExtractAll(subDir);

			string folder = subDir + "/xl/worksheets/";

			stylesDoc = null;
			XDocument sharedStringsDoc = null;
			XDocument workbookRelsDoc = null;
			XDocument workbookDoc = null;
			XDocument sheetRelsDoc = null;

			using (FileStream excelFile = File.Open(subDir + "/xl/styles.xml", FileMode.Open, FileAccess.ReadWrite))
			{
				stylesDoc = Utilities.XDocumentLoad(excelFile);
			}
			using (FileStream excelFile = File.Open(subDir + "/xl/sharedStrings.xml", FileMode.Open, FileAccess.ReadWrite))
			{
				sharedStringsDoc = Utilities.XDocumentLoad(excelFile);
			}

			// The template's shared strings are dropped; saveSharedStringsXml refills the root so
			// that indices start at 0.
			sharedStringsDoc.Root.RemoveAll();

			using (FileStream excelFile = File.Open(subDir + "/xl/workbook.xml", FileMode.Open, FileAccess.ReadWrite))
			{
				workbookDoc = Utilities.XDocumentLoad(excelFile);
			}

			// The template's sheets list is emptied and one sheet element per worksheet is added
			// below. The element must exist in the template.
			XElement sheets = workbookDoc.Root.Elements(main + "sheets").FirstOrDefault();
			sheets.RemoveAll();

			using (FileStream excelFile = File.Open(subDir + "/[Content_Types].xml", FileMode.Open, FileAccess.ReadWrite))
			{
				contentTypesDoc = Utilities.XDocumentLoad(excelFile);
			}
			using (FileStream excelFile = File.Open(subDir + "/xl/_rels/workbook.xml.rels", FileMode.Open, FileAccess.ReadWrite))
			{
				workbookRelsDoc = Utilities.XDocumentLoad(excelFile);
			}

			// All workbook relationships are removed; worksheet relationships take rId1 to rIdN,
			// and styles and sharedStrings are re-added after the loop with the next two ids.
			workbookRelsDoc.Root.RemoveAll();

			int rId = 1;

			// The template's sheet1.xml is copied to sheet2.xml, sheet3.xml and so on, so every
			// worksheet starts from the same base XML before it is loaded and rewritten.
			for (int i = 0; i < document.Worksheets.Count; i++)
			{
				string otype = String.Format("sheet{0}.xml", i + 1);
				if (i > 0)
				{
					File.Copy(folder + "sheet1.xml", folder + otype, true);
				}
			}

			for (int i = 0; i < document.Worksheets.Count; i++)
			{
				Worksheet worksheet = document.Worksheets[i];

				// Worksheet i gets rId(i+1) because rId starts at 1 and rises once per sheet; with
				// three sheets, styles and sharedStrings later get rId4 and rId5.
				string relId = String.Format("rId{0}", rId++);
				string file = String.Format("sheet{0}.xml", i + 1);

				// Fresh lists per sheet, filled while cells are written and read just below to
				// decide whether this sheet needs its own relationships part.
				resComments = new List<Cell>();
				resHLinks = new List<Cell>();

				string name = worksheet.Name;
				// Names longer than 30 characters are cut to their first 30; nothing here prevents
				// two names from ending up equal.
				if (name.Length > 30)
				{
					name = name.Substring(0, 30);
				}

				XElement sheet = new XElement(
					main + "sheet",
					new XAttribute("sheetId", (i + 1)),
					new XAttribute("state", (worksheet.Visible ? "visible" : "hidden")),
					new XAttribute(rels + "id", relId),
					new XAttribute("name", name)
					);

				sheets.Add(sheet);

				XElement xef;
				xef = new XElement(pRelationType + "Relationship",
					new XAttribute("Id", relId),
					new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"),
					new XAttribute("Target", "worksheets/" + file)
					);

				workbookRelsDoc.Root.Add(xef);

				// The template already declares sheet1.xml in [Content_Types].xml, so only the
				// copied sheets need an Override entry.
				if (i > 0)
				{
					xef = new XElement(contentTypes + "Override",
						new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"),
						new XAttribute("PartName", "/xl/worksheets/" + file));
					contentTypesDoc.Root.Add(xef);
				}

				using (FileStream excelFile = File.Open(folder + file, FileMode.Open, FileAccess.ReadWrite))
				{
					sheetDocument = Utilities.XDocumentLoad(excelFile);
				}

				// Row, column and cell styles are registered in this order before the sheet XML is
				// written. saveStyle sets each style's Index, which becomes the s and style
				// attributes, and appends any validation and conditional formatting to
				// sheetDocument.
				IEnumerable<PlainRegion> rowRegions = worksheet.Styles.GetRowRegions();
				saveXfsXml(stylesDoc, worksheet, rowRegions);

				IEnumerable<PlainRegion> colRegions = worksheet.Styles.GetColumnRegions();
				saveXfsXml(stylesDoc, worksheet, colRegions);

				IEnumerable<PlainRegion> cellRegions = worksheet.Styles.GetCellRegions();
				saveXfsXml(stylesDoc, worksheet, cellRegions);

				// The shared-strings part is saved after every sheet. The dictionaries accumulate
				// across sheets, so each save holds all strings seen so far.
				saveSharedStringsXml(sharedStringsDoc, worksheet);
				sharedStringsDoc.Save(subDir + "/xl/sharedStrings.xml");

				saveWorksheetXml(sheetDocument, worksheet, cellRegions, rowRegions);

				// A sheet relationships part is needed only when it has drawing objects, comments
				// or hyperlinks; resComments and resHLinks are only filled by saveWorksheetXml
				// just above.
				if (System.Linq.Enumerable.Count(document.Worksheets[i].Drawing.Objects) > 0 
					|| resComments.Count > 0 || resHLinks.Count > 0)
				{
					if (!Directory.Exists(folder + "_rels/"))
					{
						Directory.CreateDirectory(folder + "_rels/");
					}
					// The workbook relationships file is copied only as an XML shell with the
					// right root; its entries are removed right after loading.
					File.Copy(subDir + "/xl/_rels/workbook.xml.rels", folder + "_rels/" + file + ".rels", true);

					XElement part;
					part = new XElement(contentTypes + "Override",
						new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml"),
						new XAttribute("PartName", "/xl/worksheets/_rels/" + file + ".rels"));
					contentTypesDoc.Root.Add(part);

					using (FileStream excelFile = File.Open(folder + "_rels/" + file + ".rels", FileMode.Open, FileAccess.ReadWrite))
					{
						sheetRelsDoc = Utilities.XDocumentLoad(excelFile);
					}
					sheetRelsDoc.Root.RemoveAll();

					// One rId counter for this sheet's relationships, passed by reference so
					// drawings, then comments, then hyperlinks number their entries without gaps
					// or clashes.
					int drawCount = 1;
					if (System.Linq.Enumerable.Count(document.Worksheets[i].Drawing.Objects) > 0)
					{
						if (!Directory.Exists(subDir + "/xl/drawings"))
						{
							Directory.CreateDirectory(subDir + "/xl/drawings");
						}
						// The media folder is needed only for pictures; charts go to xl/charts,
						// which saveDrawings creates.
						if (System.Linq.Enumerable.Count(document.Worksheets[i].Drawing.Pictures) > 0 && !Directory.Exists(subDir + "/xl/media"))
						{
							Directory.CreateDirectory(subDir + "/xl/media");
						}

						// A sheet whose objects are neither pictures nor charts still gets the
						// drawings folder but no drawing part.
						if (Enumerable.Count(document.Worksheets[i].Drawing.Pictures) > 0 
							|| Enumerable.Count(document.Worksheets[i].Drawing.Charts) > 0)
							saveDrawings(sheetRelsDoc, worksheet, ref drawCount);
					}
					if (Enumerable.Count(resComments) > 0)
					{
						saveComments(sheetRelsDoc, worksheet, ref drawCount);
					}
					if (Enumerable.Count(resHLinks) > 0)
					{
						saveHLinks(sheetRelsDoc, worksheet, ref drawCount);
					}

					sheetRelsDoc.Save(folder + "_rels/" + file + ".rels");
				}

				// The sheet is saved only after the relationship-creating helpers, because they
				// also add drawing, legacyDrawing and hyperlinks elements to sheetDocument.
				sheetDocument.Save(folder + file);
			}

			XElement xeff;

			// Styles and shared strings are linked after the worksheets so their rIds follow the
			// sheet ids.
			xeff = new XElement(pRelationType + "Relationship",
				new XAttribute("Id", String.Format("rId{0}", rId++)),
				new XAttribute("Type", relType),
				new XAttribute("Target", "styles.xml")
				);
			workbookRelsDoc.Root.Add(xeff);

			xeff = new XElement(pRelationType + "Relationship",
				new XAttribute("Id", String.Format("rId{0}", rId++)),
				new XAttribute("Type", sharedStringsRelType),
				new XAttribute("Target", "sharedStrings.xml")
				);
			workbookRelsDoc.Root.Add(xeff);

			// Writes the collected fonts, fills and borders. This runs only after all sheets,
			// because any sheet can add to those lists and every recorded id points into them.
			logicalRowDoc(stylesDoc);
			exportNamedRanges(workbookDoc);

			// The view's active worksheet becomes the workbook's activeTab; bookViews and
			// workbookView are created when the template lacks them, with bookViews placed before
			// sheets.
			if (View != null)
			{
				XElement bookViews = workbookDoc.Root.Element(main + "bookViews");
				if (bookViews == null)
				{
					bookViews = new XElement(main + "bookViews");
					sheets.AddBeforeSelf(bookViews);
				}

				XElement workbookView = bookViews.Element(main + "workbookView");
				if (workbookView == null)
				{
					workbookView = new XElement(main + "workbookView");
					bookViews.Add(workbookView);
				}

				int index = document.Worksheets.IndexOf(View.ActiveWorksheet);
				workbookView.SetAttributeValue("activeTab", index);
			}

			stylesDoc.Save(subDir + "/xl/styles.xml");
			workbookDoc.Save(subDir + "/xl/workbook.xml");
			workbookRelsDoc.Save(subDir + "/xl/_rels/workbook.xml.rels");
			contentTypesDoc.Save(subDir + "/[Content_Types].xml");

			// The archive must be closed before Archive.Create writes the same path; the scratch
			// folder's contents then become the whole package.
			outZip.Close();

			Archive archive = Archive.Create(filePath);
			archive.AddFolder("", subDir);
			archive.Close();

			System.IO.Directory.Delete(subDir, true);
		}

		/// <summary>
		/// Writes each named range as a definedName whose text is the absolute form of its
		/// reference. The list is inserted after calcPr, so when workbook.xml has no calcPr
		/// element, no names are written.
		/// </summary>
		void exportNamedRanges(XDocument relDoc)
		{
			if (document.NamedRanges.Count > 0)
			{
				XElement ranges = new XElement(main + "definedNames");
				foreach (NamedRange nrange in document.NamedRanges)
				{
					XElement crange = new XElement(main + "definedName",
						new XAttribute("name", nrange.Name));
					crange.SetValue(nrange.CellRef.ToAbsolute().ToString());
					ranges.Add(crange);
				}

				XElement appSheets = relDoc.Root.Elements(main + "calcPr").FirstOrDefault();
				if (appSheets != null)
					appSheets.AddAfterSelf(ranges);
			}
		}

		/// <summary>
		/// Rewrites one worksheet's XML: column definitions, rows with their styled or filled
		/// cells, merged ranges, page breaks, frozen panes, zoom, selection and auto filter. It
		/// relies on style Index values set earlier by saveXfsXml and on shared-string indices from
		/// saveSharedStringsXml.
		/// </summary>
		void saveWorksheetXml(XDocument excelFile, Worksheet worksheet, IEnumerable<PlainRegion> cellRegions, IEnumerable<PlainRegion> rowRegions)
		{
			// Runs of columns with a shared style. getIndexElements fills gaps with unstyled runs
			// up to the last column, so the runs cover every column.
			var regs = getIndexElements(worksheet);

			if (regs.Count > 0)
			{
				// The template's cols element is emptied and rebuilt from the runs; it must exist
				// in the template.
				XElement cols = excelFile.Root.Elements(main + "cols").FirstOrDefault();
				cols.RemoveAll();

				foreach (var reg in regs)
				{
					XElement col = new XElement(main + "col");

					// Gap runs have a null Style, and such runs get only the default width and
					// their min and max.
					ColumnStyle style = (ColumnStyle)reg.Style;

					bool secondWidth = false;

					if (style != null)
					{
						if (style != null && style.Index != 0)
						{
							col.Add(
								new XAttribute("style", style.Index)
							);
						}

						// A custom width is written only when it differs from the sheet default;
						// getWidth turns it into character units of the default font.
						if (style.Width != null && style.Width != worksheet.DefaultColumnWidth)
						{
							col.Add(
								new XAttribute("customWidth", 1),
								new XAttribute("width", Converter.FromDouble(getWidth(style.Width, style)))
							);
							secondWidth = true;
						}

						col.Add(
							new XAttribute("hidden", style.IsHidden.GetValueOrDefault() ? "1" : "0"),
							new XAttribute("collapsed", reg.IsCollapsed ? "1" : "0")
							);

						if (style.OutlineLevel.HasValue)
						{
							col.Add(
								new XAttribute("outlineLevel", style.OutlineLevel.Value)
							);
						}
					}

					// Every col element ends up with a width: the style's own when it was custom,
					// otherwise the sheet default width converted the same way.
					if (!secondWidth)
					{
						col.Add(new XAttribute("width",
							Converter.FromDouble(getWidth(worksheet.DefaultColumnWidth, new ColumnStyle(worksheet))))
						);
					}

					// Min and max in RegInfo are already 1-based and inclusive, as col elements
					// need.
					col.Add(
						new XAttribute("min", reg.Min),
						new XAttribute("max", reg.Max)
					);

					cols.Add(col);
				}
			}

			XElement sheetData = excelFile.Root.Element(main + "sheetData");
			// All template rows are discarded; only rows found below are written.
			sheetData.RemoveAll();

			// columns holds the row index of every stored cell, and rows the index of every stored
			// row; both are unioned below into the set of rows to write.
			var columns = System.Linq.Enumerable.Select(worksheet.CellStorage, delegate(CellStorage c) { return c.Row; });
			var rows = System.Linq.Enumerable.Select(worksheet.RowStorage, delegate(RowStorage r) { return r.Index; });

			List<int> addedRows = new List<int>();
			// Rows whose style differs from the default must be written even when empty, so every
			// index in such a region is added. Segment ends come in pairs, start then end
			// exclusive: ends at 3 and 6 add rows 3, 4 and 5.
			foreach (PlainRegion reg in rowRegions)
			{
				RowStyle style = reg.Data as RowStyle;
				if (!isSheetDefaultRow(style))
				{
					ScanLine scanLine = reg.ScanLines[0];
					for (int i = 0; i < scanLine.SegmentEnds.Count; i += 2)
					{
						int min = scanLine.SegmentEnds[i].Pos;
						while (min < scanLine.SegmentEnds[i + 1].Pos)
							addedRows.Add(min++);
					}
				}
			}

			// Union of stored rows, rows with stored cells and styled rows, made distinct and
			// ascending, so row elements come out in increasing r order.
			rows = System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Union(System.Linq.Enumerable.Union(rows, columns), addedRows)), delegate(int r) {return r;});
			// Row index to the column indices of its stored cells; getColumnsActual looks rows up
			// here.
			var columnGroups = System.Linq.Enumerable.ToDictionary<IGrouping<int, int>, int>(System.Linq.Enumerable.GroupBy<CellStorage, int, int>(worksheet.CellStorage, delegate(CellStorage c) {return c.Row;}, delegate(CellStorage c) {return c.Column;}), delegate(IGrouping<int, int> g) {return g.Key;});

			XName rowName = main + "row";
			XName cellName = main + "c";

			foreach (int rowNumber in rows)
			{
				// Row indices are 0-based here, so r is rowNumber + 1: row 0 becomes r="1".
				Row row = worksheet.Rows[rowNumber];

				XElement xrow;
				xrow = new XElement(rowName,
						new XAttribute("r", rowNumber + 1)
						);

				// hidden is written only when the row style sets it either way; an unset value
				// writes no attribute.
				if (row.Style.IsHidden.HasValue)
				{
					xrow.Add(
						new XAttribute("hidden", row.Style.IsHidden.Value ? "1" : "0")
					);
				}

				// Custom heights are written in points with customHeight=1 so the height is
				// applied.
				if (row.Style.Height != null)
				{
					xrow.Add(
						new XAttribute("ht", Converter.FromDouble(getHeight(row.Style.Height, row.Style))),
						new XAttribute("customHeight", 1)
						);
				}

				int? level = row.Style.OutlineLevel;
				if (level.HasValue)
					xrow.Add(
						new XAttribute("outlineLevel", level.Value)
					);
				if (row.IsCollapsed)
					xrow.Add(
						new XAttribute("collapsed", "1")
					);

				// The s attribute comes from the Index that saveXfsXml set on the row style; 0
				// means the default xf and is left out.
				RowStyle style = worksheet.Styles.GetRowStyle(rowNumber);
				if (style != null && style.Index != 0)
				{
					xrow.Add(
						new XAttribute("s", style.Index)
					);

					// customFormat is added only when the row style differs from the default
					// style.
					if (!Style.DefaultStyle.Equals(style))
					{
						xrow.Add(
							new XAttribute("customFormat", 1)
						);
					}
				}

				// Columns of stored cells plus columns covered by cell-style regions in this row,
				// sorted and distinct, so styled empty cells are written too.
				var columnsActual = getColumnsActual(rowNumber, worksheet, columnGroups, cellRegions);
				foreach (int columnNumber in columnsActual)
				{
					// Columns from 1024 on are skipped entirely, including their comments and
					// hyperlinks.
					if (columnNumber < 1024) 
					{
						Cell cell = worksheet.Cells[columnNumber, rowNumber];
						CellStorage cs = worksheet.CellStorage[columnNumber, rowNumber];

						// getCellStyle can register a derived style for hyperlink cells and for
						// text values starting with "#"; the returned style's Index is the one
						// written.
						IStyle stylei = getCellStyle(cell, worksheet, cellRegions);
						bool customStyle = stylei != null && stylei.Index != 0;

						// A c element is written only when the cell has data or a style index
						// other than 0.
						if ((cell.Data != null) || customStyle)
						{
							XElement xcell = new XElement(
								cellName,
								new XAttribute("r", String.Format("{0}{1}", CellIndex.GetColumnLetter(columnNumber), rowNumber + 1))
							);

							if (customStyle)
							{
								xcell.Add(
									new XAttribute("s", stylei.Index)
								);
							}

							if (cell.Data != null)
							{
								addCellData(cs, xcell, worksheet);
							}

							xrow.Add(xcell);
						}

						// Annotations and hyperlinks are gathered even for cells without a c
						// element; their parts are built after the sheet loop step returns.
						if (cell.Annotation != null)
						{
							resComments.Add(cell);
						}

						if (cell.Hyperlink != null)
						{
							resHLinks.Add(cell);
						}
					}
				}

				sheetData.Add(xrow);
			}

			// Merged ranges are written with the $ signs removed; a range whose top-left renders
			// as "#REF!" is skipped, and the element with its count is added only when at least
			// one range remains.
			MergedCellsCollection merged = worksheet.MergedCells;
			if (System.Linq.Enumerable.Count(merged) > 0)
			{
				XElement mergedCells = new XElement (main + "mergeCells");
				foreach (CellRange range in merged)
				{
					String refs = range.CellRef.TopLeft.ToString ().Replace ("$", "") + ":" + range.CellRef.BottomRight.ToString ().Replace ("$", "");
					if (!refs.StartsWith ("#REF!")) 
					{
						XElement mergeCell = new XElement (main + "mergeCell", new XAttribute("ref", refs));
						mergedCells.Add(mergeCell);
					}
				}
				if (System.Linq.Enumerable.Count(mergedCells.Elements ()) > 0) 
				{
					mergedCells.Add (new XAttribute ("count", System.Linq.Enumerable.Count(mergedCells.Elements ())));
					// mergeCells goes directly after sheetData. saveHLinks later looks for it as
					// an anchor for hyperlinks.
					sheetData.AddAfterSelf (mergedCells);
				}
			}

			// The template's rowBreaks element is the anchor for both break lists. Each
			// AddAfterSelf inserts right after it, so the row breaks added second end up before
			// the column breaks.
			XElement lvBreaks = excelFile.Root.Elements(main + "rowBreaks").FirstOrDefault();

			var colBrakes = System.Linq.Enumerable.Where(worksheet.ColumnStorage, delegate(ColumnStorage column) { return column.PageBreak; }).ToList();
			if (System.Linq.Enumerable.Count(colBrakes) > 0)
			{
				XElement colBreaks = new XElement(main + "colBreaks");
				foreach (ColumnStorage breaki in colBrakes)
				{
					// Column breaks use the storage index as their id, while row breaks below use
					// index + 1; min, max and man are fixed values.
					XElement brk = new XElement(main + "brk",
						new XAttribute("min", 0),
						new XAttribute("max", 65535),
						new XAttribute("man", true),
						new XAttribute("id", breaki.Index)
					);
					colBreaks.Add(brk);
				}
				colBreaks.Add(new XAttribute("manualBreakCount", Enumerable.Count(colBreaks.Elements())));
				colBreaks.Add(new XAttribute("count", Enumerable.Count(colBreaks.Elements())));
				lvBreaks.AddAfterSelf(colBreaks);
			}

			var rowBreaks = System.Linq.Enumerable.Where(worksheet.RowStorage, delegate(RowStorage row) { return row.PageBreak; }).ToList();
			if (System.Linq.Enumerable.Count(rowBreaks) > 0)
			{
				XElement rBreaks = new XElement(main + "rowBreaks");
				foreach (RowStorage breaki in rowBreaks)
				{
					XElement brk = new XElement(main + "brk",
						new XAttribute("min", 0),
						new XAttribute("max", 16383),
						new XAttribute("man", true),
						new XAttribute("id", breaki.Index + 1)
					);
					rBreaks.Add(brk);
				}
				rBreaks.Add(new XAttribute("manualBreakCount", Enumerable.Count(rBreaks.Elements())));
				rBreaks.Add(new XAttribute("count", Enumerable.Count(rBreaks.Elements())));
				lvBreaks.AddAfterSelf(rBreaks);
			}

			// First sheetView of the template; it receives the pane, zoom and selection and must
			// exist.
			XElement frozen = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.FirstOrDefault(
				excelFile.Root.Elements(main + "sheetViews")).Elements(main + "sheetView"));

			// A frozen pane starts at the first unfrozen cell: with 2 frozen columns and 1 frozen
			// row, topLeftCell is Columns[2].Title followed by "2", with xSplit 2 and ySplit 1.
			if ((worksheet.FrozenColumnCount > 0) || (worksheet.FrozenRowCount > 0))
			{
				XElement pane = new XElement
					(main + "pane", 
					new XAttribute("topLeftCell", worksheet.Columns[worksheet.FrozenColumnCount].Title + (worksheet.FrozenRowCount + 1).ToString()),
					new XAttribute("xSplit", worksheet.FrozenColumnCount),
					new XAttribute("ySplit", worksheet.FrozenRowCount),
					new XAttribute("state", "frozen")
				);
				frozen.Add(pane);
			}

			frozen.SetAttributeValue("zoomScale", worksheet.Zoom);

			if (View != null)
			{
				// The view is switched to this sheet so that ActiveCell and Selection refer to it;
				// Export turns undo off for this and restores the original sheet afterwards.
				View.ActiveWorksheet = worksheet;
				// Only the worksheet that was active when the export began is marked as the
				// selected tab.
				frozen.SetAttributeValue("tabSelected", (wsSelected == worksheet) ? "1" : "0");
				XElement selection = frozen.Element(main + "selection");
				if (selection == null)
				{
					selection = new XElement(main + "selection");
					frozen.Add(selection);
				}

				// Active cell and selection are written in relative, local form, without the sheet
				// name.
				selection.SetAttributeValue("activeCell", View.ActiveCell.CellRef.ToRelativeAndLocal().ToString());
				selection.SetAttributeValue("sqref", View.Selection.Range.CellRef.ToRelativeAndLocal().ToString());
			}

			// The auto filter is written only when the sheet is in filter mode; saveAutoFilter
			// also returns early when the filter or the template's sheetPr is missing.
			if (worksheet.AutoFilterMode)
				saveAutoFilter(worksheet);
		}

		/// <summary>
		/// A row counts as default, and needs no row element of its own, when it has no outline
		/// level, no explicit height and equals the workbook default style.
		/// </summary>
		bool isSheetDefaultRow(IRowStyle style)
		{
			if (style.OutlineLevel.HasValue) return false;
			if (style.Height != null) return false;

			return Style.DefaultStyle.Equals(style);
		}

		/// <summary>
		/// Collects, for one row, the columns of stored cells and the columns covered by any
		/// cell-style scan line spanning that row. Segment ends are start and end exclusive: ends 1
		/// and 4 add columns 1, 2 and 3. The list is sorted and made distinct, so each column is
		/// visited once, left to right.
		/// </summary>
		IEnumerable<int> getColumnsActual(int row, Worksheet worksheet, Dictionary<int, IGrouping<int, int>> columnGroups, IEnumerable<PlainRegion> cellRegions)
		{
			var columnsActual = new List<int>();

			IGrouping<int, int> group;
			if (columnGroups.TryGetValue(row, out group))
			{
				columnsActual = System.Linq.Enumerable.ToList(group);
			}
			else
			{
				columnsActual = new List<int>();
			}

			// Regions are first narrowed by their bounding box, then each scan line is checked
			// against its own inclusive Y range.
			foreach (PlainRegion reg in System.Linq.Enumerable.Where(cellRegions, delegate(PlainRegion c) { return c.Bounds.Y <= row && c.Bounds.Y + c.Bounds.Height - 1 >= row; }))
			{
				foreach (ScanLine scanLine in reg.ScanLines)
				{
					if (scanLine.YRange.Min <= row && scanLine.YRange.Max >= row)
					{
						for (int i = 0; i < scanLine.SegmentEnds.Count; i += 2)
						{
							int min = scanLine.SegmentEnds[i].Pos;
							while (min < scanLine.SegmentEnds[i + 1].Pos)
								columnsActual.Add(min++);
						}
					}
				}
			}

			columnsActual.Sort();

			return System.Linq.Enumerable.Distinct(columnsActual);
		}

		bool cellHasValue(Cell cell)
		{
			if (cell.CellStorage == null) return false;
			return cellHasValue(cell.CellStorage);
		}

		/// <summary>
		/// True only for a cell without a formula whose value is text beginning with "#". Such text
		/// loses its first character in the shared string, and the cell gets a style with
		/// quotePrefix set.
		/// </summary>
		bool cellHasValue(CellStorage cell)
		{
			if (!String.IsNullOrEmpty(cell.Formula)) return false;
			if (cell.Value != null)
			{
				if (cell.Value is string  || cell.Value is IxvoTran.Spreadsheet.Expressions.Text)
					return cell.Value.ToString().StartsWith("#");
			}
			return false;
		}

		/// <summary>
		/// Formula cells get an f element plus a cached value; other cells get their value, with
		/// text routed through the shared-string table.
		/// </summary>
		void addCellData(CellStorage cs, XElement xcell, Worksheet worksheet)
		{
			if (!String.IsNullOrEmpty(cs.Formula))
			{
				addFormula(cs, xcell);
			}
			else
			{
				addData(cs, xcell);
			}
		}

		private void addFormula(CellStorage cs, XElement xcell)
		{
			// The invariant data starts with the formula's leading sign, which is removed here. A
			// formula containing ROUNDDOWN gets no f element, so only its cached value is
			// exported.
			string formula = cs.GetInvariantData().ToString().Remove(0, 1);
			if (!String.IsNullOrEmpty(formula)) 
			{
				if (formula.IndexOf ("ROUNDDOWN") == -1) 
				{
					XElement xformula =
						new XElement(main + "f",
									 new XAttribute("aca", false));
					xformula.SetValue(formula);
					xcell.Add(xformula);
				}
			}

			// The cached value is written inline: text and blank results as t="str", logical as
			// t="b" with 1 or 0, everything else as t="n". An error becomes 0, and a matrix
			// contributes its first element.
			if (cs.Value != null)
			{
				XElement xvalue = new XElement(main + "v");
				string specifiedType = null;

				if (cs.Value is string || cs.Value is IxvoTran.Spreadsheet.Expressions.Text || cs.Value is IxvoTran.Spreadsheet.Expressions.Blank)
				{
					specifiedType = "str";
					xvalue.SetValue(cs.Value.ToString());
				}
				else
				{
					if (cs.Value is bool || cs.Value is IxvoTran.Spreadsheet.Expressions.Logical)
					{
						specifiedType = "b";
					}
					else
					{
						specifiedType = "n";
					}

					if (cs.Value is IxvoTran.Spreadsheet.Expressions.Error)
					{
						xvalue.SetValue(0);
					}
					else if (cs.Value is IxvoTran.Spreadsheet.Expressions.Matrix)
					{
						xvalue.SetValue(((IxvoTran.Spreadsheet.Expressions.Matrix)cs.Value).Value[0, 0]);
					}
					else if (cs.Value is IxvoTran.Spreadsheet.Expressions.Date || 
						cs.Value is IxvoTran.Spreadsheet.Expressions.Date || 
						cs.Value is IxvoTran.Spreadsheet.Expressions.Time || 
						cs.Value is IxvoTran.Spreadsheet.Expressions.Time)
					{
						xvalue.SetValue(cs.Value);
					}
					else if (cs.Value is bool || cs.Value is IxvoTran.Spreadsheet.Expressions.Logical)
					{
						xvalue.SetValue((bool)IxvoTran.Spreadsheet.Expressions.TypeConverter.ToClr(cs.Value) ? 1 : 0);
					}
					else
					{
						xvalue.SetValue(IxvoTran.Spreadsheet.Expressions.TypeConverter.ToClr(cs.Value));
					}
				}

				xcell.Add(new XAttribute("t", specifiedType));
				xcell.Add(xvalue);
			}
		}

		/// <summary>
		/// Writes a stored value. Text, blank and rich text become t="s" with the shared-string
		/// index; logical becomes t="b" with 1 or 0; numbers, dates and times become t="n". An
		/// error value becomes 0.
		/// </summary>
		void addData(CellStorage cs, XElement xcell)
		{
			if (cs.Value != null)
			{
				XElement xvalue = new XElement(main + "v");

				string specifiedType = null;
				if (cs.Value is string || cs.Value is IxvoTran.Spreadsheet.Expressions.Text || cs.Value is IxvoTran.Spreadsheet.Expressions.Blank || cs.Value is FormattedText)
				{
					specifiedType = "s";

					int newIndex = -1;
					object val = cs.Value;
					// Rich text is looked up by text and owning cell; "#"-prefixed text is looked
					// up without its first character, as saveSharedStringsXml stored it. This
					// method runs after saveSharedStringsXml for the same sheet, so the entries
					// are present.
					if (val is FormattedText)
					{
						Pair<FormattedText, Cell> pair = new Pair<FormattedText, Cell>(
							(FormattedText)val, cs.Worksheet.Cells[cs.Column, cs.Row]);
						textResultsDic.TryGetValue(pair, out newIndex);
					}
					else if (cellHasValue(cs))
					{
						sharedStringsDic.TryGetValue(val.ToString().Substring(1), out newIndex);
					}
					else
					{
						sharedStringsDic.TryGetValue(val.ToString(), out newIndex);
					}

					if (newIndex > -1)
					{
						xvalue.SetValue(newIndex.ToString(CultureInfo.InvariantCulture));
					}
					else
					{
						xvalue.SetValue(string.Format(CultureInfo.InvariantCulture, "{0}", val));
					}
				}
				else
				{
					if (cs.Value is bool || cs.Value is IxvoTran.Spreadsheet.Expressions.Logical)
					{
						specifiedType = "b";
					}
					else
					{
						specifiedType = "n";
					}

					if (cs.Value is IxvoTran.Spreadsheet.Expressions.Error)
					{
						xvalue.SetValue(0);
					}
					else if (cs.Value is IxvoTran.Spreadsheet.Expressions.Date || 
						cs.Value is IxvoTran.Spreadsheet.Expressions.Date || 
						cs.Value is IxvoTran.Spreadsheet.Expressions.Time || 
						cs.Value is IxvoTran.Spreadsheet.Expressions.Time)
					{
						// Dates and times are written from the raw Data of the storage rather than
						// from Value.
						xvalue.SetValue(cs.Data);
					}
					else if (cs.Value is bool || cs.Value is IxvoTran.Spreadsheet.Expressions.Logical)
					{
						xvalue.SetValue((bool)IxvoTran.Spreadsheet.Expressions.TypeConverter.ToClr(cs.Value) ? 1 : 0);
					}
					else
					{
						// The invariant culture keeps the decimal separator a dot whatever the
						// current culture is.
						xvalue.SetValue(string.Format(CultureInfo.InvariantCulture, "{0}", IxvoTran.Spreadsheet.Expressions.TypeConverter.ToClr(cs.Data)));
					}
				}

				xcell.Add(new XAttribute("t", specifiedType));
				xcell.Add(xvalue);
			}
		}

		/// <summary>
		/// Adds the sheet's text to sharedStrings.xml. Only cells without a formula whose Data type
		/// is exactly string, Text or FormattedText are taken. Plain strings are deduplicated by
		/// value across all sheets; rich text gets an entry per cell. Example: "a", then "b", then
		/// a rich text, then "a" again yields indices 0, 1 and 2, with the repeated "a" reusing 0.
		/// </summary>
		void saveSharedStringsXml(XDocument excelFile, Worksheet worksheet)
		{
			foreach (CellStorage cs in 
				System.Linq.Enumerable.Where(
					System.Linq.Enumerable.Select(worksheet.CellStorage, delegate(CellStorage c) { return c; }), 
					delegate(CellStorage c) {
						if (c.Data != null)
						{
							if (String.IsNullOrEmpty(c.Formula))
							{
								return c.Data.GetType() == typeof(string) || c.Data.GetType() == typeof(IxvoTran.Spreadsheet.Expressions.Text) || c.Data.GetType() == typeof(FormattedText);
							}
						}
						return false;
					}))
			{
				bool unique = false;
				XElement si = new XElement(main + "si");

				if (cs.Data is FormattedText)
				{
					// Runs that are not plain get an rPr; font name and size fall back to the
					// cell's style when the run leaves them unset.
					Pair<FormattedText, Cell> pair = new Pair<FormattedText, Cell>((FormattedText)cs.Data, worksheet.Cells[cs.Column, cs.Row]);
					FormattedText ftext = pair.First;
					MixedStyle mixedStyle = pair.Second.GetStyle();

					foreach (Run run in ftext.Runs)
					{
						XElement runExport = new XElement(main + "r");

						if (!run.IsPlain)
						{
							XElement rPr = new XElement(main + "rPr");

							if (run.FontName != null)
							{
								XElement rFont = new XElement(main + "rFont");
								rFont.Add(new XAttribute("val", run.FontName));
								rPr.Add(rFont);
							}	
							else
							{
								XElement rFont = new XElement(main + "rFont");
								rFont.Add(new XAttribute("val", mixedStyle.FontName));
								rPr.Add(rFont);
							}
							
							if (run.FontSize.HasValue)
							{
								XElement sz = new XElement(main + "sz");
								sz.Add(new XAttribute("val", run.FontSize));
								rPr.Add(sz);
							}
							else
							{
								XElement sz = new XElement(main + "sz");
								sz.Add(new XAttribute("val", mixedStyle.FontSize));
								rPr.Add(sz);
							}

							if (run.FontBold.GetValueOrDefault())
							{
								XElement bold = new XElement(main + "b");
								rPr.Add(bold);
							}

							if (run.FontItalic.GetValueOrDefault())
							{
								XElement italic = new XElement(main + "i");
								rPr.Add(italic);
							}

							if (run.FontUnderlined.GetValueOrDefault())
							{
								XElement underline = new XElement(main + "u");
								underline.Add(new XAttribute("val", "single"));
								rPr.Add(underline);
							}

							if (run.FontStrikeout.GetValueOrDefault())
							{
								XElement strike = new XElement(main + "strike");
								rPr.Add(strike);
							}

							if (run.Superscript.GetValueOrDefault())
							{
								XElement align = new XElement(main + "vertAlign");
								align.Add(new XAttribute("val", "superscript"));
								rPr.Add(align);
							}

							if (run.Subscript.GetValueOrDefault())
							{
								XElement align = new XElement(main + "vertAlign");
								align.Add(new XAttribute("val", "subscript"));
								rPr.Add(align);
							}

							if (run.Color.HasValue)
							{
								XElement color = new XElement(main + "color");
								color.Add(new XAttribute("rgb", Converter.FromColor3(run.Color.Value)));
								rPr.Add(color);
							}

							runExport.Add(rPr);
						}

						// Run text always keeps its spaces, so leading and trailing blanks between
						// runs survive.
						XElement xt = new XElement(main + "t",
							new XAttribute(XNamespace.Xml + "space", "preserve"),
							run.Text);

						runExport.Add(xt);

						si.Add(runExport);
					}

					// The index is the number of entries so far, which equals the position of the
					// si appended below.
					textResultsDic.Add(pair, sharedStringsDic.Count() + textResultsDic.Count());
				}
				else
				{
					string val = cs.Data.ToString();
					// Text beginning with "#" is stored without its first character; addData
					// strips it the same way when looking it up.
					if (cellHasValue(cs))
					{
						val = val.Substring(1);
					}

					if (!sharedStringsDic.ContainsKey(val))
					{
						// xml:space="preserve" is added only when the text holds a newline,
						// carriage return or tab.
						bool xmlSpacePreserve = val.IndexOfAny(new char[] { '\n', '\r', '\t' }) != -1;

						XElement t = new XElement(main + "t", val);

						if (xmlSpacePreserve)
						{
							t.Add(new XAttribute(XNamespace.Xml + "space", "preserve"));
						}

						si.Add(t);
						sharedStringsDic.Add(val, sharedStringsDic.Count() + textResultsDic.Count());
					}
					else
					{
						// unique is set when the string is already listed, and no new si is
						// appended for it.
						unique = true;
					}
				}

				if (!unique)
				{
					excelFile.Root.Add(si);
				}
			}

			// count and uniqueCount are both the number of si elements, counted over all sheets so
			// far.
			excelFile.Root.SetAttributeValue("count", System.Linq.Enumerable.Count(excelFile.Root.Elements()));
			excelFile.Root.SetAttributeValue("uniqueCount", System.Linq.Enumerable.Count(excelFile.Root.Elements()));
		}

		/// <summary>
		/// Registers the style of every region, setting each style's Index to its cellXfs position;
		/// data validation and conditional formatting attached to a style are written into the
		/// current sheet at the same time.
		/// </summary>
		private void saveXfsXml(XDocument xdoc, Worksheet worksheet, IEnumerable<PlainRegion> cellRegions)
		{
			foreach (IStyle style in System.Linq.Enumerable.Select(cellRegions, delegate(PlainRegion x) { return x.Data; }))
			{
				saveStyle(style, xdoc, worksheet, cellRegions, false);
			}
		}

		/// <summary>
		/// Writes the collected formatting lists into styles.xml. Fonts replace the template's
		/// entries, matching indFonts = 0; fills and borders are appended after the template's
		/// entries, matching indFills and indBorders. Each count attribute is set from the
		/// resulting number of children.
		/// </summary>
		void logicalRowDoc(XDocument relDoc)
		{
			XElement fontsEle = System.Linq.Enumerable.FirstOrDefault(relDoc.Root.Elements(main + "fonts"));
			fontsEle.RemoveNodes();

			foreach (ExcelFont font in fonts)
			{
				XElement fontEle = new XElement(main + "font");

				saveFont(font, fontEle);

				fontsEle.Add(fontEle);
			}
			fontsEle.SetAttributeValue("count", System.Linq.Enumerable.Count(fontsEle.Elements()));

			XElement fillsEle = System.Linq.Enumerable.FirstOrDefault(relDoc.Root.Elements(main + "fills"));
			foreach (ExcelFill fill in fills)
			{
				XElement fillEle = new XElement(main + "fill");
				saveFill(fill, fillEle);
				fillsEle.Add(fillEle);
			}
			fillsEle.SetAttributeValue("count", System.Linq.Enumerable.Count(fillsEle.Elements()));

			XElement bordersEle = System.Linq.Enumerable.FirstOrDefault(relDoc.Root.Elements(main + "borders"));
			foreach (ExcelBorder border in borders)
			{
				XElement borderEle = new XElement(main + "border");
				saveBorder(border, borderEle);
				bordersEle.Add(borderEle);
			}
			bordersEle.SetAttributeValue("count", System.Linq.Enumerable.Count(bordersEle.Elements()));
		}

		/// <summary>
		/// Turns one style into a cellXfs entry and sets style.Index to its position. It reuses or
		/// adds a number format, font, fill and border, builds an Xf value, and appends a new xf
		/// only when an equal Xf was not seen before. It then writes the style's validation and
		/// conditional formats into the current sheet.
		/// </summary>
		void saveStyle(IStyle style, XDocument xdoc, Worksheet cs, IEnumerable<PlainRegion> cellRegions, bool quotePrefix = false)
		{
			int? fontId = null;
			int? fillId = null;
			int? borderId = null;

			int nformatId = 0;
			if (!String.IsNullOrEmpty(style.Format))
			{
				string fstring = style.Format;
				adjustFormat(ref fstring);
				// Unknown format codes get 164 + count: with only "General" present, the first new
				// code gets 165. The template must contain a numFmts element.
				if (!(formatDic.TryGetValue(fstring, out nformatId)))
				{
					nformatId = 164 + formatDic.Count();
					XElement numFmts = System.Linq.Enumerable.FirstOrDefault(xdoc.Root.Elements(main + "numFmts"));
					XElement numFmt = new XElement(main + "numFmt",
						new XAttribute("numFmtId", nformatId),
						new XAttribute("formatCode", fstring)
						);
					numFmts.Add(numFmt);

					formatDic.Add(fstring, nformatId);
					numFmts.SetAttributeValue("count", formatDic.Count);
				}
			}

			if (hasFont(style))
			{
				// Fonts, fills and borders are deduplicated through Contains and IndexOf, so two
				// styles with equal values share one entry. A font first added at position 3 gets
				// fontId 3, and a fill added at position 0 gets fillId 2.
				ExcelFont font = ExcelFont.CopyFrom(style);

				if (!fonts.Contains(font))
				{
					fonts.Add(font);
				}
				fontId = fonts.IndexOf(font) + indFonts;
			}

			if (style.Background != null)
			{
				ExcelFill fill = ExcelFill.CopyFrom(style);
				if (!fills.Contains(fill))
				{
					fills.Add(fill);
				}
				fillId = fills.IndexOf(fill) + indFills;
			}

			if (hasBorder(style))
			{
				ExcelBorder border = ExcelBorder.CopyFrom(style);
				if (!borders.Contains(border))
				{
					borders.Add(border);
				}
				borderId = borders.IndexOf(border) + indBorders;
			}

			XElement xformat = System.Linq.Enumerable.FirstOrDefault(xdoc.Root.Elements(main + "cellXfs"));
			Xf format = new Xf();
			format.NumFmtId = nformatId;
			format.FontId = fontId.GetValueOrDefault();
			format.FillId = fillId.GetValueOrDefault();
			format.BorderId = borderId.GetValueOrDefault();
			format.ApplyProtection = false;
			format.ApplyFont = fontId.HasValue;
			format.ApplyBorder = borderId.HasValue;
			format.ApplyAlignment = style.HorizontalAlignment.HasValue;
			format.XfId = 0;
			format.WrapText = style.WrapText;
			// Vertical alignment defaults to "bottom"; Middle maps to "center" and Top to "top",
			// and other values stay "bottom".
			format.Vertical = "bottom";

			if (style.VerticalAlignment.HasValue)
			{
				if (style.VerticalAlignment.Value == VerticalAlignment.Middle)
				{
					format.Vertical = "center";
				}
				else if (style.VerticalAlignment.Value == VerticalAlignment.Top)
				{
					format.Vertical = "top";
				}
			}

			format.TextRotation = 0;
			format.ShrinkToFit = false;
			// Indent is converted from a measure to indent steps by indenting; an unset indent
			// gives 0.
			format.Indent = style.Indent != null ? indenting(style.Indent, style) : 0;
			// The horizontal alignment enum name is lowercased, so a value named Center becomes
			// "center"; an unset value gives "left".
			format.Horizontal = style.HorizontalAlignment.HasValue ? style.HorizontalAlignment.ToString().ToLower() : "left";
			format.QuotePrefix = quotePrefix;

			int ind = 0;
			// Xf is the dictionary key, so equal formats from any sheet share one xf element and
			// index.
			if (!xfDic.TryGetValue(format, out ind))
			{
				XElement xf = new XElement(main + "xf",
					new XAttribute("numFmtId", format.NumFmtId),
					new XAttribute("fontId", format.FontId),
					new XAttribute("fillId", format.FillId),
					new XAttribute("borderId", format.BorderId),
					new XAttribute("xfId", format.XfId));

				if (format.ApplyProtection)
				{
					xf.Add(new XAttribute("applyProtection", "1"));
				}
				if (format.ApplyFont)
				{
					xf.Add(new XAttribute("applyFont", "1"));
				}
				if (format.ApplyBorder)
				{
					xf.Add(new XAttribute("applyBorder", "1"));
				}
				if (format.ApplyAlignment)
				{
					xf.Add(new XAttribute("applyAlignment", "1"));
				}

				XElement align = new XElement(main + "alignment",
					new XAttribute("vertical", format.Vertical),
					new XAttribute("textRotation", format.TextRotation),
					new XAttribute("shrinkToFit", format.ShrinkToFit),
					new XAttribute("indent", format.Indent),
					new XAttribute("horizontal", format.Horizontal));

				align.SetAttributeValue("wrapText", format.WrapText);

				xf.Add(align);

				if (format.Locked != null || format.Hidden != null)
				{
					XElement prot = new XElement(main + "protection");

					if (format.Locked != null)
					{
						prot.Add(new XAttribute("locked", format.Locked));
					}
					if (format.Hidden != null)
					{
						prot.Add(new XAttribute("hidden", format.Hidden));
					}

					xf.Add(prot);
				}

				if (format.QuotePrefix)
				{
					xf.Add(new XAttribute("quotePrefix", "1"));
				}

				xformat.Add(xf);

				xformat.SetAttributeValue("count", System.Linq.Enumerable.Count(xformat.Elements()));

				// The new index is the count before adding plus 1, so the first new xf is 1;
				// position 0 is the xf the template already holds.
				ind = xfDic.Count() + 1;

				xfDic.Add(format, ind);
			}

			// Index is set even when an existing xf was reused; saveWorksheetXml writes it as the
			// s attribute.
			style.Index = ind;

			if (style.Validation != null)
			{
				saveDataValidation(style.Validation, style, sheetDocument, cs, cellRegions);
			}

			if (style.ConditionalFormats != null && Enumerable.Count(style.ConditionalFormats) > 0)
			{
				XElement condFormat;
				// dxfs is created at the end of the stylesheet root when the template lacks it.
				condFormat = System.Linq.Enumerable.FirstOrDefault(xdoc.Root.Elements(main + "dxfs"));
				if (condFormat == null)
				{
					condFormat = new XElement(main + "dxfs");
					xdoc.Root.Add(condFormat);
				}
				foreach (ConditionalFormat cf in style.ConditionalFormats)
				{
					// Each conditional format gets its own conditionalFormatting element. It goes
					// before dataValidations when that exists, otherwise right after the first
					// conditionalFormatting element already in the sheet, which then must exist.
					XElement formattingRule = new XElement(main + "conditionalFormatting");
					saveCondFormatting(cf, style, formattingRule, condFormat, xdoc, cs, cellRegions);
					XElement dataValidation = System.Linq.Enumerable.FirstOrDefault(sheetDocument.Root.Elements(main + "dataValidations"));
					if (dataValidation != null)
					{
						dataValidation.AddBeforeSelf(formattingRule);
					}
					else
					{
						var lastFormatting = System.Linq.Enumerable.FirstOrDefault(sheetDocument.Root.Elements(main + "conditionalFormatting"));
						lastFormatting.AddAfterSelf(formattingRule);
					}
				}
			}
		}

		/// <summary>
		/// Two double quotes as a format become "GENERAL". For date and time formats, every "h"
		/// becomes "H".
		/// </summary>
		void adjustFormat(ref string format)
		{
			if (format == "\"\"") format = "GENERAL";
			var type = FormatHelper.GetFormatType(format, document.Locale);
			if (type == typeof(IxvoTran.Spreadsheet.Expressions.Date) || type == typeof(IxvoTran.Spreadsheet.Expressions.Time))
				format = format.Replace("h", "H");
		}

		/// <summary>
		/// Writes one conditional format: a dxf built from the condition's font, fill and border
		/// plus the owning style's number format and alignment, deduplicated through difDic, and
		/// one cfRule per range of the owning style pointing to that dxf.
		/// </summary>
		void saveCondFormatting(ConditionalFormat cf, IStyle style, XElement xformattingRule, XElement condFormat, XDocument xdoc, Worksheet cs, IEnumerable<PlainRegion> cellRegions)
		{
			Dxf format = new Dxf();
			if (hasFont(cf.Style))
			{
				format.Font = ExcelFont.CopyFrom(cf.Style);
			}

			int nformatId;
			if (!String.IsNullOrEmpty(style.Format))
			{
				string fstring = style.Format;
				// "GENERAL" is mapped to "General" so it matches the id 164 seeded in Export
				// instead of adding a numFmt.
				if (fstring == "GENERAL")
				{
					fstring = "General";
				}

				format.FormatCode = fstring;
				nformatId = 0;
				if (!(formatDic.TryGetValue(fstring, out nformatId)))
				{
					nformatId = 164 + formatDic.Count();
					XElement numFmts = System.Linq.Enumerable.FirstOrDefault(xdoc.Root.Elements(main + "numFmts"));
					XElement numFmt = new XElement(main + "numFmt",
						new XAttribute("numFmtId", nformatId),
						new XAttribute("formatCode", fstring)
						);
					numFmts.Add(numFmt);

					formatDic.Add(fstring, nformatId);
					numFmts.SetAttributeValue("count", formatDic.Count);
				}
				format.NumFmtId = nformatId;
			}

			if (cf.Style.Background != null)
			{
				format.Fill = ExcelFill.CopyFrom(cf.Style);
			}

			if (hasBorder(cf.Style))
			{
				format.Border = ExcelBorder.CopyFrom(cf.Style);
			}

			format.WrapText = style.WrapText;

			string vertical = "bottom";

			if (style.VerticalAlignment.HasValue)
			{
				if (style.VerticalAlignment.Value == VerticalAlignment.Middle)
				{
					vertical = "center";
				}
				else if (style.VerticalAlignment.Value == VerticalAlignment.Top)
				{
					vertical = "top";
				}
			}

			format.Vertical = vertical;
			format.TextRotation = 0;
			format.ShrinkToFit = false;
			format.Indent = style.Indent != null ? style.Indent.Amount : 0;
			format.Horizontal = style.HorizontalAlignment.HasValue ? style.HorizontalAlignment.ToString().ToLower() : "left";

			int ind = 0;
			if (!(difDic.TryGetValue(format, out ind)))
			{
				// dxf ids are zero-based: the first distinct Dxf gets 0.
				ind = difDic.Count;

				difDic.Add(format, ind);
				XElement difs = new XElement(main + "dxf");

				if (format.Font != null)
				{
					XElement font = new XElement(main + "font");
					saveFont(format.Font, font);
					difs.Add(font);
				}

				// The numFmt element is always written, using the Dxf's FormatCode and NumFmtId
				// even when the owning style has no format.
				XElement numFmt = new XElement(main + "numFmt",
					new XAttribute("formatCode", format.FormatCode),
					new XAttribute("numFmtId", format.NumFmtId)
					);
				difs.Add(numFmt);

				if (format.Fill != null)
				{
					XElement fill = new XElement(main + "fill");
					saveFillDif(format.Fill, fill);
					difs.Add(fill);
				}

				if (format.Border != null)
				{
					XElement border = new XElement(main + "border");
					saveBorder(format.Border, border);
					difs.Add(border);
				}

				XElement align = new XElement(main + "alignment",
					new XAttribute("vertical", format.Vertical),
					new XAttribute("textRotation", format.TextRotation),
					new XAttribute("shrinkToFit", format.ShrinkToFit),
					new XAttribute("indent", format.Indent),
					new XAttribute("horizontal", format.Horizontal));

				if (format.WrapText != null) align.SetAttributeValue("wrapText", format.WrapText);

				difs.Add(align);

				condFormat.Add(difs);

				condFormat.SetAttributeValue("count", difDic.Count);
			}

			// sqref is set again on every pass, so the attribute ends up holding the last range
			// while each range still adds its own cfRule.
			foreach (CellRef rang in getCellRefs(style, cs, cellRegions))
			{
				xformattingRule.SetAttributeValue("sqref", (rang.TopLeft?.ToString() + ":" + rang.BottomRight?.ToString()));
				XElement condEle = new XElement(main + "cfRule");

				if (cf.Type == ConditionalFormatType.CellValue)
				{
					condEle.Add(new XAttribute("type", "cellIs"));
					string operatorType = "";
					switch (cf.Operator)
					{
						case ComparisonOperator.Between:
							operatorType = "between";
							break;
						// A Contain condition becomes a containsText rule that carries the text
						// and no operator attribute.
						case ComparisonOperator.Contain:
							condEle.SetAttributeValue("type", "containsText");
							if (!string.IsNullOrEmpty(cf.FirstInvariant))
							{
								condEle.Add(new XAttribute("text", cf.FirstInvariant));
							}
							break;
						case ComparisonOperator.Equal:
							operatorType = "equal";
							break;
						case ComparisonOperator.GreaterThan:
							operatorType = "greaterThan";
							break;
						case ComparisonOperator.GreaterThanOrEqual:
							operatorType = "greaterThanOrEqual";
							break;
						case ComparisonOperator.LessThan:
							operatorType = "lessThan";
							break;
						case ComparisonOperator.LessThanOrEqual:
							operatorType = "lessThanOrEqual";
							break;
						case ComparisonOperator.NotBetween:
							operatorType = "notBetween";
							break;
						case ComparisonOperator.NotContain:
							operatorType = "notContains";
							break;
						case ComparisonOperator.NotEqual:
							operatorType = "notEqual";
							break;
					}

					if (!String.IsNullOrEmpty(operatorType))
					{
						condEle.Add(new XAttribute("operator", operatorType));
					}
				}
				else
				{
					condEle.Add(new XAttribute("type", "expression"));
				}
				condEle.Add(new XAttribute("dxfId", ind));
				condEle.Add(new XAttribute("priority", 1));

				// A leading formula sign is stripped and a value parsed as text is wrapped in
				// quotes, so abc is written as "abc" while 5 stays 5. A second formula is written
				// only when it differs from the first.
				if (!String.IsNullOrEmpty(cf.FirstInvariant))
				{
					XElement formulaEle = new XElement(main + "formula");
					var formula = cf.FirstInvariant;
					if (Utilities.IsFormula(formula))
					{
						formula = formula.Remove(0, 1);
					}
					else if (ValueParser.Parse(formula, document.Locale) is IxvoTran.Spreadsheet.Expressions.Text)
					{
						formula = string.Format("\"{0}\"", formula);
					}
					formulaEle.SetValue(formula);
					condEle.Add(formulaEle);
				}

				if (!String.IsNullOrEmpty(cf.SecondInvariant) && cf.SecondInvariant != cf.FirstInvariant)
				{
					XElement formulaEle = new XElement(main + "formula");
					var formula = cf.SecondInvariant;
					if (Utilities.IsFormula(formula))
					{
						formula = formula.Remove(0, 1);
					}
					else if (ValueParser.Parse(formula, document.Locale) is IxvoTran.Spreadsheet.Expressions.Text)
					{
						formula = string.Format("\"{0}\"", formula);
					}
					formulaEle.SetValue(formula);
					condEle.Add(formulaEle);
				}

				xformattingRule.Add(condEle);
			}
		}

		/// <summary>
		/// Adds one dataValidation per region carrying this style. The dataValidations element,
		/// when missing, is placed after the template's mergeCells, which therefore must exist in
		/// the sheet XML.
		/// </summary>
		void saveDataValidation(IValidation validation, IStyle style, XDocument xdoc, Worksheet cs, IEnumerable<PlainRegion> cellRegions)
		{
			List<CellRef> refs = getCellRefs(style, cs, cellRegions);

			if (refs.Count > 0)
			{
				XElement dataValidations = System.Linq.Enumerable.FirstOrDefault(xdoc.Root.Elements(main + "dataValidations"));

				if (dataValidations == null)
				{
					dataValidations = new XElement(main + "dataValidations");
					XElement mergedCells = System.Linq.Enumerable.FirstOrDefault(sheetDocument.Root.Elements(main + "mergeCells"));
					mergedCells.AddAfterSelf(dataValidations);
				}

				foreach (CellRef rang in refs)
				{
					// sqref holds the top-left and bottom-right references separated by a space.
					XElement dataValidation = new XElement(main + "dataValidation", new XAttribute("sqref", (rang.TopLeft?.ToString() + " " + rang.BottomRight?.ToString())));

					string validationType = "";

					// WholeNumber maps to "whole" and TextLength to "textLength"; other types use
					// their lowercased enum name.
					if (validation.Type == ValidationType.WholeNumber)
					{
						validationType = "whole";
					}
					else if (validation.Type == ValidationType.TextLength)
					{
						validationType = "textLength";
					}
					else
					{
						validationType = validation.Type.ToString().ToLower();
					}

					dataValidation.Add(new XAttribute("type", validationType));
					dataValidation.Add(new XAttribute("showInputMessage", validation.ShowInputMessage));
					dataValidation.Add(new XAttribute("showErrorMessage", validation.ShowError));

					// In SpreadsheetML, showDropDown="1" hides the in-cell list arrow, so it is
					// written when the list should not show its drop-down.
					if (validationType == "list" && !validation.ShowDropdownList)
					{
						dataValidation.Add(new XAttribute("showDropDown", "1"));
					}

					dataValidation.Add(new XAttribute("allowBlank", validation.AllowBlankCells));

					if (!String.IsNullOrEmpty(validation.InputTitle))
					{
						dataValidation.Add(new XAttribute("promptTitle", validation.InputTitle));
					}

					if (!String.IsNullOrEmpty(validation.InputMessage))
					{
						dataValidation.Add(new XAttribute("prompt", validation.InputMessage));
					}

					if (!String.IsNullOrEmpty(validation.ErrorTitle))
					{
						dataValidation.Add(new XAttribute("errorTitle", validation.ErrorTitle));
					}

					if (!String.IsNullOrEmpty(validation.ErrorMessage))
					{
						dataValidation.Add(new XAttribute("error", validation.ErrorMessage));
					}

					// Contain shares "equal" and NotContain shares "notEqual"; an operator missing
					// from the switch writes an empty operator attribute.
					string operationType = "";
					switch (validation.Operator)
					{
						case ComparisonOperator.Between:
							operationType = "between";
							break;
						case ComparisonOperator.Equal:
						case ComparisonOperator.Contain:
							operationType = "equal";
							break;
						case ComparisonOperator.GreaterThan:
							operationType = "greaterThan";
							break;
						case ComparisonOperator.GreaterThanOrEqual:
							operationType = "greaterThanOrEqual";
							break;
						case ComparisonOperator.LessThan:
							operationType = "lessThan";
							break;
						case ComparisonOperator.LessThanOrEqual:
							operationType = "lessThanOrEqual";
							break;
						case ComparisonOperator.NotBetween:
							operationType = "notBetween";
							break;
						case ComparisonOperator.NotEqual:
						case ComparisonOperator.NotContain:
							operationType = "notEqual";
							break;
					}

					dataValidation.Add(new XAttribute("operator", operationType));

					bool greater = validation.Operator == ComparisonOperator.GreaterThan || validation.Operator == ComparisonOperator.GreaterThanOrEqual;

					string firstValue = validation.FirstInvariant;
					string secondFormula = validation.SecondInvariant;

					if (!String.IsNullOrEmpty(firstValue))
					{
						XElement formula1 = new XElement(main + "formula1");

						// A list whose source holds a comma is quoted as a literal list, so a,b,c
						// becomes "a,b,c".
						if (validation.Type == ValidationType.List && firstValue.IndexOf(",") > -1)
						{
							formula1.SetValue("\"" + firstValue + "\"");
						}
						else
						{
							formula1.SetValue(firstValue);
						}

						dataValidation.Add(formula1);
					}
					else if (greater)
					{
						XElement formulatag = new XElement(main + "formula1");
						formulatag.SetValue(0);
						dataValidation.Add(formulatag);
					}

					if (!String.IsNullOrEmpty(secondFormula) && secondFormula != firstValue)
					{
						XElement formula2 = new XElement(main + "formula2");
						formula2.SetValue(secondFormula);
						dataValidation.Add(formula2);
					}
					dataValidations.Add(dataValidation);
				}
			}
		}

		/// <summary>
		/// Creates one drawing part for the sheet, named from relCount, from an embedded template.
		/// It links the part from the sheet and from its relationships, then adds a twoCellAnchor
		/// per picture and per chart. Pictures are saved as JPEG media, and each chart gets its own
		/// chart part built from another embedded template. Relationship ids inside the drawing
		/// restart at rId1, while image and chart file numbers continue workbook-wide through
		/// objectIndex.
		/// </summary>
		void saveDrawings(XDocument xdoc, Worksheet worksheet, ref int id)
		{
			string sId = String.Format("rId{0}", id++);
			string file = String.Format("drawing{0}.xml", relCount);

			// The drawing element is appended to the end of the worksheet root.
			XElement drawing = new XElement(main + "drawing", new XAttribute(rels + "id", sId));
			sheetDocument.Root.Add(drawing);

			XElement part = new XElement(
				pRelationType + "Relationship",
				new XAttribute("Id", sId),
				new XAttribute("Type", drawingRelType),
				new XAttribute("Target", "../drawings/" + file)
				);
			xdoc.Root.Add(part);

			String path = subDir + "/xl/drawings/" + file;

			XDocument drawingDoc;
			using (Stream stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.base.drawing.xml"))
			{
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, buffer.Length);
				using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
				{
					writer.Write(buffer);
				}
			}

			using (FileStream file1 = File.Open(path, FileMode.Open, FileAccess.ReadWrite))
			{
				drawingDoc = Utilities.XDocumentLoad(file1);
			}

			part = new XElement(contentTypes + "Override",
				new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.drawing+xml"),
				new XAttribute("PartName", "/xl/drawings/" + file));
			contentTypesDoc.Root.Add(part);

			if (!Directory.Exists(subDir + "/xl/drawings/_rels"))
			{
				Directory.CreateDirectory(subDir + "/xl/drawings/_rels");
			}

			string thumb1 = subDir + "/xl/drawings/_rels/" + file + ".rels";

			XDocument drawingRelsDoc;
			using (Stream stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.base.drawingsRels.xml"))
			{
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, buffer.Length);
				using (BinaryWriter writer = new BinaryWriter(File.Open(thumb1, FileMode.Create)))
				{
					writer.Write(buffer);
				}
			}

			using (FileStream file1 = File.Open(thumb1, FileMode.Open, FileAccess.ReadWrite))
			{
				drawingRelsDoc = Utilities.XDocumentLoad(file1);
			}

			part = new XElement(contentTypes + "Override",
				new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml"),
				new XAttribute("PartName", "/xl/drawings/_rels/" + file + ".rels"));
			contentTypesDoc.Root.Add(part);

			var drawCount = 1;
			foreach (Picture pict in worksheet.Drawing.Pictures)
			{
				string sId1 = String.Format("rId{0}", drawCount++);

				XElement xData = createXTwoCellAnchor(pict, drawingDoc, worksheet);

				XElement pic = new XElement(xdr + "pic");
				XElement nvPicPr = new XElement(xdr + "nvPicPr");
				// Every picture gets an empty name and id 0 in its non-visual properties.
				XElement cNvPr = new XElement(xdr + "cNvPr",
					new XAttribute("name", ""),
					new XAttribute("id", 0));
				nvPicPr.Add(cNvPr);
				cNvPr = new XElement(xdr + "cNvPicPr");
				nvPicPr.Add(cNvPr);
				pic.Add(nvPicPr);

				XElement blipFill = new XElement(xdr + "blipFill");
				XElement blip = new XElement(drw + "blip", new XAttribute(rels + "embed", sId1));
				blipFill.Add(blip);
				XElement stretch = new XElement(drw + "stretch");
				XElement fillRect = new XElement(drw + "fillRect");
				stretch.Add(fillRect);
				blipFill.Add(stretch);
				pic.Add(blipFill);

				XElement spPr = new XElement(xdr + "spPr");
				XElement xfrm = new XElement(drw + "xfrm");
				spPr.Add(xfrm);
				XElement prstGeom = new XElement(drw + "prstGeom", new XAttribute("prst", "rect"));
				XElement avLst = new XElement(drw + "avLst");
				prstGeom.Add(avLst);
				spPr.Add(prstGeom);
				pic.Add(spPr);
				xData.Add(pic);

				XElement clientData = new XElement(xdr + "clientData");
				xData.Add(clientData);

				// Images are always written with a .jpeg name and the image/jpeg content type.
				string image = String.Format("image{0}.jpeg", objectIndex);
				pict.Source.Save(subDir + "/xl/media/" + image);

				part = new XElement(contentTypes + "Override",
					new XAttribute("ContentType", "image/jpeg"),
					new XAttribute("PartName", "/xl/media/" + image));
				contentTypesDoc.Root.Add(part);

				part = new XElement(
					pRelationType + "Relationship",
					new XAttribute("Id", sId1),
					new XAttribute("Type", imgeRelType),
					new XAttribute("Target", "../media/" + image)
					);
				drawingRelsDoc.Root.Add(part);
				objectIndex++;
			}

			foreach (IxvoTran.Spreadsheet.Charts.Chart chart in worksheet.Drawing.Charts)
			{
				string chId = String.Format("rId{0}", drawCount++);

				XElement xData = createXTwoCellAnchor(chart, drawingDoc, worksheet);

				XElement frame = new XElement(xdr + "graphicFrame");
				XElement nvGraphicFramePr = new XElement(xdr + "nvGraphicFramePr");
				XElement cNvPr = new XElement(xdr + "cNvPr",
					new XAttribute("name", ""),
					new XAttribute("id", 0));
				nvGraphicFramePr.Add(cNvPr);
				cNvPr = new XElement(xdr + "cNvGraphicFramePr");
				nvGraphicFramePr.Add(cNvPr);
				frame.Add(nvGraphicFramePr);

				XElement xfrm = new XElement(xdr + "xfrm");
				// The chart frame's offset and extent are zero; placement comes from the enclosing
				// twoCellAnchor.
				XElement off = new XElement(drw + "off", new XAttribute("x", 0), new XAttribute("y", 0));
				xfrm.Add(off);
				XElement ext = new XElement(drw + "ext", new XAttribute("cx", 0), new XAttribute("cy", 0));
				xfrm.Add(ext);
				frame.Add(xfrm);

				XElement graphic = new XElement(drw + "graphic");
				XElement graphicData = new XElement(drw + "graphicData", new XAttribute("uri", cht));
				XElement chartRef = new XElement(cht + "chart", new XAttribute(rels + "id", chId));
				graphicData.Add(chartRef);
				graphic.Add(graphicData);
				frame.Add(graphic);
				xData.Add(frame);

				XElement clientData = new XElement(xdr + "clientData");
				xData.Add(clientData);

				// The chart relationship shares the drawCount sequence with pictures, and the
				// chart file takes the current objectIndex.
				part = new XElement(pRelationType + "Relationship",
					new XAttribute("Id", chId),
					new XAttribute("Type", chartRelType),
					new XAttribute("Target", String.Format("../charts/chart{0}.xml", objectIndex))
					);
				drawingRelsDoc.Root.Add(part);

				if (!Directory.Exists(subDir + "/xl/charts"))
				{
					Directory.CreateDirectory(subDir + "/xl/charts");
				}
				string path11 = subDir + "/xl/charts/" + String.Format("chart{0}.xml", objectIndex);

				XDocument chartDocument;
				using (Stream stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.base.chart.xml"))
				{
					byte[] buffer = new byte[stream.Length];
					stream.Read(buffer, 0, buffer.Length);
					using (BinaryWriter writer = new BinaryWriter(File.Open(path11, FileMode.Create)))
					{
						writer.Write(buffer);
					}
				}
				using (FileStream file1 = File.Open(path11, FileMode.Open, FileAccess.ReadWrite))
				{
					chartDocument = Utilities.XDocumentLoad(file1);
				}

				part = new XElement(contentTypes + "Override",
					new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.drawingml.chart+xml"),
					new XAttribute("PartName", String.Format("/xl/charts/chart{0}.xml", objectIndex)));
				contentTypesDoc.Root.Add(part);

				saveChartDoc(chart, chartDocument);
				chartDocument.Save(path11);

				objectIndex++;
			}

			drawingRelsDoc.Save(thumb1);
			drawingDoc.Save(path);

			// Advanced once per drawing part so the next sheet's drawing gets a new file name.
			relCount++;
		}

		/// <summary>
		/// Creates the comments part and its VML shapes for the sheet. The sheet gets a
		/// legacyDrawing element and two relationships, VML first, then comments, using the shared
		/// rId counter. Both file names use the same relCount value, and the counter then rises by
		/// two: with relCount 1, commentsv1.vml and comments1.xml are written and the next part
		/// uses 3.
		/// </summary>
		void saveComments(XDocument xdoc, Worksheet worksheet, ref int resCount)
		{
			string cString = String.Format("rId{0}", resCount++);

			string file = String.Format("comments{0}.xml", relCount);

			XElement legacyDrawing = new XElement(main + "legacyDrawing", new XAttribute(rels + "id", cString));
			sheetDocument.Root.Add(legacyDrawing);

			string relativeFile = String.Format("commentsv{0}.vml", relCount);

			String path2 = subDir + "/xl/drawings/" + relativeFile;

			XDocument commentVDoc;
			using (Stream stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.base.commentsv.xml"))
			{
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, buffer.Length);
				using (BinaryWriter writer = new BinaryWriter(File.Open(path2, FileMode.Create)))
				{
					writer.Write(buffer);
				}
			}

			using (FileStream file1 = File.Open(path2, FileMode.Open, FileAccess.ReadWrite))
			{
				commentVDoc = Utilities.XDocumentLoad(file1);
			}

			// The template VML holds one shapetype and one shape. Both are cloned for each comment
			// and the originals removed at the end, so an unmodified copy never remains.
			XElement shapeType = System.Linq.Enumerable.FirstOrDefault(commentVDoc.Root.Elements(vml + "shapetype"));
			XElement shapeTemplate = System.Linq.Enumerable.FirstOrDefault(commentVDoc.Root.Elements(vml + "shape"));

			XElement part = new XElement(contentTypes + "Override",
				new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.vmlDrawing"),
				new XAttribute("PartName", "/xl/drawings/" + relativeFile));
			contentTypesDoc.Root.Add(part);

			part = new XElement(pRelationType + "Relationship",
				new XAttribute("Id", cString),
				new XAttribute("Type", vmlDrawingRelType),
				new XAttribute("Target", "../drawings/" + relativeFile));
			xdoc.Root.Add(part);

			relCount++;

			cString = String.Format("rId{0}", resCount++);
			part = new XElement(pRelationType + "Relationship",
				new XAttribute("Id", cString),
				new XAttribute("Type", cmtRelType),
				new XAttribute("Target", "../" + file));
			xdoc.Root.Add(part);

			String path = subDir + "/xl/" + file;

			XDocument sdoc;
			using (Stream stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.base.comments.xml"))
			{
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, buffer.Length);
				using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
				{
					writer.Write(buffer);
				}
			}

			using (FileStream file1 = File.Open(path, FileMode.Open, FileAccess.ReadWrite))
			{
				sdoc = Utilities.XDocumentLoad(file1);
			}

			part = new XElement(contentTypes + "Override",
				new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.comments+xml"),
				new XAttribute("PartName", "/xl/" + file));
			contentTypesDoc.Root.Add(part);

			XElement commentList = System.Linq.Enumerable.FirstOrDefault(sdoc.Descendants(main + "commentList"));

			foreach (Cell cell in resComments)
			{
				CellAnnotation annotation = cell.Annotation.CellAnnotation;

				// Every comment uses authorId 0 and its cell reference without $ signs; the run's
				// font name and size are written only when the annotation sets them.
				XElement comment = new XElement(main + "comment",
					new XAttribute("ref", cell.CellRef.TopLeft.ToString().Replace("$", "")),
					new XAttribute("authorId", 0));
				XElement text = new XElement(main + "text");
				XElement run = new XElement(main + "r");
				XElement rPr = new XElement(main + "rPr");

				if (!String.IsNullOrEmpty(annotation.FontName))
				{
					XElement rFont = new XElement(main + "rFont", new XAttribute("val", annotation.FontName));
					rPr.Add(rFont);
				}

				if (annotation.FontSize.HasValue)
				{
					XElement sz = new XElement(main + "sz", new XAttribute("val", Converter.FromDouble(annotation.FontSize.Value)));
					rPr.Add(sz);
				}

				run.Add(rPr);
				XElement t = new XElement(main + "t");
				t.SetValue(annotation.Text);
				run.Add(t);
				text.Add(run);
				comment.Add(text);
				commentList.Add(comment);

				XElement shetype = new XElement(shapeType);
				commentVDoc.Root.Add(shetype);

				XElement stype = new XElement(shapeTemplate);

				// The left edge sums the widths of columns 0 to FromColumn inclusive plus the
				// horizontal offset: FromColumn 1, widths 64 and offset 5 gives 5 + 64 + 64 = 133
				// pixels. The top edge is built the same way from rows.
				double left = annotation.HorizontalOffset.ConvertTo(MeasureUnit.Pixel).Amount;
				double top = annotation.VerticalOffset.ConvertTo(MeasureUnit.Pixel).Amount;

				for (int i = 0; i <= annotation.FromColumn; i++)
				{
					left += Utilities.GetColumnWidth(worksheet, i);
				}

				for (int i = 0; i <= annotation.FromRow; i++)
				{
					top += Utilities.GetRowHeight(worksheet, i);
				}

				string style = String.Format("position:absolute;margin-left:{0};margin-top:{1};width:{2};height:{3};",
					new Measure(left, MeasureUnit.Pixel),
					new Measure(top, MeasureUnit.Pixel),
					annotation.GetActualWidth(),
					annotation.GetActualHeight());
				// Comments not marked ShowAlways get a hidden visibility in their shape style.
				if (!annotation.ShowAlways)
				{
					style += "visibility: hidden";
				}

				stype.Attribute("style").Value = style;
				XElement anchor = stype.Descendants(xlm + "Anchor").FirstOrDefault();
				string labs = getCommentCoords(annotation, worksheet);
				anchor.SetValue(labs);

				// The shape's Row and Column hold the annotation's zero-based FromRow and
				// FromColumn.
				stype.Descendants(xlm + "Row").FirstOrDefault().SetValue(annotation.FromRow);
				stype.Descendants(xlm + "Column").FirstOrDefault().SetValue(annotation.FromColumn);

				commentVDoc.Root.Add(stype);
			}

			shapeType.Remove();
			shapeTemplate.Remove();

			commentVDoc.Save(path2);
			sdoc.Save(path);

			relCount++;
		}

		/// <summary>
		/// Builds the eight comma-separated anchor numbers for a comment shape: start column,
		/// offset, start row, offset, end column, offset, end row, offset. It measures pixel
		/// positions as saveComments does and lets Utilities.GetColumnAt and GetRowAt resolve each
		/// position into a cell index and an offset inside that cell.
		/// </summary>
		string getCommentCoords(CellAnnotation annotation, Worksheet cs)
		{
			int nowColumn = annotation.FromColumn;
			int nowRow = annotation.FromRow;

			int toColumn = 0;
			int toRow = 0;

			int colLeft = 0;
			int colRight = 0;
			int rowTop = 0;
			int rowBottom = 0;

			double left = 0;
			double top = 0;

			for (int i = 0; i <= annotation.FromColumn; i++)
			{
				left += Utilities.GetColumnWidth(cs, i);
			}

			left += annotation.HorizontalOffset.ConvertTo(MeasureUnit.Pixel).Amount;

			for (int i = 0; i <= annotation.FromRow; i++)
			{
				top += Utilities.GetRowHeight(cs, i);
			}

			top += annotation.VerticalOffset.ConvertTo(MeasureUnit.Pixel).Amount;

			Utilities.GetColumnAt(left, cs, ref nowColumn, ref colLeft);
			Utilities.GetRowAt(top, cs, ref nowRow, ref rowTop);

			// The far corner is the start position plus the annotation's actual width and height
			// in pixels.
			var right = left + annotation.GetActualWidth().ConvertTo(MeasureUnit.Pixel).Amount;
			var bottom = top + annotation.GetActualHeight().ConvertTo(MeasureUnit.Pixel).Amount;

			Utilities.GetColumnAt(right, cs, ref toColumn, ref colRight);
			Utilities.GetRowAt(bottom, cs, ref toRow, ref rowBottom);

			return String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", 
				nowColumn, colLeft, nowRow, rowTop, toColumn, colRight, toRow, rowBottom);
		}

		/// <summary>
		/// Writes the auto filter after the sheet's sheetPr element and returns without output when
		/// the filter or sheetPr is missing. Each active filter becomes a filterColumn whose colId
		/// is its position in FilterList.
		/// </summary>
		void saveAutoFilter(Worksheet worksheet)
		{
			AutoFilter af = worksheet.AutoFilter;
			if (af == null)
				return;

			XElement sortState = Enumerable.FirstOrDefault(sheetDocument.Root.Elements(main + "sheetPr"));
			if (sortState == null)
				return;

			XName afName = main + "autoFilter";
			XElement autoFilter = new XElement(afName, new XAttribute("ref", af.Range.CellRef.ToRelativeAndLocal().ToString()));
			sortState.AddAfterSelf(autoFilter);

			for (int i = 0; i < af.FilterList.Count; ++i)
			{
				Filter filter = af.FilterList[i];
				if (!filter.On)
					continue;

				XElement col = new XElement(main + "filterColumn", new XAttribute("colId", i));
				if (!filter.ShowButton)
					col.Add(new XAttribute("hiddenButton", 1));

				// For a value list, empty entries set the blank flag, number-typed entries are
				// read as dates and grouped by day, and all other entries are written with their
				// display text.
				if (filter.Operator == AutoFilterOperator.FilterValues)
				{
					XElement xfilters = new XElement(main + "filters");

					Array checkedValues = (Array)filter.Criteria1;
					bool blank = false;
					foreach (AutoFilterValue av in checkedValues)
					{
						if (av.Type == AutoFilterValue.TypeEmpty)
							blank = true;
						else if (av.Type != AutoFilterValue.TypeNumber)
						{
							XElement filter1 = new XElement(main + "filter", new XAttribute("val", av.DisplayValue));
							xfilters.Add(filter1);
						}
						else
						{
							DateTime d = (DateTime)av.Value;
							XElement dateFilter = new XElement(main + "dateGroupItem",
								new XAttribute("dateTimeGrouping", "day"),
								new XAttribute("day", d.Day),
								new XAttribute("month", d.Month),
								new XAttribute("year", d.Year));
							xfilters.Add(dateFilter);
						}
					}

					if (blank)
						xfilters.Add(new XAttribute("blank", 1));
					col.Add(xfilters);
				}
				else if (filter.Operator == AutoFilterOperator.And || filter.Operator == AutoFilterOperator.Or)
				{
					XElement xcustomFilters = new XElement(main + "customFilters");
					if (filter.Operator == AutoFilterOperator.And)
						xcustomFilters.Add(new XAttribute("and", 1));

					// Each custom criterion keeps its wildcards: with both set, ab is written as
					// *ab*. Without And, the two criteria combine as OR.
					foreach (var criteria in new Filter.Criteria[] { filter.Criteria1Obj, filter.Criteria2Obj })
						if (criteria != null)
						{
							XElement cust = new XElement(main + "customFilter",
								new XAttribute("operator", getCriteriaOperator(criteria.Op)),
								new XAttribute("val",
									String.Format("{0}{1}{2}",
									criteria.LeadingWildcard ? "*" : "",
									criteria.TextValue,
									criteria.TrailingWildcard ? "*" : "")));
							xcustomFilters.Add(cust);
						}
					col.Add(xcustomFilters);
				}
				else if (filter.Operator == AutoFilterOperator.FilterDynamic)
				{
					XElement dynamicFilter = new XElement(main + "dynamicFilter", 
					                                      new XAttribute("type", getDynamicFilter((DynamicFilterType)filter.Criteria1)));
					col.Add(dynamicFilter);
				}
				else if (filter.Operator == AutoFilterOperator.Bottom10Items || 
					filter.Operator == AutoFilterOperator.Bottom10Percent ||
					filter.Operator == AutoFilterOperator.Top10Items || 
					filter.Operator == AutoFilterOperator.Top10Percent)
				{
					// Top and bottom filters map to percent 1 or 0 and top 1 or 0; val is
					// Criteria1.
					XElement top10Filter = new XElement(main + "top10");
					if (filter.Operator == AutoFilterOperator.Bottom10Percent || filter.Operator == AutoFilterOperator.Top10Percent)
						top10Filter.Add(new XAttribute("percent", 1));
					else
						top10Filter.Add(new XAttribute("percent", 0));

					if (filter.Operator == AutoFilterOperator.Top10Percent || filter.Operator == AutoFilterOperator.Top10Items)
						top10Filter.Add(new XAttribute("top", 1));
					else
						top10Filter.Add(new XAttribute("top", 0));
					top10Filter.Add(new XAttribute("val", filter.Criteria1));

					col.Add(top10Filter);
				}

				autoFilter.Add(col);
			}
		}

		/// <summary>
		/// Maps a criterion operator to its SpreadsheetML name; operators not listed give an empty
		/// string.
		/// </summary>
		string getCriteriaOperator(Filter.CriteriaOperator criteriaOperator)
		{
			switch (criteriaOperator)
			{
				case Filter.CriteriaOperator.Equal: return "equal";
				case Filter.CriteriaOperator.GreaterThan: return "greaterThan";
				case Filter.CriteriaOperator.GreaterThanOrEqual: return "greaterThanOrEqual";
				case Filter.CriteriaOperator.LessThan: return "lessThan";
				case Filter.CriteriaOperator.LessThanOrEqual: return "lessThanOrEqual";
				case Filter.CriteriaOperator.NotEqual: return "notEqual";
			}
			return "";
		}

		/// <summary>
		/// Maps a dynamic filter type to its SpreadsheetML name, with months as M1 to M12 and
		/// quarters as Q1 to Q4; unlisted values give "null".
		/// </summary>
		string getDynamicFilter(DynamicFilterType dftype)
		{
			switch (dftype)
			{
				case DynamicFilterType.AboveAverage: return "aboveAverage";
				case DynamicFilterType.BelowAverage: return "belowAverage";
				case DynamicFilterType.LastMonth: return "lastMonth";
				case DynamicFilterType.LastQuarter: return "lastQuarter";
				case DynamicFilterType.LastWeek: return "lastWeek";
				case DynamicFilterType.LastYear: return "lastYear";
				case DynamicFilterType.DatesInJanuary: return "M1";
				case DynamicFilterType.DatesInFebruary: return "M2";
				case DynamicFilterType.DatesInMarch: return "M3";
				case DynamicFilterType.DatesInApril: return "M4";
				case DynamicFilterType.DatesInMay: return "M5";
				case DynamicFilterType.DatesInJune: return "M6";
				case DynamicFilterType.DatesInJuly: return "M7";
				case DynamicFilterType.DatesInAugust: return "M8";
				case DynamicFilterType.DatesInSeptember: return "M9";
				case DynamicFilterType.DatesInOctober: return "M10";
				case DynamicFilterType.DatesInNovember: return "M11";
				case DynamicFilterType.DatesInDecember: return "M12";
				case DynamicFilterType.NextMonth: return "nextMonth";
				case DynamicFilterType.NextQuarter: return "nextQuarter";
				case DynamicFilterType.NextWeek: return "nextWeek";
				case DynamicFilterType.NextYear: return "nextYear";
				case DynamicFilterType.DatesInQuarter1: return "Q1";
				case DynamicFilterType.DatesInQuarter2: return "Q2";
				case DynamicFilterType.DatesInQuarter3: return "Q3";
				case DynamicFilterType.DatesInQuarter4: return "Q4";
				case DynamicFilterType.ThisMonth: return "thisMonth";
				case DynamicFilterType.ThisQuarter: return "thisQuarter";
				case DynamicFilterType.ThisWeek: return "thisWeek";
				case DynamicFilterType.ThisYear: return "thisYear";
				case DynamicFilterType.Today: return "today";
				case DynamicFilterType.Tomorrow: return "tomorrow";
				case DynamicFilterType.YearToDate: return "yearToDate";
				case DynamicFilterType.Yesterday: return "yesterday";
				default: return "null";
			}
		}

		/// <summary>
		/// Writes the sheet's hyperlinks element and one external relationship per link that leaves
		/// the workbook. Every link draws an rId from the shared counter, including links inside
		/// the workbook, which use a location instead of a relationship.
		/// </summary>
		void saveHLinks(XDocument xdoc, Worksheet worksheet, ref int hid)
		{
			XElement hlink = new XElement(main + "hyperlinks");

			foreach (Cell cell in resHLinks)
			{
				string hlinkId = String.Format("rId{0}", hid++);

				Hyperlink link = cell.Hyperlink;

				XElement xhlink = new XElement(
					main + "hyperlink",
					new XAttribute("ref", cell.CellRef.TopLeft.ToString().Replace("$", ""))
				);

				string target = link.Target;
				string location = null;

				if (link.Type == HyperlinkType.EmailAddress)
				{
					// Email links become mailto: targets, with a ?subject= part when SubTarget is
					// set.
					target = "mailto:" + target;

					if (!String.IsNullOrEmpty(link.SubTarget))
					{
						target += "?subject=" + link.SubTarget;
					}
				}
				else if (link.Type == HyperlinkType.ExistingFile)
				{
					target = "file:///" + Uri.EscapeUriString(target.Replace("\\", "/")).Replace("/", "\\");

					if (!String.IsNullOrEmpty(link.SubTarget))
					{
						location = link.SubTarget;
					}
				}

				// display is the cell's current value.
				xhlink.Add(new XAttribute("display", cell.Value));

				if (link.Type == HyperlinkType.ExistingFile && location != null)
				{
					xhlink.Add(new XAttribute("location", location));
				}

				if (link.Type == HyperlinkType.CurrentWorkbook)
				{
					xhlink.Add(new XAttribute("location", target));
				}
				else
				{
					xhlink.Add(new XAttribute(rels + "id", hlinkId));
				}

				hlink.Add(xhlink);

				if (link.Type != HyperlinkType.CurrentWorkbook)
				{
					XElement relBook = new XElement(
						pRelationType + "Relationship",
						new XAttribute("Id", hlinkId),
						new XAttribute("Type", hlinkRelType),
						new XAttribute("Target", target));
					if (link.Type != HyperlinkType.CurrentWorkbook)
					{
						relBook.Add(new XAttribute("TargetMode", "External"));
					}
					xdoc.Root.Add(relBook);
				}
			}

			// The hyperlinks element goes after the last present of sortState, pageMargins,
			// printOptions and mergeCells, with later ones in that list taking precedence.
			XElement ddm = System.Linq.Enumerable.FirstOrDefault(sheetDocument.Root.Elements(main + "sortState"));

			XElement dddm = System.Linq.Enumerable.FirstOrDefault(sheetDocument.Root.Elements(main + "pageMargins"));
			if (dddm != null)
			{
				ddm = dddm;
			}

			XElement ddt = System.Linq.Enumerable.LastOrDefault(sheetDocument.Root.Elements(main + "printOptions"));
			if (ddt != null)
			{
				ddm = ddt;
			}

			XElement ddmt = System.Linq.Enumerable.LastOrDefault(sheetDocument.Root.Elements(main + "mergeCells"));
			if (ddmt != null)
			{
				ddm = ddmt;
			}
			ddm.AddAfterSelf(hlink);
		}

		/// <summary>
		/// Creates a twoCellAnchor for a drawing object, appends it to the drawing root and returns
		/// it for the caller to fill. The start position sums widths of the columns before
		/// FromColumn, exclusive, plus the offset, and likewise for rows. GetColumnAt and GetRowAt
		/// resolve the start and end positions into cells and offsets, which are written in EMU.
		/// </summary>
		XElement createXTwoCellAnchor(InteractiveObject obj, XDocument drawingDoc, Worksheet worksheet)
		{
			XElement anchor = new XElement(xdr + "twoCellAnchor", new XAttribute("editAs", "oneCell"));

			int fromColumn = obj.FromColumn;
			int fromRow = obj.FromRow;

			int toColumn = 0;
			int toRow = 0;

			int colLeft = 0;
			int rowTop = 0;
			int colRight = 0;
			int rowBottom = 0;

			double left = 0;
			double top = 0;

			for (int i = 0; i < obj.FromColumn; i++)
			{
				left += Utilities.GetColumnWidth(worksheet, i);
			}

			left += obj.HorizontalOffset.ConvertTo(MeasureUnit.Pixel).Amount;

			for (int i = 0; i < obj.FromRow; i++)
			{
				top += Utilities.GetRowHeight(worksheet, i);
			}

			top += obj.VerticalOffset.ConvertTo(MeasureUnit.Pixel).Amount;

			Utilities.GetColumnAt(left, worksheet, ref fromColumn, ref colLeft);
			Utilities.GetRowAt(top, worksheet, ref fromRow, ref rowTop);

			double right = left + obj.GetActualWidth().ConvertTo(MeasureUnit.Pixel).Amount;
			double bottom = top + obj.GetActualHeight().ConvertTo(MeasureUnit.Pixel).Amount;

			Utilities.GetColumnAt(right, worksheet, ref toColumn, ref colRight);
			Utilities.GetRowAt(bottom, worksheet, ref toRow, ref rowBottom);

			XElement from = new XElement(xdr + "from");
			XElement col = new XElement(xdr + "col");
			col.SetValue(fromColumn);
			from.Add(col);
			XElement colOff = new XElement(xdr + "colOff");
			colOff.SetValue(pixelsToEmu(colLeft));
			from.Add(colOff);
			XElement row = new XElement(xdr + "row");
			row.SetValue(fromRow);
			from.Add(row);
			XElement rowOff = new XElement(xdr + "rowOff");
			rowOff.SetValue(pixelsToEmu(rowTop));
			from.Add(rowOff);
			anchor.Add(from);

			XElement to = new XElement(xdr + "to");
			col = new XElement(xdr + "col");
			col.SetValue(toColumn);
			to.Add(col);
			colOff = new XElement(xdr + "colOff");
			colOff.SetValue(pixelsToEmu(colRight));
			to.Add(colOff);
			row = new XElement(xdr + "row");
			row.SetValue(toRow);
			to.Add(row);
			rowOff = new XElement(xdr + "rowOff");
			rowOff.SetValue(pixelsToEmu(rowBottom));
			to.Add(rowOff);
			anchor.Add(to);

			drawingDoc.Root.Add(anchor);
			return anchor;
		}

		/// <summary>
		/// True when any font property is set. Bold, italic, underline and strikeout count only
		/// when true, so explicit false flags alone create no font entry.
		/// </summary>
		bool hasFont(IStyle style)
		{
			return style.FontName != null || style.FontSize.HasValue || (style.FontBold.HasValue && style.FontBold.Value) ||
				(style.FontItalic.HasValue && style.FontItalic.Value) || (style.FontUnderline.HasValue && style.FontUnderline.Value) ||
				(style.FontStrikeout.HasValue && style.FontStrikeout.Value) || style.TextColor != null;
		}

		/// <summary>
		/// With no direction, any side or diagonal border color counts; with a direction, only that
		/// side is checked, and diagonals never match.
		/// </summary>
		bool hasBorder(IStyle style, Direction? direction = null)
		{
			if (style.BorderBottomColor != null && (direction == null || direction == Direction.Down)) 
				return true;
			if (style.BorderLeftColor != null && (direction == null || direction == Direction.Left))
				return true;
			if (style.BorderRightColor != null && (direction == null || direction == Direction.Right)) 
				return true;
			if (style.BorderTopColor != null && (direction == null || direction == Direction.Up)) 
				return true;
			if (style.PrimaryDiagonalColor != null && direction == null)
				return true;
			if (style.SecondaryDiagonalColor != null && direction == null)
				return true;
			return false;
		}

		/// <summary>
		/// Writes one font's children. A font name comes with fixed family and scheme values, size
		/// and color are written when set, and style flags only when true.
		/// </summary>
		void saveFont(ExcelFont font, XElement xfont)
		{
			if (!String.IsNullOrEmpty(font.FontName))
			{
				XElement name = new XElement(main + "name", new XAttribute("val", font.FontName));
				xfont.Add(name);

				XElement family = new XElement(main + "family", new XAttribute("val", 2));
				xfont.Add(family);

				XElement scheme = new XElement(main + "scheme", new XAttribute("val", 1));
				xfont.Add(scheme);
			}

			if (font.FontSize.HasValue)
			{
				XElement size = new XElement(main + "sz", new XAttribute("val", Converter.FromDouble(font.FontSize.Value)));
				xfont.Add(size);
			}

			if (font.TextColor.HasValue)
			{
				XElement color = new XElement(main + "color", new XAttribute("rgb", Converter.FromColor3(font.TextColor.Value)));
				xfont.Add(color);
			}

			if (font.FontBold.GetValueOrDefault())
			{
				XElement bold = new XElement(main + "b");
				xfont.Add(bold);
			}

			if (font.FontItalic.GetValueOrDefault())
			{
				XElement italic = new XElement(main + "i");
				xfont.Add(italic);
			}

			if (font.FontStrikeout.GetValueOrDefault())
			{
				XElement strikethrough = new XElement(main + "strike");
				xfont.Add(strikethrough);
			}

			if (font.FontUnderline.GetValueOrDefault())
			{
				XElement underline = new XElement(main + "u", new XAttribute("val", "single"));
				xfont.Add(underline);
			}
		}

		/// <summary>
		/// Cell fills are always solid, with the foreground color taken from the brush through
		/// getColor and a fixed background color.
		/// </summary>
		void saveFill(ExcelFill fill, XElement xfill)
		{
			XElement patternFill = new XElement(main + "patternFill", new XAttribute("patternType", "solid"));
			XElement fgColor = new XElement(main + "fgColor", new XAttribute("rgb", Converter.FromColor3(getColor(fill.Background))));
			patternFill.Add(fgColor);
			XElement bgColor = new XElement(main + "bgColor", new XAttribute("rgb", "FF000000"));
			patternFill.Add(bgColor);
			xfill.Add(patternFill);
		}

		/// <summary>
		/// A conditional-format fill has no patternType and sets only bgColor, with the brush's
		/// color.
		/// </summary>
		void saveFillDif(ExcelFill fill, XElement xfill)
		{
			XElement patternFill = new XElement(main + "patternFill");
			XElement bgColor = new XElement(main + "bgColor", new XAttribute("rgb", Converter.FromColor3(getColor(fill.Background))));
			patternFill.Add(bgColor);
			xfill.Add(patternFill);
		}

		/// <summary>
		/// Writes all four side elements, empty when that side has no border color. Both diagonals
		/// share a single diagonal element, which uses the primary diagonal's style, size and color
		/// when a primary style exists and the secondary's otherwise.
		/// </summary>
		void saveBorder(ExcelBorder border, XElement xborder)
		{
			XElement left = new XElement(main + "left");
			if (hasBorder(border.Style, Direction.Left))
			{
				string leftStyle = getStyle(border.BorderLeftStyle, border.BorderLeftSize);
				left.Add(new XAttribute("style", leftStyle));
				XElement color = new XElement(main + "color",
					new XAttribute("rgb", Converter.FromColor3(border.BorderLeftColor.Value)));
				left.Add(color);
			}
			xborder.Add(left);

			XElement right = new XElement(main + "right");
			if (hasBorder(border.Style, Direction.Right))
			{
				string rightStyle = getStyle(border.BorderRightStyle, border.BorderRightSize);
				right.Add(new XAttribute("style", rightStyle));
				XElement color = new XElement(main + "color",
					new XAttribute("rgb", Converter.FromColor3(border.BorderRightColor.Value)));
				right.Add(color);
			}
			xborder.Add(right);

			XElement top = new XElement(main + "top");
			if (hasBorder(border.Style, Direction.Up))
			{
				string topStyle = getStyle(border.BorderTopStyle, border.BorderTopSize);
				top.Add(new XAttribute("style", topStyle));
				XElement color = new XElement(main + "color",
					new XAttribute("rgb", Converter.FromColor3(border.BorderTopColor.Value)));
				top.Add(color);
			}
			xborder.Add(top);

			XElement bottom = new XElement(main + "bottom");
			if (hasBorder(border.Style, Direction.Down))
			{
				string bottomStyle = getStyle(border.BorderBottomStyle, border.BorderBottomSize);
				bottom.Add(new XAttribute("style", bottomStyle));
				XElement color = new XElement(main + "color",
					new XAttribute("rgb", Converter.FromColor3(border.BorderBottomColor.Value)));
				bottom.Add(color);
			}
			xborder.Add(bottom);

			double pSize = 0;

			if (border.PrimaryDiagonalSize != null)
			{
				pSize = border.PrimaryDiagonalSize.Amount;
			}

			double sSize = 0;
			if (border.SecondaryDiagonalSize != null)
			{
				sSize = border.SecondaryDiagonalSize.Amount;
			}

			if (border.PrimaryDiagonalColor.HasValue || pSize != 0 || border.PrimaryDiagonalStyle.HasValue)
				xborder.Add(new XAttribute("diagonalDown", "1"));
			if (border.SecondaryDiagonalColor.HasValue || sSize != 0 || border.SecondaryDiagonalStyle.HasValue)
				xborder.Add(new XAttribute("diagonalUp", "1"));

			if (pSize != 0 || sSize != 0)
			{
				XElement diagonal = new XElement(main + "diagonal");

				var diagonalStyle = border.PrimaryDiagonalStyle.HasValue ?
					border.PrimaryDiagonalStyle : border.SecondaryDiagonalStyle;
				var diagonalSize = border.PrimaryDiagonalStyle.HasValue ?
					border.PrimaryDiagonalSize : border.SecondaryDiagonalSize;
				var diagonalColor = border.PrimaryDiagonalStyle.HasValue ?
					border.PrimaryDiagonalColor : border.SecondaryDiagonalColor;
				if (diagonalColor.HasValue)
				{
					XElement color = new XElement(main + "color", new XAttribute("rgb", Converter.FromColor3(diagonalColor.Value)));
					diagonal.Add(color);
					if (diagonalStyle != null)
					{
						string diagonalStyleStr = getStyle(diagonalStyle, diagonalSize);
						diagonal.Add(new XAttribute("style", diagonalStyleStr));
					}
				}
				xborder.Add(diagonal);
			}
		}

		/// <summary>
		/// Picks the border weight from its size alone: exactly 2 gives "medium", above 2 "thick",
		/// anything else, including no size or 1.5, gives "thin".
		/// </summary>
		string getStyle(DashStyle? value, Measure size)
		{
			string styleType = "thin";
			if (size != null)
			{
				if (size.Amount == 2)
				{
					styleType = "medium";
				}
				else if (size.Amount > 2)
				{
					styleType = "thick";
				}
			}
			return styleType;
		}

		/// <summary>
		/// Column widths are stored in characters: pixels divided by the widest capital letter
		/// measured by getPixel, so 70 pixels with a 7-pixel letter becomes 10.
		/// </summary>
		double getWidth(Measure width, IStyle cs)
		{
			return width.ConvertTo(MeasureUnit.Pixel).Amount / getPixel(Style.DefaultStyle);
		}

		double getHeight(Measure height, IStyle cs)
		{
			return height.ConvertTo(MeasureUnit.Point).Amount;
		}

		/// <summary>
		/// Converts to EMU at 12700 per point, so a 1-point measure becomes 12700.
		/// </summary>
		int getSize(Measure size)
		{
			return Convert.ToInt32(size.ConvertTo(MeasureUnit.Point).Amount * 12700);
		}

		/// <summary>
		/// Indent steps are pixels divided by the average "n" width and then by 3, at least 1 for
		/// any nonzero indent: 30 pixels with a 5-pixel "n" gives 2.
		/// </summary>
		int indenting(Measure indent, IStyle cs)
		{
			if (indent.Amount == 0)
				return 0;
			return Math.Max((int)(indent.ConvertTo(MeasureUnit.Pixel).Amount / getAvgSize(Style.DefaultStyle) / 3), 1);
		}

		int pixelsToEmu(double size)
		{
			Measure m = new Measure(size, MeasureUnit.Pixel);
			return getSize(m);
		}

		/// <summary>
		/// Cached width of "n" in the default font. It is measured on the first call only; later
		/// calls return the cache whatever style they pass.
		/// </summary>
		double pixelSizeAvg = 0;
		double getAvgSize(IStyle style)
		{
			if (pixelSizeAvg == 0)
			{
				using (DeviceContext w = new DeviceContext())
				{
					String fontName = "Arial";
					float fontSize = 10;
					if (style != null)
					{
						if (style.FontName != null)
						{
							fontName = style.FontName;
						}
						if (style.FontSize != null)
						{
							fontSize = (float)style.FontSize;
						}
					}

					pixelSizeAvg = w.MeasureString("n", fontName, fontSize, System.Drawing.FontStyle.Regular).Width;
				}
			}
			return pixelSizeAvg;
		}
		
		/// <summary>
		/// Cached widest of the letters Q, W, E, R, T, Y, U, I, O and P, in Arial 10 unless the
		/// style names another font or size. Computed once per exporter, like pixelSizeAvg.
		/// </summary>
		double pixelSizeMax = 0;
		double getPixel(IStyle style)
		{
			if (pixelSizeMax == 0)
			{
				string[] alph = new string[]{"Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P"};
				double max = 0;

				using (DeviceContext context = new DeviceContext())
				{
					foreach (String letter in alph)
					{
						String fontName = "Arial";
						float fontSize = 10;
						if (style != null)
						{
							if (style.FontName != null)
							{
								fontName = style.FontName;
							}
							if (style.FontSize != null)
							{
								fontSize = (float)style.FontSize;
							}
						}

						max = Math.Max(max, context.MeasureString(letter, fontName, fontSize, System.Drawing.FontStyle.Regular).Width);
					}
				}

				pixelSizeMax = max;
			}
			return pixelSizeMax;
		}

		/// <summary>
		/// Colors cycle through the chart's default colors; from the second cycle on, each channel
		/// moves toward 220 by times/period. Example: 5 colors, count 12 and index 7 give times 1
		/// and period 3, so a red channel of 100 becomes 100 + 120 * 1 / 3 = 140.
		/// </summary>
		System.Drawing.Color getGradient(IxvoTran.Spreadsheet.Charts.Chart chart, int index, int count)
		{
			int times = index/chart.DefaultColors.Length;
			System.Drawing.Color color = chart.DefaultColors[index%chart.DefaultColors.Length];
			if (times > 0)
			{
				int period = (int)Math.Ceiling(((double)count) / chart.DefaultColors.Length);
				return System.Drawing.Color.FromArgb(color.R+ (220 - color.R) * times / period,
							 color.G + (220 - color.G) * times / period,
							 color.B + (220 - color.B) * times / period);
			}
			return color;
		}

		/// <summary>
		/// Builds the runs of columns for the cols element. Styled segments are converted from a
		/// 0-based start and exclusive end to a 1-based inclusive range: ends 2 and 5 give Min 3
		/// and Max 5. Gaps up to MaxColumn + 1 are filled with unstyled runs, and runs are split so
		/// that each collapsed column stands alone with IsCollapsed set.
		/// </summary>
		List<RegInfo> getIndexElements(Worksheet worksheet)
		{
			List<RegInfo> regInfos = new List<RegInfo>();
			foreach (PlainRegion random in worksheet.Styles.GetColumnRegions())
			{
				ScanLine forReg = random.ScanLines[0];
				for (int i= 0; i<forReg.SegmentEnds.Count; i+=2)
				{
					regInfos.Add(new RegInfo()
					{
						Min = forReg.SegmentEnds[i].Pos+1,
						Max = forReg.SegmentEnds[i+1].Pos,
						Repeat = forReg.SegmentEnds[i+1].Pos-forReg.SegmentEnds[i].Pos,
						Style = (ColumnStyle) random.Data
							});
				}
			}

			regInfos = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(regInfos, delegate(RegInfo x) { return x.Min; }));

			List<RegInfo> newRegInfos = new List<RegInfo>();
			// Walks the sorted styled runs and records every gap before each one; after the last
			// run, the rest up to max is added as one run.
			int min = 1;
			int max = Constants.MaxColumn+1;
			int regIndex = 0;
			while (min <= max)
			{
				if (regIndex == regInfos.Count)
				{
					newRegInfos.Add(new RegInfo() { Min = min, Max = max, Repeat = max - min, Style = null });
					break;
				}
				int j = regInfos[regIndex].Min;
				int ma = regInfos[regIndex].Max;
				if (min < j)
				{
					newRegInfos.Add(new RegInfo() { Min = min, Max = j - 1, Repeat = j - min, Style = null });
				}
				min = ma + 1;
				regIndex++;
			}

			regInfos = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(regInfos.Concat(newRegInfos), 
				delegate(RegInfo x) { return x.Min; }));

			List<Column> collapsed = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(worksheet.Columns, delegate(Column c) { return c.IsCollapsed; }));

			// index is not reset between collapsed columns, so the search continues where the
			// previous one stopped and relies on collapsed columns coming in ascending order.
			int index = 0;
			for (int n = 0; n < collapsed.Count; n++)
			{
				Column column = collapsed[n];
				for (; index < regInfos.Count; index++)
				{
					RegInfo reg = regInfos[index];
					if (reg.Min <= column.Index && column.Index <= reg.Max)
					{
						// A single-column run is marked collapsed in place. A run starting or
						// ending at the column is shortened and a one-column collapsed run
						// inserted beside it. Otherwise the run is cut at the column, and a
						// collapsed single-column run and a copy holding the rest follow it.
						if (reg.Min == reg.Max)
						{
							reg.IsCollapsed = true;
							break;
						}
						if (reg.Min == column.Index)
						{
							reg.Min++;
							reg.Repeat--;
							RegInfo info = new RegInfo()
							{
								Min = column.Index,
								Max = column.Index,
								Repeat = 1,
								IsCollapsed = true,
								Style = reg.Style
							};
							regInfos.Insert(index, info);
							index++;
							break;
						}
						if (reg.Max == column.Index)
						{
							reg.Max--;
							reg.Repeat--;
							RegInfo info = new RegInfo()
							{
								Min = column.Index,
								Max = column.Index,
								Repeat = 1,
								IsCollapsed = true,
								Style = reg.Style
							};
							regInfos.Insert(index + 1, info);	
							index++;
							break;
						}
						RegInfo left = new RegInfo()
						{
							Min = reg.Min,
							Max = reg.Max,
							Repeat = reg.Repeat,
							Style = reg.Style
						};
						reg.Max = column.Index;
						reg.Repeat = (reg.Max - reg.Min + 1);
						left.Min = column.Index + 1;
						left.Repeat = (left.Max - left.Min + 1);
						RegInfo right = new RegInfo()
						{
							Min = column.Index,
							Max = column.Index,
							Repeat = 1,
							IsCollapsed = true,
							Style = reg.Style
						};
						regInfos.Insert(index + 1, right);
						regInfos.Insert(index + 2, left);
						index += 2;
						break;
					}
				}
			}

			return regInfos;
		}

		/// <summary>
		/// Returns the bounding rectangle of every cell region whose style is this exact instance,
		/// compared by reference. Bounds X 2, Y 3, width 2 and height 1 give a reference from (2,3)
		/// to (3,3).
		/// </summary>
		List<CellRef> getCellRefs(IStyle style, Worksheet worksheet, IEnumerable<PlainRegion> cellRegions)
		{
			List<CellRef> cellRefs = new List<CellRef>();
			foreach (PlainRegion reg in System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(cellRegions, delegate(PlainRegion c) { return c; }),
				delegate(PlainRegion c) { return (IStyle)c.Data == style; }))
			{
				cellRefs.Add(new CellRef(reg.Bounds.X, reg.Bounds.Y, reg.Bounds.X + reg.Bounds.Width - 1, reg.Bounds.Y + reg.Bounds.Height - 1));
			}
			return cellRefs;
		}

		/// <summary>
		/// Reduces any brush to one color: solid uses its color, linear gradient its second color,
		/// path gradient its surrounding color and hatch its foreground. Other brushes give black.
		/// </summary>
		System.Drawing.Color getColor(Brush brush)
		{
			if (brush is SolidBrush)
			{
				return ((SolidBrush)brush).Color;
			}

			if (brush is LinearGradientBrush)
			{
				return ((LinearGradientBrush)brush).LinearColors[1];
			}

			if (brush is PathGradientBrush)
			{
				return ((PathGradientBrush)brush).SurroundingColor;
			}

			if (brush is HatchBrush)
			{
				return ((HatchBrush)brush).ForegroundColor;
			}

			return System.Drawing.Color.Black;
		}

		/// <summary>
		/// Returns the style to write for a cell. Hyperlink cells get a copy with blue text, when
		/// no text color is set, and underline. Cells whose text begins with "#" get a copy with
		/// quotePrefix. Each copy is registered through saveStyle, so equal copies share one xf.
		/// </summary>
		IStyle getCellStyle(Cell cell, Worksheet worksheet, IEnumerable<PlainRegion> cellRegions)
		{
			Style stylei = worksheet.Styles.GetCellStyle(cell.Column, cell.Row);	
		
			if (cell.Hyperlink != null)
			{
				Style hColor = new Style(worksheet, stylei);
				if (hColor.TextColor == null)
				{
					hColor.TextColor = System.Drawing.Color.Blue;
				}
				hColor.FontUnderline = true;
				saveStyle(hColor, stylesDoc, cell.Worksheet, cellRegions);
				return hColor;
			}
			
			if (cellHasValue(cell))
			{
				Style cstyle = new Style(worksheet, stylei);
				saveStyle(cstyle, stylesDoc, cell.Worksheet, cellRegions, true);
				return cstyle;
			}
			
			return stylei;
		}

		/// <summary>
		/// Fills a chart part from the embedded template. The chart type selects the plot element;
		/// then come the title, legend, axes unless the chart is pie-like, one ser element per
		/// series, and backgrounds for the plot area and chart space.
		/// </summary>
		void saveChartDoc(IxvoTran.Spreadsheet.Charts.Chart chart, XDocument chartDoc)
		{
			string chType = "";
			
			switch (chart.Type)
			{
				case IxvoTran.Spreadsheet.Charts.ChartType.Area:
				case IxvoTran.Spreadsheet.Charts.ChartType.AreaStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.AreaStacked100Percent:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothArea:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothAreaStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothAreaStacked100Percent:
					chType = "areaChart";
					break;
				case IxvoTran.Spreadsheet.Charts.ChartType.Column:
				case IxvoTran.Spreadsheet.Charts.ChartType.ColumnStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.ColumnStacked100Percent:
				case IxvoTran.Spreadsheet.Charts.ChartType.Bar:
				case IxvoTran.Spreadsheet.Charts.ChartType.BarStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.BarStacked100Percent:
					chType = "barChart";
					break;
				case IxvoTran.Spreadsheet.Charts.ChartType.Bubble:
					chType = "bubbleChart";
					break;
				case IxvoTran.Spreadsheet.Charts.ChartType.Pie:
				case IxvoTran.Spreadsheet.Charts.ChartType.PieExploded:
				case IxvoTran.Spreadsheet.Charts.ChartType.Donut:
				case IxvoTran.Spreadsheet.Charts.ChartType.DonutExploded:
					chType = "pieChart";
					break;
				case IxvoTran.Spreadsheet.Charts.ChartType.Line:
				case IxvoTran.Spreadsheet.Charts.ChartType.LineMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.LineStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.LineStacked100Percent:
				case IxvoTran.Spreadsheet.Charts.ChartType.LineWithMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.LineWithMarksStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.LineWithMarksStacked100Percent:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothLine:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothLineStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothLineStacked100Percent:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothLineWithMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothLineWithMarksStacked:
				case IxvoTran.Spreadsheet.Charts.ChartType.SmoothLineWithMarksStacked100Percent:
					chType = "lineChart";
					break;
				case IxvoTran.Spreadsheet.Charts.ChartType.RadarWithLines:
				case IxvoTran.Spreadsheet.Charts.ChartType.RadarWithMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.RadarWithLinesAndMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.RadarFilled:
				case IxvoTran.Spreadsheet.Charts.ChartType.RadarFilledWithLines:
					chType = "radarChart";
					break;
				case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithLines:
				case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithLinesAndMarks:
				case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithSmoothLines:
				case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithSmoothLinesAndMarks:
					chType = "scatterChart";
					break;
			}

			XElement cstyle = System.Linq.Enumerable.FirstOrDefault(chartDoc.Root.Descendants(cht + "chart"));

			if (!String.IsNullOrEmpty(chart.Title))
			{
				exportChartText(chart, ChartPart.Chart, cstyle);
			}

			if (chart.ShowLegend)
			{
				XElement legend = new XElement(cht + "legend");
				XElement lpos = new XElement(cht + "legendPos");

				// Legend position defaults to bottom ("b"); only Top, Bottom and Left are mapped.
				string position = "b";
				switch (chart.LegendPosition)
				{
					case LegendPosition.Top:
						position = "t";
						break;
					case LegendPosition.Bottom:
						position = "b";
						break;
					case LegendPosition.Left:
						position = "l";
						break;
				}

				lpos.Add(new XAttribute("val", position));

				legend.Add(lpos);

				exportBackground(chart, null, ChartPart.Legend, legend);
				cstyle.Add(legend);
			}
			
			XElement plotArea = System.Linq.Enumerable.FirstOrDefault(chartDoc.Root.Descendants(cht + "plotArea"));
			XElement elementRel = new XElement(cht + chType);
			
			XElement elementVary = new XElement(cht + "varyColors", new XAttribute("val", 1));
			elementRel.Add(elementVary);
			
			plotArea.Add(elementRel);

			if (chType == "barChart")
			{
				string barDirection = "bar";
				if (chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.Column || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ColumnStacked 
					|| chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ColumnStacked100Percent)
				{
					barDirection = "col";
				}
				XElement barDir = new XElement(cht + "barDir", new XAttribute("val", barDirection));
				elementRel.Add(barDir);

				// Stacked and 100-percent stacked bar and column charts both get the "stacked"
				// grouping.
				if (chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.BarStacked || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.BarStacked100Percent 
					|| chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ColumnStacked || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ColumnStacked100Percent)
				{
					XElement grouping = new XElement(cht + "grouping", new XAttribute("val", "stacked"));
					elementRel.Add(grouping);
				}
			}

			if (chType == "scatterChart")
			{
				XElement scatterStyle = new XElement(cht + "scatterStyle");
				string scatterType = "";
				switch (chart.Type)
				{
					case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithLines:
						scatterType = "line";
						break;
					case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithLinesAndMarks:
						scatterType = "lineMarker";
						break;
					case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithMarks:
						scatterType = "marker";
						break;
					case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithSmoothLines:
						scatterType = "smooth";
						break;
					case IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithSmoothLinesAndMarks:
						scatterType = "smoothMarker";
						break;
				}
				scatterStyle.Add(new XAttribute("val", scatterType));
				elementRel.Add(scatterStyle);
			}

			// Pie and donut charts are detected from the type's name and get no axes, but get
			// per-point colors, explosion and a first slice angle.
			bool pieLike = chart.Type.ToString().IndexOf("Pie") > -1 || chart.Type.ToString().IndexOf("Donut") > -1;

			if (!pieLike)
			{
				XElement axis = new XElement(cht + "catAx");
				exportAxis(chart, ChartPart.AxisX, axis);
				plotArea.Add(axis);
				axis = new XElement(cht + "valAx");
				exportAxis(chart, ChartPart.AxisY, axis);
				plotArea.Add(axis);

				// The axis ids 1000 and 2000 tie the plot to its category and value axes;
				// exportAxis uses the same ids and points each axis's crossAx at the other.
				XElement t = new XElement(cht + "axId", new XAttribute("val", 1000));
				elementRel.Add(t);
				t = new XElement(cht + "axId", new XAttribute("val", 2000));
				elementRel.Add(t);
			}

			int i = 0;
			foreach (IxvoTran.Spreadsheet.Charts.Series serie in chart.Series)
			{
				XElement serEle = new XElement(cht + "ser");
				XElement index = new XElement(cht + "idx", new XAttribute("val", i));
				serEle.Add(index);
				XElement order = new XElement(cht + "order", new XAttribute("val", i));
				serEle.Add(order);

				var LabelRefInvariant = serie.LabelsInvariant;
				if (LabelRefInvariant != null)
				{
					string selStr = "cat";
					if (chType == "scatterChart")
					{
						selStr = "xVal";
					}
					XElement xClassDoc = new XElement(cht + selStr);
					XElement strRef = new XElement(cht + "strRef");
					XElement names = new XElement(cht + "f");
					string labelsInvar = LabelRefInvariant.Replace("=", "");
					// Label references are made absolute when they parse as a valid reference;
					// otherwise the text is written as given, without any formula sign.
					CellRef labelRef = new CellRef(Utilities.ToRefString(labelsInvar));
					if (labelRef != null && labelRef.IsValid)
					{
						names.SetValue(labelRef.ToAbsolute().ToString());
					}
					else
					{
						names.SetValue(labelsInvar);
					}
					strRef.Add(names);
					xClassDoc.Add(strRef);
					serEle.Add(xClassDoc);
				}
				var ValuesInvariant = serie.ValuesInvariant;
				if (ValuesInvariant != null)
				{
					string selsStr = "val";
					if (chType == "bubbleChart" || chType == "scatterChart")
					{
						selsStr = "yVal";
					}
					XElement xVal = new XElement(cht + selsStr);
					XElement xRef1 = new XElement(cht + "numRef");
					XElement xDest = new XElement(cht + "f");
					xDest.SetValue(ValuesInvariant.Replace("=", ""));
					xRef1.Add(xDest);
					xVal.Add(xRef1);
					serEle.Add(xVal);
				}
				var NameInvariant = serie.NameInvariant;
				if (NameInvariant != null)
				{
					XElement tx = new XElement(cht + "tx");
					if (NameInvariant.StartsWith("="))
					{
						var xChild = new XElement(cht + "strRef");
						var xStrCache = new XElement(cht + "f");
						xStrCache.SetValue(NameInvariant.Replace("=", ""));
						xChild.Add(xStrCache);
						tx.Add(xChild);
					}
					else
					{
						XElement xV = new XElement(cht + "v");
						xV.SetValue(NameInvariant);
						tx.Add(xV);
					}
					serEle.Add(tx);

					if (chType == "bubbleChart")
					{
						// Bubble sizes are the values range shifted right by the column distance
						// between values and name: values B2:B5 with name A1 give C2:C5.
						CellRef valsRef = new CellRef(ValuesInvariant.Remove(0, 1).Replace("$", ""));
						CellRef namRef = new CellRef(NameInvariant.Remove(0, 1));
						CellRef sizesRef = valsRef.Translate(Math.Abs(valsRef.TopLeft.Column - namRef.TopLeft.Column), 0);
						XElement bubbleSizes = new XElement(cht + "bubbleSize");
						XElement bval = new XElement(cht + "numRef");
						XElement valuesRef = new XElement(cht + "f");
						valuesRef.SetValue(sizesRef.ToString());
						bval.Add(valuesRef);
						bubbleSizes.Add(bval);
						serEle.Add(bubbleSizes);
					}
				}

				if (chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.Line || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.LineStacked || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.LineStacked100Percent
					|| chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithLines)
				{
					XElement lineMarker = new XElement(cht + "marker");
					XElement markSymbol = new XElement(cht + "symbol", new XAttribute("val", "none"));
					lineMarker.Add(markSymbol);
					serEle.Add(lineMarker);
				}

				if (pieLike)
				{
					int numofpoints = 0;
					// Exploded pie and donut types get explosion 10; the others get 0.
					XElement explosion = new XElement(cht + "explosion", new XAttribute("val", (chart.Type.ToString().IndexOf("Exploded") > -1 ? 10 : 0)));
					serEle.Add(explosion);
					// The number of pie points comes from the first series' values: rows for a
					// column vector, columns otherwise. Each point is colored with getGradient.
					String forpoints = Utilities.ToRefString(chart.Series[0].ValuesInvariant).Replace("=", "");
					CellRef forrange = new CellRef(forpoints);
					if (forrange.IsColumnVector)
					{
						numofpoints = forrange.BottomRight.Row - forrange.TopLeft.Row + 1;
					}
					else
					{
						numofpoints = forrange.BottomRight.Column - forrange.TopLeft.Column + 1;
					}
					for (int k = 0; k < numofpoints; k++)
					{
						XElement count = new XElement(cht + "dPt");
						XElement idx = new XElement(cht + "idx", new XAttribute("val", k));
						count.Add(idx);
						XElement spPr = new XElement(cht + "spPr");
						XElement fills = new XElement(drw + "solidFill");
						XElement colors = new XElement(drw + "srgbClr", new XAttribute("val", Converter.FromColor4(getGradient(chart, k, numofpoints))));
						fills.Add(colors);
						spPr.Add(fills);
						count.Add(spPr);
						serEle.Add(count);
					}
				}

				exportBackground(chart, serie, ChartPart.Chart, serEle);
				elementRel.Add(serEle);
				i++;
			}

			if (pieLike)
			{
				XElement firstSliceAng = new XElement(cht + "firstSliceAng", new XAttribute("val", 90));
				elementRel.Add(firstSliceAng);
			}

			if (chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.LineMarks || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.LineWithMarks || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.LineWithMarksStacked 
				|| chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.LineWithMarksStacked100Percent || chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithMarks 
				|| chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.ScatterWithLinesAndMarks)
			{
				XElement lineMarkers = new XElement(cht + "marker", new XAttribute("val", 1));
				elementRel.Add(lineMarkers);
			}

			// The layout element is added to the parent of plotArea, after the elements the
			// template already holds there.
			XElement layout = new XElement(cht + "layout", new XAttribute("val", 1));
			plotArea.Parent.Add(layout); 
			exportBackground(chart, null, ChartPart.PlotArea, plotArea);
			exportBackground(chart, null, ChartPart.Chart, chartDoc.Root);
		}

		/// <summary>
		/// Writes a title with one rich-text run. The text is the chart title, or an axis title for
		/// AxisX or AxisY, and its font comes from exportTextSettings.
		/// </summary>
		void exportChartText(IxvoTran.Spreadsheet.Charts.Chart chart, ChartPart part, XElement element)
		{
			string chartText = chart.Title;
			if (part == ChartPart.AxisX)
			{
				chartText = chart.XAxisSettings.Title;
			}
			if (part == ChartPart.AxisY)
			{
				chartText = chart.YAxisSettings.Title;
			}

			XElement titleEle = new XElement(cht + "title");
			XElement cTitle = new XElement(cht + "tx");
			XElement rich = new XElement(cht + "rich");
			XElement bodyPr = new XElement(drw + "bodyPr");
			rich.Add(bodyPr);

			XElement p = new XElement(drw + "p");
			XElement r = new XElement(drw + "r");
			exportTextSettings(chart, null, part, r);
			XElement t = new XElement(drw + "t");
			t.SetValue(chartText);
			r.Add(t);
			p.Add(r);
			rich.Add(p);
			cTitle.Add(rich);
			titleEle.Add(cTitle);
			exportBackground(chart, null, ChartPart.Title, r);

			element.Add(titleEle);
		}

		/// <summary>
		/// Writes one axis: optional title, line color, id, scaling with optional minimum and
		/// maximum before the orientation, gridlines, tick marks and crossing. The category axis is
		/// written with delete 0 and the value axis with delete 1.
		/// </summary>
		void exportAxis(IxvoTran.Spreadsheet.Charts.Chart chart, ChartPart part, XElement element)
		{
			AxisSettings settings = part == ChartPart.AxisX ? chart.XAxisSettings : chart.YAxisSettings;

			if (!String.IsNullOrEmpty(settings.Title))
			{
				exportChartText(chart, part == ChartPart.AxisX ? ChartPart.AxisX : ChartPart.AxisY, element);
			}	
			
			XElement spPr = new XElement(cht + "spPr");
			XElement lineStyle = new XElement(drw + "ln");
			XElement fill = new XElement(drw + "solidFill");
			
			XElement colors = new XElement(drw + "srgbClr", new XAttribute("val", Converter.FromColor4(chart.AxisColor))); 
			fill.Add(colors);
			lineStyle.Add(fill);
			spPr.Add(lineStyle);
			element.Add(spPr);

			XElement axId = new XElement(cht + "axId", new XAttribute("val", (part == ChartPart.AxisX ? 1000 : 2000)));
			element.Add(axId);

			XElement scaling = new XElement(cht + "scaling");
			
			XElement orientation = new XElement(cht + "orientation", new XAttribute("val", "minMax"));

			if (settings.Minimum != null)
			{
				XElement minScale = new XElement(cht + "min", new XAttribute("val", Converter.FromDouble(settings.Minimum.Value)));
				scaling.Add(minScale);
			}

			if (settings.Maximum != null)
			{
				XElement maxScale = new XElement(cht + "max", new XAttribute("val", Converter.FromDouble(settings.Maximum.Value)));
				scaling.Add(maxScale);
			}
			
			scaling.Add(orientation);
			element.Add(scaling);

			XElement delete = new XElement(cht + "delete", new XAttribute("val", part == ChartPart.AxisX ? "0" : "1"));
			element.Add(delete);
			
			if (settings.ShowMajorGridLines)
			{
				XElement gridLines = new XElement(cht + "majorGridlines");
				spPr = new XElement(cht + "spPr");
				lineStyle = new XElement(drw + "ln");
				fill = new XElement(drw + "solidFill");
				colors = new XElement(drw + "srgbClr", new XAttribute("val", Converter.FromColor4(chart.GridLineColor)));
				fill.Add(colors);
				lineStyle.Add(fill);
				spPr.Add(lineStyle);
				gridLines.Add(spPr);
				element.Add(gridLines);
			}

			XElement major = new XElement(cht + "majorTickMark", new XAttribute("val", (settings.ShowMajorTicks ? "out" : "none")));
			element.Add(major);

			major = new XElement(cht + "minorTickMark", new XAttribute("val", (settings.ShowMinorTicks ? "out" : "none")));
			element.Add(major);

			major = new XElement(cht + "tickLblPos", new XAttribute("val", "nextTo"));
			element.Add(major);

			XElement crossAx = new XElement(cht + "crossAx", new XAttribute("val", (part == ChartPart.AxisX ? 2000 : 1000)));
			element.Add(crossAx);
			
			XElement crosses = new XElement(cht + "crosses", new XAttribute("val", 0));
			element.Add(crosses);

			if (part == ChartPart.AxisX)
			{
				XElement multiple = new XElement(cht + "auto", new XAttribute("val", 1));
				element.Add(multiple);
				
				XElement skip = new XElement(cht + "lblAlgn", new XAttribute("val", "ctr"));
				element.Add(skip);
				
				XElement lineWidth = new XElement(cht + "lblOffset", new XAttribute("val", 100));
				element.Add(lineWidth);
			}

			if (settings.MajorUnit.HasValue)
			{
				XElement majorat = new XElement(cht + "majorUnit", new XAttribute("val", Converter.FromDouble(settings.MajorUnit.Value)));
				element.Add(majorat);
			}

			if (settings.MinorUnit.HasValue)
			{
				XElement minorat = new XElement(cht + "minorUnit", new XAttribute("val", Converter.FromDouble(settings.MinorUnit.Value)));
				element.Add(minorat);
			}
		}

		/// <summary>
		/// Builds a run's rPr from the title, legend or axis font settings. Size is in hundredths
		/// of a point, with the point value cut to an integer first, so 10.5 points becomes 1000.
		/// The rPr is added only when it holds a color or font-name child element.
		/// </summary>
		void exportTextSettings(IxvoTran.Spreadsheet.Charts.Chart chart, IxvoTran.Spreadsheet.Charts.Series series, ChartPart part, XElement element)
		{
			String fontn = null;
			Measure fonts = null;
			double? fontSize = null;
			System.Drawing.Color? colors = null;
			bool? italic = false;
			bool? bols = false;

			if (part == ChartPart.Chart)
			{
				fontn = chart.TitleFontName;
				fontSize = chart.TitleFontSize;
				colors = chart.TitleTextColor;
				italic = chart.TitleFontItalic;
				bols = chart.TitleFontBold;
			} 
			else if (part == ChartPart.Legend)
			{
				fontn = chart.LegendFontName;
				fontSize = chart.LegendFontSize;
				colors = chart.LegendTextColor;
				italic = chart.LegendFontItalic;
				bols = chart.LegendFontBold;
			}
			else if (part == ChartPart.AxisX) 
			{
				fontn = chart.XAxisSettings.TitleFontName;
				fontSize = chart.XAxisSettings.TitleFontSize;
				colors = chart.XAxisSettings.TitleTextColor;
				italic = chart.XAxisSettings.TitleFontItalic;
				bols = chart.XAxisSettings.TitleFontBold;
			} 
			else if (part == ChartPart.AxisY) 
			{
				fontn = chart.YAxisSettings.TitleFontName;
				fontSize = chart.YAxisSettings.TitleFontSize;
				colors = chart.YAxisSettings.TitleTextColor;
				italic = chart.YAxisSettings.TitleFontItalic;
				bols = chart.YAxisSettings.TitleFontBold;
			}

			if (fontSize.HasValue)
			{
				fonts = (Measure)fontSize.Value;
			}

			XElement textSettings = new XElement(drw + "rPr");
			if (fonts != null)
			{
				int textSize = (int)fonts.ConvertTo(MeasureUnit.Point).Amount * 100;
				textSettings.Add(new XAttribute("sz", textSize));
			}
			if (italic.HasValue && italic.Value)
			{
				textSettings.Add(new XAttribute("i", 1));
			}
			if (bols.HasValue && bols.Value)
			{
				textSettings.Add(new XAttribute("b", 1));
			}
			if (colors.HasValue)
			{
				XElement textFill = new XElement(drw + "solidFill");
				XElement textColor = new XElement(drw + "srgbClr", new XAttribute("val", Converter.FromColor4(colors.Value)));
				textFill.Add(textColor);
				textSettings.Add(textFill);
			}
			if (fontn != null)
			{
				XElement fontName = new XElement(drw + "latin",
					new XAttribute("typeface", fontn));
				textSettings.Add(fontName);
			}
			if (Enumerable.Count(textSettings.Elements()) > 0)
			{
				element.Add(textSettings);
			}
		}

		/// <summary>
		/// Builds an spPr with a solid fill and an outline. A series defaults to its getGradient
		/// color for the fill and, for line types other than LineMarks, for the line; Area charts
		/// drop the line. Other parts read the chart, plot-area or legend settings, and the spPr is
		/// added only when it is not empty.
		/// </summary>
		void exportBackground(IxvoTran.Spreadsheet.Charts.Chart chart, IxvoTran.Spreadsheet.Charts.Series series, ChartPart part, XElement element)
		{
			XElement backGround = new XElement(cht + "spPr");
			Brush fill = null;
			System.Drawing.Color? lineColor = null;
			Measure lineWidth = null;
			if (series != null)
			{
				fill = series.Fill != null ? series.Fill : new IxvoTran.Drawing.SolidBrush(getGradient(chart, chart.Series.IndexOf(series), chart.Series.Count));
				if (series.LineColor != null)
				{
					lineColor = series.LineColor;
				} 
				else if (chart.Type.ToString().IndexOf("Line") > -1 && chart.Type != IxvoTran.Spreadsheet.Charts.ChartType.LineMarks)
				{
					lineColor = getGradient(chart, chart.Series.IndexOf(series), chart.Series.Count);
				}
				lineWidth = series.LineSize != null ? series.LineSize : chart.DefaultLineSize;
				if (chart.Type == IxvoTran.Spreadsheet.Charts.ChartType.Area)
				{
					lineColor = null;
				}
			}
			else if (part == ChartPart.Chart)
			{
				fill = chart.Fill;
				lineColor = chart.LineColor;
				lineWidth = chart.LineSize;
			}
			else if (part == ChartPart.PlotArea)
			{
				fill = chart.PlotFill;
				lineColor = chart.PlotBorderColor;
				lineWidth = chart.PlotBorderSize;
			}
			else if (part == ChartPart.Legend)
			{
				fill = chart.LegendFill;
				lineColor = chart.LegendBorderColor;
				lineWidth = chart.LegendBorderSize;
			}	

			if (fill != null)
			{
				XElement fillStyle = new XElement(drw + "solidFill");
				XElement fillColor = new XElement(drw + "srgbClr", new XAttribute("val", Converter.FromColor4(getColor(fill))));
				fillStyle.Add(fillColor);
				backGround.Add(fillStyle);
			}
			
			if (lineColor.HasValue)
			{
				XElement border = new XElement(drw + "ln");
				if (lineWidth != null)
				{
					// Line width is converted to EMU through getSize.
					border.Add(new XAttribute("w", getSize(lineWidth)));
				}

				XElement fillStyleBorders = new XElement(drw + "solidFill");
				XElement borderColor = new XElement(drw + "srgbClr", new XAttribute("val", Converter.FromColor4(lineColor.Value)));
				fillStyleBorders.Add(borderColor);
				border.Add(fillStyleBorders);
				backGround.Add(border);
			}

			if (Enumerable.Count(backGround.Elements()) > 0)
			{
				element.Add(backGround);
			}
		}
	}
}
