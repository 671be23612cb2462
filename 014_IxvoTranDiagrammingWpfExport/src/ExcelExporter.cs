/*
 * Builds Excel packages from diagrams. Each export extracts an embedded zip template into a
 * temporary directory, edits the XML parts there, and zips the directory into the caller's stream.
 * Export fills new worksheets from the template. Append unpacks an existing workbook, adds sheet,
 * image and cell-anchor drawing parts, registers them in the content types and relationship files,
 * and then rewrites the stream. WritePData turns diagram items into the PData shape tree that
 * every path uses, and the private helpers map shapes, arrowheads, colours, alignment and units
 * into the values it writes. The path overloads wrap the stream overloads, and the class holds no
 * instance state, only static namespaces and grid and unit constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Linq;
using System.Windows;
using System.Globalization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Zip;

namespace IxvoTran.Diagramming.Wpf.Export
{
	/// <summary>
	/// Provides methods for exporting a Diagram or a DiagramDocument to Excel
	/// </summary>
	public class ExcelExporter
	{
		/// <summary>
		/// An instance of the ExcelExporter class.
		/// </summary>
		public ExcelExporter()
		{
		}

		/// <summary>
		/// Exports a Diagram to Excel
		/// </summary>
		/// <param name="diagram">The diagram to export</param>
		/// <param name="filePath">The file path where the Excel file should be saved</param>
		public void Export(Diagram diagram, string filePath)
		{
			// File.Create creates or truncates the target file. The using block closes it after
			// the stream overload has written the archive, and also when that overload throws.
			using (FileStream file = File.Create(filePath))
			{
				Export(diagram, file);
			}
		}

		/// <summary>
		/// Exports a Diagram to Excel
		/// </summary>
		/// <param name="diagram">The diagram to export</param>
		/// <param name="stream">The stream to save the file to.</param>
		public void Export(Diagram diagram, Stream stream)
		{
			// All work is staged in a fresh directory under the system temp path. The outer
			// finally deletes it recursively whether the export succeeds or fails.
			string tempDirectory = GetTemporaryDirectory();
			try
			{
			using (Stream excelEntryStream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Wpf.Export.Templates.SingleDrawing.zip"))
			{
				// The template archive is closed in finally so its handle is released even if
				// extraction fails. Extraction must finish before sheet1.xml is opened below.
				Archive templateArchive = Archive.Open(excelEntryStream);
				try
				{
					templateArchive.ExtractAll(tempDirectory);
				}
				finally
				{
					templateArchive.Close();
				}
			}
			
			// The template must contain xl\worksheets\sheet1.xml, because File.Open with
			// FileMode.Open throws when the file is missing.
			string sheetxmlFile = Path.Combine(tempDirectory, @"xl\worksheets\sheet1.xml");
			XDocument xdoc = null;
			using (System.IO.FileStream fs = File.Open(sheetxmlFile, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				// MaxCharactersFromEntities caps entity expansion at ten million characters, and a
				// null XmlResolver stops the reader from fetching external resources. Every XML
				// load in this class uses these same two settings.
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    xdoc = XDocument.Load(reader);
                }
			}

			if (xdoc != null)
			{
				// On an XDocument, Element only matches the root, so the template sheet's root
				// must be PData in the p14 namespace. Its old children are removed and replaced
				// with one PShapes per diagram item.
				XElement el = xdoc.Element(p14 + "PData");
				el.RemoveNodes();

				WritePData(diagram, el);

				// Saving back to the same path before packing is what puts the generated shapes
				// into the archive, because packing reads from disk.
				xdoc.Save(sheetxmlFile);
			}

			// The staged directory, including the edited part, is packed into the caller's stream.
			// Close runs in finally so the archive is finished or released even if adding fails.
			Archive archive = Archive.Create(stream);
			try
			{
				archive.AddFolder("", tempDirectory);
			}
			finally
			{
				archive.Close();
			}
			}
			finally
			{
				Directory.Delete(tempDirectory, true);
			}
		}


		/// <summary>
		/// Exports a DiagramDocument to Excel
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="filePath">The file path where the Excel file should be saved</param>
		public void Export(DiagramDocument document, string filePath)
		{
			using (FileStream file = File.Create(filePath))
			{
				Export(document, file);
			}
		}

		/// <summary>
		/// Exports a DiagramDocument to Excel
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="stream">The stream to save the file to.</param>
		public void Export(DiagramDocument document, Stream stream)
		{
			// Null or page-less documents are rejected before any temporary directory exists, so
			// nothing needs cleaning up.
			if (document == null || document.Pages.Count == 0) {
				throw new ArgumentException("Document should not be null or empty");
			}

			string tempDirectory = GetTemporaryDirectory();
			try
			{
			using (Stream excelEntryStream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Wpf.Export.MultipleDrawing.zip"))
			{
				Archive templateArchive = Archive.Open(excelEntryStream);
				try
				{
					templateArchive.ExtractAll(tempDirectory);
				}
				finally
				{
					templateArchive.Close();
				}
			}

			// prepare new worksheets using same template

			string worksheetFileA = Path.Combine(tempDirectory, @"xl\worksheets\sheetA.xml");
			// The template's sheetA.xml is renamed to sheet.xml and serves only as a master. Each
			// page gets its own copy numbered from 1, and the master is deleted afterwards so it
			// is not packed.
			string worksheetFile = Path.Combine(tempDirectory, @"xl\worksheets\sheet.xml");
			File.Move(worksheetFileA, worksheetFile);

			for (int i = 0; i < document.Pages.Count; i++) {
				// Page index 0 becomes sheet1.xml and index 2 becomes sheet3.xml, formatted with
				// the invariant culture so the digits never depend on locale.
				worksheetFileA = String.Format(CultureInfo.InvariantCulture, @"xl\worksheets\sheet{0}.xml", i + 1);
				worksheetFileA = Path.Combine(tempDirectory, worksheetFileA);
				File.Copy(worksheetFile, worksheetFileA);
				XDocument xdoc = null;
				using (System.IO.FileStream fs = File.Open(worksheetFileA, FileMode.Open, FileAccess.ReadWrite))
				{
					var settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
	                using (var reader = XmlReader.Create(fs, settings))
	                {
	                    xdoc = XDocument.Load(reader);
	                }
				}

				if (xdoc != null) {
					XElement el = xdoc.Element(p14 + "PData");
					el.RemoveNodes();

					// Each copy gets its PData rebuilt from that page's own items, so copies share
					// only the template skeleton.
					WritePData(document.Pages[i], el);

					xdoc.Save(worksheetFileA);
				}
			}

			// The master must go before packing, otherwise an extra unreferenced sheet.xml would
			// end up in the archive.
			File.Delete(worksheetFile);

			// prepare new drawings using same template

			string workbookRelationship = @"<Relationship Id=""rId{0}"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"" Target=""worksheets/sheet{1}.xml""/>";
			string workbookRelationships = "";
			// Drawings use the same master scheme: drawingA.xml becomes drawing.xml, is copied to
			// drawing1 through drawingN with the placeholder comment stripped, and is deleted
			// before packing.
			string drawingFileA = Path.Combine(tempDirectory, @"xl\drawings\drawingA.xml");
			string drawingFile = Path.Combine(tempDirectory, @"xl\drawings\drawing.xml");
			File.Move(drawingFileA, drawingFile);

			for (int i = 0; i < document.Pages.Count; i++) {
				drawingFileA = String.Format(CultureInfo.InvariantCulture, @"xl\drawings\drawing{0}.xml", i + 1);
				drawingFileA = Path.Combine(tempDirectory, drawingFileA);
				File.Copy(drawingFile, drawingFileA);
				ReplaceString(drawingFileA, "<!--placeholder-->", "");

				// The template's sheet1.xml.rels already targets drawing1.xml and serves page 1
				// unchanged. Later pages get a copy with that target rewritten, so index 2 gets
				// sheet3.xml.rels pointing at drawing3.xml.
				if (i > 0) {
					string sheetRelationshipFile = Path.Combine(tempDirectory, @"xl\worksheets\_rels\sheet1.xml.rels");
					string newSheetRelationshipFile = String.Format(CultureInfo.InvariantCulture, @"xl\worksheets\_rels\sheet{0}.xml.rels", i + 1);
					newSheetRelationshipFile = Path.Combine(tempDirectory, newSheetRelationshipFile);
					File.Copy(sheetRelationshipFile, newSheetRelationshipFile);
					string drawingTarget = String.Format(CultureInfo.InvariantCulture, "drawing{0}.xml", i + 1);
					ReplaceString(newSheetRelationshipFile, "drawing1.xml", drawingTarget);
				}

				// Relationship Ids start at rId11 for sheet1 and rise by one per page, so three
				// pages produce rId11, rId12 and rId13, targeting sheet1 to sheet3. The workbook
				// sheet entries below use the same i + 11 numbering so they resolve to these.
				workbookRelationships += String.Format(CultureInfo.InvariantCulture, workbookRelationship, 11 + i, 1 + i);
			}
			// Formatting with 1 and 1 rebuilds the single rId1/sheet1 relationship text as written
			// in the template. ReplaceString then swaps it for the generated list, and because the
			// match is literal, the template must contain exactly that string.
			workbookRelationship = String.Format(CultureInfo.InvariantCulture, workbookRelationship, 1, 1);
			string workbookRelationshipsFile = Path.Combine(tempDirectory, @"xl\_rels\workbook.xml.rels");
			ReplaceString(workbookRelationshipsFile, workbookRelationship, workbookRelationships);

			// update workbook

			string workbookSheet = @"<sheet name=""Sheet1"" sheetId=""1"" r:id=""rId1""/>";
			// The template's single Sheet1 entry in workbook.xml is replaced with one entry per
			// page.
			string workbookSheetFormat = @"<sheet name=""{0}"" sheetId=""{1}"" r:id=""rId{2}""/>";
			string fileSheets = "";
			for (int i = 0; i < document.Pages.Count; i++) {
				// Untitled pages become "page 1", "page 2" and so on by position.
				// SecurityElement.Escape turns characters such as & and < into entities so titles
				// cannot break workbook.xml. sheetId counts from 1, while r:id follows the
				// rId11-based numbering above.
				string pageTitle = document.Pages[i].Title;
				if (string.IsNullOrEmpty(pageTitle))
					pageTitle = "page " + (i + 1).ToString();
				fileSheets += String.Format(CultureInfo.InvariantCulture, workbookSheetFormat, System.Security.SecurityElement.Escape(pageTitle), (i + 1), i + 11);
			}
			string workbookFile = Path.Combine(tempDirectory, @"xl\workbook.xml");
			ReplaceString(workbookFile, workbookSheet, fileSheets);

			// update [Content_Types].xml

			if (document.Pages.Count > 1) {
				// With one page, the template's existing sheet1 and drawing1 overrides already
				// cover every part, so only multi-page documents reach this block. Each existing
				// override string is replaced by itself followed by entries for pages 2 to N, for
				// example sheet2 and sheet3 for three pages.
				string sheetOverride = @"<Override PartName=""/xl/worksheets/sheet1.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml""/>";
				string sheetOverrideFormat = @"<Override PartName=""/xl/worksheets/sheet{0}.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml""/>";
				string drawingOverride = @"<Override PartName=""/xl/drawings/drawing1.xml"" ContentType=""application/vnd.openxmlformats-officedocument.drawing+xml""/>";
				string drawingOverrideFormat = @"<Override PartName=""/xl/drawings/drawing{0}.xml"" ContentType=""application/vnd.openxmlformats-officedocument.drawing+xml""/>";
				string sheetOverrides = sheetOverride;
				string drawingOverrides = drawingOverride;
				for (int i = 1; i < document.Pages.Count; i++) {
					sheetOverrides += String.Format(CultureInfo.InvariantCulture, sheetOverrideFormat, i + 1);
					drawingOverrides += String.Format(CultureInfo.InvariantCulture, drawingOverrideFormat, i + 1);
				}
				string contentTypesFile = Path.Combine(tempDirectory, "[Content_Types].xml");
				ReplaceString(contentTypesFile, sheetOverride, sheetOverrides);
				ReplaceString(contentTypesFile, drawingOverride, drawingOverrides);
			}

			// The drawing master is removed for the same reason as the sheet master, so only
			// numbered drawings are packed.
			File.Delete(drawingFile);

			// As in the single-diagram export, the staged directory is packed into the caller's
			// stream, and Close runs in finally.
			Archive archive = Archive.Create(stream);
			try
			{
				archive.AddFolder("", tempDirectory);
			}
			finally
			{
				archive.Close();
			}
			}
			finally
			{
				// Recursive deletion also removes the extracted template files left over when an
				// earlier step threw.
				Directory.Delete(tempDirectory, true);
			}
        }

        /// <summary>
        /// Writes the diagram's item into a provided XML element
        /// </summary>
        /// <param name="o">The diagram to process</param>
        /// <param name="e">The PData XML element to fill</param>
        void WritePData(Diagram o, XElement e)
		{
			// Each item becomes one PShapes element, appended to e at once and then filled with
			// location, size, info and user-properties children in that order.
			foreach (var item in o.Items) {
				DiagramNode node = item as DiagramNode;
				DiagramLink link = item as DiagramLink;

				XElement pshape = new XElement(p14 + "PShapes");
				e.Add(pshape);

				// Nodes keep GetBounds. Links replace it with the box spanned by their start and
				// end points, normalised so left ≤ right and top ≤ bottom whichever way the link
				// runs.
				Rect bounds = item.GetBounds();
				double xInPoints, yInPoints, widthInPoints, heightInPoints;

				if (link != null) {
					Point origin = link.StartPoint;
					Point dest = link.EndPoint;
					var left = Math.Min(origin.X, dest.X);
					var right = Math.Max(origin.X, dest.X);
					var top = Math.Min(origin.Y, dest.Y);
					var bottom = Math.Max(origin.Y, dest.Y);
					bounds = IxvoTran.Utilities.FromLTRB(left, top, right, bottom);
				}

				// PLoc
				xInPoints = o.MeasureUnit.Convert(bounds.Left, GraphicsUnit.Point);
				// Coordinates are converted from the diagram's measure unit into points before
				// being split into cells.
				yInPoints = o.MeasureUnit.Convert(bounds.Top, GraphicsUnit.Point);
				// Each coordinate splits into a whole cell index plus an EMU offset inside that
				// cell, using 48-point columns and 15-point rows. For example, x = 100 points
				// gives column 2 with 4 points left over, and 4 / 72 × 914400 = 50800 EMU; y = 40
				// points gives row 2 with 10 points left, which is 127000 EMU.
				int offx = (int)(Math.Floor(xInPoints / columnInPoints));
				int offxFract = (int)Math.Floor(ConvertToEMU(xInPoints % columnInPoints));
				int offy = (int)(Math.Floor(yInPoints / lineInPoints));
				int offyFract = (int)Math.Floor(ConvertToEMU(yInPoints % lineInPoints));

				XElement ploc = new XElement(p14 + "PLoc");
				ploc.Add(new XElement(p14 + "x", offx));
				ploc.Add(new XElement(p14 + "xFract", offxFract));
				ploc.Add(new XElement(p14 + "y", offy));
				ploc.Add(new XElement(p14 + "yFract", offyFract));
				pshape.Add(ploc);

				// PSize
				widthInPoints = o.MeasureUnit.Convert(bounds.Right, GraphicsUnit.Point);
				// PSize is taken from the right and bottom edges, so it holds the cell and offset
				// of the far corner. It is split with the same column and row arithmetic as PLoc.
				heightInPoints = o.MeasureUnit.Convert(bounds.Bottom, GraphicsUnit.Point);

				offx = (int)(Math.Floor(widthInPoints / columnInPoints));
				offxFract = (int)Math.Floor(ConvertToEMU(widthInPoints % columnInPoints));
				offy = (int)(Math.Floor(heightInPoints / lineInPoints));
				offyFract = (int)Math.Floor(ConvertToEMU(heightInPoints % lineInPoints));

				XElement psize = new XElement(p14 + "PSize");
				psize.Add(new XElement(p14 + "x", offx));
				psize.Add(new XElement(p14 + "xFract", offxFract));
				psize.Add(new XElement(p14 + "y", offy));
				psize.Add(new XElement(p14 + "yFract", offyFract));
				pshape.Add(psize);

				// Nodes get PInfo and PNodeProps, everything else gets PLinkInfo and PLinkProps.
				// The choice rests only on whether the item is a DiagramNode.
				XElement pInfo = node != null ? new XElement(p14 + "PInfo") : new XElement(p14 + "PLinkInfo");
				XElement pProps = node != null ? new XElement(p14 + "PNodeProps") : new XElement(p14 + "PLinkProps");
				pInfo.Add(pProps);

				// PID
				XElement pid = new XElement(p14 + "PID");
				// An Id is the item's position in the diagram's Items plus 2, so the first item is
				// ID 2 and is named "Node 2" or "Link 2". Connection elements below call the same
				// function, so their IDs refer to these shapes.
				int nodeId = GetDiagramItemId(o, item);
				pid.SetAttributeValue("ID", nodeId);
				if (node != null)
					pid.SetAttributeValue("Name", String.Format("Node {0}", nodeId));
				else
					pid.SetAttributeValue("Name", String.Format("Link {0}", nodeId));
				pProps.Add(pid);

				if (node != null) {
					//PMaster
					XElement master = new XElement(p14 + "PMaster");
					pProps.Add(master);
				} else {
					// PLink
					XElement pLink = new XElement(p14 + "PLink");
					// A connection element is written only for an attached end. Its ID names the
					// attached node, and its IsBrush attribute carries the side (top, left, bottom
					// or right) nearest to the link's endpoint.
					if (link.Origin != null) {
						XElement startConnection = new XElement(drawingMl + "StartConnection");
						startConnection.SetAttributeValue("ID", GetDiagramItemId(o, link.Origin));
						startConnection.SetAttributeValue("IsBrush", GetConnectionSite(link.Origin.Bounds, link.StartPoint));
						pLink.Add(startConnection);
					}
					if (link.Destination != null) {
						XElement endConnection = new XElement(drawingMl + "EndConnection");
						endConnection.SetAttributeValue("ID", GetDiagramItemId(o, link.Destination));
						endConnection.SetAttributeValue("IsBrush", GetConnectionSite(link.Destination.Bounds, link.EndPoint));
						pLink.Add(endConnection);
					}
					pProps.Add(pLink);
				}

				// PGeometry
				XElement pGeom = new XElement(p14 + "PGeometry");
				pInfo.Add(pGeom);

				XElement transform = new XElement(drawingMl + "Transform");
				// A nonzero rotation is written as the angle times 60000, so 45 becomes 2700000. A
				// zero angle writes no Rot attribute at all.
				if (node != null && Math.Abs(node.RotationAngle) > 0)
					transform.SetAttributeValue("Rot", (int)(node.RotationAngle * 60000));

				// Because the link bounds were normalised, direction survives only as flips. An
				// end left of the start sets FlipH and an end above the start sets FlipV, so a
				// link drawn from bottom-right to top-left gets both.
				if (link != null) {
					bool flipH = false, flipV = false;
					if (link.EndPoint.X < link.StartPoint.X)
						flipH = true;
					if (link.EndPoint.Y < link.StartPoint.Y)
						flipV = true;
					if (flipH)
						transform.SetAttributeValue("FlipH", "1");
					if (flipV)
						transform.SetAttributeValue("FlipV", "1");
				}

				pGeom.Add(transform);

				string shape;
				// Non-ShapeNode nodes and shapes with no preset both fall back to "rect". Links
				// are mapped by their LinkShape instead.
				if (node != null) {
					shape = GetPresetGeometry(GetShapeFromDiagramNode(node), "rect");
				} else {
					shape = GetLinkShape(link.Shape);
				}
				// The preset name goes in the prst attribute, followed by an empty avLst with no
				// adjustment values.
				var prstGeom = new XElement(drawingMl + "PrstGeom", new XAttribute("prst", shape));
				prstGeom.Add(new XElement(drawingMl + "avLst"));
				pGeom.Add(prstGeom);



				if (link != null) {
					bool hasArrows = link.HeadShape != null || link.BaseShape != null;
					// A Line element is written only when the link has an arrowhead at either end
					// or a nonzero thickness. LineWeight converts the thickness through points
					// into EMU, so 1 point becomes 12700.
					bool hasLineProperties = (link.StrokeThickness != 0);

					if (hasArrows || hasLineProperties)
					{
						XElement lineProperties = new XElement(drawingMl + "Line");
						if (hasLineProperties) {
							int lineWidth = (int)this.ConvertToEMU(o.MeasureUnit, link.StrokeThickness);
							lineProperties.SetAttributeValue("LineWeight", lineWidth);
						}

						if (link.HeadShape != null) {
							XElement arrowHead = new XElement(drawingMl + "ArrowHead");
							arrowHead.SetAttributeValue("Shape", GetArrowHead(link.HeadShape));
							lineProperties.Add(arrowHead);
						}
						if(link.BaseShape != null) {
							XElement arrowTail = new XElement(drawingMl + "ArrowTail");
							arrowTail.SetAttributeValue("Shape", GetArrowHead(link.BaseShape));
							lineProperties.Add(arrowTail);
						}
						pGeom.Add(lineProperties);
					}
				}


				// PFill
				XElement pStyle = new XElement(pInfo.Name.Namespace + "PStyle");
				// PStyle takes pInfo's own namespace, so it sits in p14 whichever info element was
				// chosen above.
				pInfo.Add(pStyle);

				XElement strokePaint = new XElement(drawingMl + "StrokePaint");
				// Stroke and text colours default to black, and fill to white, when the brush is
				// neither solid nor a linear gradient. Colours are written as #RRGGBB.
				strokePaint.SetAttributeValue("IsBrush", 0);
				XElement strokeBrushx = new XElement(drawingMl + "StrokeBrush");
				strokeBrushx.SetAttributeValue("val", GetStrokeBrush(item.Stroke, "#000000"));
				strokePaint.Add(strokeBrushx);

				pStyle.Add(strokePaint);

				XElement fillPaint = new XElement(drawingMl + "FillPaint");
				fillPaint.SetAttributeValue("IsBrush", "1");
				XElement fillBrush = new XElement(drawingMl + "StrokeBrush");
				fillBrush.SetAttributeValue("val", GetStrokeBrush(item.Brush, "#ffffff"));
				fillPaint.Add(fillBrush);
				pStyle.Add(fillPaint);

				XElement pFont = new XElement(drawingMl + "PFont");
				pFont.SetAttributeValue("IsBrush", "ctr");
				pStyle.Add(pFont);

				XElement textPaint = new XElement(drawingMl + "TextPaint");
				textPaint.SetAttributeValue("IsBrush", 0);
				XElement textBrush = new XElement(drawingMl + "StrokeBrush");
				textBrush.SetAttributeValue("val", GetStrokeBrush(item.TextBrush, "#000000"));
				textPaint.Add(textBrush);

				pStyle.Add(textPaint);

				if (node != null) {
					// PText
					XElement pText = new XElement(pInfo.Name.Namespace + "PText");
					// Only nodes get a text body. Its insets are zeroed and its vertical anchor
					// comes from the node's TextVerticalAlignment.
					pInfo.Add(pText);

					XElement bodyProperties = new XElement(drawingMl + "bodyPr", new XAttribute("lIns", "0"), new XAttribute("tIns", "0"), new XAttribute("anchor", GetTextAlignmentY(node.TextVerticalAlignment)), new XAttribute("anchorCtr", "0"));
					pText.Add(bodyProperties);

					XElement paragraph = new XElement(drawingMl + "p");
					paragraph.Add(new XElement(drawingMl + "defRPr", new XAttribute("align", GetTextAlignment(node.TextAlignment))));

					XElement run = new XElement(drawingMl + "r");

					XElement runProperties = new XElement(drawingMl + "rPr");
					// The font size is converted from the diagram's unit to points and scaled by
					// 100, so 12 points becomes 1200.
					runProperties.Add(new XAttribute("sz", (int)(ConvertToEMU(o, item.FontSize) * 100)));
					// Bold, italic, strikethrough and underline are each set only on an equality
					// match with the WPF static value. Any other weight, style or decoration adds
					// no attribute.
					if (item.FontWeight == System.Windows.FontWeights.Bold)
						runProperties.Add(new XAttribute("b", "1"));
					if(item.FontStyle == System.Windows.FontStyles.Italic)
						runProperties.Add(new XAttribute("i", "1"));
					if(item.TextDecorations == System.Windows.TextDecorations.Strikethrough)
						runProperties.Add(new XAttribute("strike", "1"));
					if(item.TextDecorations == System.Windows.TextDecorations.Underline)
						runProperties.Add(new XAttribute("u", "1"));
					run.Add(runProperties);

					string text = "";
					// Only nodes implementing InplaceEditable supply text. Other nodes still get a
					// run, with an empty t element.
					var textEdit = node as InplaceEditable;
					if (textEdit != null) {
						text = textEdit.GetTextToEdit();
					}
					XElement textEl = new XElement(drawingMl + "t", text);
					run.Add(textEl);
					paragraph.Add(run);
					pText.Add(paragraph);
				}

				pshape.Add(pInfo);

				// An empty PUsrProps element closes every shape.
				XElement shapeProperties = new XElement(p14 + "PUsrProps");
				pshape.Add(shapeProperties);
			}

		}
		/// <summary>
		/// Append a Diagram as new page or new sheet in the existing excel documents.
		/// </summary>
		/// <param name="diagram">The diagram to export</param>
		/// <param name="filePath">The file path where the Excel file is saved</param>
		public void Append(Diagram diagram, string filePath)
		{
			// The stream overload works on a temporary copy opened read-write, and the target file
			// is overwritten only after it returns. A failure leaves the original untouched, and
			// the copy is deleted in finally.
			string tempFilePath = Path.GetTempFileName();
			try
			{
				File.Copy(filePath, tempFilePath, true);
				
				using (FileStream tempFileOutputStream = File.Open(tempFilePath, FileMode.Open, FileAccess.ReadWrite))
				{
					Append(diagram, tempFileOutputStream);
				}
				File.Copy(tempFilePath, filePath, true);
			}
			finally
			{
				if (File.Exists(tempFilePath))
				{
					File.Delete(tempFilePath);
				}
			}
		}

		/// <summary>
		/// Append a Diagram as new page or new sheet in the existing excel documents.
		/// </summary>
		/// <param name="diagram">The diagram to export</param>
		/// <param name="stream">The stream to save the file to.</param>
		public void Append(Diagram diagram, Stream stream)
		{
			// Two directories are used: tempDirectoryExport holds the unpacked existing workbook,
			// and tempDirectory holds the template whose parts are copied into it.
			string tempDirectoryExport = GetTemporaryDirectory();
			string tempDirectory = GetTemporaryDirectory();
			string tempFilePath = Path.GetTempFileName();
			// The stream is copied from its current position into a temp file so the archive can
			// be opened by path. The finally deletes that file whether extraction succeeded or
			// not.
			using (FileStream fileOutputStream = File.Create(tempFilePath)) {
				stream.CopyTo(fileOutputStream);
			}
			try
			{
				Archive sourceArchive = Archive.Open(tempFilePath);
				sourceArchive.ExtractAll(tempDirectoryExport);
				sourceArchive.Close();
			}
			catch (Exception e)
			{
				// Any extraction failure surfaces as InvalidOperationException, with the original
				// exception kept as the inner exception.
				throw new InvalidOperationException("Unable to open xlsx file.", e);
			}
			finally
			{
				if (File.Exists(tempFilePath))
				{
					File.Delete(tempFilePath);
				}
			}

			// The NewTab template supplies sheet.xml, image1.png and cellanchor.xml, the parts
			// copied in below.
			using (Stream excelEntryStream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Wpf.Export.NewTab.zip"))
			{
				Archive templateArchive = Archive.Open(excelEntryStream);
				templateArchive.ExtractAll(tempDirectory);
				templateArchive.Close();
			}

			// Locate the export file to export
			string workbookRelFilePath = Path.Combine(tempDirectoryExport, @"xl\_rels\workbook.xml.rels");
			// workbook.xml.rels must exist in the existing package, because FileMode.Open throws
			// otherwise.
			XDocument workbookRelXDoc = null;
			using (System.IO.FileStream fs = File.Open(workbookRelFilePath, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    workbookRelXDoc = XDocument.Load(reader);
                }
			}

			// Read down the relationship
			XElement sheetRelationshipsElement = workbookRelXDoc.Descendants(rel + "Relationships").FirstOrDefault();
			// existingSheetCount counts every Relationship in the workbook rels, of any type, and
			// is the base for the new sheet number. maxRelId considers only Ids that parse as
			// plain integers, so "rId3" is skipped, and it stays 0 when none parse.
			int existingSheetCount = 0;
			int maxRelId = 0;
			if (sheetRelationshipsElement != null)
			{
				existingSheetCount = sheetRelationshipsElement.Elements(rel + "Relationship").Count();
				foreach (var ele in sheetRelationshipsElement.Elements(rel + "Relationship"))
				{
					int currentRelationshipId;
					if (int.TryParse(ele.Attribute("Id")?.Value, out currentRelationshipId))
						maxRelId = Math.Max(maxRelId, currentRelationshipId);
				}
			}

			// Locate content type file
			string contentTypeFilePath = Path.Combine(tempDirectoryExport, @"[Content_Types].xml");
			XDocument contentTypeXDoc = null;
			using (System.IO.FileStream fs = File.Open(contentTypeFilePath, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    contentTypeXDoc = XDocument.Load(reader);
                }
			}
			// How many images the workbook already holds.
			int existingMediaCount = 0;
			// Counting the PNG files in xl\media gives the number used to name the new cell-anchor
			// drawing.
			string mediaFilePath = Path.Combine(tempDirectoryExport, @"xl\media");
			if (Directory.Exists(mediaFilePath))
			{
				existingMediaCount = Directory.GetFiles(mediaFilePath, "*.png").Length;
			}

			// Locate the'temp' files to be copied over
			string tempSheetFilePath = Path.Combine(tempDirectory, @"xl\worksheets\sheet.xml");
			string tempImageFilePath = Path.Combine(tempDirectory, @"xl\media\image1.png");
			string tempDrawingFilePath = Path.Combine(tempDirectory, @"xl\drawings\cellanchor.xml");
			// Make sure all expected directory exists
			string targetSheetDirectoryPath = Path.Combine(tempDirectoryExport, @"xl\worksheets");
			// Missing target directories are created so the copies below do not throw.
			if (!Directory.Exists(targetSheetDirectoryPath))
			{
				Directory.CreateDirectory(targetSheetDirectoryPath);
			}
			string targetMediaDirectoryPath = Path.Combine(tempDirectoryExport, @"xl\media");
			if (!Directory.Exists(targetMediaDirectoryPath))
			{
				Directory.CreateDirectory(targetMediaDirectoryPath);
			}

			// Copy the files over with the new files and relationship
			int newSheetNumber = existingSheetCount + 1;
			// With 3 relationships and 2 PNGs, this gives sheet4.xml, image4.png (numbered by
			// sheet) and cellanchor3.xml (numbered by image count). Copies overwrite any existing
			// files with those names.
			int newImageNumber = existingMediaCount + 1;
			string newSheetFilePath = Path.Combine(tempDirectoryExport, String.Format(CultureInfo.InvariantCulture, @"xl\worksheets\sheet{0}.xml", newSheetNumber));
			File.Copy(tempSheetFilePath, newSheetFilePath, true);
			string newImageFilePath = Path.Combine(tempDirectoryExport, String.Format(CultureInfo.InvariantCulture, @"xl\media\image{0}.png", newSheetNumber));
			File.Copy(tempImageFilePath, newImageFilePath, true);

			string newRelDrawingFilePath = Path.Combine(tempDirectoryExport, String.Format(CultureInfo.InvariantCulture, @"xl\drawings\cellanchor{0}.xml", newImageNumber));
			Directory.CreateDirectory(Path.GetDirectoryName(newRelDrawingFilePath));
			File.Copy(tempDrawingFilePath, newRelDrawingFilePath, true);
			// A literal text replacement renumbers the picture's id and name. It takes effect only
			// if the template contains exactly that element text.
			ReplaceString(newRelDrawingFilePath, @"<xdr:cNvPr id=""1"" name=""Picture 1"" descr=""image.png""/>", String.Format(CultureInfo.InvariantCulture, @"<xdr:cNvPr id=""{0}"" name=""Picture {0}"" descr=""image.png""/>", newImageNumber));

			XDocument newRelDrawingXDoc = null;
			using (System.IO.FileStream fs = File.Open(newRelDrawingFilePath, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    newRelDrawingXDoc = XDocument.Load(reader);
                }
			}
			if (newRelDrawingXDoc != null)
			{
				// If the drawing's root is not PData, no shapes are written, and the file is saved
				// with only the renumbering applied.
				var pData = newRelDrawingXDoc.Element(p14 + "PData");
				if (pData != null)
				{
					pData.RemoveNodes();
					WritePData(diagram, pData);
				}
				
				newRelDrawingXDoc.Save(newRelDrawingFilePath);
			}

			// Add the new sheet to the content types
			contentTypeXDoc.Root.Add(new XElement(ct + "Override",
						new XAttribute("PartName", String.Format(CultureInfo.InvariantCulture, "/xl/worksheets/sheet{0}.xml", newSheetNumber)),
						new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"),
						new XAttribute("Id", String.Format(CultureInfo.InvariantCulture, "rId{0}", newSheetNumber)))
						);

			// Append it at sheet relationship
			if (sheetRelationshipsElement != null)
			{
				// The workbook relationship is added only when a Relationships element was found.
				// Its Id is maxRelId + 1, so it is 1 when no numeric Ids existed.
				sheetRelationshipsElement.Add(new XElement(rel + "Relationship",
						new XAttribute("Target", @"worksheets/sheet" + newSheetNumber.ToString() + ".xml"),
						new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"),
						new XAttribute("Id", maxRelId + 1),
						new XAttribute(rid + "id", String.Format(CultureInfo.InvariantCulture, "/xl/worksheets/sheet{0}.xml", newSheetNumber))));
			}


			// The existing package must contain xl\worksheets\_rels\sheet.xml.rels, because
			// FileMode.Open throws otherwise. Image, drawing and worksheet relationships are
			// appended to it in that order.
			string sheetRelationshipFilePath = Path.Combine(tempDirectoryExport, @"xl\worksheets\_rels\sheet.xml.rels");
			XDocument sheetRelationshipXDocument = null;

			using (System.IO.FileStream fs = File.Open(sheetRelationshipFilePath, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    sheetRelationshipXDocument = XDocument.Load(reader);
                }
			}
			
			if (sheetRelationshipXDocument != null)
			{
				sheetRelationshipXDocument.Root.Add((new XElement(rel + "Relationship",
						new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, @"../media/image{0}.png", newSheetNumber)),
						new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"))));

				sheetRelationshipXDocument.Root.Add((new XElement(rel + "Relationship",
						new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, @"../drawings/cellanchor{0}.xml", newImageNumber)),
						new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/drawing"))));

				sheetRelationshipXDocument.Root.Add((new XElement(rel + "Relationship",
						new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, @"../worksheets/sheet{0}.xml", newSheetNumber)),
						new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"))));

				sheetRelationshipXDocument.Save(sheetRelationshipFilePath);
			}


			// Save the update information
			contentTypeXDoc.Save(contentTypeFilePath);
			// Both in-memory documents must be saved to disk before packing, because packing reads
			// the directory.
			workbookRelXDoc.Save(workbookRelFilePath);

			// and done, zip it up
			Directory.Delete(tempDirectory, true);

			// If stream can seek, reset stream position and clear stream before compressing the directory
			if (stream.CanSeek) {
				// A seekable stream is rewound and truncated so the new archive replaces the old
				// bytes instead of following them. A non-seekable stream receives the archive
				// wherever it currently stands.
				stream.Seek(0, SeekOrigin.Begin);
				stream.SetLength(0);
			}
			Archive archive = Archive.Create(stream);
			archive.AddFolder("", tempDirectoryExport);
			archive.Close();

			// The unpacked workbook directory is deleted once the new archive has been written and
			// closed.
			Directory.Delete(tempDirectoryExport, true);
		}

		/// <summary>
		/// Append a DiagramDocument as new page or new sheet in the existing excel documents.
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="filePath">The file path where the Excel file is saved</param>
		public void Append(DiagramDocument document, string filePath)
		{
			// This works like the single-diagram path overload: it appends to a temporary copy and
			// writes it back over filePath only on success.
			string tempFilePath = Path.GetTempFileName();
			try
			{
				File.Copy(filePath, tempFilePath, true);

				using (FileStream tempFileOutputStream = File.Open(tempFilePath, FileMode.Open, FileAccess.ReadWrite))
				{
					Append(document, tempFileOutputStream);
				}
				File.Copy(tempFilePath, filePath, true);
			}
			finally
			{
				if (File.Exists(tempFilePath))
				{
					File.Delete(tempFilePath);
				}
			}
		}

		/// <summary>
		/// Append a DiagramDocument as new page or new sheet in the existing excel documents.
		/// </summary>
		/// <param name="document">The document to export</param>
		/// <param name="stream">The stream to save the file to.</param>
		public void Append(DiagramDocument document, Stream stream)
		{
			// Null or page-less documents are rejected before any temporary files are made.
			if (document == null || document.Pages.Count == 0) {
				throw new ArgumentException("The document should not be null or empty");
			}

			string tempDirectoryExport = GetTemporaryDirectory();
			string tempDirectory = GetTemporaryDirectory();
			string tempFilePath = Path.GetTempFileName();
			using (FileStream fileOutputStream = File.Create(tempFilePath)) {
				stream.CopyTo(fileOutputStream);
			}
			try
			{
				Archive sourceArchive = Archive.Open(tempFilePath);
				sourceArchive.ExtractAll(tempDirectoryExport);
				sourceArchive.Close();
			}
			catch (Exception e)
			{
				throw new InvalidOperationException("Unable to open xlsx file.", e);
			}
			finally
			{
				if (File.Exists(tempFilePath))
				{
					File.Delete(tempFilePath);
				}
			}

			// The multi-page template is used here, and its sheetA.xml serves as the sheet master.
			using (Stream excelEntryStream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Wpf.Export.MultipleDrawing.zip"))
			{
				Archive templateArchive = Archive.Open(excelEntryStream);
				templateArchive.ExtractAll(tempDirectory);
				templateArchive.Close();
			}

			// Locate the export file to export
			string workbookRelFilePath = Path.Combine(tempDirectoryExport, @"xl\_rels\workbook.xml.rels");
			XDocument workbookRelXDoc = null;
			using (System.IO.FileStream fs = File.Open(workbookRelFilePath, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    workbookRelXDoc = XDocument.Load(reader);
                }
			}

			// Read down the relationship
			XElement sheetRelationshipsElement = workbookRelXDoc.Descendants(rel + "Relationships").FirstOrDefault();
			int existingSheetCount = 0;
			int maxRelId = 0;
			if (sheetRelationshipsElement != null)
			{
				existingSheetCount = sheetRelationshipsElement.Elements(rel + "Relationship").Count();
				foreach (var ele in sheetRelationshipsElement.Elements(rel + "Relationship"))
				{
					int currentRelationshipId;
					if (int.TryParse(ele.Attribute("Id")?.Value, out currentRelationshipId))
						maxRelId = Math.Max(maxRelId, currentRelationshipId);
				}
			}

			// Locate content type file
			string contentTypeFilePath = Path.Combine(tempDirectoryExport, @"[Content_Types].xml");
			XDocument contentTypeXDoc = null;
			using (System.IO.FileStream fs = File.Open(contentTypeFilePath, FileMode.Open, FileAccess.ReadWrite))
			{
				var settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
                using (var reader = XmlReader.Create(fs, settings))
                {
                    contentTypeXDoc = XDocument.Load(reader);
                }
			}

			// How many images the workbook already holds.
			int existingMediaCount = 0;
			string mediaFilePath = Path.Combine(tempDirectoryExport, @"xl\media");
			if (Directory.Exists(mediaFilePath))
			{
				existingMediaCount = Directory.GetFiles(mediaFilePath, "*.png").Length;
			}

			// Locate the temp' files to be copied over
			string tempSheetFilePath = Path.Combine(tempDirectory, @"xl\worksheets\sheetA.xml");
			string tempImageFilePath = Path.Combine(tempDirectory, @"xl\media\image1.png");
			string tempDrawingFilePath = Path.Combine(tempDirectory, @"xl\drawings\cellanchor.xml");
			// Make sure all expected directory exists
			string targetSheetDirectoryPath = Path.Combine(tempDirectoryExport, @"xl\worksheets");
			if (!Directory.Exists(targetSheetDirectoryPath))
			{
				Directory.CreateDirectory(targetSheetDirectoryPath);
			}
			string targetMediaDirectoryPath = Path.Combine(tempDirectoryExport, @"xl\media");
			if (!Directory.Exists(targetMediaDirectoryPath))
			{
				Directory.CreateDirectory(targetMediaDirectoryPath);
			}

			// Each page gets numbers one higher than the previous page. With 3 existing
			// relationships and 2 PNGs, index 0 gets sheet4 and cellanchor3, and index 1 gets
			// sheet5 and cellanchor4. Relationship Ids run maxRelId + i + 1.
			for (int i = 0; i < document.Pages.Count; i++) {
				DiagramPage page = document.Pages[i];

				int newSheetNumber = existingSheetCount + i + 1;
				int newImageNumber = existingMediaCount + i + 1;

				// Copy the files over with the new files and relationship
				string newSheetFilePath = Path.Combine(tempDirectoryExport, String.Format(CultureInfo.InvariantCulture, @"xl\worksheets\sheet{0}.xml", newSheetNumber));
				File.Copy(tempSheetFilePath, newSheetFilePath, true);
				string newImageFilePath = Path.Combine(tempDirectoryExport, String.Format(CultureInfo.InvariantCulture, @"xl\media\image{0}.png", newSheetNumber));
				File.Copy(tempImageFilePath, newImageFilePath, true);
				string newRelDrawingFilePath = Path.Combine(tempDirectoryExport, String.Format(CultureInfo.InvariantCulture, @"xl\drawings\cellanchor{0}.xml", newImageNumber));
				Directory.CreateDirectory(Path.GetDirectoryName(newRelDrawingFilePath));
				File.Copy(tempDrawingFilePath, newRelDrawingFilePath, true);
				ReplaceString(newRelDrawingFilePath, @"<xdr:cNvPr id=""1"" name=""Picture 1"" descr=""image.png""/>", String.Format(CultureInfo.InvariantCulture, @"<xdr:cNvPr id=""{0}"" name=""Picture {0}"" descr=""image.png""/>", newImageNumber));

				XDocument newRelDrawingXDoc = null;
				using (System.IO.FileStream fs = File.Open(newRelDrawingFilePath, FileMode.Open, FileAccess.ReadWrite))
				{
					var settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
	                using (var reader = XmlReader.Create(fs, settings))
	                {
	                    newRelDrawingXDoc = XDocument.Load(reader);
	                }
				}
				if (newRelDrawingXDoc != null)
				{
					var pData = newRelDrawingXDoc.Element(p14 + "PData");
					if (pData != null)
					{
						pData.RemoveNodes();
						WritePData(page, pData);
					}
					
					newRelDrawingXDoc.Save(newRelDrawingFilePath);
				}

				// Add the new sheet to the content types
				contentTypeXDoc.Root.Add(new XElement(ct + "Override",
							new XAttribute("PartName", String.Format(CultureInfo.InvariantCulture, "/xl/worksheets/sheet{0}.xml", newSheetNumber)),
							new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"),
							new XAttribute("Id", String.Format(CultureInfo.InvariantCulture, "rId{0}", newSheetNumber)))
							);
				// Update sheet number at workbook.xml.rels
				if (sheetRelationshipsElement != null)
				{
					// An untitled page is named "sheet N" from its new sheet number. The name is
					// stored in a name attribute on its workbook relationship.
					string newSheetName = page.Title;
					if (string.IsNullOrEmpty(newSheetName))
						newSheetName = "sheet " + newSheetNumber.ToString();
					sheetRelationshipsElement.Add(new XElement(rel + "Relationship",
							new XAttribute("name", newSheetName),
							new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, "worksheets/sheet{0}.xml", newSheetNumber)),
							new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"),
							new XAttribute("Id", maxRelId + i + 1),
							new XAttribute(rid + "id", String.Format(CultureInfo.InvariantCulture, "/xl/worksheets/sheet{0}.xml", newSheetNumber)))
							);
				}

				// The sheet rels file is reloaded and saved on every iteration, so each page's
				// three relationships build up in the same file.
				string sheetRelationshipFilePath = Path.Combine(tempDirectoryExport, @"xl\worksheets\_rels\sheet.xml.rels");
				XDocument sheetRelationshipXDocument = null;
				using (System.IO.FileStream fs = File.Open(sheetRelationshipFilePath, FileMode.Open, FileAccess.ReadWrite))
				{
					var settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
					using (var reader = XmlReader.Create(fs, settings))
					{
						sheetRelationshipXDocument = XDocument.Load(reader);
					}
				}

				if (sheetRelationshipXDocument != null)
				{
					sheetRelationshipXDocument.Root.Add(new XElement(rel + "Relationship",
							new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, @"../media/image{0}.png", newSheetNumber)),
							new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image")));

					sheetRelationshipXDocument.Root.Add(new XElement(rel + "Relationship",
							new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, @"../drawings/cellanchor{0}.xml", newImageNumber)),
							new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/drawing")));

					sheetRelationshipXDocument.Root.Add(new XElement(rel + "Relationship",
							new XAttribute("Target", String.Format(CultureInfo.InvariantCulture, @"../worksheets/sheet{0}.xml", newSheetNumber)),
							new XAttribute("Type", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet")));

					sheetRelationshipXDocument.Save(sheetRelationshipFilePath);
				}

			}

			// Save the information
			contentTypeXDoc.Save(contentTypeFilePath);
			// Both documents collected changes for every page in memory and are written once here,
			// before packing.
			workbookRelXDoc.Save(workbookRelFilePath);

			// and done, zip it up
			Directory.Delete(tempDirectory, true);


			// If stream can seek, reset stream position and clear stream before compressing the directory
			if (stream.CanSeek) {
				stream.Seek(0, SeekOrigin.Begin);
				stream.SetLength(0);
			}
			Archive archive = Archive.Create(stream);
			archive.AddFolder("", tempDirectoryExport);
			archive.Close();

			Directory.Delete(tempDirectoryExport, true);
		}

		/// <summary>
		/// Only ShapeNode carries a Shape. Any other node is treated as a rectangle.
		/// </summary>
		private Shape GetShapeFromDiagramNode(DiagramNode node)
		{
			if (node is ShapeNode)
			{
				return ((ShapeNode)node).Shape;
			}
			return Shapes.Rectangle;
		}

		/// <summary>
		/// Reads the whole file, replaces every ordinal occurrence and writes the text back. When
		/// oldValue is absent, the file is rewritten unchanged, so callers depend on templates
		/// holding the exact literal strings.
		/// </summary>
		private void ReplaceString(string filePath, string oldValue, string newValue)
		{
			StreamReader streamReader = new StreamReader(filePath);
			String text = streamReader.ReadToEnd();
			streamReader.Close();

			text = text.Replace(oldValue, newValue);
			StreamWriter streamWriter = new StreamWriter(filePath, false);
			streamWriter.Write(text);
			streamWriter.Close();
		}

		/// <summary>
		/// A random name under the temp path gives each export its own directory. It is created at
		/// once so extraction has a target.
		/// </summary>
		private string GetTemporaryDirectory()
		{
			string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(tempDirectory);
			return tempDirectory;
		}

		/// <summary>
		/// Ids are positions in Items offset by 2, so the first item is 2, matching the PID values
		/// in WritePData.
		/// </summary>
		private int GetDiagramItemId(Diagram diagram, DiagramItem diagramItem)
		{
			return 2 + diagram.Items.IndexOf(diagramItem);
		}

		/// <summary>
		/// Returns the value converted to points, not EMU. WritePData multiplies this by 100 for
		/// the font size.
		/// </summary>
		private double ConvertToEMU(Diagram diagram, double val)
		{
			return diagram.MeasureUnit.Convert(val, GraphicsUnit.Point);
		}

		private string GetConnectionSite(Rect bounds, Point point)
		{
			// Distances are measured to the midpoints of the four edges. For bounds (0,0,100,50)
			// and point (100,20), right (100,25) gives 25 and top (50,0) gives 2900, so the result
			// is "right".
			double topDistance = GetSquaredDistance(point, bounds.X + bounds.Width / 2, bounds.Top);
			double bottomDistance = GetSquaredDistance(point, bounds.X + bounds.Width / 2, bounds.Bottom);
			double leftDistance = GetSquaredDistance(point, bounds.Left, bounds.Y + bounds.Height / 2);
			double rightDistance = GetSquaredDistance(point, bounds.Right, bounds.Y + bounds.Height / 2);

			// The dictionary is keyed by distance, so equal distances overwrite each other and the
			// later assignment wins. At the exact centre of a square all four are equal, and
			// "right" is returned.
			var sites = new Dictionary<double, string>();
			sites[topDistance] = "top";
			sites[leftDistance] = "left";
			sites[bottomDistance] = "bottom";
			sites[rightDistance] = "right";
			return sites.OrderBy(site => site.Key).FirstOrDefault().Value;
		}

		private double GetSquaredDistance(Point point, double x, double y)
		{
			// Squared distance is enough because only the ordering is compared, and squaring keeps
			// the order of non-negative distances.
			return Math.Pow(point.X - x, 2) + Math.Pow(point.Y - y, 2);
		}

		private double ConvertToEMU(GraphicsUnit unit, double val)
		{
			// The value goes from the given unit to points, then from points to EMU.
			double points = unit.Convert(val, GraphicsUnit.Point);
			return ConvertToEMU(points);
		}

		private double ConvertToEMU(double points)
		{
			// There are 72 points and 914400 EMU per inch, so one point is 12700 EMU.
			return points / 72 * inchInEmu;
		}
        
		private string GetArrowHead(Shape shape)
		{
			// Unmatched shapes, like Arrow itself, map to "arrow".
			if (shape == ArrowHeads.Arrow)
				return "arrow";
			if (shape == ArrowHeads.Rhombus)
				return "diamond";
			if (shape == ArrowHeads.Circle)
				return "oval";
			if (shape == ArrowHeads.BowArrow)
				return "stealth";
			if (shape == ArrowHeads.Triangle)
				return "triangle";
			return "arrow";
		}

		private string GetLinkShape(LinkShape linkShape)
		{
			// Cascading links map to a bent connector, Bezier and Spline to a curved one, and
			// every other shape to a straight one.
			if (linkShape == LinkShape.Cascading)
				return "bentConnector3";
			if (linkShape == LinkShape.Bezier || linkShape == LinkShape.Spline)
				return "curvedConnector2";
			return "straightConnector1";
		}

		private string GetStrokeBrush(System.Windows.Media.Brush brush, string def)
		{
			// A solid brush gives its colour, and a linear gradient gives its first stop's colour.
			// Alpha is dropped, and null or any other brush type returns def.
			System.Windows.Media.SolidColorBrush scb = brush as System.Windows.Media.SolidColorBrush;
			if (scb != null)
			{
				return GetSolidBrushValue(scb.Color);
			}
			System.Windows.Media.LinearGradientBrush lgb = brush as System.Windows.Media.LinearGradientBrush;

			if (lgb != null)
			{
				return GetSolidBrushValue(lgb.GradientStops[0].Color);
			}
			return def;
		}

		private string GetSolidBrushValue(System.Windows.Media.Color color)
		{
			// Each channel becomes two upper-case hex digits, so R=255, G=128, B=0 gives
			// "#FF8000".
			return String.Format(CultureInfo.InvariantCulture, @"#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		private string GetPresetGeometry(Shape shape, string def) {
			// Some shapes share a preset: RoundRect and Alternative both map to
			// flowChartAlternateProcess, and Save and InternalStorage to flowChartInternalStorage.
			// Unmapped shapes return def.
			if (shape == Shapes.Cylinder)
				return "can";
			if (shape == Shapes.Cloud)
				return "cloud";
			if (shape == Shapes.Cube)
				return "cube";
			if (shape == Shapes.Decagon)
				return "decagon";
			if (shape == Shapes.Decision || shape == Shapes.Decision2)
				return "diamond";
			if (shape == Shapes.Donut)
				return "donut";
			if (shape == Shapes.Ellipse)
				return "ellipse";
			if (shape == Shapes.RoundRect)
				return "flowChartAlternateProcess";
			if (shape == Shapes.Delay)
				return "flowChartDelay";
			if (shape == Shapes.Display)
				return "flowChartDisplay";
			if (shape == Shapes.Document)
				return "flowChartDocument";
			if (shape == Shapes.Alternative)
				return "flowChartAlternateProcess";
			if (shape == Shapes.Save)
				return "flowChartInternalStorage";
			if (shape == Shapes.InternalStorage)
				return "flowChartInternalStorage";
			if (shape == Shapes.DiskStorage)
				return "flowChartMagneticDisk";
			if (shape == Shapes.DirectAccessStorage)
				return "flowChartMagneticDrum";
			if (shape == Shapes.Collate)
				return "flowChartCollate";
			if (shape == Shapes.Tape)
				return "flowChartMagneticTape";
			if (shape == Shapes.Input)
				return "flowChartManualInput";
			if (shape == Shapes.ManualOperation)
				return "flowChartManualOperation";
			if (shape == Shapes.Merge)
				return "flowChartMerge";
			if (shape == Shapes.MultiDocument)
				return "flowChartMultidocument";
			if (shape == Shapes.OfflineStorage)
				return "flowChartOfflineStorage";
			if (shape == Shapes.OffpageReference)
				return "flowChartOffpageConnector";
			if (shape == Shapes.Procedure)
				return "flowChartPredefinedProcess";
			if (shape == Shapes.PunchedCard)
				return "flowChartPunchedCard";
			if (shape == Shapes.Sort)
				return "flowChartSort";
			if (shape == Shapes.Junction)
				return "flowChartSummingJunction";
			if (shape == Shapes.Terminator)
				return "flowChartTerminator";
			if (shape == Shapes.Heart)
				return "heart";
			if (shape == Shapes.Heptagon)
				return "heptagon";
			if (shape == Shapes.RightTriangle)
				return "rtTriangle";
			if (shape == Shapes.Star4Pointed)
				return "star4";
			if (shape == Shapes.Star5Pointed)
				return "star5";
			if (shape == Shapes.Star6Pointed)
				return "star6";
			if (shape == Shapes.Star7Pointed)
				return "star7";
			if (shape == Shapes.Star16Pointed)
				return "star16";
			if (shape == Shapes.Star24Pointed)
				return "star24";
			if (shape == Shapes.Star32Pointed)
				return "star32";
			if (shape == Shapes.Microform)
				return "wedgeEllipseCallout";
			return def;
		}

		private string GetTextAlignment(TextAlignment textAlignment)
		{
			// Justify and any other value fall back to "l".
			switch (textAlignment) {
				case TextAlignment.Left:
					return "l";
				case TextAlignment.Right:
					return "r";
				case TextAlignment.Center:
					return "ctr";
			}
			return "l";
		}

		private string GetTextAlignmentY(System.Windows.Media.AlignmentY alignmentY) {
			// Any value other than Top, Bottom or Center falls back to "t".
			switch (alignmentY) {
				case System.Windows.Media.AlignmentY.Top:
					return "t";
				case System.Windows.Media.AlignmentY.Bottom:
					return "b";
				case System.Windows.Media.AlignmentY.Center:
					return "ctr";
			}
			return "t";
		}

		#region XML Namespaces

		/// <summary>
		/// drawingMl qualifies geometry, line and paint elements, and p14 qualifies the PData shape
		/// tree. ct, rel and rid qualify content-type overrides, package relationships, and the
		/// officeDocument relationship id attribute.
		/// </summary>
		static System.Xml.Linq.XNamespace drawingMl = "http://schemas.openxmlformats.org/drawingml/2006/main";
		static System.Xml.Linq.XNamespace p14 = "http://schemas.microsoft.com/office/powerpoint/2010/main";
		static System.Xml.Linq.XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
		static System.Xml.Linq.XNamespace rel = "http://schemas.openxmlformats.org/package/2006/relationships";
		static System.Xml.Linq.XNamespace rid = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		/// <summary>
		/// These define the cell grid WritePData assumes: each row is 15 points high and each
		/// column 48 points wide.
		/// </summary>
		static double lineInPoints = 15;
		static double columnInPoints = 48;
		/// <summary>
		/// There are 914400 EMU per inch, which ConvertToEMU divides by 72 points per inch.
		/// </summary>
		static double inchInEmu = 914400;

		#endregion
	}
}
