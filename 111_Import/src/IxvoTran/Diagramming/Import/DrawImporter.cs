/*
 * Reads a zipped OpenDocument drawing and rebuilds each of its drawing pages as diagram items:
 * rectangles, ellipses, frames and custom shapes become shape nodes, and lines and connectors
 * become links. InternalImport loads content.xml and styles.xml, fills per-import dictionaries
 * with gradients, graphic, paragraph and text styles, page layouts and master pages, then hands
 * every draw:page to an IPageHandler that calls back into ProcessSheet. DocumentPageAdder turns
 * each drawing page into its own DiagramPage. PageSizeTracker instead lays all pages into one
 * Diagram in rows of PagesPerRow by moving the shared offsetX and offsetY fields. InitializeImport
 * must run before InternalImport because all lookup tables and offsets live in instance fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Import
{
    /// <summary>
    /// One instance can run several imports in a row, because each public Import overload resets
    /// all per-import state before reading the file. Running two imports at once on one instance
    /// would mix their dictionaries and offsets.
    /// </summary>
    public class DrawImporter
    {
        #region Publiс interface
        /// <summary>
        /// With the default of one page per row, single-diagram imports stack the pages vertically,
        /// each placed under the one before.
        /// </summary>
        public DrawImporter()
        {
            PagesPerRow = 1;
        }

        /// <summary>
        /// Convenience overload: builds an empty DiagramDocument, fills it with one page per
        /// drawing page of the file, and returns it.
        /// </summary>
        public DiagramDocument Import(string filePath)
        {
            DiagramDocument document = new DiagramDocument();
            Import(filePath, document);
            return document;
        }

        /// <summary>
        /// Pages are appended to the document's existing Pages collection and nothing already in
        /// the document is removed. PagesPerRow and the page offsets play no part in this mode,
        /// because DocumentPageAdder never moves them from zero.
        /// </summary>
        public void Import(string filePath, DiagramDocument document)
        {
            InitializeImport();

            DocumentPageAdder importer = new DocumentPageAdder(document);
            InternalImport(filePath, importer);
        }

        /// <summary>
        /// Puts every drawing page of the file into the single given diagram, placing the pages
        /// side by side according to PagesPerRow, and sizes the diagram to cover them all.
        /// </summary>
        public void Import(string filePath, Diagram diagram)
        {
            InitializeImport();

            // Undo recording is switched off so that the many item additions made during the
            // import are not recorded one by one. The previous setting is kept in a local so the
            // finally block can restore it even when parsing throws.
            bool ure = diagram.UndoManager.UndoEnabled;
            diagram.UndoManager.UndoEnabled = false;
            try
            {
                diagram.BackBrush = new SolidBrush(Colors.White);
                diagram.MeasureUnit = MeasureUnit.Millimeter;
                // The back brush and measure unit are set before the diagram is cleared. All
                // coordinates the importer produces are converted to millimetres, so the diagram
                // has to use the same unit for the imported positions to be right.
                diagram.ClearAll();

                // The tracker records the furthest extent reached by any page. Its Size starts at
                // 210 by 297 and only grows, so the bounds set below are never smaller than that.
                PageSizeTracker importer = new PageSizeTracker(diagram);
                InternalImport(filePath, importer);

                diagram.GetContentBounds(false, false);

                // adjust diagram bounds to page size
                diagram.Bounds = new Microsoft.Maui.Graphics.Rect(0, 0, importer.Size.Width, importer.Size.Height);
            }
            finally
            {
                // Runs on both success and failure, so a failed import never leaves undo recording
                // turned off.
                diagram.UndoManager.UndoEnabled = ure;
            }
        }
        #endregion

        /// <summary>
        /// Backing field for PagesPerRow. Only PageSizeTracker reads it, comparing it with its
        /// running count of pages placed in the current row.
        /// </summary>
        private int pagesPerRow;
        /// <summary>
        /// Number of pages placed left to right before PageSizeTracker starts a new row. Because
        /// the tracker's count starts at one and only goes up, a value of zero or less never
        /// matches, and every page is then laid out in one long row.
        /// </summary>
        public int PagesPerRow
        {
            get { return pagesPerRow; }
            set { pagesPerRow = value; }
        }

        #region Implementation
        /// <summary>
        /// Namespace URIs of the OpenDocument vocabularies. They are used both for direct attribute
        /// and element lookups and, through the prefixes registered in InternalImport, for XPath
        /// queries.
        /// </summary>
        static string StyleNsURI = @"urn:oasis:names:tc:opendocument:xmlns:style:1.0";
        static string OfficeNsURI = @"urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        static string FoNsURI = @"urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";
        static string TextNsURI = @"urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        static string DrawNsURI = @"urn:oasis:names:tc:opendocument:xmlns:drawing:1.0";
        static string SvgNsURI = @"urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0";

        /// <summary>
        /// Clears every piece of state an earlier import may have left behind. Without this,
        /// styles, item ids and offsets from a previous file would leak into the next one.
        /// </summary>
        private void InitializeImport()
        {
            // The offsets move only when PageSizeTracker places pages. They must start at zero so
            // that the first page sits at the diagram origin.
            offsetX = offsetY = 0;

            gradientStyles = new Dictionary<string, GradientFill>();
            graphicStyles = new Dictionary<string, GraphicStyle>();
            paragraphStyles = new Dictionary<string, TextStyle>();
            textStyles = new Dictionary<string, TextStyle>();
            pageLayouts = new Dictionary<string, PageLayout>();
            masterPages = new Dictionary<string, MasterPage>();
            defaultGraphicStyle = null;
            // The item registry maps draw:id values to created items. The start and end tables map
            // each link to the id of the shape it should attach to. The three together let
            // connectors be bound after all figures exist.
            itemRegistry = new Dictionary<string, DiagramItem>();
            startItems = new Dictionary<DiagramLink, string>();
            endItems = new Dictionary<DiagramLink, string>();
        }

        /// <summary>
        /// The file is read in a fixed order. Content is loaded first because the namespace manager
        /// is built from its name table. Next come the shared styles, page layouts and master pages
        /// from styles.xml, then the automatic styles from content.xml, and last the pages. Each
        /// step depends on the lookup tables filled by the steps before it.
        /// </summary>
        private void InternalImport(string filePath, IPageHandler monitor)
        {
            // The archive is disposed when this method exits, including when an exception is
            // thrown part-way through.
            using ZipArchive odx = ZipFile.Open(filePath, ZipArchiveMode.Read);
            // GetStream throws FileNotFoundException when the archive has no content.xml, so a
            // package without one fails before any state is touched.
            using (Stream s = GetStream(odx, "content.xml"))
                content = Open(s);
            // This single manager serves the XPath queries on both documents. The prefixes
            // registered here are the ones all the SelectNodes and SelectSingleNode calls in this
            // class rely on.
            ns = new XmlNamespaceManager(content.NameTable);
            ns.AddNamespace("office", OfficeNsURI);
            ns.AddNamespace("text", TextNsURI);
            ns.AddNamespace("style", StyleNsURI);
            ns.AddNamespace("fo", FoNsURI);
            ns.AddNamespace("draw", DrawNsURI);
            ns.AddNamespace("svg", SvgNsURI);

            using (Stream s = GetStream(odx, "styles.xml"))
            {
                XmlDocument styles = Open(s);

                // The common styles are parsed before the automatic ones because automatic styles
                // may name them as parents. BuildGraphicStyle looks parents up in graphicStyles,
                // so a parent has to be registered first.
                XmlElement elementStyles = styles.DocumentElement["styles", OfficeNsURI];
                if (elementStyles != null)
                    ProcessStyles(elementStyles);

                // Layouts must be read before master styles, because ProcessMasterStyles attaches
                // each master page to an already parsed layout by name.
                ProcessLayouts(styles);

                ProcessMasterStyles(styles);
            }


            // Styles defined in content.xml are added to the same dictionaries, so any name they
            // share with a style from styles.xml replaces the earlier entry.
            XmlElement elementAutoStyles = content.DocumentElement["automatic-styles", OfficeNsURI];
            if (elementAutoStyles != null)
                ProcessStyles(elementAutoStyles);

            // process every drawing page
            XmlNodeList elementDrawPages = content.DocumentElement.SelectNodes("//office:drawing/draw:page", ns);
            // If the file has no drawing pages, no handler is called. The document overload then
            // adds no pages, and the diagram overload keeps its cleared contents with bounds of
            // 210 by 297.
            if (elementDrawPages != null)
            {
                // The matching nodes are copied into a list before any handler runs, so the pages
                // are passed on in document order.
                List<XmlElement> drawPages = new List<XmlElement>();
                foreach (XmlNode node in elementDrawPages)
                {
                    XmlElement element = node as XmlElement;
                    drawPages.Add(element);
                }

                // Each page is handed to the handler exactly once. The handler is responsible for
                // calling ProcessSheet, which creates that page's items.
                for (int i = 0; i < drawPages.Count; i++)
                {
                    monitor.HandlePage(drawPages[i], this);
                }
            }
        }

        /// <summary>
        /// Creates one MasterPage for each style:master-page, keyed by its style:name. A master
        /// page whose layout name is missing or unknown keeps the default layout its constructor
        /// creates.
        /// </summary>
        void ProcessMasterStyles(XmlDocument styles)
        {
            XmlNodeList elementPageMasters = styles.SelectNodes("//office:master-styles/style:master-page", ns);
            if (elementPageMasters != null)
            {
                foreach (XmlNode node in elementPageMasters)
                {
                    XmlElement element = node as XmlElement;

                    // A master page with a name already seen replaces the earlier entry.
                    XmlAttribute name = element.Attributes["name", StyleNsURI];
                    MasterPage mp = new MasterPage();
                    masterPages[name.Value] = mp;

                    // The layout object is shared by reference, not copied, so several master
                    // pages can point at the same PageLayout.
                    XmlAttribute pageLayout = element.Attributes["page-layout-name", StyleNsURI];
                    if (pageLayout != null && pageLayouts.ContainsKey(pageLayout.Value))
                    {
                        mp.Layout = pageLayouts[pageLayout.Value];
                    }
                }
            }
        }

        /// <summary>
        /// Reads page sizes from style:page-layout elements under the automatic styles of
        /// styles.xml and stores them converted to millimetres. A dimension that is not given keeps
        /// the PageLayout default.
        /// </summary>
        void ProcessLayouts(XmlDocument styles)
        {
            XmlNodeList elementPageLayouts = styles.SelectNodes("//office:automatic-styles/style:page-layout", ns);
            if (elementPageLayouts != null)
            {
                foreach (XmlNode node in elementPageLayouts)
                {
                    XmlElement element = node as XmlElement;

                    XmlAttribute styleName = element.Attributes["name", StyleNsURI];

                    PageLayout pl = new PageLayout();
                    pageLayouts[styleName.Value] = pl;

                    // A layout without page-layout-properties keeps both default dimensions.
                    XmlElement properties = element["page-layout-properties", StyleNsURI];
                    if (properties != null)
                    {
                        XmlAttribute width = properties.Attributes["page-width", FoNsURI];
                        if (width != null)
                        {
                            // The measurement string, such as "21cm", is parsed by Measure and
                            // converted to millimetres, the unit used by all page and item
                            // geometry in this class.
                            Measure measurement = ParseMeasurement(width.Value);
                            pl.Width = measurement.ConvertTo(MeasureUnit.Millimeter, null).Value;
                        }

                        XmlAttribute height = properties.Attributes["page-height", FoNsURI];
                        if (height != null)
                        {
                            Measure measurement = ParseMeasurement(height.Value);
                            pl.Height = measurement.ConvertTo(MeasureUnit.Millimeter, null).Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an item for each child element of a drawing page, adds the recognised ones to
        /// the diagram, and then attaches connector ends to their shapes. Unknown element names
        /// yield null and are skipped.
        /// </summary>
        private void ProcessSheet(XmlElement sheet, Diagram diagram)
        {
            // Child nodes are enumerated as XmlElement, so a page is expected to contain only
            // element children.
            foreach (XmlElement element in sheet.ChildNodes)
            {
                DiagramItem item = ProcessFigure(element, diagram);
                if (item != null)
                    diagram.Items.Add(item);
            }

            // In the single-diagram mode every page adds to the same diagram. Links from earlier
            // pages are therefore visited again on each later page, and since the registries are
            // not cleared between pages they are bound again to the same shapes.
            foreach (DiagramLink link in diagram.Links)
            {
                DiagramNode origin = null;
                DiagramNode destination = null;

                // The end shapes are resolved only after all figures on the page are registered,
                // because a connector may name a shape that appears later in the page XML. An id
                // that was never registered leaves that end unbound.
                if (startItems.ContainsKey(link) && itemRegistry.ContainsKey(startItems[link]))
                    origin = itemRegistry[startItems[link]] as DiagramNode;

                if (endItems.ContainsKey(link) && itemRegistry.ContainsKey(endItems[link]))
                    destination = itemRegistry[endItems[link]] as DiagramNode;

                // Only links with at least one resolvable end are touched. Others keep the Dummy
                // ends they were created with and the geometry they read from the file.
                if (origin != null || destination != null)
                {
                    // The control points are copied before the ends are reassigned and put back
                    // afterwards. This way the points read from the file are what remain once the
                    // link has been attached to its nodes.
                    PointCollection cached = link.ControlPoints.Clone();
                    link.Origin = origin;
                    link.Destination = destination;
                    link.ControlPoints.Clear();
                    link.ControlPoints.AddRange(cached);
                    link.UpdateFromPoints(false);
                }
            }
        }

        /// <summary>
        /// Maps one drawing element to a new item and then layers its styling and text in a fixed
        /// order. The named graphic style comes first, then the default style, then the style of
        /// the first paragraph, and finally any styling from the first text span. Each later step
        /// overrides the properties the earlier ones set.
        /// </summary>
        private DiagramItem ProcessFigure(XmlElement element, Diagram diagram)
        {
            DiagramItem item = null;

            // Links start with the diagram's Dummy node at both ends. ProcessSheet replaces these
            // only after every figure on the page exists and its id is registered.
            if (element.Name == "draw:line" || 
                element.Name == "draw:connector")
            {
                item = new DiagramLink(diagram)
                    {
                        Origin = diagram.Dummy, 
                        Destination = diagram.Dummy
                    };
            }

            if (element.Name == "draw:rect")
            {
                item = new ShapeNode(diagram) { Shape = Shapes.Rectangle };
            }

            if (element.Name == "draw:ellipse")
            {
                item = new ShapeNode(diagram) { Shape = Shapes.Ellipse };
            }

            // A frame, the ODF container for text boxes and images, is imported as a plain
            // rectangle. Its text is found through the draw:text-box branch of ProcessText.
            if (element.Name == "draw:frame")
            {
                item = new ShapeNode(diagram) {Shape = Shapes.Rectangle};
            }

            // Custom shapes are mapped to a built-in shape by their enhanced-geometry type.
            // ReadCustomShape falls back to a rectangle when it cannot match one.
            if (element.Name == "draw:custom-shape")
            {
                item = new ShapeNode(diagram) { Shape = ReadCustomShape(element) };
            }
            
            // Nodes take their geometry from svg:x, y, width and height. Links take it from x1,
            // y1, x2, y2 or an svg:d path. Both also receive the current page offset.
            if(item as DiagramNode != null)
                ProcessObjectProperties(element, (DiagramNode)item);
            else if (item as DiagramLink != null)
                ProcessConnectorProperties(element, (DiagramLink)item);

            if (item != null)
            {
                // A later element that reuses an id replaces the earlier entry. Connectors naming
                // that id then attach to the later item.
                XmlAttribute drawId = element.Attributes["id", DrawNsURI];
                if (drawId != null)
                    itemRegistry[drawId.Value] = item;

                // The style name must be present in graphicStyles, otherwise the indexer throws
                // KeyNotFoundException and the import stops.
                XmlAttribute styleAtt = element.Attributes["style-name", DrawNsURI];
                if (styleAtt != null)
                    graphicStyles[styleAtt.Value].ApplyTo(item);

                // This is the TextStyle built from the graphic style named "standard", so at this
                // point it changes only font and text color. It is applied after the item's own
                // graphic style.
                if (defaultGraphicStyle != null)
                    defaultGraphicStyle.ApplyTo(item);

                // Only a direct child text:p is checked for a paragraph style. A paragraph nested
                // inside a text box does not set one here.
                XmlNode singleParagraph = element.SelectSingleNode("text:p", ns);
                if (singleParagraph != null)
                {
                    XmlAttribute styleAttText = singleParagraph.Attributes["style-name", TextNsURI];
                    if (styleAttText != null)
                        paragraphStyles[styleAttText.Value].ApplyTo(item);
                }

                // The text string is built after the styles so that ProcessText can apply the
                // first span's style on top of the paragraph style.
                item.Text = ProcessText(element, item);

                ShapeNode shapeNode = item as ShapeNode;
                if (shapeNode != null)
                {
                    // Both flags are switched on because ProcessText may wrap spans in <i> and <b>
                    // markup, and that markup only has an effect on the node when styled text is
                    // enabled.
                    shapeNode.PolygonalTextLayout = shapeNode.EnableStyledText = true;
                }
            }

            return item;
        }

        /// <summary>
        /// Returns the built-in shape for the draw:type of a custom shape's enhanced geometry.
        /// Several ODF types share one target shape, such as "hexagon" and "flowchart-preparation".
        /// A missing geometry element, a missing type and any type not listed here all give a
        /// rectangle.
        /// </summary>
        Shape ReadCustomShape(XmlElement element)
        {
            // The query is relative to the element, so only a direct draw:enhanced-geometry child
            // is examined.
            XmlNode geom = element.SelectSingleNode("draw:enhanced-geometry", ns);
            if (geom != null)
            {
                XmlAttribute geomType = geom.Attributes["type", DrawNsURI];
                if (geomType == null)
                    return Shapes.Rectangle;

                if (geomType.Value == "rectangle")
                    return Shapes.Rectangle;

                if (geomType.Value == "round-rectangle")
                    return Shapes.RoundRect;

                if (geomType.Value == "ellipse")
                    return Shapes.Ellipse;

                if (geomType.Value == "mso-spt100")
                    return Shapes.Ellipse;

                if (geomType.Value == "isosceles-triangle")
                    return Shapes.Alternative;

                if (geomType.Value == "right-triangle")
                    return Shapes.Alternative;

                if (geomType.Value == "trapezoid")
                    return Shapes.ManualOperation;

                if (geomType.Value == "parallelogram")
                    return Shapes.Save;

                if (geomType.Value == "pentagon")
                    return Shapes.Pentagon;

                if (geomType.Value == "hexagon")
                    return Shapes.Decision2;

                if (geomType.Value == "octagon")
                    return Shapes.Octagon;

                if (geomType.Value == "cross")
                    return Shapes.Cross;
            
                if (geomType.Value == "ring")
                    return Shapes.Ellipse;

                if (geomType.Value == "block-arc")
                    return Shapes.Delay;

                if (geomType.Value == "can")
                    return Shapes.Cylinder;

                if (geomType.Value == "cube")
                    return Shapes.Cube;

                if (geomType.Value == "paper")
                    return Shapes.File;

                if (geomType.Value == "frame")
                    return Shapes.Rectangle;

                if (geomType.Value == "flowchart-process")
                    return Shapes.Rectangle;

                if (geomType.Value == "flowchart-alternate-process")
                    return Shapes.RoundRect;

                if (geomType.Value == "flowchart-decision")
                    return Shapes.Decision;

                if (geomType.Value == "flowchart-data")
                    return Shapes.Save;

                if (geomType.Value == "flowchart-predefined-process")
                    return Shapes.Procedure;

                if (geomType.Value == "flowchart-internal-storage")
                    return Shapes.InternalStorage;

                if (geomType.Value == "flowchart-document")
                    return Shapes.Document;

                if (geomType.Value == "flowchart-multidocument")
                    return Shapes.MultiDocument;

                if (geomType.Value == "flowchart-terminator")
                    return Shapes.Terminator;

                if (geomType.Value == "flowchart-preparation")
                    return Shapes.Decision2;

                if (geomType.Value == "flowchart-manual-input")
                    return Shapes.Input;

                if (geomType.Value == "flowchart-manual-operation")
                    return Shapes.ManualOperation;

                if (geomType.Value == "flowchart-connector")
                    return Shapes.Ellipse;

                if (geomType.Value == "flowchart-off-page-connector")
                    return Shapes.OffpageReference;

                if (geomType.Value == "flowchart-card")
                    return Shapes.PunchedCard;

                if (geomType.Value == "flowchart-punched-tape")
                    return Shapes.Microform;

                if (geomType.Value == "flowchart-summing-junction")
                    return Shapes.Junction;

                if (geomType.Value == "flowchart-or")
                    return Shapes.Or;

                if (geomType.Value == "flowchart-collate")
                    return Shapes.Collate;

                if (geomType.Value == "flowchart-sort")
                    return Shapes.Sort;

                if (geomType.Value == "flowchart-extract")
                    return Shapes.Alternative;

                if (geomType.Value == "flowchart-merge")
                    return Shapes.Merge;

                if (geomType.Value == "flowchart-stored-data")
                    return Shapes.DDelay;

                if (geomType.Value == "flowchart-delay")
                    return Shapes.Delay;

                if (geomType.Value == "flowchart-sequential-access")
                    return Shapes.Tape;

                if (geomType.Value == "flowchart-magnetic-disk")
                    return Shapes.Cylinder;

                if (geomType.Value == "flowchart-direct-access-storage")
                    return Shapes.DirectAccessStorage;

                if (geomType.Value == "flowchart-display")
                    return Shapes.Display;

                if (geomType.Value == "rectangular-callout")
                    return Shapes.Rectangle;

                if (geomType.Value == "round-rectangular-callout")
                    return Shapes.RoundRect;

                if (geomType.Value == "round-callout")
                    return Shapes.Ellipse;

                if (geomType.Value == "cloud-callout")
                    return Shapes.Cloud;

                if (geomType.Value == "line-callout-1")
                    return Shapes.Rectangle;

                if (geomType.Value == "line-callout-2")
                    return Shapes.Rectangle;

                if (geomType.Value == "line-callout-3")
                    return Shapes.Rectangle;
            }

            // Reached when there is no geometry element or when the type string matched none of
            // the comparisons above.
            return Shapes.Rectangle;
        }

        /// <summary>
        /// Sets the node's bounds in millimetres from its svg attributes, shifted by the current
        /// page offset. Attributes that are absent default to position 0,0 and size 10 by 10. For
        /// example, svg:x="2cm" with offsetX 200 puts the left edge at 220.
        /// </summary>
        private void ProcessObjectProperties(XmlElement element, DiagramNode node)
        {
            float xPos = 0;
            float yPos = 0;
            float width = 10;
            float height = 10;

            XmlAttribute x = element.Attributes["x", SvgNsURI];
            if (x != null)
            {
                Measure xValue = ParseMeasurement(x.Value);
                xPos = (float)xValue.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            XmlAttribute y = element.Attributes["y", SvgNsURI];
            if (y != null)
            {
                Measure yValue = ParseMeasurement(y.Value);
                yPos = (float)yValue.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            XmlAttribute w = element.Attributes["width", SvgNsURI];
            if (w != null)
            {
                Measure wValue = ParseMeasurement(w.Value);
                width = (float)wValue.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            XmlAttribute h = element.Attributes["height", SvgNsURI];
            if (h != null)
            {
                Measure hValue = ParseMeasurement(h.Value);
                height = (float)hValue.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            // Only the position receives the offset, so a node's size is the same whichever page
            // grid cell it lands in.
            node.Bounds = new Microsoft.Maui.Graphics.Rect(offsetX + xPos, offsetY + yPos, width, height);
        }

        /// <summary>
        /// Builds a straight or polyline link from either its end coordinates or its svg:d path,
        /// and records the shape ids it should attach to. ProcessSheet binds those ends later.
        /// Absent coordinates default to a line from 0,0 to 10,10.
        /// </summary>
        private void ProcessConnectorProperties(XmlElement element, DiagramLink link)
        {
            // Defaults used when x1, y1, x2 or y2 is absent.
            float x1 = 0;
            float y1 = 0;
            float x2 = 10;
            float y2 = 10;

            // Only the ids are stored here. The shapes they name may not exist yet, so
            // ProcessSheet resolves them after the whole page has been read.
            XmlAttribute a = element.Attributes["start-shape", DrawNsURI];
            if (a != null)
            {
                startItems[link] = a.Value;
            }

            XmlAttribute b = element.Attributes["end-shape", DrawNsURI];
            if (b != null)
            {
                endItems[link] = b.Value;
            }

            XmlAttribute ax1 = element.Attributes["x1", SvgNsURI];
            if (ax1 != null)
            {
                Measure ax1value = ParseMeasurement(ax1.Value);
                x1 = (float)ax1value.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            XmlAttribute ay1 = element.Attributes["y1", SvgNsURI];
            if (ay1 != null)
            {
                Measure ay1value = ParseMeasurement(ay1.Value);
                y1 = (float)ay1value.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            XmlAttribute ax2 = element.Attributes["x2", SvgNsURI];
            if (ax2 != null)
            {
                Measure ax2value = ParseMeasurement(ax2.Value);
                x2 = (float)ax2value.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            XmlAttribute ay2 = element.Attributes["y2", SvgNsURI];
            if (ay2 != null)
            {
                Measure ay2value = ParseMeasurement(ay2.Value);
                y2 = (float)ay2value.ConvertTo(MeasureUnit.Millimeter, null).Value;
            }

            // don't do automatic routing afterwards
            link.AutoRoute = false;

            // don't invoke automatic updates afterwards
            link.Dynamic = false;

            // always use straight line by default
            link.Shape = LinkShape.Polyline;
            // A single segment gives a straight line from StartPoint to EndPoint. A path with more
            // points replaces this further down.
            link.SegmentCount = 1;

            // These points are set without the page offset. The offset is added to the control
            // points at the end of the method.
            link.StartPoint = new Microsoft.Maui.Graphics.Point(x1, y1);
            link.EndPoint = new Microsoft.Maui.Graphics.Point(x2, y2);


            // When a path is present, its points replace the straight line. This only happens if
            // the path yields more than one point, so a lone move command leaves the x1, y1, x2,
            // y2 line in place.
            XmlAttribute d = element.Attributes["d", SvgNsURI];
            if (d != null)
            {
                string path = d.Value;

                List<Point> updated = new List<Point>();
                Point p = new Point(0, 0);
                // The lookahead splits before each letter while keeping the letter. For example
                // "M1000 2000L3000 2000" becomes "M1000 2000" and "L3000 2000".
                string lex = "(?=[A-Za-z])";
                string[] commands = System.Text.RegularExpressions.Regex.Split(path, lex);
                foreach (string command in commands)
                {
                    // The split gives an empty string before a leading letter, and an empty string
                    // has no command character to read.
                    if (string.IsNullOrEmpty(command)) continue;

                    char code = command[0];
                    // Splits on whitespace or commas, and also just before a minus sign so that
                    // packed numbers separate. For example "100-200" gives "100" and "-200". Empty
                    // pieces from doubled separators are dropped below.
                    string lex2 = "[\\s,]|(?=-)";
                    string[] parameters0 = System.Text.RegularExpressions.Regex.Split(command.Substring(1), lex2);
                    List<string> parameters = new List<string>();
                    foreach (string param in parameters0)
                    {
                        if (!string.IsNullOrEmpty(param)) parameters.Add(param);
                    }

                    // Only the first one or two numbers of each command are read. Upper-case
                    // letters set absolute positions and lower-case letters add to the current
                    // point. Any other letter leaves the point unchanged but still adds it to the
                    // list again.
                    switch (code)
                    {
                        // An absolute move both sets the current point and records it, so the
                        // path's first point becomes the link's first control point.
                        case 'M':
                            float xValueM = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            float yValueM = float.Parse(parameters[1], System.Globalization.CultureInfo.InvariantCulture);
                            p = new Point(xValueM, yValueM);
                            break;
                        case 'm':
                            float xValuem = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            float yValuem = float.Parse(parameters[1], System.Globalization.CultureInfo.InvariantCulture);
                            p.X += xValuem;
                            p.Y += yValuem;
                            break;
                        case 'L':
                            float xValueL = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            float yValueL = float.Parse(parameters[1], System.Globalization.CultureInfo.InvariantCulture);
                            p = new Point(xValueL, yValueL);
                            break;
                        case 'l':
                            float xValuel = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            float yValuel = float.Parse(parameters[1], System.Globalization.CultureInfo.InvariantCulture);
                            p.X += xValuel;
                            p.Y += yValuel;
                            break;
                        // Horizontal and vertical commands change one coordinate and keep the
                        // other from the current point.
                        case 'H':
                            float xValueH = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            p = new Point(xValueH, p.Y);
                            break;
                        case 'h':
                            float xValueh = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            p.X += xValueh;
                            break;
                        case 'V':
                            float yValueV = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            p = new Point(p.X, yValueV);
                            break;
                        case 'v':
                            float yValuev = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
                            p.Y += yValuev;
                            break;
                    }

                    // Each point is divided by 100 when it is stored. For example "M1000 2000
                    // L3000 2000" gives the points (10,20) and (30,20).
                    updated.Add(new Microsoft.Maui.Graphics.Point(p.X/100, p.Y/100));
                }

                // The link only takes the path's points when there are at least two, since a link
                // needs two ends.
                if (updated.Count > 1)
                {
                    link.ControlPoints.Clear();
                    link.ControlPoints.AddRange(updated);
                    link.UpdateFromPoints(false);
                }
            }

            // Moves every control point by the page offset so the link lines up with nodes on the
            // same page, which got the same offset in ProcessObjectProperties. The check skips the
            // loop for the first page and in document mode.
            if (offsetX != 0 || offsetY != 0)
            {
                for (int i = 0; i < link.ControlPoints.Count; i++)
                {
                    Point p = link.ControlPoints[i];
                    p.X += offsetX;
                    p.Y += offsetY;
                    link.ControlPoints[i] = p;
                }
            }

            // Called again so that the link reflects any offset applied to its control points.
            link.UpdateFromPoints(false);
        }

        /// <summary>
        /// Turns the element's paragraphs into one string. Paragraphs are joined with CRLF, and a
        /// space is added before a span when the text before it does not already end in one. Styled
        /// spans are wrapped in &lt;i&gt; or &lt;b&gt; by their text style.
        /// </summary>
        private string ProcessText(XmlElement element, DiagramItem item)
        {
            string text = "";
            bool first = false;

            // If the element has a text box, which is how frames hold their text, the text is read
            // from the box instead of the element itself.
            XmlElement frame = element.SelectSingleNode("draw:text-box", ns) as XmlElement;
            if (frame != null)
                return ProcessText(frame, item);

            // GetElementsByTagName searches all descendants, so paragraphs nested at any depth are
            // collected in document order.
            foreach (XmlElement paragraph in element.GetElementsByTagName("p", TextNsURI))
            {
                // The line break is added only once some text exists, so leading empty paragraphs
                // produce no blank lines.
                if (!string.IsNullOrEmpty(text))
                    text += "\r\n";

                string line = "";
                foreach (object node in paragraph.ChildNodes)
                {
                    // Plain text nodes are appended as they are. Element children other than
                    // text:span add nothing, including their inner text.
                    XmlText textNode = (node as XmlText);
                    if (textNode != null)
                        line += textNode.Value;

                    XmlElement spanNode = (node as XmlElement);
                    if (spanNode != null &&
                        spanNode.Name == "text:span")
                    {
                        // For example "Hello" followed by a span "world" gives "Hello world",
                        // while "Hello " followed by "world" does not get a second space.
                        if (!string.IsNullOrEmpty(line) && !line.EndsWith(" "))
                            line += " ";

                        string span = spanNode.InnerText;

                        // The span's style name must be present in textStyles, otherwise the
                        // indexer throws KeyNotFoundException.
                        XmlAttribute styleAtt = spanNode.Attributes["style-name", TextNsURI];
                        if (styleAtt != null)
                        {
                            TextStyle textStyle = textStyles[styleAtt.Value];
                            
                            span = textStyle.Decorate(span);

                            // The flag becomes true after the first child node of the first
                            // paragraph. Only a span standing first in the whole text changes the
                            // item's font. For example, in
                            // "<text:p><text:span>Hi</text:span></text:p>" the span's style is
                            // applied, but in "Hi <text:span>there</text:span>" it is not.
                            if (!first)
                                textStyle.ApplyTo(item);
                        }

                        line += span;
                    }
                    first = true;
                }

                text += line;
            }

            return text;
        }

        /// <summary>
        /// Fills the style dictionaries from one office:styles or office:automatic-styles element.
        /// All gradients are registered before any style so that a graphic style can reference a
        /// gradient defined after it in the XML.
        /// </summary>
        private void ProcessStyles(XmlElement styles)
        {
            // Gradient names are keys, so a gradient with a repeated name replaces the earlier
            // one.
            foreach (XmlElement elementGradient in styles.GetElementsByTagName("gradient", DrawNsURI))
            {
                XmlAttribute name = elementGradient.Attributes["name", DrawNsURI];
                gradientStyles[name.Value] = BuildGradientStyle(elementGradient);
            }

            // Graphic styles resolve their parents through graphicStyles while they are built. A
            // style therefore has to appear after its parent, either earlier in this element or in
            // an element processed before.
            foreach (XmlElement elementStyle in styles.GetElementsByTagName("style", StyleNsURI))
            {
                XmlAttribute name = elementStyle.Attributes["name", StyleNsURI];
                XmlAttribute family = elementStyle.Attributes["family", StyleNsURI];

                if (family.Value == "graphic")
                    graphicStyles[name.Value] = BuildGraphicStyle(elementStyle);

                if (family.Value == "paragraph")
                    paragraphStyles[name.Value] = BuildTextStyle(elementStyle);

                if (family.Value == "text")
                    textStyles[name.Value] = BuildTextStyle(elementStyle);

                // The graphic style named "standard" is also kept as a TextStyle, and
                // ProcessFigure applies it to every created item. As a TextStyle it carries only
                // alignment, font and color.
                if (family.Value == "graphic" && name.Value == "standard")
                    defaultGraphicStyle = BuildTextStyle(elementStyle);
            }
        }

        /// <summary>
        /// Copies the gradient attributes that are present into a GradientFill. The angle and
        /// center values are parsed with the invariant culture so that a decimal point reads the
        /// same under every locale.
        /// </summary>
        private GradientFill BuildGradientStyle(XmlElement gradientStyle)
        {
            GradientFill gradient = new GradientFill();

            XmlAttribute a = gradientStyle.Attributes["style", DrawNsURI];
            if (a != null)
                gradient.Style = a.Value;

            XmlAttribute b1 = gradientStyle.Attributes["start-color", DrawNsURI];
            if (b1 != null)
                gradient.StartColor = ParseColor(b1.Value);

            XmlAttribute c = gradientStyle.Attributes["end-color", DrawNsURI];
            if (c != null)
                gradient.EndColor = ParseColor(c.Value);

            XmlAttribute d = gradientStyle.Attributes["angle", DrawNsURI];
            if (d != null)
                gradient.Angle = float.Parse(d.Value, System.Globalization.CultureInfo.InvariantCulture);

            // A trailing percent sign is removed before parsing, so "50%" is stored as 50, not
            // 0.5.
            XmlAttribute e = gradientStyle.Attributes["cx", DrawNsURI];
            if (e != null)
            {
                string valueString = e.Value;
                if (valueString.EndsWith("%"))
                    valueString = valueString.Remove(valueString.Length - 1);
                gradient.CenterX = float.Parse(valueString, System.Globalization.CultureInfo.InvariantCulture);
            }

            XmlAttribute f = gradientStyle.Attributes["cy", DrawNsURI];
            if (f != null)
            {
                string valueString = f.Value;
                if (valueString.EndsWith("%"))
                    valueString = valueString.Remove(valueString.Length - 1);
                gradient.CenterY = float.Parse(valueString, System.Globalization.CultureInfo.InvariantCulture);
            }

            return gradient;
        }

        /// <summary>
        /// Builds a graphic style from its graphic-properties element and links it to its parent
        /// style. The parent is applied first when styling, so values given here override the
        /// parent's.
        /// </summary>
        private GraphicStyle BuildGraphicStyle(XmlElement graphicStyle)
        {
            GraphicStyle style = new GraphicStyle();
            style.Element = graphicStyle;

            // The parent must already be in graphicStyles, otherwise the indexer throws
            // KeyNotFoundException.
            XmlAttribute parent = graphicStyle.Attributes["parent-style-name", StyleNsURI];
            if (parent != null)
                style.Parent = graphicStyles[parent.Value];

            // A style without graphic-properties has no fill or stroke of its own and only passes
            // on its parent's settings.
            XmlNode properties = graphicStyle.SelectSingleNode("style:graphic-properties", ns);
            if (properties != null)
            {
                XmlAttribute fill = properties.Attributes["fill", DrawNsURI];
                if (fill != null)
                    style.FillType = fill.Value;

                // The gradient is looked up by name while the style is built. ProcessStyles
                // registers all gradients of an element first to make this lookup possible.
                XmlAttribute fillToWhat = properties.Attributes["fill-gradient-name", DrawNsURI];
                if (fillToWhat != null)
                    style.Gradient = gradientStyles[fillToWhat.Value];

                XmlAttribute fillColor = properties.Attributes["fill-color", DrawNsURI];
                if (fillColor != null)
                    style.FillColor = ParseColor(fillColor.Value);

                XmlAttribute stroke = properties.Attributes["stroke", DrawNsURI];
                if (stroke != null)
                    style.Stroke = stroke.Value;

                XmlAttribute strokeColor = properties.Attributes["stroke-color", SvgNsURI];
                if (strokeColor != null)
                    style.StrokeColor = ParseColor(strokeColor.Value);
            }

            return style;
        }

        /// <summary>
        /// Builds a TextStyle from the paragraph-properties and text-properties children. This is
        /// used for both paragraph and text families, as well as for the default graphic style.
        /// </summary>
        private TextStyle BuildTextStyle(XmlElement textStyle)
        {
            TextStyle style = new TextStyle();
            style.Element = textStyle;

            // Alignment is stored as the raw fo:text-align string.
            XmlNode paragraphProperties = textStyle.SelectSingleNode("style:paragraph-properties", ns);
            if (paragraphProperties != null)
            {
                XmlAttribute horizAlign = paragraphProperties.Attributes["text-align", FoNsURI];
                if (horizAlign != null)
                    style.Alignment = horizAlign.Value;
            }

            XmlNode textProperties = textStyle.SelectSingleNode("style:text-properties", ns);
            if (textProperties != null)
            {
                XmlAttribute fontFamily = textProperties.Attributes["font-family", FoNsURI];
                if (fontFamily != null)
                    style.FontFamily = fontFamily.Value;

                XmlAttribute fontSize = textProperties.Attributes["font-size", FoNsURI];
                if (fontSize != null)
                {
                    // Font sizes are stored in points. The value 0 is left when no size is given,
                    // and TextStyle.ApplyTo reads 0 as "keep the current size".
                    Measure measurement = ParseMeasurement(fontSize.Value);
                    style.FontSize = (float)measurement.ConvertTo(MeasureUnit.Point, null).Value;
                }

                XmlAttribute fontStyle = textProperties.Attributes["font-style", FoNsURI];
                if (fontStyle != null)
                    style.FontStyle = fontStyle.Value;

                XmlAttribute fontWeight = textProperties.Attributes["font-weight", FoNsURI];
                if (fontWeight != null)
                    style.FontWeight = fontWeight.Value;

                XmlAttribute fontColor = textProperties.Attributes["color", FoNsURI];
                if (fontColor != null)
                    style.Color = ParseColor(fontColor.Value);
            }

            return style;
        }

        /// <summary>
        /// Reads "#RRGGBB" or "#AARRGGBB" hex colors. Any value without a leading # becomes white.
        /// </summary>
        private Color ParseColor(string s)
        {
            if (s.StartsWith("#"))
            {
                s = s.Substring(1);

                // A six-digit value gets "FF" in front as the alpha byte, so the color is opaque.
                // For example "#3366cc" becomes "FF3366cc".
                if (s.Length == 6) // RGB
                    s = "FF" + s;

                return Microsoft.Maui.Graphics.Color.FromArgb(s);
            }

            return Colors.White;
        }

        /// <summary>
        /// A single point where every length string is turned into a Measure, so the units it
        /// accepts are those the Measure constructor understands.
        /// </summary>
        private Measure ParseMeasurement(string value)
        {
            return new Measure(value);
        }

        /// <summary>
        /// Receives each draw:page element in document order together with the importer.
        /// Implementations decide where the page's items go and call ProcessSheet to create them.
        /// </summary>
        internal interface IPageHandler
        {
            void HandlePage(XmlElement pageStyle, DrawImporter importer);
        }

        /// <summary>
        /// Loads the whole XML stream into memory. The caller owns the stream and disposes it after
        /// this returns.
        /// </summary>
        private static XmlDocument Open(Stream s)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(s);

            return doc;
        }

        /// <summary>
        /// Returns a stream for one archive entry. For the read-only archives used here, this looks
        /// up an existing entry and throws FileNotFoundException naming the path when that entry is
        /// absent.
        /// </summary>
        private Stream CreateStream(ZipArchive odx, string pathInZip)
        {
            ZipArchiveEntry entry;
            // In create mode a new entry is always made, so the null check below can only fail
            // when an existing entry is looked up.
            if (odx.Mode == ZipArchiveMode.Create)
            {
                entry = odx.CreateEntry(pathInZip);
            }
            else
            {
                entry = odx.GetEntry(pathInZip);
            }

            if (entry == null)
            {
                throw new FileNotFoundException("File missing in zip archive", pathInZip);
            }

            return entry.Open();
        }

        /// <summary>
        /// Thin wrapper that InternalImport uses for both content.xml and styles.xml.
        /// </summary>
        private Stream GetStream(ZipArchive odx, string pathInZip)
        {
            return this.CreateStream(odx, pathInZip);
        }

        /// <summary>
        /// Holds the parsed attributes of one draw:gradient. A graphic style whose fill is
        /// "gradient" turns it into a brush.
        /// </summary>
        internal class GradientFill
        {
            private string style;
            private Color startColor;
            private Color endColor;
            private float angle;
            private float centerX;
            private float centerY;

            #region Properties
            public string Style
            {
                get { return style; }
                set { style = value; }
            }

            public Color StartColor
            {
                get { return startColor; }
                set { startColor = value; }
            }

            public Color EndColor
            {
                get { return endColor; }
                set { endColor = value; }
            }

            public float Angle
            {
                get { return angle; }
                set { angle = value; }
            }

            public float CenterX
            {
                get { return centerX; }
                set { centerX = value; }
            }

            public float CenterY
            {
                get { return centerY; }
                set { centerY = value; }
            }
            #endregion

            /// <summary>
            /// Builds a brush from the stored values. Missing colors default to white for the start
            /// and gray for the end, and these defaults are written back into the properties.
            /// </summary>
            public Brush CreateBrush()
            {
                if (StartColor == null)
                    StartColor = Colors.White;

                if (EndColor == null)
                    EndColor = Colors.Gray;

                // Only the style "linear" gives a linear brush, using the angle as read from the
                // file.
                if (Style == "linear")
                    return new LinearGradientBrush(StartColor, EndColor, Angle);

                // Every other style value, such as radial or axial, gives a path gradient whose
                // colors are listed end first, then start.
                var b = new PathGradientBrush(new MauiGraphicsPath());
                b.Colors = new[] { EndColor, StartColor };
                return b;
            }
        }

        /// <summary>
        /// Fill and stroke settings of one graphic style, with an optional parent whose settings
        /// are applied first and can then be overridden.
        /// </summary>
        internal class GraphicStyle
        {
            private GraphicStyle parent;
            private string fill;
            private Color fillColor;
            private GradientFill fillGradient;
            private string stroke;
            private Color strokeColor;
            public XmlElement Element;

            #region Properties
            public GraphicStyle Parent
            {
                get { return parent; }
                set { parent = value; }
            }

            public string FillType
            {
                get { return fill; }
                set { fill = value; }
            }

            public Color FillColor
            {
                get { return fillColor; }
                set { fillColor = value; }
            }

            public GradientFill Gradient
            {
                get { return fillGradient; }
                set { fillGradient = value; }
            }

            public string Stroke
            {
                get { return stroke; }
                set { stroke = value; }
            }

            public Color StrokeColor
            {
                get { return strokeColor; }
                set { strokeColor = value; }
            }

            #endregion

            /// <summary>
            /// Applies the parent chain from the root down before this style's own settings, so the
            /// most specific style wins. A property this style leaves unset keeps whatever value
            /// the parent gave.
            /// </summary>
            public void ApplyTo(DiagramItem item)
            {
                if (parent != null)
                    parent.ApplyTo(item);

                // A fill of "none" clears both brush and shadow, but only on nodes. Links with
                // this fill keep their brushes.
                if (FillType == "none" && item as DiagramNode != null)
                {
                    var transparent = new SolidBrush(Colors.Transparent);
                    item.ShadowBrush = transparent;
                    item.Brush = transparent;
                }
                else if (FillType == "gradient")
                {
                    item.Brush = Gradient.CreateBrush();
                }
                else if (FillColor != null)
                {
                    item.Brush = new SolidBrush(FillColor);
                }

                // A stroke of "none" gives a transparent pen. Otherwise a pen is created only when
                // this style sets a stroke color.
                if (Stroke == "none")
                {
                    item.Pen = new Pen(Colors.Transparent, 0);
                }
                else if (StrokeColor != null)
                {
                    item.Pen = new Pen(StrokeColor, 0);
                }
            }
        }

        /// <summary>
        /// Font, alignment and color from a paragraph or text style. It can both restyle a whole
        /// item and wrap a span's text in markup.
        /// </summary>
        internal class TextStyle
        {
            private string halign;
            private string fontFamily;
            private float fontSize;
            private string fontStyle;
            private string fontWeight;
            private Color fontColor;
            public XmlElement Element;
            #region Properties
            public string Alignment
            {
                get { return halign; }
                set { halign = value; }
            }

            public string FontFamily
            {
                get { return fontFamily; }
                set { fontFamily = value; }
            }

            public float FontSize
            {
                get { return fontSize; }
                set { fontSize = value; }
            }

            public string FontStyle
            {
                get { return fontStyle; }
                set { fontStyle = value; }
            }

            public string FontWeight
            {
                get { return fontWeight; }
                set { fontWeight = value; }
            }

            public Color Color
            {
                get { return fontColor; }
                set { fontColor = value; }
            }
            #endregion

            /// <summary>
            /// Replaces the item's font with one made from this style. Bold and italic are rebuilt
            /// only from this style, so a flag the item already had is removed when this style does
            /// not set it.
            /// </summary>
            public void ApplyTo(DiagramItem item)
            {
                IxvoTran.Drawing.FontStyle modifiers = IxvoTran.Drawing.FontStyle.Regular;
                if (this.FontStyle == "italic")
                    modifiers |= IxvoTran.Drawing.FontStyle.Italic;
                if (this.FontWeight == "bold")
                    modifiers |= IxvoTran.Drawing.FontStyle.Bold;

                // if font settings are missing in the style, apply existing values
                var font = item.EffectiveFont;
                // For example, a style with only font-size 12pt keeps the item's current font name
                // but sets size 12. A style with no size and no family keeps both.
                font = new IxvoTran.Drawing.Font(
                    FontFamily ?? font.Name,
                    FontSize != 0 ? FontSize : font.Size,
                    modifiers);

                item.Font = font;

                // The text color is changed only when the style gives one.
                if (Color != null)
                    item.TextBrush = new SolidBrush(Color);
            }

            /// <summary>
            /// Wraps the text in markup for italic and bold. Bold is applied last, so "x" with both
            /// becomes "&lt;b&gt;&lt;i&gt;x&lt;/i&gt;&lt;/b&gt;".
            /// </summary>
            public string Decorate(string input)
            {
                if (this.FontStyle == "italic")
                    input = "<i>" + input + "</i>";

                if (this.FontWeight == "bold")
                    input = "<b>" + input + "</b>";

                return input;
            }
        }

        /// <summary>
        /// The parsed content.xml, set by InternalImport and used for the automatic styles and the
        /// page query.
        /// </summary>
        private XmlDocument content = null;
        /// <summary>
        /// Holds the prefixes used by every XPath query in this class. It is created in
        /// InternalImport, so no query may run before that.
        /// </summary>
        private XmlNamespaceManager ns = null;
        /// <summary>
        /// Style tables keyed by ODF style name. InitializeImport recreates them for each import,
        /// and ProcessStyles fills them.
        /// </summary>
        private Dictionary<string, GradientFill> gradientStyles;
        private Dictionary<string, GraphicStyle> graphicStyles;
        private Dictionary<string, TextStyle> textStyles;
        private Dictionary<string, TextStyle> paragraphStyles;
        private Dictionary<string, PageLayout> pageLayouts;
        private Dictionary<string, MasterPage> masterPages;
        /// <summary>
        /// Text settings of the graphic style named "standard". ProcessFigure applies it to every
        /// item when it has been set.
        /// </summary>
        private TextStyle defaultGraphicStyle;
        /// <summary>
        /// Millimetre position of the current page's top-left corner within a single diagram. Only
        /// PageSizeTracker changes it, and both property readers add it to item coordinates.
        /// </summary>
        private float offsetX;
        private float offsetY;

        /// <summary>
        /// Resolves draw:id values to items, so that connectors can attach to shapes by id.
        /// </summary>
        private Dictionary<string, DiagramItem> itemRegistry;
        /// <summary>
        /// Start and end shape ids for each link, read in ProcessConnectorProperties and resolved
        /// in ProcessSheet.
        /// </summary>
        private Dictionary<DiagramLink, string> startItems;
        private Dictionary<DiagramLink, string> endItems;

        /// <summary>
        /// Page width and height in millimetres, as read from a style:page-layout.
        /// </summary>
        internal class PageLayout
        {
            double width;
            double height;

            /// <summary>
            /// These defaults, in millimetres, are used when a layout gives no size and for master
            /// pages without a known layout.
            /// </summary>
            public PageLayout()
            {
                width = 215.9;
                height = 279.4;
            }

            public double Width
            {
                get { return width; }
                set { width = value; }
            }

            public double Height
            {
                get { return height; }
                set { height = value; }
            }
        }

        /// <summary>
        /// A named master page and the layout that sets the size of the pages using it.
        /// </summary>
        internal class MasterPage
        {
            PageLayout pageLayout;

            /// <summary>
            /// Starts with a default layout, so GetSize and ApplyTo have a size to use even if no
            /// layout is assigned.
            /// </summary>
            public MasterPage()
            {
                pageLayout = new PageLayout();
            }

            /// <summary>
            /// Sets the diagram bounds to the page size, anchored at the origin.
            /// </summary>
            public void ApplyTo(Diagram diagram)
            {
                diagram.Bounds = new Microsoft.Maui.Graphics.Rect(
                    0,
                    0,
                    (float)pageLayout.Width,
                    (float)pageLayout.Height);
            }

            public SizeF GetSize()
            {
                return new SizeF(
                    (float)pageLayout.Width,
                    (float)pageLayout.Height);
            }

            public PageLayout Layout
            {
                get { return pageLayout; }
                set { pageLayout = value; }
            }
        }

        /// <summary>
        /// Page handler that turns each drawing page into a separate DiagramPage of the target
        /// document.
        /// </summary>
        internal class DocumentPageAdder : IPageHandler
        {
            private DiagramDocument document;

            public DocumentPageAdder(DiagramDocument document)
            {
                this.document = document;
            }

            /// <summary>
            /// Page handler step: creates and titles the page, adds it to the document, sizes it
            /// from its master page when one is named and known, then fills it with the page's
            /// items.
            /// </summary>
            public void HandlePage(XmlElement pageStyle, DrawImporter importer)
            {
                string pageName = pageStyle.Attributes["name", DrawNsURI].Value;
                var page = new DiagramPage();
                page.Title = pageName;
                page.BackBrush = new SolidBrush(Colors.White);

                // The page is added before its items are created, so it is already part of the
                // document when ProcessSheet fills it.
                document.Pages.Add(page);

                // Pages that name no master page, or an unknown one, keep whatever bounds a new
                // DiagramPage has.
                XmlAttribute masterPageName = pageStyle.Attributes["master-page-name", DrawNsURI];
                if (masterPageName != null && importer.masterPages.ContainsKey(masterPageName.Value))
                {
                    importer.masterPages[masterPageName.Value].ApplyTo(page);
                }

                // The offsets are never moved in this mode, so every page's items keep the
                // coordinates they have in the file.
                importer.ProcessSheet(pageStyle, page);
            }
        }

        /// <summary>
        /// Page handler that imports every page into one diagram and arranges the pages in a grid.
        /// It keeps a running total size so the caller can size the diagram to fit all pages.
        /// </summary>
        internal class PageSizeTracker : IPageHandler
        {
            private Diagram diagram;
            /// <summary>
            /// The tallest page in the current row, used as the distance down to the next row.
            /// </summary>
            private float maxPageHeight;
            private int pagesInRow;
            private SizeF pageSize;

            public PageSizeTracker(Diagram diagram)
            {
                this.diagram = diagram;

                // The total size starts at 210 by 297 and only grows, so the diagram is never
                // smaller than that.
                pageSize = new SizeF(210, 297);
            }

            /// <summary>
            /// Processes one page at the current offset and then advances the offset. For example,
            /// with PagesPerRow 2 and pages 200 by 300: page one sits at (0,0), and offsetX becomes
            /// 200. Page two sits at (200,0), which widens the total to 400; the row is then full,
            /// so offsetX returns to 0 and offsetY moves to 300.
            /// </summary>
            public void HandlePage(XmlElement pageStyle, DrawImporter importer)
            {
                // Pages without a known master page use 210 by 297.
                SizeF localPageSize = new SizeF(210, 297);
                XmlAttribute masterPageName = pageStyle.Attributes["master-page-name", DrawNsURI];
                if (masterPageName != null && importer.masterPages.ContainsKey(masterPageName.Value))
                {
                    localPageSize = importer.masterPages[masterPageName.Value].GetSize();
                }

                // Items are created before the offset changes, so they are placed at this page's
                // own top-left corner.
                importer.ProcessSheet(pageStyle, diagram);

                // Row height is the tallest page seen in the row so far, which stops a shorter
                // page from overlapping a taller one in the row below.
                maxPageHeight = Math.Max(maxPageHeight, localPageSize.Height);
                pagesInRow++;

                // The total size is extended to this page's far edges, measured from the origin
                // including its offset.
                pageSize.Width = Math.Max(pageSize.Width, importer.offsetX + localPageSize.Width);
                pageSize.Height = Math.Max(pageSize.Height, importer.offsetY + localPageSize.Height);

                // When the row is full, the next page starts at the left edge below the tallest
                // page of the finished row. Otherwise the next page sits to the right of this one.
                if (pagesInRow == importer.PagesPerRow)
                {
                    importer.offsetX = 0;
                    importer.offsetY += maxPageHeight;
                    maxPageHeight = 0;
                    pagesInRow = 0;
                }
                else
                    importer.offsetX += localPageSize.Width;
            }

            /// <summary>
            /// The full size in millimetres covered by all placed pages. The diagram overload of
            /// Import copies it into the diagram bounds.
            /// </summary>
            public SizeF Size
            {
                get { return pageSize; }
                set { pageSize = value; }
            }
        }
        #endregion
    }
}
