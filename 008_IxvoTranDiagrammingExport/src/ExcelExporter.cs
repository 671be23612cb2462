/*
 * Writes diagrams into a workbook package built from a template embedded in the assembly. Each
 * Export overload extracts its template into a fresh temporary folder. It then clears the Pages
 * element of the embedded drawing part, fills it through WriteDiagram, zips the folder into the
 * destination stream and deletes the folder. The document overload does this once per page: it
 * clones the drawing part and the first sheet's relationship file for every page and patches
 * relationship and workbook XML by plain text replacement. WriteDiagram turns each item into a
 * cell-anchored shape, taking geometry, line, color and text settings from small mapping helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Drawing;
using System.Globalization;

using IxvoTran.Zip;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Common;

namespace IxvoTran.Diagramming.Export
{
    /// <summary>
    /// Exports a Diagram to a Microsoft Excel workbook.
    /// </summary>
    /// <remarks>
    /// <para>For diagram documents the exported workbook will contain a page/worksheet
    /// for each diagram page.</para>
    /// </remarks>
    public class ExcelExporter
    {
		/// <summary>
		/// Namespace used for the shape-level elements that WriteDiagram emits; the xfrm, prstGeom,
		/// ln and style-reference children use xXmlns instead.
		/// </summary>
		private static XNamespace xDrawingML = "http://schemas.openxmlformats.org/drawingml/2006/main";
		/// <summary>
		/// Namespace used to find the template's Pages element and for most generated element
		/// names, such as Shapes, From, To and spPr.
		/// </summary>
		private static XNamespace xXmlns = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

		/// <summary>
		/// Cell size in points assumed when turning a position into a cell anchor; positions are
		/// divided by these values to get the row and column.
		/// </summary>
		private static double rowHeight = 15;
        private static double colWidth = 48;
        /// <summary>
        /// Multiplier applied by DeterminePart after a point value is divided by 72.
        /// </summary>
        private static double emuInPoint = 914400;

		/// <summary>
		/// Initializes an instance of the <see cref="ExcelExporter"/> class.
		/// </summary>
        public ExcelExporter()
        {
        }

        /// <summary>
        /// Exports a diagram to a file.
        /// </summary>
        /// <param name="diagram">The diagram to export.</param>
        /// <param name="filePath">The output file.</param>
        public void Export(Diagram diagram, string filePath)
        {
			// File.Create overwrites any existing file, and the stream is disposed once the export
			// returns or throws.
			using (FileStream stream = File.Create(filePath))
                Export(diagram, stream);
        }

        /// <summary>
        /// Exports a diagram to a destination stream.
        /// </summary>
        /// <param name="diagram">The diagram to export.</param>
        /// <param name="stream">The destination stream.</param>
        public void Export(Diagram diagram, Stream stream)
        {
            // Everything is built in a fresh temporary folder that is zipped into the stream and
            // then removed, also when an exception is thrown.
            string template = CreateTempFolder();
            try
            {

			// The single-diagram template is read from a manifest resource and extracted into the
			// temporary folder; Close sits in finally so it runs even if extraction throws.
			using (Stream template_stream =
                    GetType().Assembly.GetManifestResourceStream(
                        "IxvoTran.Diagramming.Export.Templates.ExcelTemplate.xlsx")
                  )
            {
                Archive a = Archive.Open(template_stream);
                try
                {
                    a.ExtractAll(template);
                }
                finally
                {
                    a.Close();
                }
            }

			// The embedded drawing part inside the extracted template is rewritten in place and
			// packed again below.
			string drawFile = Path.Combine(template, "embeddings/drawing.vdx");
            XDocument xmlTemplate = null;

			using (FileStream fs = File.Open(drawFile, FileMode.Open, FileAccess.ReadWrite))
            {
				// Setting XmlResolver to null stops external resources from being resolved, and
				// entity expansion is capped at 10,000,000 characters.
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.MaxCharactersFromEntities = 10000000;
				settings.XmlResolver = null;
				using (XmlReader source = XmlReader.Create(fs, settings))
                    xmlTemplate = XDocument.Load(source);
            }

			if(xmlTemplate != null)
			{
                // Element on an XDocument looks only at the root, so the template's root must be
                // Pages in the xXmlns namespace; its existing children are removed before the
                // diagram is written.
                XElement pages = xmlTemplate.Element(xXmlns + "Pages");
                pages.RemoveNodes();

				WriteDiagram(diagram, pages);
				xmlTemplate.Save(drawFile);
			}

            // The whole working folder, with the rewritten drawing, is packed into the destination
            // stream; Close is in finally so it runs even if AddFolder throws.
            Archive arch = Archive.Create(stream);
            try
            {
                arch.AddFolder("", template);
            }
            finally
            {
                arch.Close();
            }
            }
            finally
            {
                Directory.Delete(template, true);
            }
        }

		/// <summary>
		/// Exports a diagram document to a file.
		/// </summary>
		/// <param name="document">The diagram document to export.</param>
		/// <param name="filePath">The output file.</param>
		public void Export(DiagramDocument document, string filePath)
        {
            using (FileStream stream = File.Create(filePath))
                Export(document, stream);
        }

        /// <summary>
        /// Exports a diagram document to a destination stream.
        /// </summary>
        /// <param name="document">The diagram document to export.</param>
        /// <param name="stream">The destination stream.</param>
        public void Export(DiagramDocument document, Stream stream)
        {
            // Fails before any temporary folder is created when there is nothing to export.
            if (document == null || document.Pages.Count == 0)
                throw new ArgumentException("DiagramDocument is empty or null");

            string template = CreateTempFolder();
            try
            {

            // The multi-page template is extracted the same way as the single-diagram one.
            using (Stream template_stream =
                    GetType().Assembly.GetManifestResourceStream(
                        "IxvoTran.Diagramming.Export.Templates.ExcelTemplateMultiPages.xlsx")
                  )
            {
                Archive a = Archive.Open(template_stream);
                try
                {
                    a.ExtractAll(template);
                }
                finally
                {
                    a.Close();
                }
            }

            string drawFile = Path.Combine(template, "embeddings/drawing1.vdx");
            string movedDrawFile = Path.Combine(template, "embeddings/drawing.vdx");

            // drawing1.vdx is renamed to drawing.vdx as a master copy, so the loop can recreate
            // drawing1.vdx for the first page just like every other page.
            File.Move(drawFile, movedDrawFile);

			// Each page gets its own copy of the master drawing, numbered from 1, e.g. page index
			// 2 is written to drawing3.vdx.
			for (int i = 0; i < document.Pages.Count; i++)
			{
                drawFile = string.Format(CultureInfo.InvariantCulture, "embeddings/drawing{0}.vdx", i + 1);
                drawFile = Path.Combine(template, drawFile);

				File.Copy(movedDrawFile, drawFile);

				XDocument xmlTemplate = null;
				using (FileStream fs = File.Open(drawFile, FileMode.Open, FileAccess.ReadWrite))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.MaxCharactersFromEntities = 10000000;
					settings.XmlResolver = null;
					using (XmlReader source = XmlReader.Create(fs, settings))
						xmlTemplate = XDocument.Load(source);
                }

				if(xmlTemplate != null)
				{
				    XElement pages = xmlTemplate.Element(xXmlns + "Pages");
				    pages.RemoveNodes();

					WriteDiagram(document.Pages[i], pages);
					xmlTemplate.Save(drawFile);
				}
            }
            
            // The master is removed so that only the per-page drawings end up in the package.
            File.Delete(movedDrawFile);

            //create page links
            string backUrl = "xl/worksheets/_rels/sheet1.xml.rels";
            // The first sheet's relationship file serves as the master for every page's
            // relationship file.
            backUrl = Path.Combine(template, backUrl);

            //prepare drawings and rels of worksheets containing the pages
            string rel_string = "<Relationship Id=\"rId{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/package\" Target=\"/xl/embeddings/drawing{1}.vdx\"/>";
            // Collects one package relationship per page; it later replaces the single drawing1
            // relationship in sheet2's relationship file.
            string worksheetNavigation = String.Empty;         

            movedDrawFile = Path.Combine(template, "xl/worksheets/_rels/sheet.xml.rels");
            // Renaming frees sheet1.xml.rels so that the loop can recreate it as a copy, like the
            // other pages.
            File.Move(backUrl, movedDrawFile);

            string notationFile = "xl/notations/notation1.xml";

            for (int i = 0; i < document.Pages.Count; i++) 
            {
                drawFile = string.Format(CultureInfo.InvariantCulture, "xl/worksheets/_rels/sheet{0}.xml.rels", i + 1);
                drawFile = Path.Combine(template, drawFile);

                File.Copy(movedDrawFile, drawFile);
                // The first sheet's copy has its reference to the generic drawing part stripped
                // out; each later sheet's copy points it at that page's own drawing.
                string navigateTo = i > 0 ? string.Format(CultureInfo.InvariantCulture, "../embeddings/drawing{0}.vdx\"", i + 1) : "";
                // The search text includes the closing quote so that only a complete Target value
                // matches; for later pages the replacement supplies its own quote.
                ReplaceFileText(drawFile, "../embeddings/drawing.vdx\"", navigateTo);

                // Relationship IDs start at 11, e.g. page index 0 gives rId11 targeting
                // drawing1.vdx and index 2 gives rId13 targeting drawing3.vdx.
                worksheetNavigation += string.Format(CultureInfo.InvariantCulture, rel_string, 11 + i, 1 + i);
            }

            string nav1 = string.Format(CultureInfo.InvariantCulture, rel_string, 1, 1);
            string navFile = "xl/worksheets/_rels/sheet2.xml.rels";
            navFile = Path.Combine(template, navFile);

            // The rId1 relationship to drawing1.vdx in sheet2's relationship file is swapped for
            // the whole list built above.
            ReplaceFileText(navFile, nav1, worksheetNavigation);

            // Each sheet element uses the page position as sheetId and the same rId numbering as
            // the relationships above, offset by 11.
            string workbookNavigation = "<sheet name=\"{0}\" sheetId=\"{1}\" r:id=\"rId{2}\"/>";

            string workbookString = String.Empty;
            string wsModified;
            
            for (int i = 0; i < document.Pages.Count; i++)
            {
                wsModified = document.Pages[i].Title;

                // An untitled page falls back to a generated name, e.g. the third page becomes
                // "Sheet3" with sheetId 3 and r:id rId13.
                if (String.IsNullOrEmpty(wsModified))
                    wsModified = "Sheet" + (i + 1).ToString();

                // Titles are escaped so that characters such as &, <, > and quotes do not break
                // the workbook XML.
                workbookString += string.Format(CultureInfo.InvariantCulture, workbookNavigation, System.Security.SecurityElement.Escape(wsModified), i + 1, i + 11);
            }

            string workbookFile = "xl/workbook.xml";
            workbookFile = Path.Combine(template, workbookFile);

            // Every occurrence of the notationFile path in workbook.xml is replaced by the sheet
            // elements; if the path is absent, the file is written back unchanged.
            ReplaceFileText(workbookFile, notationFile, workbookString);

            // With more than one page, entries for rId2 onward are appended after the existing
            // rId1 sheet and notation entries, e.g. three pages yield rId1, rId2 and rId3 for
            // each.
            if (document.Pages.Count > 1)
            {
                string firstSheet = "<sheet r:id=\"rId1\"/>";
                workbookNavigation = "<sheet r:id=\"rId{0}\"/>";
                string firstNotation = "<notation r:id=\"rId1\"/>";
                string notNav = "<notation r:id=\"rId{0}\"/>";

                string workbookString1 = firstSheet;
                string notationString1 = firstNotation;

                for (int i = 1; i < document.Pages.Count; i++)
                {
                    workbookString1 += string.Format(CultureInfo.InvariantCulture, workbookNavigation, i + 1);
                    notationString1 += string.Format(CultureInfo.InvariantCulture, notNav, i + 1);
                }

                workbookFile = ("xl/_rels/workbook.xml.rels");
                workbookFile = Path.Combine(template, workbookFile);

                // Both replacements operate on workbook.xml.rels, and each reads and rewrites the
                // whole file.
                ReplaceFileText(workbookFile, firstSheet, workbookString1);
                ReplaceFileText(workbookFile, firstNotation, notationString1);
            }

            // Removes the renamed sheet.xml.rels master so that only the per-page relationship
            // files are packaged.
            File.Delete(movedDrawFile);

            Archive arch = Archive.Create(stream);
            try
            {
                arch.AddFolder("", template);
            }
            finally
            {
                arch.Close();
            }
            }
            finally
            {
                Directory.Delete(template, true);
            }
        }

        // writes the diagram items as drawing shapes anchored to worksheet cells
        private void WriteDiagram(Diagram diagram, XElement templateXml)
        {
            // Items are written in diagram.Items order, each as its own Shapes element under
            // Pages; GetItemId relies on that same order, so shape IDs and connection references
            // agree.
            foreach (DiagramItem di in diagram.Items)
            {
				DiagramNode node = di as DiagramNode;
				DiagramLink link = di as DiagramLink;

				XElement shapeXml = new XElement(xXmlns + "Shapes");
				templateXml.Add(shapeXml);

				RectangleF ibn = di.GetBounds();
                // A link's bounds are replaced by the box spanned by its two end points, so the
                // anchor covers only the straight span between them; the direction is recorded
                // later by the flip flags.
                if (link != null)
                {
					PointF sp = link.StartPoint;
                    PointF ep = link.EndPoint;

					float left = Math.Min(sp.X, ep.X);
					float right = Math.Max(sp.X, ep.X);
					float top = Math.Min(sp.Y, ep.Y);
					float bottom = Math.Max(sp.Y, ep.Y);
					ibn = RectangleF.FromLTRB(left, top, right, bottom);
				}

				// Bounds are converted from the diagram's measure unit to points before the cell
				// arithmetic.
				double boundLeft = diagram.MeasureUnit.Convert(ibn.Left, MeasureUnit.Point, null);
				double boundTop = diagram.MeasureUnit.Convert(ibn.Top, MeasureUnit.Point, null);
				double boundRight = diagram.MeasureUnit.Convert(ibn.Right, MeasureUnit.Point, null);
				double boundBottom = diagram.MeasureUnit.Convert(ibn.Bottom, MeasureUnit.Point, null);

				// determine what cell the shape start at
				int position = (int)Math.Floor(boundLeft / colWidth);
				// The column is the whole number of 48-point columns and the offset is the
				// remainder in EMU, e.g. left 100 gives column 2 and remainder 4, so the offset is
				// 4/72*914400 = 50800; a negative coordinate gives a negative column and offset,
				// because % keeps the dividend's sign.
				int colsub = (int)Math.Floor(DeterminePart(boundLeft % colWidth));

				int rowSub = (int)Math.Floor(boundTop / rowHeight);
				// Rows work the same way with 15-point rows, e.g. top 40 gives row 2 (40/15 =
				// 2.67) and remainder 10, so the offset is 127000.
				int rowsub = (int)Math.Floor(DeterminePart(boundTop % rowHeight));

				XElement startRefX = new XElement(xXmlns + "From");
				startRefX.Add(new XElement(xXmlns + "col", position));
				startRefX.Add(new XElement(xXmlns + "colOff", colsub));
				startRefX.Add(new XElement(xXmlns + "row", rowSub));
				startRefX.Add(new XElement(xXmlns + "rowOff", rowsub));
				shapeXml.Add(startRefX);

				// determine what cell the shape ends in
				position = (int)Math.Floor(boundRight / colWidth);
				// The end anchor applies the same arithmetic to the right and bottom edges.
				colsub = (int)Math.Floor(DeterminePart(boundRight % colWidth));

				rowSub = (int)Math.Floor(boundBottom / rowHeight);
				rowsub = (int)Math.Floor(DeterminePart(boundBottom % rowHeight));

				XElement endRefX = new XElement(xXmlns + "To");
				endRefX.Add(new XElement(xXmlns + "col", position));
				endRefX.Add(new XElement(xXmlns + "colOff", colsub));
				endRefX.Add(new XElement(xXmlns + "row", rowSub));
				endRefX.Add(new XElement(xXmlns + "rowOff", rowsub));
				shapeXml.Add(endRefX);

				// Anything that is not a DiagramNode takes the connector branch here and in the
				// checks below.
				XElement shapeTypeRef = node == null ? new XElement(xXmlns + "NonVisualConnectorShapeProperties") :
                    new XElement(xXmlns + "NonVisualShapeProperties");
						
				XElement shapeProprs =  node == null ? new XElement(xXmlns + "NonVisualConnectorShapeDrawingProps") :
                    new XElement(xXmlns + "NonVisualShapePeoperties");
						
				shapeTypeRef.Add(shapeProprs);

				XElement idAttribute = new XElement(xXmlns + "cNvPr");
				// The ID is the item's position in diagram.Items plus 2; the connection elements
				// below use the same formula, so they refer to the attached shapes' IDs.
				int itemID = GetItemId(diagram, di);
				idAttribute.SetAttributeValue("ID", itemID);

				if(node != null)
				{
					idAttribute.SetAttributeValue("name", String.Format("Shape {0}", itemID));
				}
				else
				{
					idAttribute.SetAttributeValue("name", String.Format("Dynamic Connector {0}", itemID));
				}

				shapeProprs.Add(idAttribute);

				if (node != null)
					shapeProprs.Add(new XElement(xXmlns + "cNvSpPr"));
				else
				{
					XElement cNvCxnSpPrAttribute = new XElement(xXmlns + "cNvCxnSpPr");

					// Start and end connections are written only for link ends attached to an
					// item; idx is the side of that item's bounds closest to the link end.
					if (link.Origin != null)
					{
						XElement startConnection = new XElement(xDrawingML + "stCxn");
						startConnection.SetAttributeValue("ID", GetItemId(diagram, link.Origin));
						startConnection.SetAttributeValue("idx", GetConnectionIndex(link.Origin.Bounds, link.StartPoint));
						cNvCxnSpPrAttribute.Add(startConnection);
					}

					if (link.Destination != null)
					{
						XElement endConnection = new XElement(xDrawingML + "endCxn");
						endConnection.SetAttributeValue("ID", GetItemId(diagram, link.Destination));
						endConnection.SetAttributeValue("idx", GetConnectionIndex(link.Destination.Bounds, link.EndPoint));
						cNvCxnSpPrAttribute.Add(endConnection);
					}

					shapeProprs.Add(cNvCxnSpPrAttribute);
				}

				shapeXml.Add(shapeTypeRef);

				XElement hwStarter = new XElement(xXmlns + "spPr");
				shapeTypeRef.Add(hwStarter);

				XElement widthHeightRef = new XElement(xDrawingML + "xfrm");

				// The angle is scaled by 60000 and truncated, e.g. 45 becomes 2700000; an angle of
				// zero writes no rot attribute.
				if (node != null && Math.Abs(node.RotationAngle) > 0)
                    widthHeightRef.SetAttributeValue("rot", (int)(node.RotationAngle * 60000));

				if (link != null)
				{
					// The anchor box is always ordered left to right and top to bottom, so these
					// flags keep a link that runs leftward or upward pointing the right way.
					bool flipH = false; bool flipV = false;

					if(link.EndPoint.X < link.StartPoint.X)
					     flipH = true;

					if(link.EndPoint.Y < link.StartPoint.Y)
					     flipV = true;

					if(flipH)
					    widthHeightRef.SetAttributeValue("flipH", 1);

					if(flipV)
					    widthHeightRef.SetAttributeValue("flipV", 1);
				}
				hwStarter.Add(widthHeightRef);

				string shapeType = String.Empty;
				// A node whose shape has no mapping falls back to "rect".
				if (node != null)
				    shapeType = MapShapeToOOXML(GetNodeShape(node), "rect");
				else
				    shapeType = MapLinkToOOXML(link.Shape);

				XElement prstGeomAttribute = new XElement(xDrawingML + "prstGeom", new XAttribute("prst", shapeType));
				prstGeomAttribute.Add(new XElement(xDrawingML + "avLst"));
				hwStarter.Add(prstGeomAttribute);

				if (link != null)
				{
					// An ln element is written only when there is content for it: a head shape, a
					// base shape or a nonzero pen width.
					bool hasArrowHeads = link.HeadShape != null || link.BaseShape != null;
					bool hasPenWidth = link.EffectivePen.Width != 0;

					if (hasArrowHeads || hasPenWidth)
					{
						XElement linePropertyAttribute = new XElement(xDrawingML + "ln");

						if (hasPenWidth)
						{
							// The pen width is converted to points and then to EMU, e.g. 1 point
							// gives 12700.
							int lineWidth = (int)MeasureToEmu(diagram.MeasureUnit, link.EffectivePen.Width);
							linePropertyAttribute.SetAttributeValue("w", lineWidth);
						}

						if(link.HeadShape != null)
						{
							XElement headAttribute = new XElement(xDrawingML + "mine");
							headAttribute.SetAttributeValue("type", MapArrowHeadShape(link.HeadShape));
							linePropertyAttribute.Add(headAttribute);
						}

						if(link.BaseShape != null)
                        {
                            XElement baseAttribute = new XElement(xDrawingML + "myStop");
                            baseAttribute.SetAttributeValue("type", MapArrowHeadShape(link.BaseShape));
                            linePropertyAttribute.Add(baseAttribute);
                        }

						hwStarter.Add(linePropertyAttribute);
					}
				}

				// The stroke color comes from the pen's brush when it has one, otherwise from the
				// pen color; fill and text fall back to white and black when the brush is neither
				// solid nor a linear gradient.
				string strokeColor = (di.EffectivePen.Brush != null) ? MapBrushToOOXML(di.EffectivePen.Brush, "000000") : MapColorToOOXML(di.EffectivePen.Color);
                string fillColor = MapBrushToOOXML(di.EffectiveBrush, "FFFFFF");
				string textColor = MapBrushToOOXML(di.EffectiveTextBrush, "000000");
                Font font = di.EffectiveFont;

				// The style references use fixed indexes and carry the computed hex colors as
				// their color values.
				XElement styleAttribute = new XElement(xXmlns + "style");
				XElement lnRefAttribute = new XElement(xDrawingML + "lnRef", new XAttribute("idx", "0"));
				lnRefAttribute.Add(new XElement(xDrawingML + "schemeClr", new XAttribute("val", strokeColor)));
				styleAttribute.Add(lnRefAttribute);

				XElement fillRefAttribute = new XElement(xDrawingML + "fillRef", new XAttribute("idx", "1"));
				fillRefAttribute.Add(new XElement(xDrawingML + "schemeClr", new XAttribute("val", fillColor)));
				styleAttribute.Add(fillRefAttribute);

				XElement effectAttribute = new XElement(xDrawingML + "effectRef", new XAttribute("idx", "0"));
				styleAttribute.Add(effectAttribute);

				XElement fontRefAttribute = new XElement(xDrawingML + "fontRef", new XAttribute("idx", "minor"));
				fontRefAttribute.Add(new XElement(xDrawingML + "schemeClr", new XAttribute("val", textColor)));
				styleAttribute.Add(fontRefAttribute);
				shapeTypeRef.Add(styleAttribute);

				if (node != null)
				{
					// Text alignment comes from the node's string format: LineAlignment sets the
					// vertical anchor and Alignment sets the paragraph alignment.
					StringFormat format = NodeStrigFormat(node);

                    XElement txAttribute = new XElement(xXmlns + "txBody");
					// Left and right insets are fixed values, whatever the node's size.
					txAttribute.Add(new XElement(xDrawingML + "bodyPr", new XAttribute("lIns", "27432"),
                        new XAttribute("rIns", "27432"), new XAttribute("rtlCol", "0"), new XAttribute("anchor", MapStringAlignmentVertical(format.LineAlignment))));

					XElement pAttribute = new XElement(xDrawingML + "p");
					pAttribute.Add(new XElement(xDrawingML + "pPr", new XAttribute("algn", MapStringAlignmentHorizontal(format.Alignment))));

					XElement rAttribute = new XElement(xDrawingML + "r");
					XElement rPrAttribute = new XElement(xDrawingML + "rPr");
					// The size is in hundredths of a point, e.g. a 10.5-point font gives 1050
					// after truncation.
					rPrAttribute.Add(new XAttribute("sz", (int)(MeasurePointToPoints(diagram, font) * 100)));

					if(font.Bold)
                        rPrAttribute.Add(new XAttribute("b", 1));

                    if(font.Italic)
                        rPrAttribute.Add(new XAttribute("i", 1));

                    if(font.Strikeout)
                        rPrAttribute.Add(new XAttribute("strike", 1));

                    if(font.Underline)
                        rPrAttribute.Add(new XAttribute("u", 1));

					rAttribute.Add(rPrAttribute);

					// The whole text goes into a single run, so every character shares the one set
					// of font attributes above.
					string textString = node.Text;

					rAttribute.Add(new XElement(xDrawingML + "t", textString));
					pAttribute.Add(rAttribute);

					txAttribute.Add(pAttribute);
					shapeTypeRef.Add(txAttribute);
				}

				shapeXml.Add(new XElement(xXmlns + "extLst"));
            }
        }

        /// <summary>
        /// Only a ShapeNode carries its own shape; any other node is treated as a rectangle.
        /// </summary>
        Shape GetNodeShape(DiagramNode node)
		{
		    ShapeNode shapeNode = node as ShapeNode;
		    if (shapeNode != null)
		        return shapeNode.Shape;

		    return Shapes.Rectangle;
		}

		/// <summary>
		/// A ShapeNode supplies its own text format; any other node uses the generic default
		/// format.
		/// </summary>
		StringFormat NodeStrigFormat(DiagramNode node)
        {
            ShapeNode shapeNode = node as ShapeNode;
            if (shapeNode != null)
                return shapeNode.TextFormat;

            return StringFormat.GenericDefault;
        }

        /// <summary>
        /// Reads the whole file, replaces every occurrence of current, and writes the result back
        /// with StreamWriter's default encoding; the file is rewritten even when nothing matched.
        /// </summary>
        void ReplaceFileText(string filename, string current, string newContent)
        {
			StreamReader reader = new StreamReader(filename);
            string content = reader.ReadToEnd();
            reader.Close();

            content = content.Replace(current, newContent);
            StreamWriter writer = new StreamWriter(filename, false);
            writer.Write(content);
            writer.Close();
        }

        /// <summary>
        /// A random name under the system temp path gives each export its own working folder, which
        /// the callers delete in finally.
        /// </summary>
        string CreateTempFolder()
        {
            string template =
                Path.Combine(
                    Path.GetTempPath(),
                    Path.GetRandomFileName());

            Directory.CreateDirectory(template);
            return template;
        }

        /// <summary>
        /// IDs start at 2 for the first item; an item not found in Items gets 1, because IndexOf
        /// returns -1.
        /// </summary>
        int GetItemId(Diagram diagram, DiagramItem item)
        {
            return 2 + diagram.Items.IndexOf(item);
        }

        double MeasurePointToPoints(Diagram diagram, Font font)
        {
            // A World-unit font size is read in the diagram's own measure unit and converted; any
            // other unit uses the size already expressed in points.
            if (font.Unit == GraphicsUnit.World)
                return diagram.MeasureUnit.Convert(font.Size, MeasureUnit.Point, null);
            else
                return font.SizeInPoints;
        }

        /// <summary>
        /// Returns "0", "1", "2" or "3" for the top, left, bottom or right midpoint of bounds,
        /// whichever is closest to point by squared distance.
        /// </summary>
        string GetConnectionIndex(RectangleF bounds, PointF point)
        {
            float top = DistanceSquared(point, bounds.X + bounds.Width / 2, bounds.Top);
            float bottom = DistanceSquared(point, bounds.X + bounds.Width / 2, bounds.Bottom);
            float left = DistanceSquared(point, bounds.Left, bounds.Y + bounds.Height / 2);
            float right = DistanceSquared(point, bounds.Right, bounds.Y + bounds.Height / 2);

            // Distances are dictionary keys, so equal distances collapse into one entry and the
            // side assigned later wins, e.g. in a 100x50 box at the origin, point (50,0) has equal
            // left and right distances of 3125, but top at 0 is still chosen.
            Dictionary<float, string> sides = new Dictionary<float, string>
            {
                [top] = "0",
                [left] = "1",
                [bottom] = "2",
                [right] = "3"
            };

            return sides.OrderBy(side => side.Key).FirstOrDefault().Value;
        }

        float DistanceSquared(PointF point, float x, float y)
        {
            // Squared distance avoids a square root and gives the same ordering.
            return (float)(Math.Pow(point.X - x, 2) + Math.Pow(point.Y - y, 2));
        }

        /// <summary>
        /// Converts a length in the given unit to points, then to EMU through DeterminePart.
        /// </summary>
        double MeasureToEmu(MeasureUnit unit, double value)
        {
            double points = unit.Convert(value, MeasureUnit.Point, null);
            return DeterminePart(points);
        }

		double DeterminePart(double val)
        {
            // Divides points by 72 and multiplies by emuInPoint, e.g. 36 gives 457200.
            double f = val / 72 * emuInPoint;
            return f;
        }

		string MapBrushToOOXML(IxvoTran.Drawing.Brush brush, string def)
        {
            // A null brush matches neither cast and returns def.
            IxvoTran.Drawing.SolidBrush solid = brush as IxvoTran.Drawing.SolidBrush;
            if (solid != null)
                return MapColorToOOXML(solid.Color);

            IxvoTran.Drawing.LinearGradientBrush gradient = brush as IxvoTran.Drawing.LinearGradientBrush;
            if (gradient != null)
                return MapColorToOOXML(gradient.LinearColors[0]);

            return def;
        }

		string MapColorToOOXML(Color NodeShape)
        {
            // Alpha is dropped and each channel becomes two uppercase hex digits, e.g. (255,128,0)
            // gives "FF8000".
            return String.Format("{0:X2}{1:X2}{2:X2}", NodeShape.R, NodeShape.G, NodeShape.B);
        }

		/// <summary>
		/// Every link shape other than Bezier maps to polyline.
		/// </summary>
		string MapLinkToOOXML(LinkShape shape)
        {
            if (shape == LinkShape.Bezier)
                return "bezier";

            if (shape == LinkShape.Polyline || shape == LinkShape.Spline)
                return "polyline";

            return "polyline";
        }

		/// <summary>
		/// Compares against the predefined ArrowHeads members; any other shape gets "block", the
		/// same as Arrow.
		/// </summary>
		string MapArrowHeadShape(Shape shape)
        {
            if (shape == ArrowHeads.Arrow)
                return "block";

            if (shape == ArrowHeads.Rhombus)
                return "diamond";

            if (shape == ArrowHeads.Circle)
                return "ellipse";

            if (shape == ArrowHeads.BowArrow)
                return "openarrow";

            if (shape == ArrowHeads.Triangle)
                return "triangle";

            return "block";
        }

		/// <summary>
		/// The final return covers values outside the three enum members.
		/// </summary>
		string MapStringAlignmentHorizontal(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Near: return "l";
                case StringAlignment.Center: return "ctr";
                case StringAlignment.Far: return "r";
            }

            return "l";
        }

		/// <summary>
		/// Same pattern as the horizontal mapping, with top as the fallback.
		/// </summary>
		string MapStringAlignmentVertical(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Near: return "t";
                case StringAlignment.Center: return "ctr";
                case StringAlignment.Far: return "b";
            }

            return "t";
        }

		/// <summary>
		/// Compares against the predefined Shapes members; Decision and Decision2 share "diamond",
		/// Save and InternalStorage share one result, and anything else returns def.
		/// </summary>
		string MapShapeToOOXML(Shape NodeShape, string def)
        {
            if (NodeShape == Shapes.Cylinder)
                return "can";

            if (NodeShape == Shapes.Cloud)
                return "cloud";

            if (NodeShape == Shapes.Cube)
                return "cub";

            if (NodeShape == Shapes.Decagon)
                return "decagon";

            if (NodeShape == Shapes.Decision || NodeShape == Shapes.Decision2)
                return "diamond";

            if (NodeShape == Shapes.Donut)
                return "donut";

            if (NodeShape == Shapes.Ellipse)
                return "ellipse";

            if (NodeShape == Shapes.RoundRect)
                return "round2SameRect";

            if (NodeShape == Shapes.Delay)
                return "delayedDecision";

            if (NodeShape == Shapes.Display)
                return "flowChartDisplay";

            if (NodeShape == Shapes.Document)
                return "flowChartDocument";

            if (NodeShape == Shapes.Alternative)
				return "flowChartAlternateProcess";
				
			if (NodeShape == Shapes.Save)
                return "flowChartInternalStorage";

            if (NodeShape == Shapes.InternalStorage)
                return "flowChartInternalStorage";

            if (NodeShape == Shapes.DiskStorage)
                return "flowChartMagneticDisk";
            
            if (NodeShape == Shapes.DirectAccessStorage)
                return "flowChartMagneticDrum";
            
            if (NodeShape == Shapes.Collate)
                return "flowChartCollate";
            
            if (NodeShape == Shapes.Tape)
                return "flowChartMagneticTape";
            
            if (NodeShape == Shapes.Input)
                return "flowChartInputOutput";

            if (NodeShape == Shapes.ManualOperation)
                return "flowChartManualOperation";

            if (NodeShape == Shapes.Merge)
                return "flowChartMerge";

            if (NodeShape == Shapes.MultiDocument)
                return "flowChartMultidocument";

            if (NodeShape == Shapes.OfflineStorage)
                return "flowChartOfflineStorage";

            if (NodeShape == Shapes.OffpageReference)
                return "flowChartOffpageConnector";

            if (NodeShape == Shapes.Procedure)
                return "flowChartPredefinedProcess";

            if (NodeShape == Shapes.PunchedCard)
                return "flowChartPunchedCard";

            if (NodeShape == Shapes.Sort)
                return "flowChartSort";

            if (NodeShape == Shapes.Junction)
                return "flowChartSummingJunction";

            if (NodeShape == Shapes.Terminator)
                return "flowChartTerminator";

            if (NodeShape == Shapes.Heart)
                return "heart";

            if (NodeShape == Shapes.Heptagon)
                return "heptagon";

            if (NodeShape == Shapes.RightTriangle)
                return "rtTriangle";

            if (NodeShape == Shapes.Star4Pointed)
                return "star4";

            if (NodeShape == Shapes.Star5Pointed)
                return "star5";

            if (NodeShape == Shapes.Star6Pointed)
                return "star6";

            if (NodeShape == Shapes.Star7Pointed)
                return "star7";

            if (NodeShape == Shapes.Star16Pointed)
                return "star16";

            if (NodeShape == Shapes.Star24Pointed)
                return "star24";

            if (NodeShape == Shapes.Star32Pointed)
                return "star32";

            if(NodeShape == Shapes.Microform)
				return "MicroformCaretUpMenu";
				
			return def;
        }
    }
}
