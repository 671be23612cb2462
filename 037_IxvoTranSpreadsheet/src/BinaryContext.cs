/*
 * Reads and writes a workbook as a binary stream made of a header with a format version, a shared
 * string table, then each worksheet in turn. Each worksheet's own SaveTo and LoadFrom call back
 * into the Read and Write methods here for styles, columns, rows, cells, merged cells and
 * drawings. Every Write method has a Read counterpart that must consume the same fields in the
 * same order, because no field names are stored. Most values carry a one-byte marker in front,
 * where zero means null. ReadHeader or WriteHeader must run first because they create the reader
 * or writer, and the version read from the header decides which fields older streams contain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using IxvoTran.Drawing;
using IxvoTran.Spreadsheet.Charts;
using IxvoTran.Spreadsheet.Expressions;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace IxvoTran.Spreadsheet
{
	using Text = IxvoTran.Spreadsheet.Expressions.Text;
	/// <include file='doc.xml' path='doc/class[@name="BinaryContext"]/desc/*'/>
	public partial class BinaryContext
	{
		/// <summary>
		/// Images met so far, used in one direction per instance: when writing, the key is the
		/// image object and the value is its serial id; when reading, the key is the serial id and
		/// the value is the decoded image.
		/// </summary>
		private Hashtable images;
		/// <summary>
		/// Source of worksheets and named ranges when saving, and the target they are added to when
		/// loading.
		/// </summary>
		private Workbook workbook;
		private Stream stream;
		/// <summary>
		/// Format version of the data being read. ReadHeader overwrites the constructor value, and
		/// the Read methods compare it with 2 and 3 to skip fields that older streams lack.
		/// </summary>
		private int version;
		/// <summary>
		/// Stays null until WriteHeader runs, so every Write method depends on that call.
		/// </summary>
		private BinaryWriter writer;
		/// <summary>
		/// Stays null until ReadHeader runs, so every Read method depends on that call.
		/// </summary>
		private BinaryReader reader;
		/// <summary>
		/// Maps string to its int index while saving and int index to string while loading. It
		/// stays null until SaveWorksheets or LoadWorksheets creates it; while it is null,
		/// WriteCells writes strings inline and ReadCells reads type-2 cells with ReadObject.
		/// </summary>
		private Dictionary<object, object> sharedStrings;


		/// <include file='doc.xml' path='doc/BinaryContext-ctor/*'/>
		internal BinaryContext(
			Workbook workbook, Stream stream, int version)
		{
			// Only stores the arguments; the reader or writer is created later by ReadHeader or
			// WriteHeader.
			this.workbook = workbook;
			this.stream = stream;
			this.version = version;
			this.images = new Hashtable();
		}

		/// <include file='doc.xml' path='doc/ReadHeader/*'/>
		public void ReadHeader()
		{
			// The file name is used only in the exception message, and streams that are not files
			// report an empty name.
			FileStream fs = stream as FileStream;
			string fileName = fs != null? fs.Name: "";

			string message = "Not a valid Spreadsheet file";

			reader = new BinaryReader(stream);

			// PeekChar looks at the next character without consuming it, so the ReadString below
			// still sees the whole header. Any first character other than 11 or 12 is rejected
			// before the header is read.
			if (stream.CanSeek) // expect a single byte for older files
			{
				// after the introduction of BinaryContext.ReadObject method,
				// strings are written by it, so peek only where allowed
				int type = reader.PeekChar();
				if (type != 11 && type != 12)
					throw new FileLoadException(message, fileName);
			}

			// BinaryReader.ReadString reads a length-prefixed string, the form
			// BinaryWriter.Write(string) produces in WriteHeader.
			string header = reader.ReadString();
			if (header != FileHeader &&
				header != FileHeader2)
			{
				throw new FileLoadException(message, fileName);
			}

			// Streams with the first header carry no version number and are read as version 1. The
			// second header is followed by an Int32 version, which WriteHeader fills with
			// LatestFormat.
			version = 1;
			if (header == FileHeader2)
				version = reader.ReadInt32();
		}

		/// <include file='doc.xml' path='doc/WriteHeader/*'/>
		public void WriteHeader()
		{
			// The writer wraps the caller's stream and is not disposed here, so closing the stream
			// stays with the caller.
			writer = new BinaryWriter(stream);

			// Only the versioned header is ever written. Streams saved here therefore read back
			// with version equal to LatestFormat, and every version-gated field is expected.
			string header = FileHeader2;
			writer.Write(header);
			writer.Write(LatestFormat);
		}

		/// <include file='doc.xml' path='doc/SaveWorksheets/*'/>
		public void SaveWorksheets()
		{
			// The table is built before anything is written, so WriteCells can find an index for
			// every string it meets.
			sharedStrings = new Dictionary<object, object>();

			foreach (Worksheet worksheet in
				workbook.Worksheets)
			{
				// add strings to shared string table
				foreach (CellStorage storage in
					worksheet.CellStorage)
				{
					// This uses the same invariant data that WriteCells inspects, so every string
					// WriteCells looks up has already been entered here.
					object val = storage.GetInvariantData();

					string str = null;
					// A Text value and a plain string with equal content share one entry.
					if (val is Text) str = ((Text) val).Value;
					else if (val is string)
						str = (string) val;

					// Indexes start at 1 and follow first appearance. For example, cells holding
					// "a", "b", "a" give a→1 and b→2, with a count of 2.
					if (str != null &&
						!sharedStrings.ContainsKey(str))
						sharedStrings.Add(str, sharedStrings.Count + 1);
				}
			}

			// Layout: Int32 count, then a string and an Int32 index per entry, the order
			// LoadWorksheets reads.
			writer.Write(sharedStrings.Count);
			foreach (string str in sharedStrings.Keys)
			{
				writer.Write(str);
				writer.Write((int)sharedStrings[str]);
			}

			// The worksheet count comes first; each worksheet then writes its own section through
			// this context.
			writer.Write(workbook.Worksheets.Count);
			foreach (Worksheet worksheet in
				workbook.Worksheets)
			{
				worksheet.SaveTo(writer, this);
			}
		}

		/// <include file='doc.xml' path='doc/LoadWorksheets/*'/>
		public void LoadWorksheets()
		{
			// On load the table is keyed the other way round, index to string, so ReadCells can
			// resolve the stored Int32 directly.
			sharedStrings = new Dictionary<object, object>();

			int count = reader.ReadInt32();
			for (int sIdx = 0; sIdx < count; ++sIdx)
			{
				string val = reader.ReadString();
				int idx = reader.ReadInt32();

				// Dictionary.Add throws ArgumentException if the stream repeats an index.
				sharedStrings.Add(idx, val);
			}

			count = reader.ReadInt32();
			for (int k = 0; k < count; ++k)
			{
				// A new worksheet is created through the workbook's collection for every stored
				// one, so the count read above decides how many are added.
				Worksheet worksheet =
					workbook.Worksheets.Add();

				// LoadFrom runs inside both the IsLoading flag and BeginInit/EndInit; both are
				// cleared once the sheet's data has been read.
				worksheet.IsLoading = true;

				worksheet.BeginInit();
				worksheet.LoadFrom(reader, this);
				worksheet.EndInit();

				worksheet.IsLoading = false;
			}
		}

		/// <summary>
		/// Reads one region in the layout WriteStyleRegion writes: scan lines, each with its
		/// segment ends and Y range, then the bounds rectangle, then the style with its type code.
		/// Bounds must have been stored: a zero marker makes Value throw InvalidOperationException.
		/// </summary>
		internal PlainRegion ReadStyleRegion(Worksheet worksheet)
		{
			PlainRegion styleRegion = new PlainRegion();
			int lineCount = reader.ReadInt32();
			for (int i = 0; i < lineCount; i++)
			{
				ScanLine line = new ScanLine();

				int lineSegmentCount = reader.ReadInt32();
				for (int j = 0; j < lineSegmentCount; j++)
				{
					int pos = reader.ReadInt32();
					// Each segment end is an Int32 position and a flag that says whether it starts
					// a segment.
					bool bStart = reader.ReadBoolean();

					line.SegmentEnds.Add(
						new SegmentEnd(pos, bStart));
				}

				// The Y range follows the segment ends of its line.
				line.YRange.Min = reader.ReadInt32();
				line.YRange.Max = reader.ReadInt32();

				styleRegion.ScanLines.Add(line);
			}

			styleRegion.Bounds = ReadRectangle().Value;
			styleRegion.Data = ReadStyle(worksheet);
			return styleRegion;
		}

		internal IStyle ReadStyle(Worksheet worksheet)
		{
			IStyle style = null;

			// The type code written by WriteStyle selects the class before any content is read: 0
			// for Style, 1 for ColumnStyle and 2 for RowStyle.
			int styleType = reader.ReadInt32();
			switch (styleType)
			{
				case 0: style = new Style(worksheet);
					break;
				case 1: style = new ColumnStyle(worksheet);
					break;
				case 2: style = new RowStyle(worksheet);
					break;
				default:
					// An unknown code stops loading here, before any of the style's content bytes
					// are consumed.
					throw new InvalidOperationException(
						"Unknown style type.");
			}

			ReadStyleContent(worksheet, style);
			return style;
		}

		internal void ReadStyleContent(Worksheet worksheet, IStyle style)
		{
			// Callers that pass a null style get ArgumentNullException before anything is read.
			if (style == null) throw new ArgumentNullException();

			// Events of a Style are suspended while every property is assigned and resumed after
			// the last field.
			if (style is Style)
				((Style)style).SuspendEvents();
			
			// Column and row fields come first. OutlineLevel exists only from version 3, although
			// WriteStyleContent always writes it.
			if (style is ColumnStyle)
			{
				ColumnStyle columnStyle = (ColumnStyle)style;

				columnStyle.Width = ReadMeasure();
				columnStyle.IsHidden = ReadBool();

				if (version >= 3)
				{
					columnStyle.OutlineLevel = ReadInt();
				}
			}

			if (style is RowStyle)
			{
				RowStyle rowStyle = (RowStyle)style;

				rowStyle.Height = ReadMeasure();
				rowStyle.IsHidden = ReadBool();

				if (version >= 3)
				{
					rowStyle.OutlineLevel = ReadInt();
				}
			}

			// The name is read only when the style is a Style, the same test WriteStyleContent
			// uses.
			if (style is Style)
				((Style)style).Name = ReadString();

			// Validation and conditional formats come before the formatting block.
			// ReadConditionalFormats calls this method again for each format's own style.
			ReadValidation(worksheet, style);
			ReadConditionalFormats(worksheet, style);

			// ****** Style Formatting
			style.BorderBottomColor = ReadColor();
			// These reads must stay in the exact order of the matching writes in
			// WriteStyleContent. Enums come back as int? and are cast to nullable enums, so a zero
			// marker leaves the property null.
			style.BorderBottomSize = ReadMeasure();
			style.BorderBottomStyle = (DashStyle?)ReadEnum();
			style.BorderLeftColor = ReadColor();
			style.BorderLeftSize = ReadMeasure();
			style.BorderLeftStyle = (DashStyle?)ReadEnum();
			style.BorderTopColor = ReadColor();
			style.BorderTopSize = ReadMeasure();
			style.BorderTopStyle = (DashStyle?)ReadEnum();
			style.BorderRightColor = ReadColor();
			style.BorderRightSize = ReadMeasure();
			style.BorderRightStyle = (DashStyle?)ReadEnum();
			style.Background = ReadBrush();
			style.TextColor = ReadColor();
			
			// The font fields come in the same order as in WriteStyleContent: name, size, then
			// bold, italic, underline and strikeout.
			style.FontName = ReadString();
			style.FontSize = ReadDouble();
			style.FontBold = ReadBool();
			style.FontItalic = ReadBool();
			style.FontUnderline = ReadBool();
			style.FontStrikeout = ReadBool();
			
			style.PaddingBottom = ReadMeasure();
			style.PaddingLeft = ReadMeasure();
			style.PaddingRight = ReadMeasure();
			style.PaddingTop = ReadMeasure();
			
			style.PrimaryDiagonalColor = ReadColor();
			style.PrimaryDiagonalSize = ReadMeasure();
			style.PrimaryDiagonalStyle = (DashStyle?)ReadEnum();
			style.SecondaryDiagonalColor = ReadColor();

			style.SecondaryDiagonalSize = ReadMeasure();
			style.SecondaryDiagonalStyle = (DashStyle?)ReadEnum();
			style.HorizontalAlignment = (HorizontalAlignment?)ReadEnum();
			style.VerticalAlignment = (VerticalAlignment?)ReadEnum();
			style.Indent = ReadMeasure();
			
			style.WrapText = ReadBool();
			style.Format = ReadString();

			// Events resume only after the last field, so listeners see the style complete.
			if (style is Style)
				((Style)style).ResumeEvents();
		}

		internal void ReadValidation(Worksheet worksheet, IStyle style)
		{
			// A zero byte means no validation was stored; any other value means the fields follow.
			bool serialized = reader.ReadByte() != 0;
			if (!serialized) return;

			// A Validation is built only for Style instances.
			if (!(style is Style)) return;

			Validation val = new Validation(worksheet, style);

			// These casts from nullable to plain types throw InvalidOperationException when the
			// stored marker was zero.
			val.AllowBlankCells = (bool) ReadBool();
			val.ErrorAction = (ValidationErrorAction) ReadEnum();
			val.ErrorMessage = ReadString();
			val.ErrorTitle = ReadString();
			val.FirstInvariant = ReadString();
			val.InputMessage = ReadString();
			val.InputTitle = ReadString();
			val.Operator = (ComparisonOperator) ReadEnum();
			val.SecondInvariant = ReadString();
			val.ShowError = (bool) ReadBool();
			val.ShowDropdownList = (bool) ReadBool();
			val.ShowInputMessage = (bool) ReadBool();
			val.Type =
				(ValidationType) ReadEnum();

			((Style) style).Validation = val;
		}
		
		internal void ReadConditionalFormats(Worksheet worksheet, IStyle style)
		{
			IConditionalFormatCollection formats =
				style.ConditionalFormats;

			// An Int32 count, then each format's two invariant strings, operator, type and style
			// content.
			int count = reader.ReadInt32();
			for (int k = 0; k < count; ++k)
			{
				IConditionalFormat format = formats.Add();
				// The cast reaches the invariant strings, which are set on ConditionalFormat
				// rather than through the interface.
				ConditionalFormat cf = (ConditionalFormat) format;

				cf.FirstInvariant = ReadString();
				cf.SecondInvariant = ReadString();
				format.Operator =
					(ComparisonOperator) ReadEnum();
				format.Type =
					(ConditionalFormatType) ReadEnum();

				// The format's style is read without a type code, in the same way
				// WriteConditionalFormats writes it.
				ReadStyleContent(worksheet, format.Style);
			}
		}
		
		internal void ReadColumnStyles(Worksheet worksheet)
		{
			List<PlainRegion> columnStyles =
				new List<PlainRegion>();

			// All column regions are read before SetColumnRegions hands over the whole list at
			// once.
			int styleCount = reader.ReadInt32();

			for (int i = 0; i < styleCount; i++)
			{
				columnStyles.Add(ReadStyleRegion(worksheet));
			}

			worksheet.Styles.SetColumnRegions(columnStyles);
		}

		internal void ReadRowStyles(Worksheet worksheet)
		{
			List<PlainRegion> rowStyles =
				new List<PlainRegion>();

			// Same layout as column styles; the complete list goes to SetRowRegions.
			int styleCount = reader.ReadInt32();

			for (int i = 0; i < styleCount; i++)
			{
				rowStyles.Add(ReadStyleRegion(worksheet));
			}

			worksheet.Styles.SetRowRegions(rowStyles);
		}
		
		internal void ReadStyles(Worksheet worksheet)
		{
			List<PlainRegion> styles =
				new List<PlainRegion>();

			// Same layout again; the cell-level regions go to SetCellRegions.
			int stylesCount = reader.ReadInt32();

			for (int i = 0; i < stylesCount; i++)
			{
				styles.Add(ReadStyleRegion(worksheet));
			}

			worksheet.Styles.SetCellRegions(styles);
		}
		
		internal List<ScanLine> ReadScanLines(PlainRegion region)
		{
			// Lines are appended to the region's own list, and that same list is returned. The
			// layout per line matches the scan-line part of ReadStyleRegion.
			List<ScanLine> lines = region.ScanLines;

			int styleLineCount = reader.ReadInt32();
			for (int j = 0; j < styleLineCount; j++)
			{
				ScanLine line = new ScanLine();
				
				int lineSegmentCount = reader.ReadInt32();
				for (int i = 0; i < lineSegmentCount; i++)
				{
					int pos = reader.ReadInt32();
					bool bStart = reader.ReadBoolean();

					line.SegmentEnds.Add(
						new SegmentEnd(pos, bStart));
				}
				
				// A new Range is filled and then assigned as a whole to the line.
				Range yRange = new Range();
				yRange.Min = reader.ReadInt32();
				yRange.Max = reader.ReadInt32();
				line.YRange = yRange;

				lines.Add(line);
			}

			return lines;
		}

		internal void ReadMergedCells(Worksheet worksheet)
		{
			// Each merge is four Int32 values in the order left, top, right, bottom, as
			// WriteMergedCells writes them.
			int mergedCellCount =
				reader.ReadInt32();

			for (int i = 0; i < mergedCellCount; ++i)
			{
				int left = reader.ReadInt32();
				int top = reader.ReadInt32();
				int right = reader.ReadInt32();
				int bottom = reader.ReadInt32();

				CellRange merge =
					new CellRange(worksheet,
						left, top, right, bottom);

				worksheet.MergedCells.Add(merge);
			}
		}

		internal void ReadNamedRanges()
		{
			int nameCount = reader.ReadInt32();
			for (int i = 0; i < nameCount; ++i)
			{
				// Name and range both go through the null-marker ReadString. The ranges are added
				// to the workbook, not to a worksheet.
				string name = ReadString();
				string range = ReadString();

				NamedRange namedRange =
				 new NamedRange(name, range);

				workbook.NamedRanges.Add(namedRange);
			}
		}
		
		internal void ReadColumns(Worksheet worksheet)
		{
			// Per column: Int32 index, title, page break, the collapsed flag from version 3, then
			// the tag.
			int columnCount = reader.ReadInt32();

			for (int i = 0; i < columnCount; ++i)
			{
				int columnIndex = reader.ReadInt32();
				ColumnStorage column =
					new ColumnStorage(columnIndex);
				column.Title = ReadString();
				column.PageBreak = reader.ReadBoolean();

				if (version >= 3)
				{
					column.IsCollapsed =
						reader.ReadBoolean();
				}

				column.Tag = ReadTag();
				// Storage is assigned by index, so a repeated index replaces the earlier column.
				worksheet.ColumnStorage[columnIndex] = column;
			}
		}
		
		internal void ReadRows(Worksheet worksheet)
		{
			// Rows use the same layout as ReadColumns and are stored by index in the same way.
			int rowCount = reader.ReadInt32();

			for (int i = 0; i < rowCount; ++i)
			{
				int rowIndex = reader.ReadInt32();
				RowStorage row = new RowStorage(rowIndex);
				row.Title = ReadString();
				row.PageBreak = reader.ReadBoolean();

				if (version >= 3)
				{
					row.IsCollapsed =
						reader.ReadBoolean();
				}

				row.Tag = ReadTag();
				worksheet.RowStorage[rowIndex] = row;
			}
		}

		/// <summary>
		/// Per cell: Int32 column, Int32 row, a data type byte, the value, then a hyperlink flag
		/// with its fields.
		/// </summary>
		internal void ReadCells(Worksheet worksheet)
		{
			int cellCount = reader.ReadInt32();

			for (int i = 0; i < cellCount; ++i)
			{
				int column = reader.ReadInt32();
				int row = reader.ReadInt32();

				CellStorage storage = null;

				// read data
				byte type = reader.ReadByte();
				// Type 0 means no value. A storage is created only when there is a value or a
				// hyperlink.
				if (type != 0)
				{
					storage =
						new CellStorage(worksheet,
							column, row);

					worksheet.CellStorage[column, row]
						= storage;

					// Type 2 carries an Int32 index into the table built by LoadWorksheets; an
					// index missing from that table throws KeyNotFoundException.
					if (type == 2 && sharedStrings != null)
					{
						storage.SetData(
							sharedStrings[reader.ReadInt32()],
							0, 0, true, true);
					}
					else
					{
						// Any other nonzero type holds a full ReadObject entry with its own
						// marker.
						storage.SetData(ReadObject(), 0, 0,
							true, true);
					}
				}

				// there is no Cell.SetHyperlink method so we
				// access Storage instance directly throughout
				// this class.

				// read hyperlink
				bool serialized = reader.ReadBoolean();
				// A cell with only a hyperlink still gets a storage here.
				if (serialized)
				{
					if (storage == null)
					{
						storage = new
							CellStorage(worksheet,
							column, row);
						worksheet.CellStorage[column, row]
							= storage;
					}

					// C# evaluates arguments left to right, so type, target and subtarget come off
					// the stream in the order WriteCells wrote them; the tooltip follows.
					storage.SetHyperlink(
						(HyperlinkType) (ReadEnum()),
						ReadString(), ReadString());

					storage.Hyperlink.ToolTip = ReadString();
				}
			}
		}

		internal void ReadDrawing(Worksheet worksheet)
		{
			// Per object: an Int32 type code, then its body. Codes 0, 1 and 2 match WriteDrawing,
			// and any other code reads nothing more.
			int objectCount = reader.ReadInt32();
			for (int i = 0; i < objectCount; ++i)
			{
				int objectType = reader.ReadInt32();

				// Picture
				if (objectType == 0)
				{
					// The picture is added to the drawing before its fields are read into it.
					Picture picture =
						worksheet.Drawing.AddPicture();

					ReadPicture(picture);
				}

				// Chart
				else if (objectType == 1)
				{
					Charts.Chart chart =
						worksheet.Drawing.AddChart();

					ReadChart(chart);
				}
				else if(objectType == 2)
				{
					// Annotations are not added through the drawing; ReadAnnotation attaches them
					// to their cell.
					ReadAnnotation(worksheet);
				}
			}
		}

		internal InteractiveObject ReadInteractiveObject
			(InteractiveObject obj)
		{
			// These fields are shared by pictures, charts and annotations, and their order mirrors
			// WriteInteractiveObject.
			obj.Anchor = (ObjectAnchor) ReadEnum();
			obj.AnchorPosition = (ObjectAnchorPosition) ReadEnum();
			obj.Description = ReadString();
			// The cast to int throws if the stored marker was zero.
			obj.FromColumn = (int) ReadInt();
			obj.FromRow = (int) ReadInt();
			obj.Height = ReadMeasure();
			obj.HorizontalOffset = ReadMeasure();
			obj.LineColor = ReadColor();
			obj.LineSize = ReadMeasure();
			obj.LineStyle = (DashStyle?) ReadEnum();
			obj.Title = ReadString();
			obj.VerticalOffset = ReadMeasure();
			obj.Width = ReadMeasure();
			// WriteInteractiveObject stores Locked with WriteObject, which writes marker 2 and a
			// bool. ReadBool accepts any nonzero marker, so the two agree. Streams before version
			// 2 lack the field.
			if (version >= 2)
				obj.Locked = (bool)ReadBool();

			return obj;
		}

		internal Picture ReadPicture(Picture picture)
		{
			ReadInteractiveObject(picture);

			// The image follows the shared fields and uses the id scheme of ReadImage.
			picture.Source = ReadImage();

			return picture;
		}
		
		internal Charts.Chart ReadChart(Charts.Chart chart)
		{
			// Reads in the order WriteChart writes: shared fields, then axis, colors, fonts, grid,
			// legend, plot area, series, title, type and the two axes.
			ReadInteractiveObject(chart);

			// Axis settings
			chart.AxisColor = (Color)ReadColor();
			chart.AxisSize = ReadMeasure();
			chart.AxisStyle = (DashStyle?) ReadEnum();

			// Chart settings
			chart.DefaultColors = ReadColorArray();
			chart.DefaultLineSize = ReadMeasure();
			chart.DefaultSeriesNameFormat = ReadString();
			chart.Fill = ReadBrush();

			// Font Settings
			chart.FontName = ReadString();
			chart.FontSize = (double)ReadDouble();
			chart.FontBold = (bool)ReadBool();
			chart.FontItalic = (bool)ReadBool();
			chart.FontUnderline = (bool)ReadBool();
			chart.FontStrikeout = (bool)ReadBool();

			// Grid settings
			chart.GridLineColor = (Color)ReadColor();
			chart.GridLineSize = ReadMeasure();
			chart.GridLineStyle = (DashStyle?) ReadEnum();

			// Legend settings
			chart.LegendBorderColor = ReadColor();
			chart.LegendBorderSize = ReadMeasure();
			chart.LegendBorderStyle = (DashStyle?) ReadEnum();
			chart.LegendFill = ReadBrush();

			// Legend font settings
			chart.LegendFontName = ReadString();
			chart.LegendFontSize = (double?)ReadDouble();
			chart.LegendFontBold = (bool?)ReadBool();
			chart.LegendFontItalic = (bool?)ReadBool();
			chart.LegendFontUnderline = (bool?)ReadBool();
			chart.LegendFontStrikeout = (bool?)ReadBool();

			chart.LegendPosition =
				(LegendPosition) ReadEnum();
			chart.LegendTextColor = ReadColor();

			// Plot area settings
			chart.MarkShape = (MarkShape?)ReadEnum();
			chart.PlotBorderColor = ReadColor();
			chart.PlotBorderSize = ReadMeasure();
			chart.PlotBorderStyle = (DashStyle?)ReadEnum();
			chart.PlotFill = ReadBrush();

			// Series settings
			ReadChartSeries(chart);

			chart.ShowLegend = (bool)ReadBool();

			// Title settings
			chart.TextColor = (Color)ReadColor();
			chart.TitleFontName = ReadString();
			chart.TitleFontSize = ReadDouble();
			chart.TitleFontBold = ReadBool();
			chart.TitleFontItalic = ReadBool();
			chart.TitleFontUnderline = ReadBool();
			chart.TitleFontStrikeout = ReadBool();
			chart.TitleTextColor = ReadColor();
			
			chart.Type = (ChartType) ReadEnum();

			// Axes settings
			ReadAxisSettings(chart.XAxisSettings);
			ReadAxisSettings(chart.YAxisSettings);

			return chart;
		}
		
		internal void ReadChartSeries(Charts.Chart chart)
		{
			// Each series is created by chart.Series.Add and then filled in the order
			// WriteChartSeries writes it.
			int seriesCount = reader.ReadInt32();
			for (int i = 0; i < seriesCount; ++i)
			{
				Series series = chart.Series.Add();
				series.Fill = ReadBrush();
				series.LabelsInvariant = ReadString();
				series.LineColor = ReadColor();
				series.LineSize = ReadMeasure();
				series.LineStyle = (DashStyle?) ReadEnum();
				series.NameInvariant = ReadString();
				series.ValuesInvariant = ReadString();
			}
		}

		internal AxisSettings ReadAxisSettings(AxisSettings settings)
		{
			// Fills the settings object passed in and returns it. It is called for X and then Y,
			// in that order.
			settings.MajorUnit = ReadDouble();
			settings.Maximum = ReadDouble();
			settings.Minimum = ReadDouble();
			settings.MinorUnit = ReadDouble();
			settings.ShowMajorGridLines = (bool)ReadBool();
			settings.ShowMajorTicks = (bool)ReadBool();
			settings.ShowMinorTicks = (bool)ReadBool();
			settings.Title = ReadString();
			settings.TitleFontName = ReadString();
			settings.TitleFontSize = ReadDouble();
			settings.TitleFontBold = ReadBool();
			settings.TitleFontItalic = ReadBool();
			settings.TitleFontUnderline = ReadBool();
			settings.TitleFontStrikeout = ReadBool();
			settings.TitleTextColor = ReadColor();
			settings.Visible = (bool)ReadBool();

			return settings;
		}
		
		internal CellAnnotation ReadAnnotation(Worksheet worksheet)
		{
			// Column, row and text come first so the annotation can exist on its cell before the
			// shared fields are read into it.
			int column = (int)ReadInt();
			int row = (int)ReadInt();
			string text = ReadString();

			Cell cell = worksheet.Cells[column, row];
			cell.SetAnnotation(text); //creates a new CellAnnotation object and associate it wit the annotation
			// The annotation object is reached through the cell after SetAnnotation has created
			// it.
			CellAnnotation ann = cell.Annotation.CellAnnotation;

			// FromColumn and FromRow are set when the annotation is associated to cell
			this.ReadInteractiveObject(ann);

			// The text appears twice in the stream: once before the shared block and again as
			// ann.Text below, matching WriteAnnotation.
			ann.AutomaticDelay = (int)ReadInt();
			ann.AutoPopDelay = (int)ReadInt();
			ann.BackColor = ReadColor();
			ann.FontName = ReadString();
			ann.FontSize = ReadDouble();
			ann.FontBold = ReadBool();
			ann.FontItalic = ReadBool();
			ann.FontUnderline = ReadBool();
			ann.FontStrikeout = ReadBool();
			ann.HorizontalAlignment = (HorizontalAlignment)ReadEnum();
			ann.IndicatorColor = ReadColor();
			ann.InitialDelay = (int)ReadInt();
			ann.Margin = (Measure)ReadMeasure();
			ann.ReshowDelay = (int)ReadInt();
			ann.ShowAlways = (bool)ReadBool();
			ann.Text = ReadString();
			ann.TextColor = ReadColor();
			ann.UseAnimation = (bool)ReadBool();
			ann.UseFading = (bool)ReadBool();
			ann.VerticalAlignment = (VerticalAlignment)ReadEnum();

			return ann;
		}

		public string ReadString()
		{
			// A zero marker means null; any other marker is followed by a length-prefixed string.
			// Streams written by WriteString carry this marker, unlike the direct
			// reader.ReadString calls elsewhere.
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			return reader.ReadString();
		}
		
		public int? ReadEnum()
		{
			// Returns the raw Int32 and leaves the cast to the enum type to the caller.
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			return reader.ReadInt32();
		}

		public IxvoTran.Drawing.Brush ReadBrush()
		{
			// After the marker comes a full ReadObject entry, whose own marker selects the
			// graphics type. A result that is not a Brush comes back as null.
			int marker = reader.ReadByte();
			if (marker == 0) return null;
			
			return ReadObject() as IxvoTran.Drawing.Brush;
		}

		public double? ReadDouble()
		{
			// Same marker pattern as ReadString, followed by an 8-byte double.
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			return reader.ReadDouble();
		}

		public float? ReadFloat()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			return reader.ReadSingle();
		}
		public bool? ReadBool()
		{
			// The marker is followed by one bool byte, written by WriteBool or by WriteObject.
			byte marker = reader.ReadByte();
			if (marker == 0) return null;

			return reader.ReadBoolean();
		}

		public int? ReadInt()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			return reader.ReadInt32();
		}

		public object ReadTag()
		{
			// A zero marker matches what WriteTag writes for null or non-serializable tags.
			int marker = reader.ReadByte();
			if (marker == 0)
				return null;

			return ReadObject();
		}

		public object ReadObject()
		{
			// The first byte selects the type, and each branch mirrors the branch with the same
			// marker in WriteObject. A marker with no branch returns null after only that byte has
			// been consumed.
			int marker = reader.ReadByte();
			if (marker == 1)
			{
				return reader.ReadString();
			}
			if (marker == 2)
			{
				return reader.ReadBoolean();
			}
			if (marker == 3)
			{
				return reader.ReadByte();
			}
			if (marker == 4)
			{
				return reader.ReadChar();
			}
			if (marker == 5)
			{
				return reader.ReadDecimal();
			}
			if (marker == 6)
			{
				return reader.ReadDouble();
			}
			if (marker == 7)
			{
				return reader.ReadInt16();
			}
			if (marker == 8)
			{
				return reader.ReadInt32();
			}
			if (marker == 9)
			{
				return reader.ReadInt64();
			}
			if (marker == 10)
			{
				return reader.ReadSByte();
			}
			if (marker == 11)
			{
				return reader.ReadSingle();
			}
			if (marker == 12)
			{
				return reader.ReadUInt16();
			}
			if (marker == 13)
			{
				return reader.ReadUInt32();
			}
			if (marker == 14)
			{
				return reader.ReadUInt64();
			}
			if (marker == 15)
			{
				// Only the ticks are stored, so the result has DateTimeKind.Unspecified whatever
				// kind was written.
				return new DateTime(reader.ReadInt64());
			}
			if (marker == 16)
			{
				return new TimeSpan(reader.ReadInt64());
			}
			if (marker == 17)
			{
				// Markers 17 to 22 each hold one double wrapped in the matching expression value
				// type.
				return new Number(reader.ReadDouble());
			}
			if (marker == 18)
			{
				return new Date(reader.ReadDouble());
			}
			if (marker == 19)
			{
				return new Time(reader.ReadDouble());
			}
			if (marker == 20)
			{
				return new Logical(reader.ReadDouble());
			}
			if (marker == 21)
			{
				return new Percent(reader.ReadDouble());
			}
			if (marker == 22)
			{
				return new IxvoTran.Spreadsheet.Expressions.
					Currency(reader.ReadDouble());
			}
			if (marker == 23)
			{
				return new Text(reader.ReadString());
			}
			if (marker == 24)
			{
				// Code first, then two strings; WriteObject fills these slots with ToString() and
				// Message.
				int code = reader.ReadInt32();
				string message = reader.ReadString();
				string details = reader.ReadString();
				return new Error(code, message, details);
			}
			if (marker == 25)
			{
				// No payload follows; the shared Blank instance is returned.
				return Blank.Instance;
			}
			if (marker == 26)
			{
				FormattedText formattedText = new FormattedText();
				// Per run: text, font name, size, four style flags and color, each with its own
				// null marker.
				int runCount = reader.ReadInt32();
				for (int i = 0; i < runCount; ++i)
				{
					Run run = new Run();
					run.Text = ReadString();
					run.FontName = ReadString();
					run.FontSize = ReadDouble();
					run.FontBold = ReadBool();
					run.FontItalic = ReadBool();
					run.FontUnderlined = ReadBool();
					run.FontStrikeout = ReadBool();
					run.Color = (Color?)ReadColor();
					formattedText.Runs.Add(run);
				}

				return formattedText;
			}
			if (marker == 27)
			{
				// Stored as its Int32 value.
				return (DynamicFilterType)reader.ReadInt32();
			}
			if (marker == 28)
			{
				int type = reader.ReadInt32();
				// The type and display value are read into locals first, so they come off the
				// stream before the value, which has its own null marker.
				string displayValue = ReadString();

				return new AutoFilterValue(ReadObjectOrNull(), displayValue, type, this.workbook.Localization);
			}
			if(marker == 30)
			{
				// The length is checked first. Each element is a full ReadObject entry, and the
				// result is always an object[] whatever the element type was: an int[] {1, 2}
				// reads back as object[] {1, 2}.
				int length = ReadArrayLength();
				List<object> array = new List<object>();
				for(int i = 0; i < length; i++)
				{
					array.Add(ReadObject());
				}

				return array.ToArray();
			}

			if (marker > 30)
			{
				// Each known marker wraps a default instance of its graphics type. LoadFrom then
				// reads that object's data, and WrappedItem is returned.
				GfxSerializer serializer = null;

				if (marker == 31) serializer =
					new GfxSerializer(new IxvoTran.Drawing.Pen(
						System.Drawing.Color.Black));

				if (marker == 32) serializer =
					new GfxSerializer(new IxvoTran.Drawing.HatchBrush(
						HatchStyle.BackwardDiagonal,
						System.Drawing.Color.Black));

				if (marker == 33) serializer =
					new GfxSerializer(new IxvoTran.Drawing.LinearGradientBrush(
						System.Drawing.Color.Black,
						System.Drawing.Color.Black));

				if (marker == 34) serializer =
					new GfxSerializer(new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black));

				if (marker == 35) serializer =
					new GfxSerializer(new IxvoTran.Drawing.TextureBrush(new System.Drawing.Bitmap(1, 1)));

				if (marker == 51) serializer =
					new GfxSerializer(new IxvoTran.Drawing.PathGradientBrush(System.Drawing.Color.Black, System.Drawing.Color.Black));

				// A marker above 30 that none of these cases match falls through to null.
				if (serializer != null)
				{
					serializer.LoadFrom(reader, this);
					return serializer.WrappedItem;
				}
			}

			return null;
		}
		
		internal object ReadObjectOrNull()
		{
			// One byte: zero means null, anything else means a full ReadObject entry follows.
			if(reader.ReadByte() == 0)
				return null;

			return ReadObject();
		}
		
		public Color? ReadColor()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			// Four bytes in A, R, G, B order. For example, opaque red is stored as marker 1, then
			// 255, 255, 0, 0.
			byte alpha = reader.ReadByte();
			byte red = reader.ReadByte();
			byte green = reader.ReadByte();
			byte blue = reader.ReadByte();

			return Color.FromArgb(alpha, red, green, blue);
		}

		public Rectangle? ReadRectangle()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			// The four values are X, Y, Width and Height, not right and bottom edges.
			int left = reader.ReadInt32();
			int top = reader.ReadInt32();
			int width = reader.ReadInt32();
			int height = reader.ReadInt32();

			return new Rectangle(left, top, width, height);
		}
		
		public Measure ReadMeasure()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			// The unit is stored as its Int32 id and mapped back by MeasureUnit.FromId. The amount
			// is a double.
			MeasureUnit unit =
				MeasureUnit.FromId(reader.ReadInt32());
			double amount = reader.ReadDouble();

			return new Measure(amount, unit);
		}

		public float[] ReadFloatArray()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			// Elements are stored as doubles, as WriteFloatArray writes them, and narrowed to
			// float here.
			int count = ReadArrayLength();
			List<float> array = new List<float>();
			for (int i = 0; i < count; ++i)
				array.Add((float) reader.ReadDouble());
			
			return array.ToArray();
		}

		public Color[] ReadColorArray()
		{
			int marker = reader.ReadByte();
			if (marker == 0) return null;

			// Every element is a full ReadColor entry, so an element with a zero marker makes
			// Value throw.
			int count = ReadArrayLength();
			List<Color> array = new List<Color>();
			for (int i = 0; i < count; ++i)
				array.Add(ReadColor().Value);
			
			return array.ToArray();
		}

		private int ReadArrayLength()
		{
			int length = reader.ReadInt32();
			// A negative length stops reading with InvalidDataException before any element is
			// read.
			if (length < 0)
				throw new InvalidDataException("Invalid array length.");
			return length;
		}

		/// <summary>
		/// Reads in chunks of at most 81920 bytes. For example, a length of 200000 reads 81920,
		/// 81920 and 36160. When ReadBytes returns nothing at the end of the stream, the loop stops
		/// and the result is shorter than asked.
		/// </summary>
		private byte[] ReadByteBlock(int length)
		{
			if (length < 0)
				throw new ArgumentOutOfRangeException(nameof(length));

			using (MemoryStream buffer = new MemoryStream())
			{
				while (length > 0)
				{
					byte[] chunk = reader.ReadBytes(Math.Min(length, 81920));
					if (chunk.Length == 0)
						break;
					buffer.Write(chunk, 0, chunk.Length);
					length -= chunk.Length;
				}
				return buffer.ToArray();
			}
		}

		public System.Drawing.Image ReadImage()
		{
			// The Int32 id is 0 for no image, -1 for an earlier image whose id follows, and any
			// other value for a new image whose byte length and data follow.
			int serialId = reader.ReadInt32();
			if (serialId == 0) return null;

			if (serialId == -1) // already loaded
			{
				serialId = reader.ReadInt32();
				// Hashtable returns null for a missing key, so an id never seen gives no image.
				return images[serialId] as System.Drawing.Image;
			}
			else
			{
				int arrayLength = reader.ReadInt32();
				// The MemoryStream is left open, as Image.FromStream requires its stream to stay
				// open for the image's lifetime.
				System.Drawing.Image image =
					System.Drawing.Image.FromStream(
					new MemoryStream(ReadByteBlock(arrayLength)));

				// The image is stored under its id so that later -1 entries resolve to the same
				// object.
				images[serialId] = image;
				return image;
			}
		}

		internal void WriteStyleRegion(PlainRegion region)
		{
			// Layout matches ReadStyleRegion: scan lines with their segment ends and Y range, then
			// bounds, then the style.
			writer.Write(region.ScanLines.Count);
			foreach (ScanLine line in region.ScanLines)
			{
				writer.Write(line.SegmentEnds.Count);
				foreach (SegmentEnd end in line.SegmentEnds)
				{
					writer.Write(end.Pos);
					writer.Write(end.Start);
				}
				writer.Write(line.YRange.Min);
				writer.Write(line.YRange.Max);
			}

			WriteRectangle(region.Bounds);
			// Data that is not an IStyle becomes null here, and WriteStyle then throws
			// ArgumentNullException.
			WriteStyle(region.Data as IStyle);
		}
		
		internal void WriteStyle(IStyle style)
		{
			if (style == null) throw new ArgumentNullException();
			
			// The type code is written before the content so ReadStyle can build the right class.
			// The ColumnStyle and RowStyle tests come before the fallback code 0.
			if (style is ColumnStyle)
				writer.Write(1);
			else if (style is RowStyle)
				writer.Write(2);
			else
				writer.Write(0);
			WriteStyleContent(style);
		}

		internal void WriteStyleContent(IStyle style)
		{
			if (style == null) throw new ArgumentNullException();

			// OutlineLevel is always written, for the version-3 reads in ReadStyleContent.
			if (style is ColumnStyle)
			{
				ColumnStyle columnStyle = (ColumnStyle) style;

				WriteMeasure(columnStyle.Width);
				WriteBool(columnStyle.IsHidden);
				WriteInt(columnStyle.OutlineLevel);
			}

			if (style is RowStyle)
			{
				RowStyle rowStyle = (RowStyle) style;

				WriteMeasure(rowStyle.Height);
				WriteBool(rowStyle.IsHidden);
				WriteInt(rowStyle.OutlineLevel);
			}

			if (style is Style)
				WriteString(((Style)style).Name);

			// Validation and conditional formats come before the formatting block, and this whole
			// order must stay in step with ReadStyleContent.
			WriteValidation(style);
			WriteConditionalFormats(style);
			
			// ****** Style Formatting
			WriteColor(style.BorderBottomColor);
			WriteMeasure(style.BorderBottomSize);
			WriteEnum(style.BorderBottomStyle);
			WriteColor(style.BorderLeftColor);
			WriteMeasure(style.BorderLeftSize);
			WriteEnum(style.BorderLeftStyle);
			WriteColor(style.BorderTopColor);
			WriteMeasure(style.BorderTopSize);
			WriteEnum(style.BorderTopStyle);
			WriteColor(style.BorderRightColor);
			WriteMeasure(style.BorderRightSize);
			WriteEnum(style.BorderRightStyle);
			WriteBrush(style.Background);

			WriteColor(style.TextColor);
			WriteString(style.FontName);
			WriteDouble(style.FontSize);
			WriteBool(style.FontBold);
			WriteBool(style.FontItalic);
			WriteBool(style.FontUnderline);
			WriteBool(style.FontStrikeout);

			WriteMeasure(style.PaddingBottom);
			WriteMeasure(style.PaddingLeft);
			WriteMeasure(style.PaddingRight);
			WriteMeasure(style.PaddingTop);
			
			WriteColor(style.PrimaryDiagonalColor);
			WriteMeasure(style.PrimaryDiagonalSize);
			WriteEnum(style.PrimaryDiagonalStyle);
			WriteColor(style.SecondaryDiagonalColor);
			WriteMeasure(style.SecondaryDiagonalSize);
			WriteEnum(style.SecondaryDiagonalStyle);
			WriteEnum(style.HorizontalAlignment);
			WriteEnum(style.VerticalAlignment);
			WriteMeasure(style.Indent);
			
			WriteBool(style.WrapText);
			WriteString(style.Format);
		}

		internal void WriteValidation(IStyle style)
		{
			// Only a Validation instance is written, as marker 1 with its fields; anything else is
			// written as a single zero byte.
			Validation val = style.Validation as Validation;

			if (val == null)
			{
				writer.Write((byte) 0);
				return;
			}
			writer.Write((byte) 1);
			WriteBool(val.AllowBlankCells);
			WriteEnum(val.ErrorAction);
			WriteString(val.ErrorMessage);
			WriteString(val.ErrorTitle);
			WriteString(val.FirstInvariant);
			WriteString(val.InputMessage);
			WriteString(val.InputTitle);
			WriteEnum(val.Operator);
			WriteString(val.SecondInvariant);
			WriteBool(val.ShowError);
			WriteBool(val.ShowDropdownList);
			WriteBool(val.ShowInputMessage);
			WriteEnum(val.Type);
		}
		
		internal void WriteConditionalFormats(IStyle style)
		{
			IConditionalFormatCollection formats =
				style.ConditionalFormats;

			// The LINQ Count() is written before the loop, and each format's style content follows
			// its fields without a type code.
			writer.Write(formats.Count());
			foreach (ConditionalFormat format in formats)
			{
				WriteString(format.FirstInvariant);
				WriteString(format.SecondInvariant);
				WriteEnum(format.Operator);
				WriteEnum(format.Type);
				WriteStyleContent(format.Style);
			}
		}
		
		internal void WriteColumnStyles(Worksheet worksheet)
		{
			// Each region list is materialized with ToList, so the count written always equals the
			// number of regions that follow.
			List<PlainRegion> columnStyles =
				worksheet.Styles.GetColumnRegions().ToList();
			writer.Write(columnStyles.Count);
			foreach (PlainRegion region in columnStyles)
			{
				this.WriteStyleRegion(region);
			}
		}
		
		internal void WriteRowStyles(Worksheet worksheet)
		{
			List<PlainRegion> rowStyles =
				worksheet.Styles.GetRowRegions().ToList();
			writer.Write(rowStyles.Count);
			foreach (PlainRegion region in rowStyles)
			{
				this.WriteStyleRegion(region);
			}
		}
		
		internal void WriteStyles(Worksheet worksheet)
		{
			List<PlainRegion> cellStyles =
				worksheet.Styles.GetCellRegions().ToList();
			writer.Write(cellStyles.Count);
			foreach (PlainRegion region in cellStyles)
			{
				this.WriteStyleRegion(region);
			}
		}
		
		internal void WriteMergedCells(Worksheet worksheet)
		{
			// The count is taken by enumerating the merged cells, then each range is written as
			// left, top, right, bottom.
			int count = worksheet.MergedCells.Count();
			writer.Write(count);

			foreach (CellRange range in worksheet.MergedCells)
			{
				writer.Write(range.Left);
				writer.Write(range.Top);
				writer.Write(range.Right);
				writer.Write(range.Bottom);
			}
		}

		internal void WriteNamedRanges()
		{
			// Name and range string are both written with null markers.
			int rangeCount = workbook.NamedRanges.Count;
			writer.Write(rangeCount);

			foreach (NamedRange range in workbook.NamedRanges)
			{
				WriteString(range.Name);
				WriteString(range.CellRange);
			}
		}

		internal void WriteColumns(Worksheet worksheet)
		{
			// IsCollapsed is always written, for the version-3 read in ReadColumns.
			int columnCount = worksheet.ColumnStorage.Count();
			writer.Write(columnCount);

			foreach (ColumnStorage column in
				worksheet.ColumnStorage)
			{
				writer.Write(column.Index);
				WriteString(column.Title);
				writer.Write(column.PageBreak);
				writer.Write(column.IsCollapsed);
				WriteTag(column.Tag);
			}
		}

		internal void WriteRows(Worksheet worksheet)
		{
			// Same layout as WriteColumns.
			int rowCount = worksheet.RowStorage.Count();
			writer.Write(rowCount);

			foreach (RowStorage row in
				worksheet.RowStorage)
			{
				writer.Write(row.Index);
				WriteString(row.Title);
				writer.Write(row.PageBreak);
				writer.Write(row.IsCollapsed);
				WriteTag(row.Tag);
			}
		}

		internal void WriteCells(Worksheet worksheet)
		{
			// Per cell the data byte is 0 for no value, 2 for a shared-string index and 1 for an
			// inline WriteObject entry.
			int cellCount = worksheet.CellStorage.Count();
			writer.Write(cellCount);

			foreach (CellStorage storage in worksheet.CellStorage)
			{
				writer.Write(storage.Column);
				writer.Write(storage.Row);

				// write data
				object data = storage.GetInvariantData();
				string str = null;
				if (data != null)
				{
					// Strings go through the table only while it exists, that is inside
					// SaveWorksheets; otherwise they take the inline path.
					if (sharedStrings != null)
					{
						if (data is Text) str = ((Text) data).Value;
						else if (data is string) str = (string) data;
					}

					if (str != null)
					{
						writer.Write((byte) 2);
						// The lookup relies on SaveWorksheets having collected this same invariant
						// string; an absent key throws KeyNotFoundException.
						writer.Write((int) sharedStrings[str]);
					}
					else
					{
						writer.Write((byte) 1);
						// The inline path writes storage.Data, while the string test above looked
						// at the invariant data.
						WriteObject(storage.Data);
					}
				}
				else
				{
					writer.Write((byte) 0);
				}

				// save hyperlink
				if (storage.Hyperlink != null)
				{
					// A true flag is followed by type, target, subtarget and tooltip, the order
					// ReadCells reads.
					writer.Write(true);

					Hyperlink link = storage.Hyperlink;

					WriteEnum(link.Type);
					WriteString(link.Target);
					WriteString(link.SubTarget);
					WriteString(link.ToolTip);
				}
				else
				{
					writer.Write(false);
				}
			}

		}

		internal void WriteDrawing(Worksheet worksheet)
		{
			// Objects are counted before the loop, then each is written as an Int32 type code and
			// its body: 0 for a picture, 1 for a chart, 2 for an annotation.
			writer.Write(
				worksheet.Drawing.Objects.Count());


			foreach (InteractiveObject obj in
				worksheet.Drawing.Objects)
			{
				if (obj is Picture)
				{
					writer.Write(0);
					WritePicture((Picture) obj);
				}

				if (obj is Charts.Chart)
				{
					writer.Write(1);
					WriteChart((Charts.Chart) obj);
				}
				if (obj is CellAnnotation)
				{
					writer.Write(2);
					WriteAnnotation((CellAnnotation)obj);
				}
			}
		}

		internal void WriteInteractiveObject(InteractiveObject obj)
		{
			// The order here defines the shared block that ReadInteractiveObject reads.
			WriteEnum(obj.Anchor);
			WriteEnum(obj.AnchorPosition);
			WriteString(obj.Description);
			WriteInt(obj.FromColumn);
			WriteInt(obj.FromRow);
			WriteMeasure(obj.Height);
			WriteMeasure(obj.HorizontalOffset);
			WriteColor(obj.LineColor);
			WriteMeasure(obj.LineSize);
			WriteEnum(obj.LineStyle);
			WriteString(obj.Title);
			WriteMeasure(obj.VerticalOffset);
			WriteMeasure(obj.Width);
			
			// Locked goes through WriteObject, so a bool becomes marker 2 and a bool byte, which
			// ReadBool reads as marker and value.
			WriteObject(obj.Locked);
		}

		internal void WritePicture(Picture picture)
		{
			WriteInteractiveObject(picture);

			WriteImage(picture.Source);
		}

		internal void WriteChart(Charts.Chart chart)
		{
			// The order must mirror ReadChart field for field, including series before ShowLegend
			// and X before Y axis.
			WriteInteractiveObject(chart);

			// Axis settings
			WriteColor(chart.AxisColor);
			WriteMeasure(chart.AxisSize);
			WriteEnum(chart.AxisStyle);

			// Chart settings
			WriteColorArray(chart.DefaultColors);
			WriteMeasure(chart.DefaultLineSize);
			WriteString(chart.DefaultSeriesNameFormat);
			WriteBrush(chart.Fill);

			// Font settings
			WriteString(chart.FontName);
			WriteDouble(chart.FontSize);
			WriteBool(chart.FontBold);
			WriteBool(chart.FontItalic);
			WriteBool(chart.FontUnderline);
			WriteBool(chart.FontStrikeout);

			// Grid settings
			WriteColor(chart.GridLineColor);
			WriteMeasure(chart.GridLineSize);
			WriteEnum(chart.GridLineStyle);

			// Legend settings
			WriteColor(chart.LegendBorderColor);
			WriteMeasure(chart.LegendBorderSize);
			WriteEnum(chart.LegendBorderStyle);
			WriteBrush(chart.LegendFill);

			// Legend font settings
			WriteString(chart.LegendFontName);
			WriteDouble(chart.LegendFontSize);
			WriteBool(chart.LegendFontBold);
			WriteBool(chart.LegendFontItalic);
			WriteBool(chart.LegendFontUnderline);
			WriteBool(chart.LegendFontStrikeout);

			WriteEnum(chart.LegendPosition);
			WriteColor(chart.LegendTextColor);

			// Plot area settings
			WriteEnum(chart.MarkShape);
			WriteColor(chart.PlotBorderColor);
			WriteMeasure(chart.PlotBorderSize);
			WriteEnum(chart.PlotBorderStyle);
			WriteBrush(chart.PlotFill);

			// Series settings
			WriteChartSeries(chart);

			WriteBool(chart.ShowLegend);
			WriteColor(chart.TextColor);
			WriteString(chart.TitleFontName);
			WriteDouble(chart.TitleFontSize);
			WriteBool(chart.TitleFontBold);
			WriteBool(chart.TitleFontItalic);
			WriteBool(chart.TitleFontUnderline);
			WriteBool(chart.TitleFontStrikeout);
			WriteColor(chart.TitleTextColor);
			WriteEnum(chart.Type);

			// Axes settings
			WriteAxisSettings(chart.XAxisSettings);
			WriteAxisSettings(chart.YAxisSettings);
		}
		
		internal void WriteAnnotation(CellAnnotation annotation)
		{
			// Column, row and text come before the shared block so the reader can attach the
			// annotation to its cell first. The text is written again further down.
			WriteInt(annotation.FromColumn);
			WriteInt(annotation.FromRow);

			WriteString(annotation.Text);
			this.WriteInteractiveObject(annotation);
			WriteInt(annotation.AutomaticDelay);
			WriteInt(annotation.AutoPopDelay);
			WriteColor(annotation.BackColor);
			WriteString(annotation.FontName);
			WriteDouble(annotation.FontSize);
			WriteBool(annotation.FontBold);
			WriteBool(annotation.FontItalic);
			WriteBool(annotation.FontUnderline);
			WriteBool(annotation.FontStrikeout);
			WriteEnum(annotation.HorizontalAlignment);
			WriteColor(annotation.IndicatorColor);
			WriteInt(annotation.InitialDelay);
			WriteMeasure(annotation.Margin);
			WriteInt(annotation.ReshowDelay);
			WriteBool(annotation.ShowAlways);
			WriteString(annotation.Text);
			WriteColor(annotation.TextColor);
			WriteBool(annotation.UseAnimation);
			WriteBool(annotation.UseFading);
			WriteEnum(annotation.VerticalAlignment);
		}
		
		internal void WriteChartSeries(Charts.Chart chart)
		{
			// The series count comes first, then each series' fields in the order ReadChartSeries
			// reads them.
			writer.Write(chart.Series.Count);
			foreach (Series series in chart.Series)
			{
				WriteBrush(series.Fill);
				WriteString(series.LabelsInvariant);
				WriteColor(series.LineColor);
				WriteMeasure(series.LineSize);
				WriteEnum(series.LineStyle);
				WriteString(series.NameInvariant);
				WriteString(series.ValuesInvariant);
			}
		}

		internal void WriteAxisSettings(AxisSettings settings)
		{
			// Fields go out in the order ReadAxisSettings assigns them.
			WriteDouble(settings.MajorUnit);
			WriteDouble(settings.Maximum);
			WriteDouble(settings.Minimum);
			WriteDouble(settings.MinorUnit);
			WriteBool(settings.ShowMajorGridLines);
			WriteBool(settings.ShowMajorTicks);
			WriteBool(settings.ShowMinorTicks);
			WriteString(settings.Title);
			WriteString(settings.TitleFontName);
			WriteDouble(settings.TitleFontSize);
			WriteBool(settings.TitleFontBold);
			WriteBool(settings.TitleFontItalic);
			WriteBool(settings.TitleFontUnderline);
			WriteBool(settings.TitleFontStrikeout);
			WriteColor(settings.TitleTextColor);
			WriteBool(settings.Visible);
		}

		public void WriteTag(object tag)
		{
			// we write it only if it is serializable
			bool bSerializable = false;
			// Only types marked serializable are written. Anything else is stored as the null
			// marker, so such a tag reads back as null.
			if (tag != null)
				bSerializable = tag.GetType().IsSerializable;

			if (tag == null || !bSerializable)
			{
				writer.Write((byte) 0);
			}
			else
			{
				writer.Write((byte) 1);
				WriteObject(tag);
			}
		}

		public void WriteObject(object obj)
		{
			// The type tests run in order and the first match writes its marker and payload; the
			// markers must agree with ReadObject. A null or unsupported object reaches the
			// InvalidOperationException at the end.
			byte marker = 0;

			if (obj is string)
			{
				marker = 1;
				string str = (string) obj;
				
				writer.Write(marker);
				writer.Write(str);
			}
			else if (obj is bool)
			{
				marker = 2;
				bool bVal = (bool) obj;

				writer.Write(marker);
				writer.Write(bVal);
			}
			else if (obj is byte)
			{
				marker = 3;
				byte bVal = (byte) obj;

				writer.Write(marker);
				writer.Write(bVal);
			}
			else if (obj is char)
			{
				marker = 4;
				char cVal = (char) obj;

				writer.Write(marker);
				writer.Write(cVal);
			}
			else if (obj is decimal)
			{
				marker = 5;
				decimal dVal = (decimal) obj;

				writer.Write(marker);
				writer.Write(dVal);
			}
			else if (obj is double)
			{
				marker = 6;
				double dVal = (double) obj;

				writer.Write(marker);
				writer.Write(dVal);
			}
			else if (obj is short)
			{
				marker = 7;
				short sVal = (short) obj;

				writer.Write(marker);
				writer.Write(sVal);
			}
			else if (obj is int)
			{
				marker = 8;
				int iVal = (int) obj;

				writer.Write(marker);
				writer.Write(iVal);
			}
			else if (obj is long)
			{
				marker = 9;
				long lVal = (long) obj;

				writer.Write(marker);
				writer.Write(lVal);
			}
			else if (obj is sbyte)
			{
				marker = 10;
				sbyte sbVal = (sbyte) obj;

				writer.Write(marker);
				writer.Write(sbVal);
			}
			else if (obj is float)
			{
				marker = 11;
				float fVal = (float) obj;

				writer.Write(marker);
				writer.Write(fVal);
			}
			else if (obj is ushort)
			{
				marker = 12;
				ushort usVal = (ushort) obj;

				writer.Write(marker);
				writer.Write(usVal);
			}
			else if (obj is uint)
			{
				marker = 13;
				uint uiVal = (uint) obj;

				writer.Write(marker);
				writer.Write(uiVal);
			}
			else if (obj is ulong)
			{
				marker = 14;
				ulong ulVal = (ulong) obj;

				writer.Write(marker);
				writer.Write(ulVal);
			}
			else if (obj is DateTime)
			{
				marker = 15;

				writer.Write(marker);
				writer.Write(((DateTime)obj).Ticks);
			}
			else if (obj is TimeSpan)
			{
				marker = 16;

				writer.Write(marker);
				writer.Write(((TimeSpan)obj).Ticks);
			}
			else if (obj is Number)
			{
				marker = 17;
				Number nVal = (Number) obj;

				writer.Write(marker);
				writer.Write(nVal.Value);
			}
			else if (obj is Date)
			{
				marker = 18;
				Date dVal = (Date) obj;

				writer.Write(marker);
				writer.Write(dVal.Value);
			}
			else if (obj is Time)
			{
				marker = 19;
				Time tVal = (Time) obj;

				writer.Write(marker);
				writer.Write(tVal.Value);
			}
			else if (obj is Logical)
			{
				marker = 20;
				Logical lVal = (Logical) obj;

				writer.Write(marker);
				writer.Write(lVal.Value);
			}
			else if (obj is Percent)
			{
				marker = 21;
				Percent pVal = (Percent) obj;

				writer.Write(marker);
				writer.Write(pVal.Value);
			}
			else if (obj is Currency)
			{
				marker = 22;
				Currency cVal = (Currency) obj;

				writer.Write(marker);
				writer.Write(cVal.Value);
			}
			else if (obj is Text)
			{
				marker = 23;
				Text tVal = (Text) obj;

				writer.Write(marker);
				writer.Write(tVal.Value);
			}
			else if (obj is Error)
			{
				marker = 24;
				Error eVal = (Error) obj;

				writer.Write(marker);
				writer.Write(eVal.Code);
				// The code comes first, then ToString() and Message, which ReadObject passes to
				// the Error constructor as its message and details.
				writer.Write(eVal.ToString());
				writer.Write(eVal.Message);
			}
			else if (obj is Blank)
			{
				marker = 25;

				writer.Write(marker);
			}
			else if (obj is FormattedText)
			{
				marker = 26;
				FormattedText formattedText =
					(FormattedText) obj;

				writer.Write(marker);
				writer.Write(formattedText.Runs.Count);
				foreach (Run run in formattedText.Runs)
				{
					WriteString(run.Text);
					WriteString(run.FontName);
					WriteDouble(run.FontSize);
					WriteBool(run.FontBold);
					WriteBool(run.FontItalic);
					WriteBool(run.FontUnderlined);
					WriteBool(run.FontStrikeout);
					WriteColor(run.Color);
				}
			}
			else if (obj is DynamicFilterType)
			{
				marker = 27;
				writer.Write(marker);
				// Stored as its Int32 value under marker 27.
				writer.Write((int) (DynamicFilterType) obj);
			}
			else if (obj is AutoFilterValue)
			{
				marker = 28;
				AutoFilterValue filterValue = (AutoFilterValue) obj;

				writer.Write(marker);
				writer.Write(filterValue.Type);
				WriteString(filterValue.DisplayValue);
				// The value goes last with its own null marker, read back by ReadObjectOrNull.
				WriteObjectOrNull(filterValue.Value);
			}
			else if(obj is Array)
			{
				marker = 30;
				Array array = (Array)obj;
				writer.Write(marker);
				// Length and then each element as a full entry; ReadObject rebuilds it as an
				// object[].
				writer.Write(array.Length);
				for(int i = 0; i < array.Length; i++)
				{
					WriteObject(array.GetValue(i));
				}
			}
			else if (obj is GfxSerializer)
			{
				GfxSerializer gfxWrapper = (GfxSerializer)obj;

				// The class id doubles as the marker byte. ReadObject can rebuild only ids 31 to
				// 35 and 51.
				writer.Write((byte) gfxWrapper.GetClassId());
				gfxWrapper.SaveTo(writer, this);
			}
			else
			{
				throw new InvalidOperationException(
					"Cannot serialize this object");
			}
		}
		
		internal void WriteObjectOrNull(object obj)
		{
			if (obj == null)
			{
				// Zero for null; otherwise 1 and then a full WriteObject entry.
				writer.Write((byte)0);
			}
			else
			{
				writer.Write((byte)1);
				WriteObject(obj);
			}
		}

		public void WriteString(string value)
		{
			if (value == null)
			{
				// A zero byte for null; otherwise byte 1 and a length-prefixed string. The typed
				// writers below follow the same marker pattern.
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			writer.Write(value);
		}

		public void WriteBrush (IxvoTran.Drawing.Brush value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			// After marker 1 comes a full WriteObject entry for the wrapper, whose first byte is
			// the brush's class id.
			writer.Write((byte) 1);

			GfxSerializer wrapper = new GfxSerializer(value);
			WriteObject(wrapper);
		}

		public void WriteColor(Color? value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
			}
			else
			{
				// A, R, G, B bytes follow marker 1, the order ReadColor expects.
				writer.Write((byte) 1);
				writer.Write(value.Value.A);
				writer.Write(value.Value.R);
				writer.Write(value.Value.G);
				writer.Write(value.Value.B);
			}
		}

		public void WriteRectangle(Rectangle? value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
			}
			else
			{
				// Stores X, Y, Width and Height in the order ReadRectangle reads them.
				writer.Write((byte) 1);
				writer.Write(value.Value.X);
				writer.Write(value.Value.Y);
				writer.Write(value.Value.Width);
				writer.Write(value.Value.Height);
			}
		}

		public void WriteMeasure(Measure value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			// The unit is stored by its Id and the amount as a double.
			writer.Write((byte) 1);
			writer.Write(value.Unit.Id);
			writer.Write(value.Amount);
		}

		public void WriteEnum(object value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			// Unboxing to int works only for a boxed int or an enum whose underlying type is int;
			// anything else throws InvalidCastException.
			writer.Write((int) value);
		}

		public void WriteInt(int? value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			writer.Write(value.Value);
		}

		public void WriteDouble(double? value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			writer.Write(value.Value);
		}

		public void WriteFloat(float? value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			writer.Write(value.Value);
		}

		public void WriteBool(bool? value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			writer.Write(value.Value);
		}

		public void WriteFloatArray(float[] value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			// Length, then each float widened to double, which ReadFloatArray narrows back.
			writer.Write(value.GetLength(0));
			for (int i = 0; i < value.GetLength(0); ++i)
				writer.Write((double)value[i]);
		}

		public void WriteColorArray(Color[] value)
		{
			if (value == null)
			{
				writer.Write((byte) 0);
				return;
			}

			writer.Write((byte) 1);
			// Length, then each element through WriteColor, so every element carries its own
			// marker 1.
			writer.Write(value.GetLength(0));
			for (int i = 0; i < value.GetLength(0); ++i)
				WriteColor(value[i]);
		}

		public void WriteImage(System.Drawing.Image image)
		{
			if (image == null)
			{
				// Zero stands for no image, just as ReadImage reads it.
				writer.Write(0);
			}
			else
			{
				// An image already written is stored as -1 followed by its id, so its bytes appear
				// only once in the stream.
				if (images.Contains(image))
				{
					writer.Write(-1);
					writer.Write((int)images[image]);
					return;
				}
				
				byte[] data;

				// Try saving with built-in encoder first.
				// For example, if bitmap is saved as jpg, this
				// will produce exactly the same file.
				try
				{
					MemoryStream memory = new MemoryStream();
					// Saving in the image's own RawFormat is tried first.
					image.Save(memory, image.RawFormat);

					data = memory.ToArray();

					memory.Close();
				}
				catch(Exception)
				{
					data = null;
				}

				// If native save method fails, try png
				if(data == null)
				{
					try
					{
						MemoryStream memory = new MemoryStream();
						image.Save(memory, ImageFormat.Png);

						data = memory.ToArray();

						memory.Close();
					}
					catch(Exception)
					{
						data = null;
					}
				}

				if (data == null)
				{
					// When both encodings fail, 0 is written, so the picture reads back with no
					// image.
					writer.Write(0);
				}
				else
				{
					// Ids start at 1 and count only images that were actually written. For
					// example, the first image gets 1 and the second gets 2, and writing the first
					// again emits -1 then 1.
					int serialId = images.Count + 1;
					images[image] = serialId;

					writer.Write(serialId);
					// The byte length precedes the data so ReadImage knows how many bytes to read.
					writer.Write(data.Length);
					writer.Write(data);
				}
			}
		}

		public BinaryWriter Writer
		{
			// Null until WriteHeader runs.
			get{ return writer;}
		}

		public BinaryReader Reader
		{
			// Null until ReadHeader runs.
			get{ return reader;}
		}

		public int Version
		{
			// Holds the constructor value until ReadHeader replaces it with the version read from
			// the stream.
			get{ return version;}
		}

		/// <include file='doc.xml' path='doc/LatestFormat/*'/>
		public static int LatestFormat = 4;
	}
}
