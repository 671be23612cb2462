using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using IxvoTran.Drawing;
using IxvoTran.Spreadsheet.Charts;

using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using TextureBrush = IxvoTran.Drawing.TextureBrush;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Provides methods for reading and writing a <see cref="Worksheet"/> in Xml 
	/// using a <see cref="XDocument"/>.
	/// </summary>
	public class XmlContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlContext"/> class.
		/// </summary>
		/// <param name="workbook">The workbook that is deserialized or serialized in the context.</param>
		/// <param name="document">The Xml document from or to which the worksheet will be deserialized or serialized.</param>
		/// <param name="version">The saved format version.</param>
		public XmlContext(Workbook workbook, XDocument document, int version)
		{
			this.workbook = workbook;
			this.document = document;

			// version is only stored and exposed through Version; none of the read or write
			// methods here branch on it.
			this.version = version;
			// The sharedStrings table serves both directions with keys and values swapped. While
			// saving, AddString maps each string to its int id. While loading, ReadSharedStrings
			// maps each id to its string. GetString looks up by int id, so it only finds text in a
			// context that has loaded. Use a context either to save or to load, not both.
			sharedStrings = new Dictionary<object, object>();

			// brushDictionary and imageDictionary follow the same pattern. While saving they map
			// the object to its id. While loading they map the id to the object.
			brushDictionary = new Hashtable();
			imageDictionary = new Hashtable();
		}

		/// <summary>
		/// Writes a worksheet to an Xml element.
		/// Only works when the context is associated with a specific workbook.
		/// </summary>
		/// <param name="worksheet">The worksheet to be serialized.</param>
		/// <param name="worksheetElement">The XElement into which the worksheet will be serialized.</param>
		public void SaveWorksheet(Worksheet worksheet, XElement worksheetElement)
		{
			// The constructor accepts a null workbook, and such a context cannot save or load
			// worksheets.
			if (workbook == null)
				throw new InvalidOperationException(
					"Context not associated with worksheet in XmlContext.SaveWorksheet()");

			worksheet.SaveToXml(worksheetElement, this);
		}

		/// <summary>
		/// Reads a worksheet from an Xml element.
		/// Only works when the context is associated with a specific workbook.
		/// </summary>
		/// <param name="worksheetElement">The worksheet element.</param>
		/// <returns>The deserialized worksheet.</returns>
		public Worksheet LoadWorksheet(XElement worksheetElement)
		{
			if (workbook == null)
				throw new InvalidOperationException(
					"Context not associated with worksheet in XmlContext.LoadWorksheet()");

			// The worksheet is added to the workbook before its content is read, so it is already
			// in Worksheets while LoadFromXml runs.
			Worksheet worksheet = workbook.Worksheets.Add();
			// IsLoading and BeginInit bracket the load. EndInit and the reset of IsLoading are
			// reached only when LoadFromXml returns normally.
			worksheet.IsLoading = true;
			worksheet.BeginInit();

			worksheet.LoadFromXml(worksheetElement, this);

			worksheet.EndInit();
			worksheet.IsLoading = false;

			return worksheet;
		}

		internal PlainRegion ReadStyleRegion(XElement regionElement, Worksheet worksheet)
		{
			PlainRegion region = new PlainRegion();

			// Content and each Scan's Segments child are required. WriteStyleRegion always emits
			// them, even when a region has no scan lines or segments.
			foreach (XElement scanLineElement in regionElement.Element("Content").Elements("Scan"))
			{
				ScanLine scanLine = new ScanLine();

				foreach (XElement segmentElement in scanLineElement.Element("Segments").Elements("Segment"))
				{
					int pos = ReadIntAttribute("Pos", segmentElement).Value;
					// The Segment attribute holds SegmentEnd.Start, matching WriteStyleRegion.
					bool start = ReadBoolAttribute("Segment", segmentElement).Value;

					scanLine.SegmentEnds.Add(new SegmentEnd(pos, start));
				}

				// Bottom holds YRange.Min and Top holds YRange.Max, the same mapping
				// WriteStyleRegion uses.
				scanLine.YRange.Min = ReadIntAttribute("Bottom", scanLineElement).Value;
				scanLine.YRange.Max = ReadIntAttribute("Top", scanLineElement).Value;

				region.ScanLines.Add(scanLine);
			}

			// A missing Bounds element gives Rectangle.Empty.
			region.Bounds = ReadRectangle("Bounds", regionElement);

			// Data is required and carries a Type attribute; see ReadStyle.
			region.Data = ReadStyle("Data", regionElement, worksheet);

			return region;
		}

		internal IStyle ReadStyle(XName name, XElement parentElement, Worksheet worksheet)
		{
			IStyle result = null;

			XElement styleElement = parentElement.Element(name);

			// The named child and its Type attribute are both required. A missing child throws
			// from the attribute lookup, and a missing attribute throws from .Value.
			int type = ReadIntAttribute("Type", styleElement).Value;
			switch (type)
			{
				// Codes 0, 1 and 2 match WriteStyle: Style, ColumnStyle, RowStyle. Any other code
				// throws.
				case 0: result = new Style(worksheet); break;
				case 1: result = new ColumnStyle(worksheet); break;
				case 2: result = new RowStyle(worksheet); break;
				default: throw new InvalidOperationException(
							 "Unknown type of style in XmlContext.ReadStyle()");
			}

			ReadStyleContent(styleElement, worksheet, result);

			return result;
		}

		internal void ReadStyleContent(XElement element, Worksheet worksheet, IStyle style)
		{
			if (style == null)
				throw new ArgumentNullException();

			// A missing or content-free element leaves every property of the style unchanged.
			if (element == null || element.IsEmpty)
				return;

			// SuspendEvents and ResumeEvents apply only to Style. Column and row styles are filled
			// without suspension.
			if (style is Style)
				((Style)style).SuspendEvents();

			if (style is ColumnStyle)
			{
				ColumnStyle columnStyle = (ColumnStyle)style;

				columnStyle.Width = ReadMeasure("Width", element);
				columnStyle.IsHidden = ReadNullableBool("IsHidden", element);
				columnStyle.OutlineLevel = ReadNullableInt("OutlineLevel", element);
			}

			if (style is RowStyle)
			{
				RowStyle rowStyle = (RowStyle)style;
				
				rowStyle.Height = ReadMeasure("Height", element);
				rowStyle.IsHidden = ReadNullableBool("IsHidden", element);
				rowStyle.OutlineLevel = ReadNullableInt("OutlineLevel", element);
			}

			if (style is Style)
			{
				((Style)style).Name = ReadString("Name", element);
			}


			// Reader and writer find elements by name, so the property order here need not match
			// WriteStyleContent. For example, sizes and dash styles are written in the opposite
			// order.
			ReadValidation(worksheet, style, "Validation", element);
			ReadConditionalFormats(worksheet, style, "ConditionalFormats", element);

			// The casts go from object to int? to DashStyle?. Null from a missing element stays
			// null, and a present value unboxes as int before it becomes the enum.
			style.BorderBottomColor = ReadNullableColor("BorderBottomColor", element);
			style.BorderBottomStyle = (DashStyle?)(int?)ReadNullableEnum("BorderBottomStyle", element);
			style.BorderBottomSize = ReadMeasure("BorderBottomSize", element);

			style.BorderLeftColor = ReadNullableColor("BorderLeftColor", element);
			style.BorderLeftStyle = (DashStyle?)(int?)ReadNullableEnum("BorderLeftStyle", element);
			style.BorderLeftSize = ReadMeasure("BorderLeftSize", element);

			style.BorderTopColor = ReadNullableColor("BorderTopColor", element);
			style.BorderTopStyle = (DashStyle?)(int?)ReadNullableEnum("BorderTopStyle", element);
			style.BorderTopSize = ReadMeasure("BorderTopSize", element);

			style.BorderRightColor = ReadNullableColor("BorderRightColor", element);
			style.BorderRightStyle = (DashStyle?)(int?)ReadNullableEnum("BorderRightStyle", element);
			style.BorderRightSize = ReadMeasure("BorderRightSize", element);

			style.Background = ReadBrush("Background", element);
			style.TextColor = ReadNullableColor("TextColor", element); 
			style.FontName = ReadString("FontName", element);
			style.FontSize = ReadNullableDouble("FontSize", element);
			style.FontBold = ReadNullableBool("FontBold", element);
			style.FontItalic = ReadNullableBool("FontItalic", element);
			style.FontUnderline = ReadNullableBool("FontUnderline", element);
			style.FontStrikeout = ReadNullableBool("FontStrikeout", element);

			style.PaddingBottom = ReadMeasure("PaddingBottom", element);
			style.PaddingLeft = ReadMeasure("PaddingLeft", element);
			style.PaddingRight = ReadMeasure("PaddingRight", element);
			style.PaddingTop = ReadMeasure("PaddingTop", element);

			style.PrimaryDiagonalColor = ReadNullableColor("PrimaryDiagonalColor", element);
			style.PrimaryDiagonalStyle = (DashStyle?)(int?)ReadNullableEnum("PrimaryDiagonalStyle", element);
			style.PrimaryDiagonalSize = ReadMeasure("PrimaryDiagonalSize", element);

			style.SecondaryDiagonalColor = ReadNullableColor("SecondaryDiagonalColor", element);
			style.SecondaryDiagonalStyle = (DashStyle?)(int?)ReadNullableEnum("SecondaryDiagonalStyle", element);
			style.SecondaryDiagonalSize = ReadMeasure("SecondaryDiagonalSize", element);

			style.HorizontalAlignment = (HorizontalAlignment?)(int?)ReadNullableEnum("HorizontalAlignment", element);
			style.VerticalAlignment = (VerticalAlignment?)(int?)ReadNullableEnum("VerticalAlignment", element);
			style.Indent = ReadMeasure("Indent", element);
			style.WrapText = ReadNullableBool("WrapText", element);
			style.Format = ReadString("Format", element);

			if (style is Style)
				((Style)style).ResumeEvents();
		}

		internal void ReadValidation(Worksheet worksheet, IStyle style, XName name, XElement parentElement)
		{
			XElement validationElement = parentElement.Element(name);
			if (validationElement == null)
				return;

			Validation val = new Validation(worksheet, style);

			// Missing booleans here read as false and missing enums as 0.
			val.AllowBlankCells = ReadBool("AllowBlankCells", validationElement);
			val.ErrorAction = (ValidationErrorAction)ReadEnum("ErrorActionType", validationElement);
			val.ErrorMessage = ReadString("ErrorMessage", validationElement);
			val.ErrorTitle = ReadString("ErrorTitle", validationElement);
			val.FirstInvariant = ReadString("FirstInvariant", validationElement);
			val.InputMessage = ReadString("InputMessage", validationElement);
			val.InputTitle = ReadString("InputTitle", validationElement);
			val.Operator = (ComparisonOperator)ReadEnum("OperatorType", validationElement);
			val.SecondInvariant = ReadString("SecondInvariant", validationElement);
			val.ShowError = ReadBool("ShowError", validationElement);
			val.ShowDropdownList = ReadBool("ShowDropdownList", validationElement);
			val.ShowInputMessage = ReadBool("ShowInputMessage", validationElement);
			val.Type = (ValidationType)ReadEnum("Type", validationElement);

			((Style)style).Validation = val;
		}

		internal void ReadConditionalFormats(Worksheet worksheet,
			IStyle style, XName name, XElement parentElement)
		{
			XElement cfsElement = parentElement.Element(name);
			if (cfsElement == null)
				return;

			foreach (XElement cfElement in cfsElement.Elements("ConditionalFormat"))
			{
				// Each entry is appended to the style's existing collection; nothing is cleared
				// first.
				IConditionalFormat cf = style.ConditionalFormats.Add();
				// The invariant strings are set through the concrete ConditionalFormat type.
				ConditionalFormat cf2 = (ConditionalFormat)cf;

				cf2.FirstInvariant = ReadString("FirstInvariant", cfElement);
				cf2.SecondInvariant = ReadString("SecondInvariant", cfElement);
				cf.Operator = (ComparisonOperator)ReadEnum("OperatorType", cfElement);
				cf.Type = (ConditionalFormatType)ReadEnum("Type", cfElement);

				XElement styleElement = cfElement.Element("Style");
				// The nested Style element has content only and no Type attribute. The format's
				// own Style object is filled in place.
				ReadStyleContent(styleElement, worksheet, cf.Style);
			}
		}

		internal void ReadNamedRanges(XElement parentElement)
		{
			foreach (XElement namedRangeElement in parentElement.Elements("NamedRange"))
			{
				string name = ReadStringAttribute("Name", namedRangeElement);
				string range = ReadStringAttribute("CellRange", namedRangeElement);

				// Named ranges are added to the workbook, not to a worksheet.
				workbook.NamedRanges.Add(new NamedRange(name, range));
			}
		}

		internal void ReadMergedCells(Worksheet worksheet, XElement parentElement)
		{
			XElement rangesElement = parentElement.Element("MergedCells");
			if (rangesElement == null)
				return;

			foreach (XElement rangeElement in rangesElement.Elements("Range"))
			{
				// All four bounds are required attributes.
				int left = ReadIntAttribute("Left", rangeElement).Value;
				int top = ReadIntAttribute("Top", rangeElement).Value;
				int right = ReadIntAttribute("Right", rangeElement).Value;
				int bottom = ReadIntAttribute("Bottom", rangeElement).Value;

				CellRange rangeToMerge = new CellRange(worksheet, left, top, right, bottom);
				worksheet.MergedCells.Add(rangeToMerge);
			}
		}

		internal void ReadColumns(Worksheet worksheet, XElement parentElement)
		{
			XElement columnsElement = parentElement.Element("Columns");
			if (columnsElement == null)
				return;

			foreach (XElement columnElement in columnsElement.Elements("Column"))
			{
				int index = ReadIntAttribute("Index", columnElement).Value;

				ColumnStorage col = new ColumnStorage(index);

				col.Title = ReadStringAttribute("Title", columnElement);
				// PageBreak is required on each Column. Collapsed is optional and overrides the
				// storage only when present.
				col.PageBreak = ReadBoolAttribute("PageBreak", columnElement).Value;
				bool? collapsed = ReadBoolAttribute("Collapsed", columnElement);
				if (collapsed != null)
					col.IsCollapsed = collapsed.Value;

				// The column tag handler receives the worksheet's Column at this index.
				col.Tag = ReadColumnTag(worksheet.Columns[col.Index], "Tag", columnElement);

				// The new storage replaces any existing entry at that index.
				worksheet.ColumnStorage[index] = col;
			}
		}

		internal void ReadHyperlinks(Worksheet worksheet, XElement parentElement)
		{
			XElement hyperlinksElement = parentElement.Element("Hyperlinks");
			if (hyperlinksElement == null)
				return;

			foreach (XElement hyperlinkElement in hyperlinksElement.Elements("Cell"))
			{
				// The cell position is stored as the text of CellIndex.ToString() and parsed back
				// through the CellIndex constructor.
				CellIndex cellIndex = new CellIndex(ReadStringAttribute("CellIndex", hyperlinkElement));

				int column = cellIndex.Column;
				int row = cellIndex.Row;

				// A hyperlink can sit on a cell that has no data. A missing storage is therefore
				// created here rather than the hyperlink being skipped.
				CellStorage cs = worksheet.CellStorage[column, row];
				if (cs == null)
				{
					cs = new CellStorage(worksheet, column, row);
					worksheet.CellStorage[column, row] = cs;
				}

				HyperlinkType type = (HyperlinkType)ReadEnum("Type", hyperlinkElement);
				string target = ReadString("Target", hyperlinkElement);
				string subtarget = ReadString("SubTarget", hyperlinkElement);

				cs.SetHyperlink(type, target, subtarget);

				cs.Hyperlink.ToolTip = ReadString("ToolTip", hyperlinkElement);
			}
		}

		internal void ReadCellData(Worksheet worksheet, XElement parentElement)
		{
			XElement data = parentElement.Element("Data");
			if (data == null)
				return;

			foreach (XElement rowElement in data.Elements("Row"))
			{
				int row = ReadIntAttribute("Index", rowElement).Value;
				string title = ReadStringAttribute("Title", rowElement);
				bool? pageBreak = ReadBoolAttribute("PageBreak", rowElement);
				bool? collapsed = ReadBoolAttribute("Collapsed", rowElement);
				object tag = ReadRowTag(worksheet.Rows[row], "Tag", rowElement);

				// A RowStorage is created only when Title, PageBreak or Tag is present. A row
				// element carrying none of them only groups its cells.
				if (title != null || pageBreak != null || tag != null)
				{
					RowStorage rs = new RowStorage(row);
					rs.Title = title;
					if (pageBreak != null)
						rs.PageBreak = pageBreak.Value;
					if (collapsed != null)
						rs.IsCollapsed = collapsed.Value;
					rs.Tag = tag;

					worksheet.RowStorage[row] = rs;
				}

				foreach (XElement cellElement in rowElement.Elements("Cell"))
				{
					// The column index is stored in an attribute named Cell, and Index on the
					// parent Row holds the row.
					int column = ReadIntAttribute("Cell", cellElement).Value;

					// Every Cell element creates a fresh CellStorage and replaces whatever is
					// already stored at that position. This must therefore run before
					// ReadHyperlinks, which attaches hyperlinks to existing storages; the other
					// order would discard them.
					CellStorage cell = new CellStorage(worksheet, column, row);
					worksheet.CellStorage[column, row] = cell;

					cell.SetData(
						ReadCellData(worksheet, cell, "Data", cellElement),
						0, 0, true, true);
				}
			}
		}

		internal void ReadDrawing(Worksheet worksheet, XElement parentElement)
		{
			XElement drawingElement = parentElement.Element("Drawing");
			if (drawingElement == null)
				return;

			// Objects come back grouped by kind: all pictures, then all charts, then all
			// annotations. This holds whatever interleaving WriteDrawing produced from
			// Drawing.Objects.
			foreach (XElement pictureElement in drawingElement.Elements("Picture"))
			{
				Picture picture = worksheet.Drawing.AddPicture();
				ReadPicture(picture, pictureElement);
			}
			
			foreach (XElement chartElement in drawingElement.Elements("Chart"))
			{
				Chart chart = worksheet.Drawing.AddChart();
				ReadChart(chart, chartElement);
			}

			// Annotations are attached to their cells through ReadAnnotation, not added through
			// Drawing.
			foreach (XElement annotElement in drawingElement.Elements("Annotation"))
				ReadAnnotation(worksheet, annotElement);
		}

		/// <summary>
		/// An absent AutoFilter gives null, matching WriteAutoFilter, which writes nothing when the
		/// worksheet has none.
		/// </summary>
		internal AutoFilter ReadAutoFilter(Worksheet worksheet, XElement parentElement)
		{
			XElement autoFilterElement = parentElement.Element("AutoFilter");
			if (autoFilterElement == null)
				return null;

			AutoFilter result = new AutoFilter(worksheet);
			result.LoadFromXml(autoFilterElement, this);

			return result;
		}

		/// <summary>
		/// Shared by pictures, charts and annotations, so it must stay in step with
		/// WriteInteractiveObject. A missing FromColumn or FromRow reads as 0.
		/// </summary>
		internal void ReadInteractiveObject(InteractiveObject obj, XElement element)
		{
			if (element == null || element.IsEmpty)
				return;

			obj.Anchor = (ObjectAnchor)ReadEnum("Anchor", element);
			obj.AnchorPosition = (ObjectAnchorPosition)ReadEnum("AnchorPosition", element);
			obj.Description = ReadString("Description", element);
			obj.FromColumn = ReadInt("FromColumn", element);
			obj.FromRow = ReadInt("FromRow", element);
			obj.Height = ReadMeasure("Height", element);
			obj.HorizontalOffset = ReadMeasure("HorizontalOffset", element);
			obj.LineColor = ReadNullableColor("LineColor", element);
			obj.LineSize = ReadMeasure("LineSize", element);
			obj.LineStyle = (DashStyle?)(int?)ReadNullableEnum("LineStyle", element);
			obj.Title = ReadString("Title", element);
			obj.VerticalOffset = ReadMeasure("VerticalOffset", element);
			obj.Width = ReadMeasure("Width", element);
			obj.Locked = ReadBool("Locked", element);
		}

		internal void ReadPicture(Picture picture, XElement element)
		{
			if (element == null || element.IsEmpty)
				return;

			ReadInteractiveObject(picture, element);
			picture.Source = ReadImage("Source", element);
		}

		internal Chart ReadChart(Chart chart, XElement element)
		{
			if (element == null || element.IsEmpty)
				return null;

			ReadInteractiveObject(chart, element);

			// ReadColor gives Color.Black for a missing element, while ReadNullableColor gives
			// null. Chart colours read with ReadColor therefore never come back null.
			chart.AxisColor = ReadColor("AxisColor", element);
			chart.AxisSize = ReadMeasure("AxisSize", element);
			chart.AxisStyle = (DashStyle?)(int?)ReadNullableEnum("AxisStyle", element);
			chart.DefaultColors = ReadColorArray("DefaultColors", "Color", element);
			chart.DefaultLineSize = ReadMeasure("DefaultLineSize", element);
			chart.DefaultSeriesNameFormat = ReadString("DefaultSeriesNameFormat", element);
			chart.Fill = ReadBrush("Fill", element);
			chart.FontName = ReadString("FontName", element);
			chart.FontSize = ReadDouble("FontSize", element);
			chart.FontBold = ReadBool("FontBold", element);
			chart.FontItalic = ReadBool("FontItalic", element);
			chart.FontUnderline = ReadBool("FontUnderline", element);
			chart.FontStrikeout = ReadBool("FontStrikeout", element);
			chart.GridLineColor = ReadColor("GridLineColor", element);
			chart.GridLineSize = ReadMeasure("GridLineSize", element);
			chart.GridLineStyle = (DashStyle?)(int?)ReadNullableEnum("GridLineStyle", element);
			chart.LegendBorderColor = ReadNullableColor("LegendBorderColor", element);
			chart.LegendBorderSize = ReadMeasure("LegendBorderSize", element);
			chart.LegendBorderStyle = (DashStyle?)(int?)ReadNullableEnum("LegendBorderStyle", element);
			// LegendFill is stored under the name LegendBorderFill. WriteChart uses the same name,
			// and both must stay in step.
			chart.LegendFill = ReadBrush("LegendBorderFill", element);
			chart.LegendFontName = ReadString("LegendFontName", element);
			chart.LegendFontSize = ReadNullableDouble("LegendFontSize", element);
			chart.LegendFontBold = ReadNullableBool("LegendFontBold", element);
			chart.LegendFontItalic = ReadNullableBool("LegendFontItalic", element);
			chart.LegendFontUnderline = ReadNullableBool("LegendFontUnderline", element);
			chart.LegendFontStrikeout = ReadNullableBool("LegendFontStrikeout", element);
			chart.LegendPosition = (LegendPosition)ReadEnum("LegendPosition", element);
			chart.LegendTextColor = ReadNullableColor("LegendTextColor", element);
			chart.MarkShape = (MarkShape?)(int?)ReadNullableEnum("MarkShape", element);
			chart.PlotBorderColor = ReadNullableColor("PlotBorderColor", element);
			chart.PlotBorderSize = ReadMeasure("PlotBorderSize", element);
			chart.PlotBorderStyle = (DashStyle?)(int?)ReadNullableEnum("PlotBorderStyle", element);
			chart.PlotFill = ReadBrush("PlotFill", element);

			// A Series container holds children also named Series, and each child appends a new
			// series to the chart.
			XElement seriesElement = element.Element("Series");
			if (seriesElement != null)
			{
				foreach (XElement series2Element in seriesElement.Elements("Series"))
				{
					Series series = chart.Series.Add();
					series.Fill = ReadBrush("Fill", series2Element);
					series.LabelsInvariant = ReadString("Labels", series2Element);
					series.LineColor = ReadNullableColor("LineColor", series2Element);
					series.LineSize = ReadMeasure("LineSize", series2Element);
					series.LineStyle = (DashStyle?)(int?)ReadNullableEnum("LineStyle", series2Element);
					series.NameInvariant = ReadString("Name", series2Element);
					series.ValuesInvariant = ReadString("Values", series2Element);
				}
			}

			chart.ShowLegend = ReadBool("ShowLegend", element);
			chart.TextColor = ReadColor("TextColor", element);
			chart.TitleFontName = ReadString("TitleFontName", element);
			chart.TitleFontSize = ReadNullableDouble("TitleFontSize", element);
			chart.TitleFontBold = ReadNullableBool("TitleFontBold", element);
			chart.TitleFontItalic = ReadNullableBool("TitleFontItalic", element);
			chart.TitleFontUnderline = ReadNullableBool("TitleFontUnderline", element);
			chart.TitleFontStrikeout = ReadNullableBool("TitleFontStrikeout", element);
			chart.TitleTextColor = ReadNullableColor("TitleTextColor", element);
			chart.Type = (ChartType)ReadEnum("Type", element);

			XElement xAxis = element.Element("XAxis");
			if (xAxis != null)
				ReadAxisSettings(chart.XAxisSettings, xAxis);

			XElement yAxis = element.Element("YAxis");
			if (yAxis != null)
				ReadAxisSettings(chart.YAxisSettings, yAxis);

			return chart;
		}

		internal CellAnnotation ReadAnnotation(Worksheet worksheet, XElement element)
		{
			if (element == null || element.IsEmpty)
				return null;

			int column = ReadInt("Column", element);
			int row = ReadInt("Row", element);
			string text = ReadString("Text", element);

			Cell cell = worksheet.Cells[column, row];
			// SetAnnotation runs first and cell.Annotation is read only afterwards. The remaining
			// reads fill in the annotation that SetAnnotation set up.
			cell.SetAnnotation(text);

			CellAnnotation annotation = cell.Annotation.CellAnnotation;
			ReadInteractiveObject(annotation, element);

			// Delays and ShowAlways are applied only when present, so an absent element keeps the
			// annotation's own value. This pairs with WriteAnnotation, which omits default delays.
			int? autoDelay = ReadNullableInt("AutoDelay", element);
			if (autoDelay != null)
				annotation.AutomaticDelay = autoDelay.Value;

			int? autoPopDelay = ReadNullableInt("AutoPopDelay", element);
			if (autoPopDelay != null)
				annotation.AutoPopDelay = autoPopDelay.Value;

			annotation.BackColor = ReadNullableColor("BackColor", element);
			annotation.FontName = ReadString("FontName", element);
			annotation.FontSize = ReadNullableDouble("FontSize", element);
			annotation.FontBold = ReadNullableBool("FontBold", element);
			annotation.FontItalic = ReadNullableBool("FontItalic", element);
			annotation.FontUnderline = ReadNullableBool("FontUnderline", element);
			annotation.FontStrikeout = ReadNullableBool("FontStrikeout", element);

			object halignment = ReadNullableEnum("HorizontalAlignment", element);
			if (halignment != null)
				annotation.HorizontalAlignment = (HorizontalAlignment)halignment;

			annotation.IndicatorColor = ReadNullableColor("IndicatorColor", element);

			int? intialDelay = ReadNullableInt("IntialDelay", element);
			if (intialDelay != null)
				annotation.InitialDelay = intialDelay.Value;

			annotation.Margin = ReadMeasure("Margin", element);

			int? reshowDelay = ReadNullableInt("ReshowDelay", element);
			if (reshowDelay != null)
				annotation.ReshowDelay = reshowDelay.Value;

			bool? showAlways = ReadNullableBool("ShowAlways", element);
			if (showAlways != null)
				annotation.ShowAlways = showAlways.Value;

			annotation.Text = ReadString("Text", element);
			annotation.TextColor = ReadNullableColor("TextColor", element);

			bool? useAnimation = ReadNullableBool("UseAnimation", element);
			if (useAnimation != null)
				annotation.UseAnimation = useAnimation.Value;

			bool? useFading = ReadBool("UseFading", element);
			if (useFading != null)
				annotation.UseFading = useFading.Value;

			object valignment = ReadNullableEnum("VerticalAlignment", element);
			if (valignment != null)
				annotation.VerticalAlignment = (VerticalAlignment)valignment;

			return annotation;
		}

		internal void ReadAxisSettings(AxisSettings settings, XElement element)
		{
			settings.MajorUnit = ReadNullableDouble("MajorUnit", element);
			settings.Maximum = ReadNullableDouble("Maximum", element);
			settings.Minimum = ReadNullableDouble("Minimum", element);
			settings.MinorUnit = ReadNullableDouble("MinorUnit", element);
			settings.ShowMajorGridLines = ReadBool("ShowMajorGridLines", element);
			settings.ShowMajorTicks = ReadBool("ShowMajorTicks", element);
			settings.ShowMinorTicks = ReadBool("ShowMinorTicks", element);
			settings.Title = ReadString("Title", element);
			settings.TitleFontName = ReadString("TitleFontName", element);
			settings.TitleFontSize = ReadNullableDouble("TitleFontSize", element);
			settings.TitleFontBold = ReadNullableBool("TitleFontBold", element);
			settings.TitleFontItalic = ReadNullableBool("TitleFontItalic", element);
			settings.TitleFontUnderline = ReadNullableBool("TitleFontUnderline", element);
			settings.TitleFontStrikeout = ReadNullableBool("TitleFontStrikeout", element);
			settings.TitleTextColor = ReadNullableColor("TitleTextColor", element);
			// Visible defaults to true when absent, because the writer stores it only when false.
			settings.Visible = ReadBool("Visible", element, true);
		}

		private object ReadCellData(Worksheet worksheet, CellStorage cell,
			XName name, XElement parentElement)
		{
			XElement element = parentElement.Element(name);
			if (element == null)
				return null;

			object value = null;
			bool process = true;
			// The Cell wrapper is fetched and the event raised only when
			// ShouldRaiseDeserializeData is true. If the handler returns true, the value is
			// whatever it set through the ref argument, null included. Otherwise the default
			// ReadObject decoding runs.
			if (workbook.ShouldRaiseDeserializeData())
			{
				Cell rangeCell = worksheet.Cells[cell.Column, cell.Row];
				process = !workbook.RaiseDeserializeData(rangeCell, ref value, element, this);
			}
			if (process)
				value = ReadObject(name, parentElement);

			return value;
		}

		/// <summary>
		/// A String child is required. Dictionary.Add throws ArgumentException on a duplicate Id.
		/// Call this before cell data, tags and filters are read: codes 1 and 23 in ReadObject
		/// store only ids, and an id not in the table reads as an empty string.
		/// </summary>
		internal void ReadSharedStrings(XElement parentElement)
		{
			foreach (XElement stringElement in parentElement.Element("String").Elements("Text"))
			{
				int id = ReadIntAttribute("Id", stringElement).Value;
				string text = stringElement.Value;

				sharedStrings.Add(id, text);
			}
		}

		/// <summary>
		/// Call this before any style, chart or series is read, because ReadBrush only looks ids up
		/// in this table. A Brush element whose Type is unknown yields null and is not stored.
		/// References to that id then fall back to the caller's default.
		/// </summary>
		internal void ReadBrushes(XElement parentElement)
		{
			XElement brushesElement = parentElement.Element("Brushes");
			if (brushesElement == null)
				return;

			foreach (XElement brushElement in brushesElement.Elements("Brush"))
			{
				int id = ReadIntAttribute("Id", brushElement).Value;
				Brush brush = ReadBrushContent(brushElement);

				if (brush != null)
					brushDictionary[id] = brush;
			}
		}

		internal void ReadColumnStyles(Worksheet worksheet, XElement parentElement)
		{
			XElement columnStyles = parentElement.Element("ColumnStyles");
			if (columnStyles == null)
				return;

			// The list replaces the worksheet's column regions as a whole. When ColumnStyles is
			// absent, the existing regions are kept.
			List<PlainRegion> regions = new List<PlainRegion>();
			foreach (XElement regionElement in columnStyles.Elements("PlainRegion"))
			{
				regions.Add(ReadStyleRegion(regionElement, worksheet));
			}

			worksheet.Styles.SetColumnRegions(regions);
		}

		internal void ReadRowStyles(Worksheet worksheet, XElement parentElement)
		{
			XElement rowStyles = parentElement.Element("RowStyles");
			if (rowStyles == null)
				return;

			// The list replaces the row regions. When RowStyles is absent, the existing regions
			// are kept.
			List<PlainRegion> regions = new List<PlainRegion>();
			foreach (XElement regionElement in rowStyles.Elements("PlainRegion"))
			{
				regions.Add(ReadStyleRegion(regionElement, worksheet));
			}

			worksheet.Styles.SetRowRegions(regions);
		}

		internal void ReadStyles(Worksheet worksheet, XElement parentElement)
		{
			XElement styles = parentElement.Element("Styles");
			if (styles == null)
				return;

			// The list replaces the cell regions. When Styles is absent, the existing regions are
			// kept.
			List<PlainRegion> regions = new List<PlainRegion>();
			foreach (XElement regionElement in styles.Elements("PlainRegion"))
			{
				regions.Add(ReadStyleRegion(regionElement, worksheet));
			}

			worksheet.Styles.SetCellRegions(regions);
		}

		#region Read Methods

		/// <summary>
		/// Reads a <see cref="Brush"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the brush.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized brush.</returns>
		public Brush ReadBrush(XName elementName, XElement parentElement)
		{
			return ReadBrush(elementName, parentElement, null);
		}

		/// <summary>
		/// Reads a <see cref="Brush"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the brush.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <param name="defaultValue">The default value of the brush.</param>
		/// <returns>The deserialized brush.</returns>
		public Brush ReadBrush(XName elementName, XElement parentElement, Brush defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			// The Background or Fill element holds only an Id into the Brushes table. An id that
			// is not in the table returns defaultValue.
			int id = ReadIntAttribute("Id", element).Value;
			if (!brushDictionary.Contains(id))
				return defaultValue;

			return brushDictionary[id] as Brush;
		}

		internal Brush ReadBrushContent(XElement brushElement)
		{
			Brush brush = null;

			// A missing or unrecognised Type attribute falls through the switch and returns null.
			switch (ReadStringAttribute("Type", brushElement))
			{
				case "Solid":
					brush = new SolidBrush(Color.Empty);
					((SolidBrush)brush).Color = ReadColor("Color", brushElement);
					break;
				case "LinearGradient":
					brush = new LinearGradientBrush(Color.Empty, Color.Empty, 0);
					((LinearGradientBrush)brush).Angle =
						ReadFloat("Angle", brushElement);
					// Blend is optional. When present, a missing Positions or Factors array leaves
					// that property null.
					XElement blendElement = brushElement.Element("Blend");
					if (blendElement != null)
					{
						float[] blendPositions = ReadFloatArray("Positions", "Pos", blendElement);
						float[] blendFactors = ReadFloatArray("Factors", "Fac", blendElement);
						((LinearGradientBrush)brush).Blend =
							new Blend();
						((LinearGradientBrush)brush).Blend.Positions = blendPositions;
						((LinearGradientBrush)brush).Blend.Factors = blendFactors;
					}
					((LinearGradientBrush)brush).LinearColors[0] =
						ReadColor("Color1", brushElement);
					((LinearGradientBrush)brush).LinearColors[1] =
						ReadColor("Color2", brushElement);
					// InterpolationColors is optional and is applied after the two linear colours.
					XElement interpolElement = brushElement.Element("InterpolationColors");
					if (interpolElement != null)
					{
						float[] interpolPositions = ReadFloatArray("Positions", "Pos", interpolElement);
						Color[] interpolColors = ReadColorArray("Colors", "Color", interpolElement);
						((LinearGradientBrush)brush).InterpolationColors =
							new ColorBlend();
						((LinearGradientBrush)brush).InterpolationColors.Positions = interpolPositions;
						((LinearGradientBrush)brush).InterpolationColors.Colors = interpolColors;
					}
					break;
				case "Hatch":
					brush = new HatchBrush(HatchStyle.Percent50, Color.Empty);
					((HatchBrush)brush).ForegroundColor =
						ReadColor("ForegroundColor", brushElement);
					((HatchBrush)brush).BackgroundColor =
						ReadColor("BackgroundColor", brushElement);
					((HatchBrush)brush).HatchStyle = (HatchStyle)ReadEnum("HatchStyle", brushElement);
					break;
				case "PathGradient":
					brush = new PathGradientBrush(Color.Empty, Color.Empty);
					((PathGradientBrush)brush).CenterPoint =
						ReadPointF("Center", brushElement);
					((PathGradientBrush)brush).CenterColor =
						ReadColor("CenterColor", brushElement);
					((PathGradientBrush)brush).SurroundingColor =
						ReadColor("SurroundingColor", brushElement);
					// Path gradient interpolation colours are stored under Blend, whereas the
					// linear brush uses InterpolationColors. WriteBrushContent writes the same
					// name, so the two must stay in step.
					XElement interpolElementPG = brushElement.Element("Blend");
					if (interpolElementPG != null)
					{
						float[] interpolPositions = ReadFloatArray("Positions", "Pos", interpolElementPG);
						Color[] interpolColors = ReadColorArray("Colors", "Color", interpolElementPG);
						((PathGradientBrush)brush).InterpolationColors =
							new ColorBlend();
						((PathGradientBrush)brush).InterpolationColors.Positions = interpolPositions;
						((PathGradientBrush)brush).InterpolationColors.Colors = interpolColors;
					}
					break;
				case "Texture":
					// The texture is built without an image, and the image is then looked up by id
					// in imageDictionary. Images must therefore be loaded before brushes; an
					// unknown id leaves Image null.
					brush = new TextureBrush((Image)null);
					((TextureBrush)brush).WrapMode =
						(WrapMode)ReadEnum("WrapMode", brushElement);
					((TextureBrush)brush).Image =
						ReadImage("Image", brushElement);
					break;
			}

			return brush;
		}

		/// <summary>
		/// Reads a <see cref="Color"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the color.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized color.</returns>
		public Color ReadColor(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			// A missing element reads as Color.Black, not Color.Empty.
			if (element == null)
				return Color.Black;

			return Converter.ToColor(element.Value);
		}

		private Color? ReadNullableColor(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return Converter.ToColor(element.Value);
		}

		internal Color? ReadColorAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
				return null;

			return Converter.ToColor(attribute.Value);
		}

		/// <summary>
		/// Reads a <see cref="Rectangle"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the rectangle.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized rectangle.</returns>
		public Rectangle ReadRectangle(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return Rectangle.Empty;

			return new Rectangle()
			{
				X = ReadIntAttribute("X", element).Value,
				Y = ReadIntAttribute("Y", element).Value,
				Width = ReadIntAttribute("Width", element).Value,
				Height = ReadIntAttribute("Height", element).Value
			};
		}

		/// <summary>
		/// Reads a <see cref="Measure"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the measure.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized measure.</returns>
		public Measure ReadMeasure(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return new Measure(element.Value);
		}

		internal Measure ReadMeasureAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
				return null;

			return new Measure(attribute.Value);
		}

		/// <summary>
		/// Reads an enumerator from an Xml element as int.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the enumerator.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The enumerator value.</returns>
		public object ReadEnum(XName elementName, XElement parentElement)
		{
			// Enums are stored as their int value. A missing element reads as 0, which the caller
			// casts to the enum.
			return ReadInt(elementName, parentElement);
		}

		/// <summary>
		/// Returns a boxed int or null. Callers cast through int? so that null survives.
		/// </summary>
		private object ReadNullableEnum(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return Converter.ToInt32(element.Value, 0);
		}

		/// <summary>
		/// Reads a <see cref="string"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the string.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized string.</returns>
		public string ReadString(XName elementName, XElement parentElement)
		{
			return ReadString(elementName, parentElement, null);
		}

		/// <summary>
		/// Reads a <see cref="string"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the string.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <param name="defaultValue">The default value of the string.</param>
		/// <returns>The deserialized string.</returns>
		public string ReadString(XName elementName, XElement parentElement, string defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return element.Value;
		}

		internal string ReadStringAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
				return null;

			return attribute.Value;
		}

		/// <summary>
		/// Reads a <see cref="bool"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the boolean value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized boolean value.</returns>
		public bool ReadBool(XName elementName, XElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		/// <summary>
		/// Reads a <see cref="bool"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the boolean value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <param name="defaultValue">The default value of the boolean value.</param>
		/// <returns>The deserialized boolean value.</returns>
		public bool ReadBool(XName elementName, XElement parentElement, bool defaultValue)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return defaultValue;

			// Exact "true" and "false" are matched first, and any other text goes through
			// Converter.ToBoolean. A missing element returns defaultValue, which is false in the
			// two-argument form.
			if (element.Value == TRUE_TEXT)
				return true;

			if (element.Value == FALSE_TEXT)
				return false;

			return Converter.ToBoolean(element.Value);
		}

		private bool? ReadNullableBool(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return null;

			if (element.Value == TRUE_TEXT)
				return true;

			if (element.Value == FALSE_TEXT)
				return false;

			return Converter.ToBoolean(element.Value);
		}

		internal bool? ReadBoolAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);

			if (attribute == null)
				return null;

			if (attribute.Value == TRUE_TEXT)
				return true;

			if (attribute.Value == FALSE_TEXT)
				return false;

			return Converter.ToBoolean(attribute.Value);
		}

		/// <summary>
		/// Reads an int value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the int value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized value.</returns>
		public int ReadInt(XName elementName, XElement parentElement)
		{
			return ReadInt(elementName, parentElement, 0);
		}

		/// <summary>
		/// Reads an int value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the int value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The deserialized int value.</returns>
		public int ReadInt(XName elementName, XElement parentElement, int defaultValue)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return defaultValue;

			return Converter.ToInt32(element.Value, 0);
		}

		private int? ReadNullableInt(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return null;

			return Converter.ToInt32(element.Value, 0);
		}

		/// <summary>
		/// Returns null for a missing attribute. Callers that use .Value treat the attribute as
		/// required and throw InvalidOperationException when it is absent.
		/// </summary>
		internal int? ReadIntAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
				return null;

			return Converter.ToInt32(attribute.Value);
		}

		/// <summary>
		/// Reads a short value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the short value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized value.</returns>
		public short ReadShort(XName elementName, XElement parentElement)
		{
			return ReadShort(elementName, parentElement, 0);
		}

		/// <summary>
		/// Reads a short value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the short value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The deserialized short value.</returns>
		public short ReadShort(XName elementName, XElement parentElement, short defaultValue)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return defaultValue;

			return Converter.ToInt16(element.Value);
		}

		/// <summary>
		/// Reads a long value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the long value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized long value.</returns>
		public long ReadLong(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToInt64(element.Value);
		}

		/// <summary>
		/// Reads a byte value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the byte value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized byte value.</returns>
		public byte ReadByte(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToByte(element.Value);
		}

		/// <summary>
		/// Reads an sbyte value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the sbyte value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized sbyte value.</returns>
		public sbyte ReadSByte(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToSByte(element.Value);
		}

		/// <summary>
		/// Reads a char value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the char value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized char value.</returns>
		public char ReadChar(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			// A missing element reads as 'a', not as '\0'.
			if (element == null)
				return 'a';

			return Converter.ToChar(element.Value);
		}

		/// <summary>
		/// Reads a float value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the float value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized float value.</returns>
		public float ReadFloat(XName elementName, XElement parentElement)
		{
			return ReadFloat(elementName, parentElement, 0);
		}

		/// <summary>
		/// Reads a float value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the float value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The deserialized float value.</returns>
		public float ReadFloat(XName elementName, XElement parentElement, float defaultValue)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return defaultValue;

			return Converter.ToSingle(element.Value);
		}

		internal float? ReadFloatAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
				return null;

			return Converter.ToSingle(attribute.Value);
		}

		/// <summary>
		/// Reads a double value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the double value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized double value.</returns>
		public double ReadDouble(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToDouble(element.Value);
		}

		internal double? ReadDoubleAttribute(XName name, XElement element)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
				return null;

			return Converter.ToDouble(attribute.Value);
		}

		private double? ReadNullableDouble(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return null;

			return Converter.ToDouble(element.Value);
		}

		/// <summary>
		/// Reads a decimal value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the decimal value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized decimal value.</returns>
		public decimal ReadDecimal(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToDecimal(element.Value);
		}

		/// <summary>
		/// Reads a uint value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the uint value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized uint value.</returns>
		public uint ReadUInt(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToUint32(element.Value);
		}

		/// <summary>
		/// Reads a ushort value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the ushort value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized ushort value.</returns>
		public ushort ReadUShort(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToUint16(element.Value);
		}

		/// <summary>
		/// Reads a ulong value from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the ulong value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized ulong value.</returns>
		public ulong ReadULong(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return 0;

			return Converter.ToUint64(element.Value);
		}

		/// <summary>
		/// Reads a float array from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the float array.</param>
		/// <param name="subElementName">The name of the elements that contain the array elements.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized float array.</returns>
		public float[] ReadFloatArray(XName elementName, XName subElementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return null;

			int i = 0;

			IEnumerable<XElement> subElements = element.Elements(subElementName);
			float[] array = new float[subElements.Count()];
			foreach (XElement arrayElement in subElements)
			{
				array[i++] = Converter.ToSingle(arrayElement.Value);
			}

			return array;
		}

		/// <summary>
		/// Reads a PointF from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the PointF</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns></returns>
		public PointF ReadPointF(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			// Point.Empty converts implicitly to a PointF of (0, 0).
			if (element == null)
				return Point.Empty;

			return ReadPointF(element);
		}

		/// <summary>
		/// Reads a PointF from an Xml element, either as innerText or a PointF attribute
		/// </summary>
		/// <param name="element">The element that contains the point</param>
		/// <returns></returns>
		public PointF ReadPointF(XElement element)
		{
			// Two layouts are accepted. One is text such as "3, 4", written by WritePointF(PointF,
			// ...); the other is X and Y attributes, written by WritePointF(float, float, ...).
			// Non-empty text wins; otherwise both attributes are required and a missing one
			// throws.
			if (!string.IsNullOrEmpty(element.Value))
				return StringToPointF(element.Value);

			float x = ReadFloatAttribute(XPoint, element).Value;
			float y = ReadFloatAttribute(YPoint, element).Value;

			return new PointF(x, y);
		}

		private PointF StringToPointF(string str)
		{
			// At least two comma-separated parts are needed; extra parts are ignored. "3, 4" gives
			// (3, 4) after trimming.
			string[] points = str.Split(',');
			PointF result = PointF.Empty;

			result.X = Converter.ToSingle(points[0].Trim());
			result.Y = Converter.ToSingle(points[1].Trim());

			return result;
		}

		/// <summary>
		/// Reads a color array from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the array.</param>
		/// <param name="subElementName">The name of the elements that contain the array elements.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized color array.</returns>
		public Color[] ReadColorArray(XName elementName, XName subElementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			// As with float arrays, a missing container gives null and an empty one a zero-length
			// array.
			if (element == null)
				return null;

			int i = 0;

			IEnumerable<XElement> subElements = element.Elements(subElementName);
			Color[] array = new Color[subElements.Count()];
			foreach (XElement arrayElement in subElements)
			{
				array[i++] = Converter.ToColor(arrayElement.Value);
			}

			return array;
		}

		/// <summary>
		/// Reads an image from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the image.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized image.</returns>
		public Image ReadImage(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return null;

			return ReadImage(element);
		}

		internal Image ReadImage(XElement element)
		{
			// The Version attribute here is the image table id, not the document format version.
			// An id not in the table gives null.
			int version = ReadIntAttribute("Version", element).Value;

			if (!imageDictionary.Contains(version))
				return null;

			return imageDictionary[version] as Image;
		}

		/// <summary>
		/// An Images child is required; unlike ReadBrushes, there is no early return when it is
		/// missing. Call this before ReadBrushes and before any worksheet is read, because texture
		/// brushes and pictures resolve their images only by id. An element whose content does not
		/// convert to an image is skipped, so references to its id read as null.
		/// </summary>
		internal void ReadImages(XElement parentElement)
		{
			foreach (XElement el in parentElement.Element("Images").Elements("Image"))
			{
				int id = ReadIntAttribute("Version", el).Value;
				Image image = ReadImageContent(el);
				if (image != null)
					imageDictionary[id] = image;
			}
		}

		internal Image ReadImageContent(XElement imageElement)
		{
			return Converter.ToImage(imageElement.Value);
		}

		/// <summary>
		/// Reads a <see cref="Stream"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the stream.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized stream.</returns>
		public Stream ReadStream(XName elementName, XElement parentElement)
		{
			return Converter.ToStream(ReadString(elementName, parentElement));
		}

		/// <summary>
		/// Reads an <see cref="object"/> from an Xml element.
		/// </summary>
		/// <param name="elementName">The name of the element that contains the boolean value.</param>
		/// <param name="parentElement">The element that contains the specified element.</param>
		/// <returns>The deserialized object.</returns>
		public object ReadObject(XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);

			if (element == null)
				return null;

			// The Type attribute is required on every object element. A missing one makes .Value
			// throw InvalidOperationException.
			int type = ReadIntAttribute("Type", element).Value;

			// These codes must match the ones WriteObject assigns. They are stored in saved files,
			// so existing numbers must not be renumbered or reused. No case handles 29, and any
			// code without a case yields null rather than an exception.
			switch (type)
			{
				case 1: // string
					// Codes 1 and 23 hold a shared-string id, not the text, so the String table
					// must already be loaded.
					return GetString(ReadInt(elementName, parentElement));
				case 2: // bool
					return ReadBool(elementName, parentElement);
				case 3: // byte
					return ReadByte(elementName, parentElement);
				case 4: // char
					return ReadChar(elementName, parentElement);
				case 5: // decimal
					return ReadDecimal(elementName, parentElement);
				case 6: // double
					return ReadDouble(elementName, parentElement);
				case 7: // short
					return ReadShort(elementName, parentElement);
				case 8: // int
					return ReadInt(elementName, parentElement);
				case 9: // long
					return ReadLong(elementName, parentElement);
				case 10: //sbyte
					return ReadSByte(elementName, parentElement);
				case 11: //float
					return ReadFloat(elementName, parentElement);
				case 12: //ushort
					return ReadUShort(elementName, parentElement);
				case 13: // uint
					return ReadUInt(elementName, parentElement);
				case 14: // ulong
					return ReadULong(elementName, parentElement);
				case 15: // DateTime
					// DateTime and TimeSpan are stored as ticks. The DateTime constructor used
					// here gives DateTimeKind.Unspecified, so the kind of the saved value is not
					// restored.
					return new DateTime(ReadLong(elementName, parentElement));
				case 16: // TimeSpan
					return new TimeSpan(ReadLong(elementName, parentElement));
				case 17: // Number
					return new Expressions.Number(ReadDouble(elementName, parentElement));
				case 18: // Date
					return new Expressions.Date(ReadDouble(elementName, parentElement));
				case 19: // Time
					return new Expressions.Time(ReadDouble(elementName, parentElement));
				case 20: // Logical
					return new Expressions.Logical(ReadDouble(elementName, parentElement));
				case 21: // Percent
					return new Expressions.Percent(ReadDouble(elementName, parentElement));
				case 22: // Currency
					return new Expressions.Currency(ReadDouble(elementName, parentElement));
				case 23: // Text
					return new Expressions.Text(GetString(ReadInt(elementName, parentElement)));
				case 24: // Error
					{
						// The writer stores err.ToString() under Name, and it is passed back as
						// the third constructor argument. A missing Code reads as 0.
						int code = ReadInt("Code", element);
						string message = ReadString("Message", element);
						string name = ReadString("Name", element);

						return new Expressions.Error(code, message, name);
					}
				case 25: // Blank
					return Expressions.Blank.Instance;
				case 26: // FormattedText
					{
						XElement runs = element.Element("Runs");
						// A FormattedText element without a Runs child gives null, not an empty
						// FormattedText.
						if (runs == null)
							return null;

						FormattedText result = new FormattedText();

						foreach (XElement runElement in runs.Elements("Run"))
						{
							Run run = new Run();
							run.Text = runElement.Value;

							run.FontName = ReadStringAttribute("FontName", runElement);
							// Every run attribute is optional. A missing one reads as null,
							// leaving that run property unset, which mirrors the writer skipping
							// null properties.
							run.FontSize = ReadDoubleAttribute("FontSize", runElement);
							run.FontBold = ReadBoolAttribute("FontBold", runElement);
							run.FontItalic = ReadBoolAttribute("FontItalic", runElement);
							run.FontUnderlined = ReadBoolAttribute("FontUnderlined", runElement);
							run.FontStrikeout = ReadBoolAttribute("FontStrikeout", runElement);
							run.Superscript = ReadBoolAttribute("Superscript", runElement);
							run.Subscript = ReadBoolAttribute("Subscript", runElement);
							run.Color = ReadColorAttribute("Color", runElement);

							result.Runs.Add(run);
						}
						return result;
					}
				case 27: // DynamicFilterType
					return (DynamicFilterType)ReadInt(elementName, parentElement);
				case 28: // AutoFilterValue
					{
						int reftype = ReadInt("ReferenceType", element);
						string dispvalue = ReadString("DisplayValue", element);
						return new AutoFilterValue
									 (ReadObject("FilterValue", element), dispvalue, reftype, workbook.Localization);
					}
				case 30: // Array
					
					// The variable type is reused to hold the array length. The length is clamped
					// to the number of Element children, so it never indexes past them. Length 5
					// with three children reads three items, and a negative Length also reads
					// three. A child without an Item element yields null, which is how the writer
					// stores null entries.
					type = ReadIntAttribute("Length", element).Value;
					List<XElement> childElements = element.Elements("Element").ToList();
					if (type < 0 || type > childElements.Count)
						type = childElements.Count;
					object[] array = new object[type];
					
					for (int i = 0; i < array.Length; i++)
					{
						array[i] = ReadObject("Item", childElements[i]);
					}

					return array;
			}

			return null;
		}

		/// <summary>
		/// Reads a tag <see cref="object"/> from an xml element.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public object ReadTag(Worksheet worksheet, XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			object result = null;
			// Unlike cell data, the tag event is raised without a ShouldRaise check. When the
			// handler returns false, the element is decoded with ReadObject, so it must then carry
			// a Type attribute.
			if (!workbook.RaiseDeserializeTag(worksheet, ref result, element, this))
				return ReadObject(elementName, parentElement);

			return result;
		}

		/// <summary>
		/// Reads a column tag object from an xml element.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public object ReadColumnTag(Column column, XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			object result = null;
			if (!workbook.RaiseDeserializeColumnTag(column, ref result, element, this))
				return ReadObject(elementName, parentElement);

			return result;
		}

		/// <summary>
		/// Reads a row tag object from an xml element.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public object ReadRowTag(Row row, XName elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			object result = null;
			if (!workbook.RaiseDeserializeRowTag(row, ref result, element, this))
				return ReadObject(elementName, parentElement);

			return result;
		}

		#endregion

		#region Write Methods

		internal void WriteStyleRegion(PlainRegion region, XElement regionElement)
		{
			XElement contentElement = AddChildElement("Content", regionElement);

			foreach (ScanLine scanLine in region.ScanLines)
			{
				XElement scanElement = AddChildElement("Scan", contentElement);
				XElement segmentsElement = AddChildElement("Segments", scanElement);

				foreach (SegmentEnd end in scanLine.SegmentEnds)
				{
					XElement segElement = AddChildElement("Segment", segmentsElement);
					WriteIntAttribute(end.Pos, "Pos", segElement);
					WriteBoolAttribute(end.Start, "Segment", segElement);
				}

				WriteIntAttribute(scanLine.YRange.Min, "Bottom", scanElement);
				WriteIntAttribute(scanLine.YRange.Max, "Top", scanElement);
			}

			WriteRectangle(region.Bounds, "Bounds", regionElement);

			WriteStyle(region.Data as IStyle, "Data", regionElement);
		}

		internal void WriteStyle(IStyle style, XName name, XElement parentElement)
		{
			if (style == null)
				throw new ArgumentNullException();

			XElement styleElement = AddChildElement(name, parentElement);

			int type = 0;
			// ColumnStyle is tested before RowStyle, and anything else, including plain Style, is
			// written as 0.
			if (style is ColumnStyle)
				type = 1;
			else if (style is RowStyle)
				type = 2;

			WriteIntAttribute(type, "Type", styleElement);

			WriteStyleContent(styleElement, style);
		}

		internal void WriteStyleContent(XElement element, IStyle style)
		{
			if (style == null)
				throw new ArgumentNullException();

			if (style is ColumnStyle)
			{
				ColumnStyle colStyle = (ColumnStyle)style;

				WriteMeasure(colStyle.Width, "Width", element);
				WriteNullableBool(colStyle.IsHidden, "IsHidden", element);
				WriteNullableInt(colStyle.OutlineLevel, "OutlineLevel", element);
			}

			if (style is RowStyle)
			{
				RowStyle rowStyle = (RowStyle)style;

				WriteMeasure(rowStyle.Height, "Height", element);
				WriteNullableBool(rowStyle.IsHidden, "IsHidden", element);
				WriteNullableInt(rowStyle.OutlineLevel, "OutlineLevel", element);
			}

			if (style is Style)
			{
				WriteString(((Style)style).Name, "Name", element);
			}

			WriteValidation(style, "Validation", element);
			WriteConditionalFormats(style, "ConditionalFormats", element);

			WriteNullableColor(style.BorderBottomColor, "BorderBottomColor", element);
			WriteMeasure(style.BorderBottomSize, "BorderBottomSize", element);
			WriteEnum(style.BorderBottomStyle, "BorderBottomStyle", element);

			WriteNullableColor(style.BorderLeftColor, "BorderLeftColor", element);
			WriteMeasure(style.BorderLeftSize, "BorderLeftSize", element);
			WriteEnum(style.BorderLeftStyle, "BorderLeftStyle", element);

			WriteNullableColor(style.BorderTopColor, "BorderTopColor", element);
			WriteMeasure(style.BorderTopSize, "BorderTopSize", element);
			WriteEnum(style.BorderTopStyle, "BorderTopStyle", element);

			WriteNullableColor(style.BorderRightColor, "BorderRightColor", element);
			WriteMeasure(style.BorderRightSize, "BorderRightSize", element);
			WriteEnum(style.BorderRightStyle, "BorderRightStyle", element);

			WriteBrush(style.Background, "Background", element);
			WriteNullableColor(style.TextColor, "TextColor", element);

			WriteString(style.FontName, "FontName", element);
			WriteNullableDouble(style.FontSize, "FontSize", element);
			WriteNullableBool(style.FontBold, "FontBold", element);
			WriteNullableBool(style.FontItalic, "FontItalic", element);
			WriteNullableBool(style.FontUnderline, "FontUnderline", element);
			WriteNullableBool(style.FontStrikeout, "FontStrikeout", element);

			WriteMeasure(style.PaddingBottom, "PaddingBottom", element);
			WriteMeasure(style.PaddingLeft, "PaddingLeft", element);
			WriteMeasure(style.PaddingRight, "PaddingRight", element);
			WriteMeasure(style.PaddingTop, "PaddingTop", element);

			WriteNullableColor(style.PrimaryDiagonalColor, "PrimaryDiagonalColor", element);
			WriteMeasure(style.PrimaryDiagonalSize, "PrimaryDiagonalSize", element);
			WriteEnum(style.PrimaryDiagonalStyle, "PrimaryDiagonalStyle", element);

			WriteNullableColor(style.SecondaryDiagonalColor, "SecondaryDiagonalColor", element);
			WriteMeasure(style.SecondaryDiagonalSize, "SecondaryDiagonalSize", element);
			WriteEnum(style.SecondaryDiagonalStyle, "SecondaryDiagonalStyle", element);


			WriteEnum(style.HorizontalAlignment, "HorizontalAlignment", element);
			WriteEnum(style.VerticalAlignment, "VerticalAlignment", element);
			WriteMeasure(style.Indent, "Indent", element);
			WriteNullableBool(style.WrapText, "WrapText", element);
			WriteString(style.Format, "Format", element);
		}

		internal void WriteValidation(IStyle style, XName name, XElement parentElement)
		{
			// Only a Validation instance is written. Null or any other implementation produces no
			// element, and ReadValidation then leaves the style's validation unset.
			Validation val = style.Validation as Validation;
			if (val == null)
				return;

			XElement valElement = AddChildElement(name, parentElement);

			WriteBool(val.AllowBlankCells, "AllowBlankCells", valElement);
			WriteEnum(val.ErrorAction, "ErrorActionType", valElement);
			WriteString(val.ErrorMessage, "ErrorMessage", valElement);
			WriteString(val.ErrorTitle, "ErrorTitle", valElement);
			WriteString(val.FirstInvariant, "FirstInvariant", valElement);
			WriteString(val.InputMessage, "InputMessage", valElement);
			WriteString(val.InputTitle, "InputTitle", valElement);
			WriteEnum(val.Operator, "OperatorType", valElement);
			WriteString(val.SecondInvariant, "SecondInvariant", valElement);
			WriteBool(val.ShowError, "ShowError", valElement);
			WriteBool(val.ShowDropdownList, "ShowDropdownList", valElement);
			WriteBool(val.ShowInputMessage, "ShowInputMessage", valElement);
			WriteEnum(val.Type, "Type", valElement);
		}

		internal void WriteConditionalFormats(IStyle style, XName name, XElement parentElement)
		{
			// The container is always written, even for an empty collection; the reader then adds
			// no formats.
			XElement cfsElement = AddChildElement(name, parentElement);

			foreach (IConditionalFormat cf in style.ConditionalFormats)
			{
				ConditionalFormat cf2 = (ConditionalFormat)cf;
				XElement cfElement = AddChildElement("ConditionalFormat", cfsElement);

				WriteString(cf2.FirstInvariant, "FirstInvariant", cfElement);
				WriteString(cf2.SecondInvariant, "SecondInvariant", cfElement);
				WriteEnum(cf.Operator, "OperatorType", cfElement);
				WriteEnum(cf.Type, "Type", cfElement);

				XElement styleElement = AddChildElement("Style", cfElement);
				WriteStyleContent(styleElement, cf.Style);
			}
		}

		internal void WriteColumnStyles(Worksheet worksheet, XElement parentElement)
		{
			XElement columnStyles = AddChildElement("ColumnStyles", parentElement);

			foreach (PlainRegion region in worksheet.Styles.GetColumnRegions())
			{
				XElement regionElement = AddChildElement("PlainRegion", columnStyles);

				WriteStyleRegion(region, regionElement);
			}
		}

		internal void WriteRowStyles(Worksheet worksheet, XElement parentElement)
		{
			XElement rowStyles = AddChildElement("RowStyles", parentElement);

			foreach (PlainRegion region in worksheet.Styles.GetRowRegions())
			{
				XElement regionElement = AddChildElement("PlainRegion", rowStyles);

				WriteStyleRegion(region, regionElement);
			}
		}

		internal void WriteStyles(Worksheet worksheet, XElement parentElement)
		{
			XElement styles = AddChildElement("Styles", parentElement);

			foreach (PlainRegion region in worksheet.Styles.GetCellRegions())
			{
				XElement regionElement = AddChildElement("PlainRegion", styles);

				WriteStyleRegion(region, regionElement);
			}
		}

		internal void WriteMergedCells(Worksheet worksheet, XElement parentElement)
		{
			XElement mergedCells = AddChildElement("MergedCells", parentElement);

			foreach (CellRange range in worksheet.MergedCells)
			{
				XElement mergedCell = AddChildElement("Range", mergedCells);

				WriteIntAttribute(range.Left, "Left", mergedCell);
				WriteIntAttribute(range.Top, "Top", mergedCell);
				WriteIntAttribute(range.Right, "Right", mergedCell);
				WriteIntAttribute(range.Bottom, "Bottom", mergedCell);
			}
		}

		internal void WriteNamedRanges(XElement parentElement)
		{
			foreach (NamedRange namedRange in workbook.NamedRanges)
			{
				XElement rangeElement = AddChildElement("NamedRange", parentElement);

				WriteStringAttribute(namedRange.Name, "Name", rangeElement);
				WriteStringAttribute(namedRange.CellRange, "CellRange", rangeElement);
			}
		}

		internal void WriteColumns(Worksheet worksheet, XElement parentElement)
		{
			XElement columns = AddChildElement("Columns", parentElement);

			foreach (ColumnStorage storage in worksheet.ColumnStorage)
			{
				XElement column = AddChildElement("Column", columns);

				WriteIntAttribute(storage.Index, "Index", column);
				WriteStringAttribute(storage.Title, "Title", column);
				WriteBoolAttribute(storage.PageBreak, "PageBreak", column);
				WriteBoolAttribute(storage.IsCollapsed, "Collapsed", column);
				WriteColumnTag(worksheet.Columns[storage.Index], storage.Tag, "Tag", column);
			}
		}

		internal void WriteCellData(Worksheet worksheet, XElement parentElement)
		{
			XElement dataElement = AddChildElement("Data", parentElement);

			// Rows are keyed by index, so they are written in ascending order. Every RowStorage
			// goes in first with a null list, so rows with a title, page break or tag but no cells
			// are still written. Example: RowStorage rows 2 and 5, and cells at column 3 row 5,
			// column 1 row 5 and column 0 row 7. The output is Row 2 with no cells, Row 5 with
			// cells 1 then 3, and Row 7 with cell 0.
			SortedList<int, List<CellStorage>> rows =
				new SortedList<int, List<CellStorage>>();

			foreach (RowStorage rowStorage in worksheet.RowStorage)
			{
				rows.Add(rowStorage.Index, null);
			}

			foreach (CellStorage cellStorage in worksheet.CellStorage)
			{
				int row = cellStorage.Row;
				List<CellStorage> cellStorages = null;
				// The null check covers rows added from RowStorage above. Their list is created
				// when their first cell arrives.
				if (!rows.TryGetValue(row, out cellStorages) || cellStorages == null)
				{
					cellStorages = new List<CellStorage>();
					rows[row] = cellStorages;
				}

				cellStorages.Add(cellStorage);
			}

			foreach (int rowIndex in rows.Keys)
			{
				RowStorage rowStorage = worksheet.RowStorage[rowIndex];

				XElement rowElement = AddChildElement("Row", dataElement);
				WriteIntAttribute(rowIndex, "Index", rowElement);
				if (rowStorage != null)
				{
					WriteStringAttribute(rowStorage.Title, "Title", rowElement);
					WriteBoolAttribute(rowStorage.PageBreak, "PageBreak", rowElement);
					WriteBoolAttribute(rowStorage.IsCollapsed, "Collapsed", rowElement);
					WriteRowTag(worksheet.Rows[rowIndex], rowStorage.Tag, "Tag", rowElement);
				}

				List<CellStorage> cellStorages = rows[rowIndex];
				if (cellStorages != null)
				{
					// Cells within a row are written in ascending column order.
					cellStorages.Sort(CompareCellsByColumn);

					foreach (CellStorage cellStorage in cellStorages)
					{
						XElement cellElement = AddChildElement("Cell", rowElement);

						WriteIntAttribute(cellStorage.Column, "Cell", cellElement);

						WriteCellData(worksheet, cellStorage,
							cellStorage.GetInvariantData(), "Data", cellElement);
					}
				}
			}
		}

		private int CompareCellsByColumn(CellStorage a, CellStorage b)
		{
			return a.Column.CompareTo(b.Column);
		}

		internal XElement WriteHyperlinks(Worksheet worksheet, XElement parentElement)
		{
			XElement hyperlinksElement = AddChildElement("Hyperlinks", parentElement);

			// Only storages with a hyperlink are written, and the cell position is written as text
			// for ReadHyperlinks to parse.
			foreach (CellStorage cell in worksheet.CellStorage
				.Where((cell) => cell.Hyperlink != null))
			{
				XElement hyperlinkElement = AddChildElement("Cell", hyperlinksElement);

				Hyperlink hlink = cell.Hyperlink;

				WriteStringAttribute(new CellIndex(cell.Column, cell.Row).ToString(), "CellIndex", hyperlinkElement);

				WriteString(hlink.SubTarget, "SubTarget", hyperlinkElement);
				WriteString(hlink.Target, "Target", hyperlinkElement);
				WriteString(hlink.ToolTip, "ToolTip", hyperlinkElement);
				WriteEnum(hlink.Type, "Type", hyperlinkElement);
			}

			return hyperlinksElement;
		}

		internal void WriteDrawing(Worksheet worksheet, XElement parentElement)
		{
			XElement drawingElement = AddChildElement("Drawing", parentElement);

			foreach (InteractiveObject obj in worksheet.Drawing.Objects)
			{
				// The three tests are separate ifs; an object of none of these types is skipped.
				if (obj is Picture)
				{
					XElement pictureElement = AddChildElement("Picture", drawingElement);
					WritePicture(pictureElement, (Picture)obj);
				}

				if (obj is Chart)
				{
					XElement chartElement = AddChildElement("Chart", drawingElement);
					WriteChart(chartElement, (Chart)obj);
				}

				if (obj is CellAnnotation)
				{
					XElement annotElement = AddChildElement("Annotation", drawingElement);
					WriteAnnotation(annotElement, (CellAnnotation)obj);
				}
			}
		}

		internal void WriteAutoFilter(Worksheet worksheet, XElement parentElement)
		{
			AutoFilter autoFilter = worksheet.AutoFilter;
			if (autoFilter == null)
				return; // nothing to write

			XElement autoFilterElement = AddChildElement("AutoFilter", parentElement);
			autoFilter.SaveToXml(autoFilterElement, this);
		}

		internal XElement WriteInteractiveObject(XElement element, InteractiveObject obj)
		{
			WriteEnum(obj.Anchor, "Anchor", element);
			WriteEnum(obj.AnchorPosition, "AnchorPosition", element);
			WriteString(obj.Description, "Description", element);
			WriteInt(obj.FromColumn, "FromColumn", element);
			WriteInt(obj.FromRow, "FromRow", element);
			WriteMeasure(obj.Height, "Height", element);
			WriteMeasure(obj.HorizontalOffset, "HorizontalOffset", element);
			WriteNullableColor(obj.LineColor, "LineColor", element);
			WriteMeasure(obj.LineSize, "LineSize", element);
			WriteEnum(obj.LineStyle, "LineStyle", element);
			WriteString(obj.Title, "Title", element);
			WriteMeasure(obj.VerticalOffset, "VerticalOffset", element);
			WriteMeasure(obj.Width, "Width", element);
			WriteBool(obj.Locked, "Locked", element);

			return element;
		}

		internal XElement WritePicture(XElement element, Picture picture)
		{
			element = WriteInteractiveObject(element, picture);
			WriteImage(picture.Source, "Source", element);
			return element;
		}

		internal XElement WriteChart(XElement element, Chart chart)
		{
			element = WriteInteractiveObject(element, chart);

			WriteColor(chart.AxisColor, "AxisColor", element);
			WriteMeasure(chart.AxisSize, "AxisSize", element);
			WriteEnum(chart.AxisStyle, "AxisStyle", element);
			WriteColorArray(chart.DefaultColors, "DefaultColors", "Color", element);
			WriteMeasure(chart.DefaultLineSize, "DefaultLineSize", element);
			WriteString(chart.DefaultSeriesNameFormat, "DefaultSeriesNameFormat", element);
			WriteBrush(chart.Fill, "Fill", element);
			WriteString(chart.FontName, "FontName", element);
			WriteDouble(chart.FontSize, "FontSize", element);
			WriteBool(chart.FontBold, "FontBold", element);
			WriteBool(chart.FontItalic, "FontItalic", element);
			WriteBool(chart.FontUnderline, "FontUnderline", element);
			WriteBool(chart.FontStrikeout, "FontStrikeout", element);
			WriteColor(chart.GridLineColor, "GridLineColor", element);
			WriteMeasure(chart.GridLineSize, "GridLineSize", element);
			WriteEnum(chart.GridLineStyle, "GridLineStyle", element);
			WriteNullableColor(chart.LegendBorderColor, "LegendBorderColor", element);
			WriteMeasure(chart.LegendBorderSize, "LegendBorderSize", element);
			WriteEnum(chart.LegendBorderStyle, "LegendBorderStyle", element);
			// This name pairs with ReadChart, which reads LegendFill back from LegendBorderFill.
			WriteBrush(chart.LegendFill, "LegendBorderFill", element);
			WriteString(chart.LegendFontName, "LegendFontName", element);
			WriteNullableDouble(chart.LegendFontSize, "LegendFontSize", element);
			WriteNullableBool(chart.LegendFontBold, "LegendFontBold", element);
			WriteNullableBool(chart.LegendFontItalic, "LegendFontItalic", element);
			WriteNullableBool(chart.LegendFontUnderline, "LegendFontUnderline", element);
			WriteNullableBool(chart.LegendFontStrikeout, "LegendFontStrikeout", element);
			WriteEnum(chart.LegendPosition, "LegendPosition", element);
			WriteNullableColor(chart.LegendTextColor, "LegendTextColor", element);
			WriteEnum(chart.MarkShape, "MarkShape", element);
			WriteNullableColor(chart.PlotBorderColor, "PlotBorderColor", element);
			WriteMeasure(chart.PlotBorderSize, "PlotBorderSize", element);
			WriteEnum(chart.PlotBorderStyle, "PlotBorderStyle", element);
			WriteBrush(chart.PlotFill, "PlotFill", element);

			if (chart.Series != null)
			{
				XElement sereisElement = AddChildElement("Series", element);

				foreach (Series series in chart.Series)
				{
					XElement serie = AddChildElement("Series", sereisElement);

					WriteBrush(series.Fill, "Fill", serie);
					WriteString(series.LabelsInvariant, "Labels", serie);
					WriteNullableColor(series.LineColor, "LineColor", serie);
					WriteMeasure(series.LineSize, "LineSize", serie);
					WriteEnum(series.LineStyle, "LineStyle", serie);
					WriteString(series.NameInvariant, "Name", serie);
					WriteString(series.ValuesInvariant, "Values", serie);
				}
			}

			WriteBool(chart.ShowLegend, "ShowLegend", element);
			WriteColor(chart.TextColor, "TextColor", element);
			WriteString(chart.TitleFontName, "TitleFontName", element);
			WriteNullableDouble(chart.TitleFontSize, "TitleFontSize", element);
			WriteNullableBool(chart.TitleFontBold, "TitleFontBold", element);
			WriteNullableBool(chart.TitleFontItalic, "TitleFontItalic", element);
			WriteNullableBool(chart.TitleFontUnderline, "TitleFontUnderline", element);
			WriteNullableBool(chart.TitleFontStrikeout, "TitleFontStrikeout", element);
			WriteNullableColor(chart.TitleTextColor, "TitleTextColor", element);
			WriteEnum(chart.Type, "Type", element);

			XElement xAxis = AddChildElement("XAxis", element);
			WriteAxisSettings(xAxis, chart.XAxisSettings);

			XElement yAxis = AddChildElement("YAxis", element);
			WriteAxisSettings(yAxis, chart.YAxisSettings);

			return element;
		}

		internal XElement WriteAnnotation(XElement element, CellAnnotation annotation)
		{
			element = WriteInteractiveObject(element, annotation);

			// Delays are written only when they differ from their defaults. For a DEFAULT_DELAY of
			// d, AutomaticDelay and InitialDelay are compared with d, AutoPopDelay with ten times
			// d, and ReshowDelay with d divided by 5. ReadAnnotation leaves a delay untouched when
			// its element is missing, so these expressions must equal the values a new
			// CellAnnotation starts with, or changed values will not come back.
			if (annotation.AutomaticDelay != CellAnnotation.DEFAULT_DELAY)
				WriteInt(annotation.AutomaticDelay, "AutoDelay", element);
			if (annotation.AutoPopDelay != CellAnnotation.DEFAULT_DELAY * 10)
				WriteInt(annotation.AutoPopDelay, "AutoPopDelay", element);
			WriteNullableColor(annotation.BackColor, "BackColor", element);
			WriteString(annotation.FontName, "FontName", element);
			WriteNullableDouble(annotation.FontSize, "FontSize", element);
			WriteNullableBool(annotation.FontBold, "FontBold", element);
			WriteNullableBool(annotation.FontItalic, "FontItalic", element);
			WriteNullableBool(annotation.FontUnderline, "FontUnderline", element);
			WriteNullableBool(annotation.FontStrikeout, "FontStrikeout", element);
			// Left horizontal and Top vertical alignment are not written. The reader sets an
			// alignment only when its element is present.
			if(annotation.HorizontalAlignment != HorizontalAlignment.Left)
				WriteEnum(annotation.HorizontalAlignment, "HorizontalAlignment", element);
			WriteNullableColor(annotation.IndicatorColor, "IndicatorColor", element);
			// The element name is spelled IntialDelay, and ReadAnnotation looks for the same
			// spelling. Both must change together, or files saved earlier stop matching.
			if (annotation.InitialDelay != CellAnnotation.DEFAULT_DELAY)
				WriteInt(annotation.InitialDelay, "IntialDelay", element);
			WriteMeasure(annotation.Margin, "Margin", element);
			if (annotation.ReshowDelay != CellAnnotation.DEFAULT_DELAY / 5)
				WriteInt(annotation.ReshowDelay, "ReshowDelay", element);
			if(annotation.ShowAlways != CellAnnotation.DEFAULT_SHOWALWAYS)
				WriteBool(annotation.ShowAlways, "ShowAlways", element);
			WriteString(annotation.Text, "Text", element);
			WriteNullableColor(annotation.TextColor, "TextColor", element);
			// UseAnimation and UseFading are written only when true.
			if(annotation.UseAnimation)
				WriteBool(annotation.UseAnimation, "UseAnimation", element);
			if(annotation.UseFading)
				WriteBool(annotation.UseFading, "UseFading", element);
			if (annotation.VerticalAlignment != VerticalAlignment.Top)
				WriteEnum(annotation.VerticalAlignment, "VerticalAlignment", element);

			return element;
		}

		internal XElement WriteAxisSettings(XElement element, AxisSettings settings)
		{
			WriteNullableDouble(settings.MajorUnit, "MajorUnit", element);
			WriteNullableDouble(settings.Maximum, "Maximum", element);
			WriteNullableDouble(settings.Minimum, "Minimum", element);
			WriteNullableDouble(settings.MinorUnit, "MinorUnit", element);
			WriteBool(settings.ShowMajorGridLines, "ShowMajorGridLines", element);
			WriteBool(settings.ShowMajorTicks, "ShowMajorTicks", element);
			WriteBool(settings.ShowMinorTicks, "ShowMinorTicks", element);
			WriteString(settings.Title, "Title", element);
			WriteString(settings.TitleFontName, "TitleFontName", element);
			WriteNullableDouble(settings.TitleFontSize, "TitleFontSize", element);
			WriteNullableBool(settings.TitleFontBold, "TitleFontBold", element);
			WriteNullableBool(settings.TitleFontItalic, "TitleFontItalic", element);
			WriteNullableBool(settings.TitleFontUnderline, "TitleFontUnderline", element);
			WriteNullableBool(settings.TitleFontStrikeout, "TitleFontStrikeout", element);
			WriteNullableColor(settings.TitleTextColor, "TitleTextColor", element);
			// Visible is written only when false. ReadAxisSettings reads it with a default of
			// true, so an absent element means visible.
			if (!settings.Visible)
				WriteBool(settings.Visible, "Visible", element);

			return element;
		}

		private XElement WriteCellData(Worksheet worksheet, CellStorage cell,
			object data, XName name, XElement parentElement)
		{
			// Null data writes no Data element; ReadCellData then returns null for that cell.
			if (data == null)
				return null;

			XElement element = AddChildElement(name, parentElement);

			bool process = true;
			if (workbook.ShouldRaiseSerializeData())
			{
				Cell rangeCell = worksheet.Cells[cell.Column, cell.Row];
				process = !workbook.RaiseSerializeData(rangeCell, data, element, this);
			}

			if (process)
			{
				// The placeholder element lets a SerializeData handler write custom content into
				// it. If no handler took the value, the placeholder is removed and WriteObject
				// adds its own element with the same name and a Type attribute, so the parent
				// never ends up holding two Data elements.
				element.Remove();
				WriteObject(data, name, parentElement, false);
			}

			return element;
		}

		/// <summary>
		/// Writes a tag <see cref="object"/> to an xml element.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="tag"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WriteTag(Worksheet worksheet, object tag, XName elementName, XElement parentElement)
		{
			// A null tag writes nothing, and ReadTag then returns null.
			if (tag == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			// Same placeholder pattern as for cell data: a handler writes into the element, and
			// otherwise it is dropped in favour of the element WriteObject adds.
			if (!workbook.RaiseSerializeTag(worksheet, tag, element, this))
			{
				element.Remove();
				WriteObject(tag, elementName, parentElement, false);
			}

			return element;
		}

		/// <summary>
		/// Writes a column tag <see cref="object"/> to an xml element.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="tag"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WriteColumnTag(Column column, object tag, XName elementName, XElement parentElement)
		{
			if (tag == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			if (!workbook.RaiseSerializeColumnTag(column, tag, element, this))
			{
				element.Remove();
				WriteObject(tag, elementName, parentElement, false);
			}

			return element;
		}

		/// <summary>
		/// Writes a row tag <see cref="object"/> to an xml element.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="tag"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WriteRowTag(Row row, object tag, XName elementName, XElement parentElement)
		{
			if (tag == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			if (!workbook.RaiseSerializeRowTag(row, tag, element, this))
			{
				element.Remove();
				WriteObject(tag, elementName, parentElement, false);
			}

			return element;
		}

		/// <summary>
		/// Writes a <see cref="Measure"/> to an Xml element.
		/// </summary>
		/// <param name="measure">The measure to be written.</param>
		/// <param name="elementName">The name of the element that will contain the measure.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteMeasure(Measure measure, XName elementName, XElement parentElement)
		{
			if (measure == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement, measure.ToString());

			return element;
		}

		internal void WriteMeasureAttribute(Measure value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, value.ToString()));
		}

		internal void WriteSharedStrings(XElement parentElement)
		{
			XElement strings = AddChildElement("String", parentElement);

			foreach (object key in sharedStrings.Keys)
			{
				object value = sharedStrings[key];
				XElement textElement = AddChildElement("Text", strings, (string)key);
				WriteIntAttribute((int)value, "Id", textElement);
			}
		}

		/// <summary>
		/// This must run after every worksheet has been written, because WriteBrush only records
		/// ids and this method emits the bodies. It must also run before WriteImages: a
		/// TextureBrush body calls WriteImage, which can add images to the image table that
		/// WriteImages then has to emit. Hashtable enumeration order is unspecified, so Brush
		/// elements may appear in any order. The Id attribute, not position, ties each one to its
		/// references.
		/// </summary>
		internal void WriteBrushes(XElement parentElement)
		{
			XElement brushes = AddChildElement("Brushes", parentElement);

			foreach (Brush key in brushDictionary.Keys)
			{
				int id = (int)brushDictionary[key];

				XElement brushElement = AddChildElement("Brush", brushes);
				if (id >= 0)
					WriteIntAttribute(id, "Id", brushElement);

				WriteBrushContent(brushElement, key);
			}
		}

		/// <summary>
		/// Writes a <see cref="Brush"/> to an Xml element.
		/// </summary>
		/// <param name="brush">The brush to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the brush.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteBrush(Brush brush, XName elementName, XElement parentElement)
		{
			if (brush == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			int id;
			if (brushDictionary.Contains(brush))
				id = (int)brushDictionary[brush];
			else
			{
				// A new brush gets the current table size as its id, so ids run 0, 1, 2 in
				// first-use order. A brush already in the table keeps its id. Matching goes
				// through the Hashtable's Equals and GetHashCode, so a brush shared by several
				// styles is stored once. Only the id is written here; the body follows later in
				// WriteBrushes.
				id = brushDictionary.Count; 
				brushDictionary[brush] = id;
			}

			WriteIntAttribute(id, "Id", element);

			return element;
		}

		internal void WriteBrushContent(XElement brushElement, Brush brush)
		{
			if (brush is SolidBrush)
			{
				SolidBrush sb = brush as SolidBrush;
				WriteStringAttribute("Solid", "Type", brushElement);
				WriteColor(sb.Color, "Color", brushElement);
			}
			else if (brush is LinearGradientBrush)
			{
				LinearGradientBrush lb = brush as LinearGradientBrush;

				WriteStringAttribute("LinearGradient", "Type", brushElement);
				WriteFloat(lb.Angle, "Angle", brushElement);

				if (lb.Blend != null)
				{
					XElement blendElement = AddChildElement("Blend", brushElement);
					WriteFloatArray(lb.Blend.Positions, "Positions", "Pos", blendElement);
					WriteFloatArray(lb.Blend.Factors, "Factors", "Fac", blendElement);
				}

				WriteColor(lb.LinearColors[0], "Color1", brushElement);
				WriteColor(lb.LinearColors[1], "Color2", brushElement);
				if (lb.InterpolationColors != null)
				{
					XElement interpolElement = AddChildElement("InterpolationColors", brushElement);
					WriteFloatArray(lb.InterpolationColors.Positions, "Positions", "Pos", interpolElement);
					WriteColorArray(lb.InterpolationColors.Colors, "Colors", "Color", interpolElement);
				}
			}
			else if (brush is HatchBrush)
			{
				HatchBrush hb = brush as HatchBrush;

				WriteStringAttribute("Hatch", "Type", brushElement);

				WriteColor(hb.ForegroundColor, "ForegroundColor", brushElement);
				WriteColor(hb.BackgroundColor, "BackgroundColor", brushElement);
				WriteEnum(hb.HatchStyle, "HatchStyle", brushElement);
			}
			else if (brush is PathGradientBrush)
			{
				PathGradientBrush pb = brush as PathGradientBrush;

				WriteStringAttribute("PathGradient", "Type", brushElement);

				WritePointF(pb.CenterPoint, "Center", brushElement);
				WriteColor(pb.CenterColor, "CenterColor", brushElement);
				WriteColor(pb.SurroundingColor, "SurroundingColor", brushElement);
				if (pb.InterpolationColors != null)
				{
					// The element is named Blend, the name ReadBrushContent reads for path
					// gradients.
					XElement interpolElement = AddChildElement("Blend", brushElement);
					WriteFloatArray(pb.InterpolationColors.Positions, "Positions", "Pos", interpolElement);
					WriteColorArray(pb.InterpolationColors.Colors, "Colors", "Color", interpolElement);
				}
			}
			else if (brush is TextureBrush)
			{
				TextureBrush tb = brush as TextureBrush;

				WriteStringAttribute("Texture", "Type", brushElement);
				WriteEnum(tb.WrapMode, "WrapMode", brushElement);
				WriteImage(tb.Image, "Image", brushElement);
			}
		}

		/// <summary>
		/// The Version attribute on each Image is its table id. Call this after WriteBrushes so
		/// that images referenced only by texture brushes are included. Hashtable order is
		/// unspecified, so readers must go by the attribute, as ReadImages does.
		/// </summary>
		internal void WriteImages(XElement parentElement)
		{
			XElement pics = AddChildElement("Images", parentElement);

			foreach (Image image in imageDictionary.Keys)
			{
				int id = (int)imageDictionary[image];

				XElement imageElement = AddChildElement("Image", pics);
				if (id >= 0)
					WriteIntAttribute(id, "Version", imageElement);

				WriteImageContent(imageElement, image);
			}
		}

		/// <summary>
		/// Writes an <see cref="Image"/> to an Xml element.
		/// </summary>
		/// <param name="image">The image to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the image.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteImage(Image image, XName elementName, XElement parentElement)
		{
			if (image == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			int version;
			if (imageDictionary.Contains(image))
				version = (int)imageDictionary[image];
			else
			{
				// Image ids are handed out the same way as brush ids: 0, 1, 2 in first-use order.
				// This element holds only the id, in an attribute named Version. That attribute is
				// the image table id and has nothing to do with the format version.
				version = imageDictionary.Count; 
				imageDictionary[image] = version;
			}

			WriteIntAttribute(version, "Version", element);

			return element;
		}

		internal void WriteImageContent(XElement imageElement, Image image)
		{
			imageElement.Value = Converter.FromImage(image);
		}

		/// <summary>
		/// Writes a <see cref="Color"/> to an Xml element.
		/// </summary>
		/// <param name="color">The color to be written.</param>
		/// <param name="elementName">The name of that element that will contain the color.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteColor(Color color, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromColor(color));
		}

		private XElement WriteNullableColor(Color? color, XName elementName, XElement parentElement)
		{
			if (color == null)
				return null;

			return AddChildElement(elementName, parentElement, Converter.FromColor(color.Value));
		}

		internal void WriteColorAttribute(Color? value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, Converter.FromColor(value.Value)));
		}

		/// <summary>
		/// Writes a <see cref="PointF"/> to an Xml element as element value.
		/// </summary>
		/// <param name="point">The point to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the color.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WritePointF(PointF point, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, WritePointF(point));
		}

		/// <summary>
		/// Writes a <see cref="PointF"/> to an Xml element.
		/// </summary>
		/// <param name="x">The x value of the point to be serialized.</param>
		/// <param name="y">The y value of the point to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the color.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WritePointF(float x, float y, XName elementName, XElement parentElement)
		{
			XElement element = AddChildElement(elementName, parentElement);
			WriteFloatAttribute(x, XPoint, element);
			WriteFloatAttribute(y, YPoint, element);

			return element;
		}

		/// <summary>
		/// The text form is X, then a comma and a space, then Y, which StringToPointF splits and
		/// trims.
		/// </summary>
		private string WritePointF(PointF point)
		{
			return Converter.FromSingle(point.X) + ", " +
				Converter.FromSingle(point.Y);
		}

		/// <summary>
		/// Writes a <see cref="Rectangle"/> to an Xml element.
		/// </summary>
		/// <param name="rect">The rectangle to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the rectangle.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteRectangle(Rectangle rect, XName elementName, XElement parentElement)
		{
			XElement element = AddChildElement(elementName, parentElement);
			WriteIntAttribute(rect.X, "X", element);
			WriteIntAttribute(rect.Y, "Y", element);
			WriteIntAttribute(rect.Width, "Width", element);
			WriteIntAttribute(rect.Height, "Height", element);

			return element;
		}

		/// <summary>
		/// Writes an enumerator to an Xml element as int.
		/// </summary>
		/// <param name="value">The enumerator value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the enumerator.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteEnum(object value, XName elementName, XElement parentElement)
		{
			if (value == null)
				return null;

			// Unboxing to int succeeds for a boxed int or an int-backed enum. An enum with another
			// underlying type throws InvalidCastException. A null nullable enum boxes to null and
			// writes nothing.
			return WriteInt((int)value, elementName, parentElement);
		}

		internal void WriteEnumAttribute(object value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, Converter.FromInt32((int)value)));
		}

		/// <summary>
		/// Writes a <see cref="string"/> to an Xml element.
		/// </summary>
		/// <param name="value">The string to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the string.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteString(string value, XName elementName, XElement parentElement)
		{
			if (value == null)
				return null;

			return AddChildElement(elementName, parentElement, value);
		}

		internal void WriteStringAttribute(string value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, value));
		}

		/// <summary>
		/// Writes a boolean value to an Xml element.
		/// </summary>
		/// <param name="boolValue">The boolean value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the boolean value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteBool(bool boolValue, XName elementName, XElement parentElement)
		{
			// Booleans are written as exactly "true" or "false", the strings ReadBool checks
			// before any conversion.
			return AddChildElement(elementName, parentElement, boolValue ? TRUE_TEXT : FALSE_TEXT);
		}

		private XElement WriteNullableBool(bool? boolValue, XName elementName, XElement parentElement)
		{
			if (boolValue == null)
				return null;

			return AddChildElement(elementName, parentElement, boolValue.Value ? TRUE_TEXT : FALSE_TEXT);
		}

		internal void WriteBoolAttribute(bool value, XName name, XElement element)
		{
			element.Add(new XAttribute(name, value ? TRUE_TEXT : FALSE_TEXT));
		}

		internal void WriteBoolAttribute(bool? value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, value.Value ? TRUE_TEXT : FALSE_TEXT));
		}

		/// <summary>
		/// Writes an int value to an Xml element.
		/// </summary>
		/// <param name="intValue">The int value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the int value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteInt(int intValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt32(intValue));
		}

		private XElement WriteNullableInt(int? intValue, XName elementName, XElement parentElement)
		{
			if (intValue == null)
				return null;

			return AddChildElement(elementName, parentElement, Converter.FromInt32(intValue.Value));
		}

		internal void WriteIntAttribute(int value, XName name, XElement element)
		{
			element.Add(new XAttribute(name, Converter.FromInt32(value)));
		}

		internal void WriteIntAttribute(int? value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, Converter.FromInt32(value.Value)));
		}

		/// <summary>
		/// Writes a short value to an Xml element.
		/// </summary>
		/// <param name="shortValue">The short value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the short value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteShort(short shortValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt16(shortValue));
		}

		/// <summary>
		/// Writes a long value to an Xml element.
		/// </summary>
		/// <param name="longValue">The long value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the long value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteLong(long longValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt64(longValue));
		}

		/// <summary>
		/// Writes a byte value to an Xml element.
		/// </summary>
		/// <param name="byteValue">The byte value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the byte value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteByte(byte byteValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromByte(byteValue));
		}

		/// <summary>
		/// Writes an sbyte value to an Xml element.
		/// </summary>
		/// <param name="byteValue">The sbyte value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the sbyte value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteSByte(sbyte byteValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromSByte(byteValue));
		}

		/// <summary>
		/// Writes a double value to an Xml element.
		/// </summary>
		/// <param name="doubleValue">The double value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the double value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteDouble(double doubleValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromDouble(doubleValue));
		}

		private XElement WriteNullableDouble(double? doubleValue, XName elementName, XElement parentElement)
		{
			if (doubleValue == null)
				return null;

			return AddChildElement(elementName, parentElement, Converter.FromDouble(doubleValue.Value));
		}

		internal void WriteDoubleAttribute(double? value, XName name, XElement element)
		{
			if (value != null)
				element.Add(new XAttribute(name, Converter.FromDouble(value.Value)));
		}

		/// <summary>
		/// Writes a uint value to an Xml element.
		/// </summary>
		/// <param name="uintValue">The uint value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the uint value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteUInt(uint uintValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromUInt32(uintValue));
		}

		/// <summary>
		/// Writes a ushort value to an Xml element.
		/// </summary>
		/// <param name="ushortValue">The int value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the ushort value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteUShort(ushort ushortValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromUInt16(ushortValue));
		}

		/// <summary>
		/// Writes a ulong value to an Xml element.
		/// </summary>
		/// <param name="ulongValue">The long value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the ulong value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteULong(ulong ulongValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromUInt64(ulongValue));
		}

		/// <summary>
		/// Writes a char value to an Xml element.
		/// </summary>
		/// <param name="charValue">The double char to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the char value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteChar(char charValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromChar(charValue));
		}

		/// <summary>
		/// Writes a decimal value to an Xml element.
		/// </summary>
		/// <param name="decimalValue">The decimal value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the decimal value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteDecimal(decimal decimalValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromDecimal(decimalValue));
		}

		/// <summary>
		/// Writes a float value to an Xml element.
		/// </summary>
		/// <param name="floatValue">The float value to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the float value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteFloat(float floatValue, XName elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromSingle(floatValue));
		}

		/// <summary>
		/// Writes a float value to an Xml attribute.
		/// </summary>
		/// <param name="value">The float value to be serialized.</param>
		/// <param name="name">The name of the element that represents the attribute.</param>
		/// <param name="element">The element into which to write the new element.</param>
		public void WriteFloatAttribute(float value, XName name, XElement element)
		{
			element.Add(new XAttribute(name, Converter.FromSingle(value)));
		}

		/// <summary>
		/// Writes a stream to an Xml element.
		/// </summary>
		/// <param name="stream">The stream to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the stream.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteStream(Stream stream, XName elementName, XElement parentElement)
		{
			return WriteString(Converter.FromStream(stream), elementName, parentElement);
		}

		/// <summary>
		/// Writes a float array to an Xml element.
		/// </summary>
		/// <param name="array">The float array to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the float array.</param>
		/// <param name="subElementName">The name of the elements that will contain the array elements.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteFloatArray(float[] array, XName elementName, XName subElementName, XElement parentElement)
		{
			if (array == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			foreach (float value in array)
			{
				WriteFloat(value, subElementName, element);
			}
			
			return element;
		}

		/// <summary>
		/// Writes a color array to an Xml element.
		/// </summary>
		/// <param name="array">The color array to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the color array.</param>
		/// <param name="subElementName">The name of the elements that will contain the array elements.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteColorArray(Color[] array, XName elementName, XName subElementName, XElement parentElement)
		{
			if (array == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			foreach (Color color in array)
			{
				WriteColor(color, subElementName, element);
			}

			return element;
		}

		/// <summary>
		/// Writes an object to an Xml element.
		/// </summary>
		/// <param name="objectValue">The object to be serialized.</param>
		/// <param name="elementName">The name of the element that will contain the boolean value.</param>
		/// <param name="parentElement">The element into which to write the new element.</param>
		/// <returns>The added Xml element.</returns>
		public XElement WriteObject(object objectValue, XName elementName, XElement parentElement)
		{
			return WriteObject(objectValue, elementName, parentElement, true);
		}

		private XElement WriteObject(
			object objectValue, XName elementName, XElement parentElement, bool output)
		{
			if (objectValue == null)
				return null;

			// The codes assigned below are the ones ReadObject switches on; keep both lists in
			// step. The type tests match the exact boxed type. A boxed enum such as
			// DynamicFilterType does not match is int, so it reaches its own branch further down.
			int type = 0;
			XElement element = null;

			if (objectValue is string)
			{
				type = 1;

				// Only the shared-string id is written here. WriteSharedStrings must therefore run
				// after every cell value, tag and filter value has been written, or the table will
				// be missing entries.
				int id = AddString((string)objectValue);
				element = WriteInt(id, elementName, parentElement);
			}
			else if (objectValue is bool)
			{
				type = 2;
				element = WriteBool((bool)objectValue, elementName, parentElement);
			}
			else if (objectValue is byte)
			{
				type = 3;
				element = WriteByte((byte)objectValue, elementName, parentElement);
			}
			else if (objectValue is char)
			{
				type = 4;
				element = WriteChar((char)objectValue, elementName, parentElement);
			}
			else if (objectValue is decimal)
			{
				type = 5;
				element = WriteDecimal((decimal)objectValue, elementName, parentElement);
			}
			else if (objectValue is double)
			{
				type = 6;
				element = WriteDouble((double)objectValue, elementName, parentElement);
			}
			else if (objectValue is short)
			{
				type = 7;
				element = WriteShort((short)objectValue, elementName, parentElement);
			}
			else if (objectValue is int)
			{
				type = 8;
				element = WriteInt((int)objectValue, elementName, parentElement);
			}
			else if (objectValue is long)
			{
				type = 9;
				element = WriteLong((long)objectValue, elementName, parentElement);
			}
			else if (objectValue is sbyte)
			{
				type = 10;
				element = WriteSByte((sbyte)objectValue, elementName, parentElement);
			}
			else if (objectValue is float)
			{
				type = 11;
				element = WriteFloat((float)objectValue, elementName, parentElement);
			}
			else if (objectValue is ushort)
			{
				type = 12;
				element = WriteUShort((ushort)objectValue, elementName, parentElement);
			}
			else if (objectValue is uint)
			{
				type = 13;
				element = WriteUInt((uint)objectValue, elementName, parentElement);
			}
			else if (objectValue is ulong)
			{
				type = 14;
				element = WriteULong((ulong)objectValue, elementName, parentElement);
			}
			else if (objectValue is DateTime)
			{
				type = 15;
				element = WriteLong(((DateTime)objectValue).Ticks, elementName, parentElement);
			}
			else if (objectValue is TimeSpan)
			{
				type = 16;
				element = WriteLong(((TimeSpan)objectValue).Ticks, elementName, parentElement);
			}
			else if (objectValue is Expressions.Number)
			{
				type = 17;
				element = WriteDouble(((Expressions.Number)objectValue).Value, elementName, parentElement);
			}
			else if (objectValue is Expressions.Date)
			{
				type = 18;
				element = WriteDouble(((Expressions.Date)objectValue).Value, elementName, parentElement);
			}
			else if (objectValue is Expressions.Time)
			{
				type = 19;
				element = WriteDouble(((Expressions.Time)objectValue).Value, elementName, parentElement);
			}
			else if (objectValue is Expressions.Logical)
			{
				type = 20;
				element = WriteDouble(((Expressions.Logical)objectValue).Value, elementName, parentElement);
			}
			else if (objectValue is Expressions.Percent)
			{
				type = 21;
				element = WriteDouble(((Expressions.Percent)objectValue).Value, elementName, parentElement);
			}
			else if (objectValue is Expressions.Currency)
			{
				type = 22;
				element = WriteDouble(((Expressions.Currency)objectValue).Value, elementName, parentElement);
			}
			else if (objectValue is Expressions.Text)
			{
				type = 23;
				int id = AddString(((Expressions.Text)objectValue).Value);
				element = WriteInt(id, elementName, parentElement);
			}
			else if (objectValue is Expressions.Error)
			{
				type = 24;

				Expressions.Error err = (Expressions.Error)objectValue;

				element = AddChildElement(elementName, parentElement);

				WriteInt(err.Code, "Code", element);
				WriteString(err.ToString(), "Name", element);
				WriteString(err.Message, "Message", element);
			}
			else if (objectValue is Expressions.Blank)
			{
				type = 25;

				element = AddChildElement(elementName, parentElement);
			}
			else if (objectValue is FormattedText)
			{
				type = 26;

				element = AddChildElement(elementName, parentElement);

				XElement runs = AddChildElement("Runs", element);

				foreach (Run run in ((FormattedText)objectValue).Runs)
				{
					XElement runElement = AddChildElement("Run", runs, run.Text);

					if (run.FontName != null)
						WriteStringAttribute(run.FontName, "FontName", runElement);
					if (run.FontSize != null)
						WriteDoubleAttribute(run.FontSize.Value, "FontSize", runElement);
					if (run.FontBold != null)
						WriteBoolAttribute(run.FontBold.Value, "FontBold", runElement);
					if (run.FontItalic != null)
						WriteBoolAttribute(run.FontItalic.Value, "FontItalic", runElement);
					if (run.FontUnderlined != null)
						WriteBoolAttribute(run.FontUnderlined.Value, "FontUnderlined", runElement);
					if (run.FontStrikeout != null)
						WriteBoolAttribute(run.FontStrikeout.Value, "FontStrikeout", runElement);
					if (run.Superscript != null)
						WriteBoolAttribute(run.Superscript, "Superscript", runElement);
					if (run.Subscript != null)
						WriteBoolAttribute(run.Subscript, "Subscript", runElement);
					if (run.Color != null)
						WriteColorAttribute(run.Color.Value, "Color", runElement);
				}
			}
			else if (objectValue is DynamicFilterType)
			{
				type = 27;
				element = WriteInt((int)((DynamicFilterType)objectValue), elementName, parentElement);
			}
			else if (objectValue is AutoFilterValue)
			{
				type = 28;
				AutoFilterValue val = (AutoFilterValue)objectValue;

				element = AddChildElement(elementName, parentElement);
				WriteInt(val.Type, "ReferenceType", element);
				WriteString(val.DisplayValue, "DisplayValue", element);
				WriteObject(val.Value, "FilterValue", element);
			}
			else if (objectValue is Array)
			{
				type = 30;
				Array array = (Array)objectValue;

				element = AddChildElement(elementName, parentElement);
				WriteIntAttribute(array.Length, "Length", element);

				foreach (object childElement in array)
				{
					// Every entry gets an Element child, null ones included. For null, WriteObject
					// adds no Item, and ReadObject turns that back into null.
					XElement childElementElement = AddChildElement("Element", element);
					WriteObject(childElement, "Item", childElementElement);
				}
			}
			else
			{
				// Any other type throws. Cell values and tags are therefore limited to the types
				// above unless a serialization handler writes them.
				throw new InvalidOperationException("Cannot serialize object of unsupported type to Xml");
			}

			// The Type attribute is added after the value element exists. For Error, Blank,
			// FormattedText, AutoFilterValue and Array, the element holds child elements instead
			// of text.
			if (element != null)
				WriteIntAttribute(type, "Type", element);

			return element;
		}

		private int AddString(string value)
		{
			object existing;
			if (!sharedStrings.TryGetValue(value, out existing))
			{
				// Ids start at 1 and grow with the table. Writing "x", "y", "x" gives ids 1, 2, 1,
				// and WriteSharedStrings then emits two Text elements.
				int count = sharedStrings.Count + 1;
				sharedStrings[value] = count;
				return count;
			}
			return (int)existing;
		}

		private string GetString(int id)
		{
			object val;
			if (sharedStrings.TryGetValue(id, out val))
				return (string)val;
			// An unknown id, or a lookup in a context that only saved, gives an empty string
			// rather than null.
			return string.Empty;
		}

		/// <summary>
		/// Adds a child Xml object to a given parent.
		/// </summary>
		/// <param name="elementName">The name of the child Xml element.</param>
		/// <param name="parentElement">The parent Xml element.</param>
		/// <returns>The added child Xml element.</returns>
		public XElement AddChildElement(XName elementName, XElement parentElement)
		{
			XElement element = new XElement(elementName);
			parentElement.Add(element);

			return element;
		}

		/// <summary>
		/// Adds a child Xml object to a given parent.
		/// </summary>
		/// <param name="elementName">The name of the child Xml element.</param>
		/// <param name="parentElement">The parent Xml element.</param>
		/// <param name="innerText">The text contained in the element.</param>
		/// <returns>The added child Xml element.</returns>
		public XElement AddChildElement(XName elementName, XElement parentElement, string innerText)
		{
			XElement element = AddChildElement(elementName, parentElement);
			// Setting Value replaces the content with a text node, and a null innerText throws
			// ArgumentNullException. WriteString and the nullable writers filter null before
			// calling this.
			element.Value = innerText;

			return element;
		}

		#endregion

		/// <summary>
		/// Gets the format version for the Xml document.
		/// </summary>
		public int Version
		{
			get { return version; }
		}

		/// <summary>
		/// The default Version value.
		/// </summary>
		public static int LatestFormat = 1;

		/// <summary>
		/// Booleans are written as these exact strings, and the readers compare against them before
		/// falling back to Converter.ToBoolean.
		/// </summary>
		private const string TRUE_TEXT = "true";
		private const string FALSE_TEXT = "false";
		/// <summary>
		/// Attribute names for the attribute form of a PointF, shared by the writer and ReadPointF.
		/// </summary>
		private const string XPoint = "X";
		private const string YPoint = "Y";
		
		private Workbook workbook;
		private XDocument document;
		private int version;
		private Dictionary<object, object> sharedStrings;
		private Hashtable brushDictionary, imageDictionary;
	}
}
