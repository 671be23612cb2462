/*
 * Builds an .xlsx workbook from diagrams by unpacking a workbook template embedded in the assembly
 * into a temporary folder, rewriting its parts and zipping the folder into the output stream. Each
 * diagram item becomes a DrawingML two-cell anchor whose cell position is computed from point
 * coordinates on a fixed cell grid. Nodes become preset shapes with text, and links become
 * connectors tied to the shapes they join. For a multi-page document, the template drawing and
 * worksheet are copied once per page, and the workbook, relationship and content type parts are
 * patched by plain text replacement, so those edits depend on the exact strings in the template.
 * The temporary folder is deleted in a finally block once packaging ends or fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using EFont = IxvoTran.Drawing.Font;
using PointF = Microsoft.Maui.Graphics.PointF;
using Rect = Microsoft.Maui.Graphics.Rect;
using EPoint = Microsoft.Maui.Graphics.Point;

namespace IxvoTran.Diagramming.Export
{
    /// <summary>
    /// Exports diagrams to Excel format.
    /// </summary>
    public class ExcelExporter
    {

        /// <summary>
        /// DrawingML main namespace, used for geometry, line, style and text elements such as xfrm,
        /// prstGeom, ln and p.
        /// </summary>
        static XNamespace drawingNS = "http://schemas.openxmlformats.org/drawingml/2006/main";

        /// <summary>
        /// Spreadsheet drawing namespace, which holds the wsDr root and the anchor, shape and style
        /// wrappers.
        /// </summary>
        static XNamespace spreadsheetNS = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";

        static double rowHeight = 15; // Excel rows are 15 points high by default

        static double columnWidth = 48; // Excel columns are 48 points wide by default

        /// <summary>
        /// English Metric Units per inch; divided by 72 in InchesToEmus, this gives 12700 EMUs per
        /// point.
        /// </summary>
        static double emuPerInch = 914400;

        /// <summary>
        /// Constructs an Excel exporter.
        /// </summary>
        public ExcelExporter()
        {
        }

        /// <summary>
        /// Exports the specified diagram to an Excel file.
        /// </summary>
        /// <param name="diagram">Diagram to export.</param>
        /// <param name="filePath">Path to the output file.</param>        
        public void Export(Diagram diagram, string filePath)
        {
            // File.Create truncates an existing file, and the using block closes it after the zip
            // has been written into it.
            using (FileStream fileStream = File.Create(filePath))
            {
                this.Export(diagram, fileStream);
            }
        }

        /// <summary>
        /// Exports the specified diagram to an Excel file.
        /// </summary>
        /// <param name="diagram">Diagram to export.</param>
        /// <param name="stream">Stream to output the data to.</param>        
        public void Export(Diagram diagram, Stream stream)
        {
            // The template is unpacked into this folder and zipped back up from it, so every part
            // written below lives here until the finally block removes it.
            string tempDir = CreateTempDir();
            try
            {
            // The embedded resource name must match exactly, or GetManifestResourceStream returns
            // null and no archive can be read.
            using (Stream template = GetType().Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Export.ExcelTemplate.xlsx"))
            {
                ZipArchive archive = new ZipArchive(template);
                // Extraction keeps the template's folder layout, so the drawing part is found at
                // xl/drawings/drawing1.xml.
                archive.ExtractToDirectory(tempDir);
            }

            string drawingPath = Path.Combine(tempDir, "xl", "drawings", "drawing1.xml");
            XDocument drawing = null;

            using (var file = File.Open(drawingPath, FileMode.Open, FileAccess.ReadWrite))
            {
                // Entity expansion is capped and the resolver is set to null, so loading the
                // drawing does not resolve external resources.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.MaxCharactersFromEntities = 10000000;
                settings.XmlResolver = null;

                using (var reader = XmlReader.Create(file, settings))
                {
                    drawing = XDocument.Load(reader);
                }
            }

            if (drawing != null)
            {
                // All template content under wsDr is dropped so that only this diagram's anchors
                // remain, while the root element and its namespace declarations are kept.
                XElement root = drawing.Element(spreadsheetNS + "wsDr");
                root.RemoveNodes();
                ExportDiagram(diagram, root);

                // The drawing is saved back over the extracted file before zipping, because the
                // archive is built from the folder contents.
                drawing.Save(drawingPath);
            }

            // The whole folder becomes the new package, including the template parts that were
            // left untouched.
            ZipFile.CreateFromDirectory(tempDir, stream);
            }
            finally
            {
                // The recursive delete runs even when export throws.
                Directory.Delete(tempDir, true);
            }
        }

        /// <summary>
        /// Exports the diagram pages to an Excel file.
        /// </summary>
        /// <param name="document">Document to export.</param>
        /// <param name="filePath">Path to the output file.</param>        
        public void Export(DiagramDocument document, string filePath)
        {
            using (FileStream fileStream = File.Create(filePath))
            {
                this.Export(document, fileStream);
            }
        }

        /// <summary>
        /// Exports the diagram pages to an Excel file.
        /// </summary>
        /// <param name="document">Document to export.</param>
        /// <param name="stream">Stream to output data to.</param>        
        public void Export(DiagramDocument document, Stream stream)
        {
            // Zero pages are rejected because the template's single sheet entry is replaced by one
            // entry per page, and an empty list would leave the workbook with no sheets.
            if (document == null || document.Pages.Count == 0)
                throw new ArgumentException("Document argument cannot be null or empty.");

            string tempDir = CreateTempDir();
            try
            {
            using (Stream template = GetType().Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Export.ExcelTemplate.xlsx"))
            {

                ZipArchive archive = new ZipArchive(template);
                archive.ExtractToDirectory(tempDir);
            }

            string drawingPath = Path.Combine(tempDir, "xl/drawings/drawing1.xml");
            string templatePath = Path.Combine(tempDir, "xl/drawings/drawing.xml");
            // The template drawing is renamed so that each page can get its own copy under the
            // drawingN.xml names, again starting at drawing1.xml.
            File.Move(drawingPath, templatePath);

            for (int p = 0; p < document.Pages.Count; p++)
            {
                // Page index p maps to drawing{p+1}.xml, so three pages give drawing1, drawing2
                // and drawing3.
                drawingPath = string.Format(CultureInfo.InvariantCulture, "xl/drawings/drawing{0}.xml", p + 1);
                drawingPath = Path.Combine(tempDir, drawingPath);
                
                // Each page starts from a fresh copy of the template, so content written for one
                // page never carries over to the next.
                File.Copy(templatePath, drawingPath);

                XDocument drawing = null;

                using (var file = File.Open(drawingPath, FileMode.Open, FileAccess.ReadWrite))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.MaxCharactersFromEntities = 10000000;
                    settings.XmlResolver = null;

                    using (var reader = XmlReader.Create(file, settings))
                    {
                        drawing = XDocument.Load(reader);
                    }
                }

                if (drawing != null)
                {
                    XElement root = drawing.Element(spreadsheetNS + "wsDr");
                    root.RemoveNodes();
                    // Each page's drawing is filled exactly as the single-diagram export fills its
                    // drawing.
                    ExportDiagram(document.Pages[p], root);

                    drawing.Save(drawingPath);
                }
            }

            // The renamed template copy is removed so that it is not packaged as an extra part.
            File.Delete(templatePath);

            //replace rid in sheet1 rels 
            string originalrel = "<Relationship Id=\"rId{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{1}.xml\"/>";
            // Collects one workbook relationship per page. The format string above is still
            // unformatted here and is only turned into the template's rId1 entry after the loop.
            string addrels = "";

            string spreadsheetPath = Path.Combine(tempDir, "xl/worksheets/sheet1.xml");
            string templateSpreadsheetPath = Path.Combine(tempDir, "xl/worksheets/sheet.xml");
            // Worksheets use the same rename-and-copy scheme as drawings: the template becomes
            // sheet.xml, and each page gets sheet{p+1}.xml.
            File.Move(spreadsheetPath, templateSpreadsheetPath);

            for (int p = 0; p < document.Pages.Count; p++)
            {
                spreadsheetPath = string.Format(CultureInfo.InvariantCulture, "xl/worksheets/sheet{0}.xml", p + 1);
                spreadsheetPath = Path.Combine(tempDir, spreadsheetPath);

                File.Copy(templateSpreadsheetPath, spreadsheetPath);

                // Removes the selected-tab marker from each copy; only text matching exactly,
                // including the trailing space, is removed.
                ReplaceText(spreadsheetPath, "tabSelected=\"1\" ", "");

                // Page 1 keeps the template's sheet1.xml.rels. Later pages copy that file and
                // repoint it at their own drawing.
                if (p > 0)
                {
                    string srcCopyPath = "xl/worksheets/_rels/sheet1.xml.rels";
                    string dstCopyPath = string.Format(CultureInfo.InvariantCulture, "xl/worksheets/_rels/sheet{0}.xml.rels", p + 1);

                    srcCopyPath = Path.Combine(tempDir, srcCopyPath);
                    dstCopyPath = Path.Combine(tempDir, dstCopyPath);
                    File.Copy(srcCopyPath, dstCopyPath);

                    string mask = string.Format(CultureInfo.InvariantCulture, "drawing{0}.xml", p + 1);
                                                        
                    // Plain text replacement: every occurrence of drawing1.xml in the copied
                    // relationships changes, so for p = 2 it becomes drawing3.xml.
                    ReplaceText(dstCopyPath, "drawing1.xml", mask);
                }

                // Sheet relationship ids are 11 + p, with target sheet{p+1}.xml, and the workbook
                // sheet entries below use the same p + 11 numbering, so the two must stay in step;
                // three pages give rId11 to rId13 for sheet1 to sheet3.
                addrels += string.Format(CultureInfo.InvariantCulture, originalrel, 11 + p, 1 + p);
            }
            // Only after the loop does the format string become the literal rId1/sheet1
            // relationship, which is the text searched for in the template.
            originalrel = string.Format(CultureInfo.InvariantCulture, originalrel, 1, 1);

            // replace first rel
            string relsPath = "xl/_rels/workbook.xml.rels";
            relsPath = Path.Combine(tempDir, relsPath);
            // Swaps the template's single worksheet relationship for all page relationships; if
            // the template text differs in any character, nothing is replaced.
            ReplaceText(relsPath, originalrel, addrels);
            
            // replace sheet def in workbook
            string origsheet = "<sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/>";
            // Sheet names come from page titles, sheetId is p + 1 and r:id is rId{p+11}, matching
            // the relationships written above.
            string sheetFormat = "<sheet name=\"{0}\" sheetId=\"{1}\" r:id=\"rId{2}\"/>";
            string addsheets = "";
            for (int p = 0; p < document.Pages.Count; p++)
            {
                var title = document.Pages[p].Title;
                // An untitled page falls back to Sheet{n}, with n counted from 1, so an untitled
                // third page becomes Sheet3.
                if (string.IsNullOrEmpty(title))
                    title = "Sheet" + (p + 1).ToString();

                // Titles are XML-escaped because they are spliced into workbook.xml as raw text.
                addsheets += string.Format(CultureInfo.InvariantCulture, sheetFormat, System.Security.SecurityElement.Escape(title), p + 1, p + 11);
            }

            string workbookPath = "xl/workbook.xml";
            workbookPath = Path.Combine(tempDir, workbookPath);
            // The single template sheet entry is swapped for the list of page sheets.
            ReplaceText(workbookPath, origsheet, addsheets);

            // Add content types
            if (document.Pages.Count > 1)
            {
                // These overrides are only needed with more than one page: the template already
                // declares sheet1 and drawing1, so the original override is kept and one override
                // per extra part is appended after it.
                string origsheetcontent = "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>";
                string addsheetscontent = "<Override PartName=\"/xl/worksheets/sheet{0}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>";
                string origdrawcontent = "<Override PartName=\"/xl/drawings/drawing1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.drawing+xml\"/>";
                string adddrawcontent = "<Override PartName=\"/xl/drawings/drawing{0}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.drawing+xml\"/>";
                string nameCONTENT_TYPES = origsheetcontent;
                string namedrawCONTENT_TYPES = origdrawcontent;

                // Starts at p = 1 because the first sheet and drawing are already declared; three
                // pages append sheet2, sheet3, drawing2 and drawing3.
                for (int p = 1; p < document.Pages.Count; p++)
                {
                    nameCONTENT_TYPES += string.Format(CultureInfo.InvariantCulture, addsheetscontent, p + 1);
                    namedrawCONTENT_TYPES += string.Format(CultureInfo.InvariantCulture, adddrawcontent, p + 1);
                }

                string nameCONTENT_TYPESpath = @"[Content_Types].xml";
                nameCONTENT_TYPESpath = Path.Combine(tempDir, nameCONTENT_TYPESpath);
                ReplaceText(nameCONTENT_TYPESpath, origsheetcontent, nameCONTENT_TYPES);
                ReplaceText(nameCONTENT_TYPESpath, origdrawcontent, namedrawCONTENT_TYPES);
            }

            // The renamed template worksheet is deleted last, after every page copy has been made
            // from it.
            File.Delete(templateSpreadsheetPath);

            ZipFile.CreateFromDirectory(tempDir, stream);
            }
            finally
            {
                Directory.Delete(tempDir, true);
            }
        }

        /// <summary>
        /// Appends one twoCellAnchor to wsDr per item, in diagram order, holding the from/to cell
        /// positions, the shape or connector, its style and, for nodes, its text.
        /// </summary>
        void ExportDiagram(Diagram diagram, XElement drawing)
        {
            foreach (DiagramItem item in diagram.Items)
            {
                // The node cast selects shape output below, and the link cast selects
                // connector-specific output.
                DiagramNode node = item as DiagramNode;
                DiagramLink link = item as DiagramLink;

                XElement anchor = new XElement(spreadsheetNS + "twoCellAnchor");
                // Children are added to the anchor in from, to, shape, clientData order, which is
                // the order the anchor schema expects.
                drawing.Add(anchor);

                Rect bounds = item.GetBounds();
                if (link != null)
                {
                    // A link's box is rebuilt from its two end points alone, so whichever end lies
                    // further left or higher sets the top-left corner.
                    EPoint start = link.StartPoint;
                    EPoint end = link.EndPoint;
                    double left = Math.Min(start.X, end.X);
                    double right = Math.Max(start.X, end.X);
                    double top = Math.Min(start.Y, end.Y);
                    double bottom = Math.Max(start.Y, end.Y);

                    bounds = Rect.FromLTRB(left, top, right, bottom);
                }

                // Coordinates are converted from the diagram's unit to points so that they can be
                // laid on the fixed, point-sized cell grid.
                double l = diagram.MeasureUnit.Convert(bounds.Left, MeasureUnit.Point, null);
                double t = diagram.MeasureUnit.Convert(bounds.Top, MeasureUnit.Point, null);
                double r = diagram.MeasureUnit.Convert(bounds.Right, MeasureUnit.Point, null);
                double b = diagram.MeasureUnit.Convert(bounds.Bottom, MeasureUnit.Point, null);
                
                // The column is floor(left / 48), and the offset is the remainder converted to
                // EMUs. For left = 100 pt and top = 40 pt, this gives column 2 with a 4 pt offset
                // of 50800 EMUs, and row 2 with a 10 pt offset of 127000 EMUs.
                int col = (int)Math.Floor(l / columnWidth);
                int colOff = (int)Math.Floor(InchesToEmus(l % columnWidth));
                int row = (int)Math.Floor(t / rowHeight);
                int rowOff = (int)Math.Floor(InchesToEmus(t % rowHeight));

                XElement from = new XElement(spreadsheetNS + "from");
                from.Add(new XElement(spreadsheetNS + "col", col));
                from.Add(new XElement(spreadsheetNS + "colOff", colOff));
                from.Add(new XElement(spreadsheetNS + "row", row));
                from.Add(new XElement(spreadsheetNS + "rowOff", rowOff));
                anchor.Add(from);

                // The bottom-right corner is mapped the same way into the to element.
                col = (int)Math.Floor(r / columnWidth);
                colOff = (int)Math.Floor(InchesToEmus(r % columnWidth));
                row = (int)Math.Floor(b / rowHeight);
                rowOff = (int)Math.Floor(InchesToEmus(b % rowHeight));

                XElement to = new XElement(spreadsheetNS + "to");
                to.Add(new XElement(spreadsheetNS + "col", col));
                to.Add(new XElement(spreadsheetNS + "colOff", colOff));
                to.Add(new XElement(spreadsheetNS + "row", row));
                to.Add(new XElement(spreadsheetNS + "rowOff", rowOff));
                anchor.Add(to);

                // Nodes become sp shapes with nvSpPr properties, and everything else becomes a
                // cxnSp connector with nvCxnSpPr.
                XElement shape = node != null ? new XElement(spreadsheetNS + "sp") : new XElement(spreadsheetNS + "cxnSp");
                XElement nvprops = node != null ? new XElement(spreadsheetNS + "nvSpPr") : new XElement(spreadsheetNS + "nvCxnSpPr");
                shape.Add(nvprops);

                XElement cnvprops = new XElement(spreadsheetNS + "cNvPr");
                // Ids are 2 plus the item's position in diagram.Items. Connectors call the same
                // method for their end shapes, so stCxn and endCxn ids match the shape ids.
                int idx = GetItemIndex(diagram, item);
                cnvprops.SetAttributeValue("id", idx);
                if (node != null)
                    cnvprops.SetAttributeValue("name", string.Format("Shape {0}", idx));
                else
                    cnvprops.SetAttributeValue("name", string.Format("Connector {0}", idx));
                
                nvprops.Add(cnvprops);

                if (node != null)
                    nvprops.Add(new XElement(spreadsheetNS + "cNvSpPr"));
                else
                {
                    XElement cnvConnSpProps = new XElement(spreadsheetNS + "cNvCxnSpPr");
                    // A connector is glued to a shape only when the link has an origin or
                    // destination; the site index is the side of that node's bounds nearest the
                    // link end.
                    if (link.Origin != null)
                    {
                        XElement stCxn = new XElement(drawingNS + "stCxn");
                        stCxn.SetAttributeValue("id", GetItemIndex(diagram, link.Origin));
                        stCxn.SetAttributeValue("idx", GetConnectionPointIndex(link.Origin.Bounds, (PointF)link.StartPoint));
                        cnvConnSpProps.Add(stCxn);
                    }

                    if (link.Destination != null)
                    {
                        XElement endCxn = new XElement(drawingNS + "endCxn");
                        endCxn.SetAttributeValue("id", GetItemIndex(diagram, link.Destination));
                        endCxn.SetAttributeValue("idx", GetConnectionPointIndex(link.Destination.Bounds, (PointF)link.EndPoint));
                        cnvConnSpProps.Add(endCxn);
                    }

                    nvprops.Add(cnvConnSpProps);                    
                }

                XElement shapeProps = new XElement(spreadsheetNS + "spPr");
                shape.Add(shapeProps);

                var xfrm = new XElement(drawingNS + "xfrm");
                // Rotation is written in 60000ths of a degree only when it is nonzero, so 45
                // degrees becomes 2700000.
                if (node != null && Math.Abs(node.RotationAngle) > 0)
                {
                    xfrm.SetAttributeValue("rot", (int)(node.RotationAngle * 60000));
                }

                if (link != null)
                {
                    var flipH = false;
                    var flipV = false;

                    // The connector is drawn inside the normalized anchor box, so the flips record
                    // its direction: an end left of the start sets flipH, and an end above the
                    // start sets flipV.
                    if (link.EndPoint.X < link.StartPoint.X)
                    {
                        flipH = true;
                    }

                    if (link.EndPoint.Y < link.StartPoint.Y)
                    {
                        flipV = true;
                    }

                    if (flipH)
                    {
                        xfrm.SetAttributeValue("flipH", "1");
                    }

                    if (flipV)
                    {
                        xfrm.SetAttributeValue("flipV", "1");
                    }
                }

                shapeProps.Add(xfrm);

                string shapeName;
                if (node != null)
                    shapeName = GetShapeName(GetNodeShape(node), "rect");
                else
                    shapeName = GetLinkShapeName(link.Shape);

                // The preset geometry with an empty adjustment list gives the shape its default
                // adjust values.
                var prstGeom = new XElement(drawingNS + "prstGeom", new XAttribute("prst", shapeName));
                prstGeom.Add(new XElement(drawingNS + "avLst"));
                shapeProps.Add(prstGeom);

                if (link != null)
                {
                    // A line element is written only when the link has an arrowhead or a nonzero
                    // pen width; otherwise the line comes from the style reference alone.
                    var hasHead = link.HeadShape != null || link.BaseShape != null;
                    var hasPen = item.EffectivePen.Width != 0;

                    if (hasHead || hasPen)
                    {
                        var lineProps = new XElement(drawingNS + "ln");

                        if (hasPen)
                        {
                            // Pen width is converted from diagram units to points, then to EMUs,
                            // and truncated, so 1 pt becomes 12700.
                            var width = (int)ToEmus(diagram.MeasureUnit, item.EffectivePen.Width);
                            lineProps.SetAttributeValue("w", width);
                        }

                        // The link's head sits at its end point, which DrawingML calls the tail
                        // end, while the base shape at the start point becomes the head end.
                        if (link.HeadShape != null)
                        {
                            var tailEnd = new XElement(drawingNS + "tailEnd");
                            tailEnd.SetAttributeValue("type", GetArrowName(link.HeadShape));
                            lineProps.Add(tailEnd);
                        }

                        if (link.BaseShape != null)
                        {
                            var headEnd = new XElement(drawingNS + "headEnd");
                            headEnd.SetAttributeValue("type", GetArrowName(link.BaseShape));
                            lineProps.Add(headEnd);
                        }

                        shapeProps.Add(lineProps);
                    }
                }

                // The style refers to theme entries by index (line style 2, fill style 1, no
                // effect, minor font), each paired with an explicit sRGB color.
                int fillRefIndex = 1;
                int lnRefIndex = 2;
                // Line color prefers the pen brush, which falls back to black for unsupported
                // brushes; when there is no brush, the pen color is used directly.
                string lnColor = item.EffectivePen.Brush != null ? GetColor(item.EffectivePen.Brush, "000000") : GetColor(item.EffectivePen.Color);

                // Fill falls back to white, and text to black, when their brush is neither solid
                // nor a linear gradient.
                string bgColor = GetColor(item.EffectiveBrush, "FFFFFF");
                string txColor = GetColor(item.EffectiveTextBrush, "000000");
                EFont font = item.EffectiveFont;

                XElement style = new XElement(spreadsheetNS + "style");
                XElement lnRef = new XElement(drawingNS + "lnRef", new XAttribute("idx", lnRefIndex));
                lnRef.Add(new XElement(drawingNS + "srgbClr", new XAttribute("val", lnColor)));
                style.Add(lnRef);

                XElement fillRef = new XElement(drawingNS + "fillRef", new XAttribute("idx", fillRefIndex));
                fillRef.Add(new XElement(drawingNS + "srgbClr", new XAttribute("val", bgColor)));
                style.Add(fillRef);

                XElement effectRef = new XElement(drawingNS + "effectRef", new XAttribute("idx", 0));
                style.Add(effectRef);

                XElement fontRef = new XElement(drawingNS + "fontRef", new XAttribute("idx", "minor"));
                fontRef.Add(new XElement(drawingNS + "srgbClr", new XAttribute("val", txColor)));
                style.Add(fontRef);

                shape.Add(style);

                if (node != null)
                {
                    // Text is clipped on both axes, with its vertical position taken from the line
                    // alignment and its horizontal position from the alignment.
                    StringFormat tf = GetTextFormat(node);
                    XElement text = new XElement(spreadsheetNS + "txBody");
                    text.Add(new XElement(drawingNS + "bodyPr"
                            , new XAttribute("vertOverflow", "clip")
                            , new XAttribute("horzOverflow", "clip")
                            , new XAttribute("rtlCol", 0)
                            , new XAttribute("anchor", GetTextAnchor(tf.LineAlignment))));

                    XElement p = new XElement(drawingNS + "p");
                    p.Add(new XElement(drawingNS + "pPr", new XAttribute("algn", GetTextAlign(tf.Alignment))));

                    XElement run = new XElement(drawingNS + "r");

                    XElement rPr = new XElement(drawingNS + "rPr");
                    // Size is written in hundredths of a point and truncated, so 10.5 pt becomes
                    // 1050.
                    rPr.Add(new XAttribute("sz", (int)(GetFontSize(diagram, font) * 100)));
                    if (font.Bold)
                        rPr.Add(new XAttribute("b", "1"));
                    if (font.Italic)
                        rPr.Add(new XAttribute("i", "1"));
                    if (font.Strikeout)
                        rPr.Add(new XAttribute("strike", "1"));
                    if (font.Underline)
                        rPr.Add(new XAttribute("u", "1"));

                    run.Add(rPr);
                    
                    // The whole node text goes into a single run of a single paragraph with one
                    // set of font attributes.
                    string nodeText = node.Text;
                    run.Add(new XElement(drawingNS + "t", nodeText));

                    p.Add(run);
                    text.Add(p);
                    shape.Add(text);
                }

                anchor.Add(shape);
                // Every anchor ends with clientData, as the anchor schema requires.
                anchor.Add(new XElement(spreadsheetNS + "clientData"));
            }
        }

        /// <summary>
        /// Only ShapeNode carries a shape; any other node is drawn as a rectangle.
        /// </summary>
        Shape GetNodeShape(DiagramNode node)
        {
            ShapeNode shNode = node as ShapeNode;
            if (shNode != null)
                return shNode.Shape;

            return Shapes.Rectangle;
        }

        /// <summary>
        /// Nodes other than ShapeNode use the default string format for their alignment.
        /// </summary>
        StringFormat GetTextFormat(DiagramNode node)
        {
            ShapeNode shNode = node as ShapeNode;
            if (shNode != null)
                return shNode.TextFormat;

            return StringFormat.Default;
        }

        /// <summary>
        /// Reads the whole file, replaces every occurrence of what with with, and writes the result
        /// back; when what is absent, the file is rewritten unchanged.
        /// </summary>
        void ReplaceText(string filePath, string what, string with)
        {
            StreamReader streamReader = new StreamReader(filePath);
            string contents = streamReader.ReadToEnd();
            streamReader.Close();

            contents = contents.Replace(what, with);

            StreamWriter streamWriter = new StreamWriter(filePath, false);
            streamWriter.Write(contents);
            streamWriter.Close();
        }

        /// <summary>
        /// A random name under the system temp path gives each export its own folder.
        /// </summary>
        string CreateTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Shape ids are the item's list position plus 2, so the fifth item (index 4) gets id 6.
        /// </summary>
        int GetItemIndex(Diagram diagram, DiagramItem item)
        {
            return 2 + diagram.Items.IndexOf(item);
        }

        /// <summary>
        /// Returns the point size used for the run's sz attribute.
        /// </summary>
        double GetFontSize(Diagram diagram, EFont font)
        {
            return font.SizeInPoints;
        }

        /// <summary>
        /// Picks the side of bounds nearest p by squared distance to the midpoints of the top,
        /// left, bottom and right edges, returning site 0, 1, 2 or 3. Equal distances share one
        /// dictionary key, so the side assigned later wins; a point at the exact centre of a square
        /// returns right (3).
        /// </summary>
        private string GetConnectionPointIndex(Rect bounds, PointF p)
        {
            var top = SquareDistance(p, bounds.X + bounds.Width / 2, bounds.Top);
            var bottom = SquareDistance(p, bounds.X + bounds.Width / 2, bounds.Bottom);
            var left = SquareDistance(p, bounds.Left, bounds.Y + bounds.Height / 2);
            var right = SquareDistance(p, bounds.Right, bounds.Y + bounds.Height / 2);

            var result = new Dictionary<double, string>
            {
                [top] = "0",
                [left] = "1",
                [bottom] = "2",
                [right] = "3"
            };

            // Orders the distances ascending and takes the smallest.
            return result.OrderBy(r => r.Key).FirstOrDefault().Value;
        }

        /// <summary>
        /// The squared distance suffices for comparison, so no square root is taken.
        /// </summary>
        double SquareDistance(PointF p, double x, double y)
        {
            return Math.Pow(p.X - x, 2) + Math.Pow(p.Y - y, 2);
        }

        /// <summary>
        /// Converts a length from the diagram unit to points, then to EMUs.
        /// </summary>
        double ToEmus(MeasureUnit unit, double value)
        {
            var px = unit.Convert(value, MeasureUnit.Point, null);
            return InchesToEmus(px);
        }

        /// <summary>
        /// Treats value as points: value / 72 gives inches, and multiplying by 914400 gives EMUs,
        /// so 72 becomes 914400 and 1 becomes 12700.
        /// </summary>
        double InchesToEmus(double value)
        {
            return ((value / 72) * emuPerInch);
        }

        /// <summary>
        /// A solid brush gives its color, a linear gradient gives its first color, and any other
        /// brush, or null, gives defaultColor.
        /// </summary>
        string GetColor(Brush brush, string defaultColor)
        {
            SolidBrush sbrush = brush as SolidBrush;
            if (sbrush != null)
            {
                return GetColor(sbrush.Color);
            }

            LinearGradientBrush gradient = brush as LinearGradientBrush;
            if (gradient != null)
            {
                return GetColor(gradient.Colors[0]);
            }

            return defaultColor;
        }

        string GetColor(Microsoft.Maui.Graphics.Color color)
        {
            // Returns the color's hex string without the leading #, as srgbClr takes bare hex
            // digits.
            return color.ToHex().TrimStart('#');
        }

        /// <summary>
        /// Maps library arrowheads to DrawingML line end types, and unmatched shapes are drawn as
        /// plain arrows.
        /// </summary>
        string GetArrowName(Shape shape)
        {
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

        /// <summary>
        /// Cascading links become three-segment bent connectors, Bezier and Spline links become
        /// curved connectors, and every other shape becomes a straight connector.
        /// </summary>
        string GetLinkShapeName(LinkShape shape)
        {
            if (shape == LinkShape.Cascading)
                return "bentConnector3";
            if (shape == LinkShape.Bezier || shape == LinkShape.Spline)
                return "curvedConnector3";
            return "straightConnector1";
        }

        /// <summary>
        /// Maps node shapes to DrawingML preset names by reference comparison, and any shape not
        /// listed returns defaultName.
        /// </summary>
        string GetShapeName(Shape shape, string defaultName)
        {
            if (shape == Shapes.Cylinder)
                return "can";
            if (shape == Shapes.Cloud)
                return "cloud";
            if (shape == Shapes.Cube)
                return "cube";
            if (shape == Shapes.Decagon)
                return "decagon";
            if (shape == Shapes.Decision || shape == Shapes.Decision2)
                return "flowChartDecision";
            if (shape == Shapes.Donut)
                return "donut";
            if (shape == Shapes.Ellipse)
                return "ellipse";
            if (shape == Shapes.RoundRect)
                return "roundRect";
            if (shape == Shapes.Delay)
                return "flowChartDelay";
            if (shape == Shapes.Display)
                return "flowChartDisplay";
            if (shape == Shapes.Document)
                return "flowChartDocument";
            if (shape == Shapes.Alternative)
                return "flowChartAlternateProcess";
            if (shape == Shapes.Save)
                return "flowChartInputOutput";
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
                return "wave";

            return defaultName;
        }

        /// <summary>
        /// Maps horizontal alignment to paragraph alignment, and any value outside the three cases
        /// aligns left.
        /// </summary>
        string GetTextAlign(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Near: return "l";
                case StringAlignment.Center: return "ctr";
                case StringAlignment.Far: return "r";
                default: return "l";
            }
        }

        /// <summary>
        /// Maps line alignment to the text body anchor, and any other value anchors at the top.
        /// </summary>
        string GetTextAnchor(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Near: return "t";
                case StringAlignment.Center: return "ctr";
                case StringAlignment.Far: return "b";
                default: return "t";
            }
        }
    }
}
