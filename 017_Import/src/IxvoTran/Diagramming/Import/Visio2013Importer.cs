/*
 * Reads a Visio .vsdx zip package and rebuilds its pages as diagram nodes and links. The private
 * Import opens the archive, reads theme colours and fill styles from the masters part, and parses
 * each master shape into a VisioShapeInfo keyed by master ID. It then hands each Page element to
 * an IPageImporter, which sizes the page and calls BuildPage. BuildPage turns page shapes into
 * ShapeNodes or DiagramLinks through the recursive BuildShape, wires links to nodes from Connect
 * elements, and applies the gathered link points. Per-import state lives in instance fields shared
 * by all these methods, and the page importers move the page offsets between pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using IxvoTran.Diagramming;
using IxvoTran.Zip;
using Color = System.Drawing.Color;
using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;

namespace IxvoTran.Diagramming.Import
{
    /// <summary>
    /// Enables importing Visio 2013 diagrams (.vsdx files).
    /// </summary>
    public class Visio2013Importer
    {
        /// <summary>
        /// Open package for the current import. It is set and closed by the private Import, and
        /// BuildPage reads page part files from it.
        /// </summary>
        private IxvoTran.Zip.Archive archive;
        /// <summary>
        /// Namespace manager used by the XPath queries. Import replaces it twice; the second one,
        /// with only the "a" prefix, is the one master parsing and page building use.
        /// </summary>
        private XmlNamespaceManager nsmgr;
        /// <summary>
        /// Maps a master name, as held in VisioShapeInfo.Text, to the id passed to Shape.FromId. It
        /// is static, so it is filled once and shared by every instance; several names map to the
        /// same id.
        /// </summary>
        private static Dictionary<string, string> masterShapes;
        /// <summary>
        /// Master information keyed by the master's ID attribute, rebuilt at the start of every
        /// import.
        /// </summary>
        private Dictionary<string, VisioShapeInfo> masters;
        /// <summary>
        /// Twelve theme colours, indexed by position in the scheme-name list of ReadColorElement.
        /// It stays null when ParseMasterColors finds no theme elements.
        /// </summary>
        private Color[] themeColors;
        /// <summary>
        /// Seven colours from the first colour set of the first variant that has colours.
        /// BuildShape indexes it by Style value minus 200, and CreateDefaultBrush uses entry 0.
        /// </summary>
        private Color[] baseStyleColors;
        /// <summary>
        /// Filled from the colour sets that follow the first one, in the same loop as
        /// baseStyleColors.
        /// </summary>
        private Color[] secondStyleColors;
        private Color[] thirdStyleColors;
        private Color[] fourthStyleColors;
        /// <summary>
        /// One FillBrushFactory per child of the styles node. It is indexed by QuickStyleColor
        /// minus one, and by defaultStyleIndex.
        /// </summary>
        private List<FillBrushFactory> masterStyles;
        /// <summary>
        /// Parses the entries of the standard colour table in the static constructor.
        /// </summary>
        private static ColorConverter colorConverter;
        /// <summary>
        /// Zero-based index into masterStyles, taken from a one-based attribute. It stays at its
        /// previous value when an import finds no such attribute.
        /// </summary>
        private int defaultStyleIndex;
        /// <summary>
        /// Top-left position of the page being built inside the target diagram, added to every X
        /// coordinate. It is reset by the public Import overloads and advanced only by
        /// DiagramPageImporter.
        /// </summary>
        private float pageBoundsOffsetX;
        /// <summary>
        /// Vertical counterpart of pageBoundsOffsetX, added to every Y coordinate.
        /// </summary>
        private float pageBoundsOffsetY;
        /// <summary>
        /// One-based counter used to build page part file names. It is set to 1 before the page
        /// loop and incremented by each BuildPage call, so the Nth Page element reads the Nth page
        /// file.
        /// </summary>
        private int pageBuilderIndex;
        /// <summary>
        /// Size in millimetres of the page being built. Its Height turns Visio's bottom-up Y values
        /// into top-down diagram coordinates.
        /// </summary>
        private SizeF pageBounds;
        /// <summary>
        /// Namespace URIs registered under the prefixes "a", "vx" and "r" in Import.
        /// </summary>
        private static string visioNamespace;
        private static string visionExtNamespace;
        private static string relationshipsNamespace;
        /// <summary>
        /// Twenty-four fixed colours that ParseColor returns when a cell value is an integer from 0
        /// to 23.
        /// </summary>
        private static Color[] standardColors;

        /// <summary>
        /// Initializes a new instance of the <see cref="Visio2013Importer"/> class.
        /// </summary>
        public Visio2013Importer()
        {
            // With the default of 1, DiagramPageImporter stacks each page below the previous one.
            PagesPerRow = 1;
        }

        /// <summary>
        /// Runs once, before first use. It fills the static namespaces, the colour table and the
        /// master-name map that every instance reads.
        /// </summary>
        static Visio2013Importer()
        {
            colorConverter = new ColorConverter();
            visioNamespace = ResourceStrings.hg(16878);
            visionExtNamespace = ResourceStrings.hg(16954);
            relationshipsNamespace = ResourceStrings.hg(17013);

            // Entry order matters, because ParseColor picks entries by their numeric index.
            standardColors = new Color[]
            {
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(16975)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17079)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17087)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17063)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17071)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17047)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17055)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17031)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17039)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17143)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17151)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17127)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17135)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17111)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17119)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17095)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17103)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17207)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17215)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17191)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17199)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17175)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17183)),
                (Color)colorConverter.ConvertFromString(ResourceStrings.hg(17159))
            };

            // Keys are compared exactly against the master name in BuildShape. Assigning an
            // existing key again replaces its value, while repeated values are expected.
            masterShapes = new Dictionary<string, string>();
            masterShapes[ResourceStrings.hg(17167)] = ResourceStrings.hg(17160);
            masterShapes[ResourceStrings.hg(17278)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(17263)] = ResourceStrings.hg(17238);
            masterShapes[ResourceStrings.hg(17242)] = ResourceStrings.hg(17227);
            masterShapes[ResourceStrings.hg(17341)] = ResourceStrings.hg(17317);
            masterShapes[ResourceStrings.hg(17323)] = ResourceStrings.hg(17303);
            masterShapes[ResourceStrings.hg(17310)] = ResourceStrings.hg(17280);
            masterShapes[ResourceStrings.hg(17291)] = ResourceStrings.hg(17395);
            masterShapes[ResourceStrings.hg(17402)] = ResourceStrings.hg(17378);
            masterShapes[ResourceStrings.hg(17387)] = ResourceStrings.hg(17374);
            masterShapes[ResourceStrings.hg(17345)] = ResourceStrings.hg(23604);
            masterShapes[ResourceStrings.hg(23591)] = ResourceStrings.hg(23594);
            masterShapes[ResourceStrings.hg(23581)] = ResourceStrings.hg(23552);
            masterShapes[ResourceStrings.hg(23667)] = ResourceStrings.hg(23653);
            masterShapes[ResourceStrings.hg(23639)] = ResourceStrings.hg(23641);
            masterShapes[ResourceStrings.hg(23627)] = ResourceStrings.hg(23741);
            masterShapes[ResourceStrings.hg(23727)] = ResourceStrings.hg(23709);
            masterShapes[ResourceStrings.hg(23683)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(23688)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(23781)] = ResourceStrings.hg(23766);
            masterShapes[ResourceStrings.hg(23772)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(23753)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(23870)] = ResourceStrings.hg(23855);
            masterShapes[ResourceStrings.hg(23831)] = ResourceStrings.hg(23815);
            masterShapes[ResourceStrings.hg(23822)] = ResourceStrings.hg(17280);
            masterShapes[ResourceStrings.hg(23818)] = ResourceStrings.hg(23929);
            masterShapes[ResourceStrings.hg(23913)] = ResourceStrings.hg(23901);
            masterShapes[ResourceStrings.hg(23879)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(23989)] = ResourceStrings.hg(23970);
            masterShapes[ResourceStrings.hg(23953)] = ResourceStrings.hg(23937);
            masterShapes[ResourceStrings.hg(24050)] = ResourceStrings.hg(24035);
            masterShapes[ResourceStrings.hg(24021)] = ResourceStrings.hg(23855);
            masterShapes[ResourceStrings.hg(24000)] = ResourceStrings.hg(23815);
            masterShapes[ResourceStrings.hg(24113)] = ResourceStrings.hg(24035);
            masterShapes[ResourceStrings.hg(24098)] = ResourceStrings.hg(24085);
            masterShapes[ResourceStrings.hg(24089)] = ResourceStrings.hg(24075);
            masterShapes[ResourceStrings.hg(24182)] = ResourceStrings.hg(24164);
            masterShapes[ResourceStrings.hg(24148)] = ResourceStrings.hg(24135);
            masterShapes[ResourceStrings.hg(24129)] = ResourceStrings.hg(17395);
            masterShapes[ResourceStrings.hg(24241)] = ResourceStrings.hg(17395);
            masterShapes[ResourceStrings.hg(24231)] = ResourceStrings.hg(23709);
            masterShapes[ResourceStrings.hg(24225)] = ResourceStrings.hg(24211);
            masterShapes[ResourceStrings.hg(24198)] = ResourceStrings.hg(24204);
            masterShapes[ResourceStrings.hg(24310)] = ResourceStrings.hg(24204);
            masterShapes[ResourceStrings.hg(24295)] = ResourceStrings.hg(24276);
            masterShapes[ResourceStrings.hg(24282)] = ResourceStrings.hg(17317);
            masterShapes[ResourceStrings.hg(24271)] = ResourceStrings.hg(24381);
            masterShapes[ResourceStrings.hg(24365)] = ResourceStrings.hg(24321);
            masterShapes[ResourceStrings.hg(24447)] = ResourceStrings.hg(17395);
            masterShapes[ResourceStrings.hg(24420)] = ResourceStrings.hg(24404);
            masterShapes[ResourceStrings.hg(24390)] = ResourceStrings.hg(24508);
            masterShapes[ResourceStrings.hg(24492)] = ResourceStrings.hg(24469);
            masterShapes[ResourceStrings.hg(24476)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(24566)] = ResourceStrings.hg(23970);
            masterShapes[ResourceStrings.hg(24559)] = ResourceStrings.hg(24035);
            masterShapes[ResourceStrings.hg(24540)] = ResourceStrings.hg(24085);
            masterShapes[ResourceStrings.hg(24523)] = ResourceStrings.hg(23937);
            masterShapes[ResourceStrings.hg(22567)] = ResourceStrings.hg(24211);
            masterShapes[ResourceStrings.hg(22549)] = ResourceStrings.hg(22534);
            masterShapes[ResourceStrings.hg(22539)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(22654)] = ResourceStrings.hg(22631);
            masterShapes[ResourceStrings.hg(22625)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(22612)] = ResourceStrings.hg(17255);
            masterShapes[ResourceStrings.hg(22606)] = ResourceStrings.hg(17395);
        }

        /// <summary>
        /// Imports the given Visio 2013 file from disk and creates a new <see cref="DiagramDocument"/>.
        /// </summary>
        /// <param name="filePath">The file to load from.</param>
        /// <returns>The loaded <see cref="DiagramDocument"/>.</returns>
        public DiagramDocument Import(string filePath)
        {
            // Starts from an empty document, which receives one new page per Visio page.
            DiagramDocument document = new DiagramDocument();
            Import(filePath, document);
            return document;
        }

        /// <summary>
        /// Imports the given Visio 2013 file from disk into a <see cref="DiagramDocument"/>
        /// </summary>
        /// <param name="filePath">The file to load from.</param>
        /// <param name="document">The document where the results will be imported.</param>
        public void Import(string filePath, DiagramDocument document)
        {
            // Offsets may be left non-zero by an earlier import into a Diagram, and
            // DocumentPageImporter never moves them, so every page here starts at the origin.
            ResetPageOffsetInternal();
            DocumentPageImporter builder = new DocumentPageImporter(document);
            Import(filePath, builder);
        }

        /// <summary>
        /// Imports the given Visio 2013 file from disk into a <see cref="Diagram"/>
        /// </summary>
        /// <param name="filePath">The file to load from.</param>
        /// <param name="diagram">The diagram where the results will be imported.</param>
        public void Import(string filePath, Diagram diagram)
        {
            ResetPageOffsetInternal();

            // Undo recording is turned off so the clear and the imported items form no undo
            // history. The previous setting is restored in finally, even when the import throws.
            bool enabled = diagram.UndoManager.UndoEnabled;
            diagram.UndoManager.UndoEnabled = false;
            try
            {
                // Millimetres match the unit GetLength converts every length into, and ClearAll
                // removes earlier content before the new pages are placed.
                diagram.BackBrush = new SolidBrush(Color.White);
                diagram.MeasureUnit = MeasureUnit.Millimeter;
                diagram.ClearAll();
                // Every Visio page is placed into this single diagram, side by side or in rows,
                // according to PagesPerRow.
                DiagramPageImporter builder = new DiagramPageImporter(diagram);

                Import(filePath, builder);

                // Set after the import because masterStyles and baseStyleColors only exist once
                // the masters part has been parsed.
                diagram.ShapeNodeStyle.Brush = CreateDefaultBrush();

                diagram.GetContentBounds(false, false);
                // BoundsSize is at least 297 by 210 and grows to cover every placed page.
                diagram.Bounds = new RectangleF(new PointF(0, 0), builder.BoundsSize);
            }
            finally
            {
                diagram.UndoManager.UndoEnabled = enabled;
            }
        }

        /// <summary>
        /// Both offsets go back to zero so the first page starts at the diagram origin.
        /// </summary>
        private void ResetPageOffsetInternal()
            => pageBoundsOffsetX = pageBoundsOffsetY = 0;

        /// <summary>
        /// Masters must be parsed before the pages, because BuildShape resolves a page shape's
        /// Master attribute through the masters dictionary filled here.
        /// </summary>
        private void Import(string filePath, IPageImporter builder)
        {
            // Colours and styles from an earlier file are cleared so they cannot leak into this
            // one.
            masters = new Dictionary<string, VisioShapeInfo>();
            themeColors = null;
            baseStyleColors = null;
            masterStyles = null;

            // Opened here and closed in the finally block, whether or not parsing succeeds.
            archive = IxvoTran.Zip.Archive.Open(filePath);
            try
            {

            // This first pass reads only theme colours and styles. Its namespace manager carries
            // all three prefixes that ParseMasterColors needs.
            if (archive.ContainsFile("visio/masters/masters.xml"))
            {
                using (Stream masterInfo = archive.GetUnzipStream("visio/masters/masters.xml"))
                {
                    XmlDocument masterInfoDoc = new XmlDocument();
                    masterInfoDoc.Load(masterInfo);
                    nsmgr = new XmlNamespaceManager(masterInfoDoc.NameTable);
                    nsmgr.AddNamespace("a", visioNamespace);
                    nsmgr.AddNamespace("r", relationshipsNamespace);
                    nsmgr.AddNamespace("vx", visionExtNamespace);

                    ParseMasterColors(masterInfoDoc, nsmgr);
                }
            }

            // A file without masters has no masters part; its pages are still built with this manager.
            using (Stream stream = archive.GetUnzipStream("visio/masters/masters.xml"))
            {
                // When the part is missing the stream is null. The document stays empty, the loop
                // below finds nothing, and masters stays empty.
                XmlDocument document = new XmlDocument();
                if (stream != null)
                    document.Load(stream);
                nsmgr = new XmlNamespaceManager(document.NameTable);
                nsmgr.AddNamespace("a", visioNamespace);

                // Master part files are located by position, starting at 1, not by any attribute of
                // the master element, so the Nth Master element is read from the Nth numbered file.
                int fileIdCounter = 1;
                foreach (XmlElement masterElement in document.SelectNodes("/a:Masters/a:Master", nsmgr))
                {
                    // Name is preferred over NameU. The master name stays empty when neither
                    // attribute exists.
                    string masterName = "";
                    if (masterElement.Attributes["Name"] != null)
                        masterName = masterElement.Attributes["Name"].Value;
                    else if (masterElement.Attributes["NameU"] != null)
                        masterName = masterElement.Attributes["NameU"].Value;

                    // The part path comes from a format string filled with the counter, which is
                    // incremented after use, so the first master reads file 1.
                    string masterFile = string.Format(ResourceStrings.hg(20222), fileIdCounter++);
                    using (Stream masterStream = archive.GetUnzipStream(masterFile))
                    {
                        XmlDocument masterDocument = new XmlDocument();
                        masterDocument.Load(masterStream);
                        XmlElement masterShape = (XmlElement)masterDocument.SelectSingleNode("/a:MasterContents/a:Shapes/a:Shape", nsmgr);
                        // A master part without a shape still yields an info carrying the name, so
                        // name-based shape mapping keeps working.
                        VisioShapeInfo masterInfo = masterShape != null ? ParseMasterShape(masterShape, masterName) : new VisioShapeInfo { Text = masterName };
                        // Keyed by the master ID, which a page shape names in its Master attribute.
                        masters[masterElement.Attributes["ID"].Value] = masterInfo;
                        var hiddenAttribute = masterElement.Attributes["Hidden"];
                        // A master with Hidden set to 1 is flagged, and every shape resolved
                        // through it is later made invisible.
                        if (hiddenAttribute != null && hiddenAttribute.Value == "1")
                            masterInfo.IsFlipped = true;
                    }
                }
            }

            // The pages part lists Page elements in the order their numbered page files are read.
            using (Stream stream = archive.GetUnzipStream(ResourceStrings.hg(18503)))
            {
                XmlDocument document = new XmlDocument();
                document.Load(stream);
                XmlNamespaceManager pagesNsmgr = new XmlNamespaceManager(document.NameTable);
                pagesNsmgr.AddNamespace("a", visioNamespace);

                // Reset before the loop so the first Page element reads page file 1.
                pageBuilderIndex = 1;
                foreach (XmlElement pageElement in document.SelectNodes("/a:Pages/a:Page", pagesNsmgr))
                {
                    // The builder chooses the target and the position for the page, then calls
                    // back into BuildPage.
                    builder.ImportPage(pageElement, this);
                }
            }

            }
            finally
            {
                // Closes the archive in every case, including when the parsing above throws.
                archive.Close();
            }
        }

        /// <summary>
        /// Fills a VisioShapeInfo from a master shape element, recursing into groups. Only the
        /// top-level call passes the master name; sub-shapes get an empty Text.
        /// </summary>
        private VisioShapeInfo ParseMasterShape(XmlElement e, string name)
        {
            VisioShapeInfo info = new VisioShapeInfo();

            info.Text = name;
            info.Element = e;

            // A shape inside a group names the master sub-shape it follows by this ID (MasterShape).
            XmlAttribute masterAttr = e.Attributes["ID"];
            if (masterAttr != null)
            {
                info.Name = masterAttr.Value;
            }

            // Each Cell is matched by its N attribute and sets at most one field. A cell without
            // an N attribute throws. Angle is converted from radians to negated degrees, so V
            // 1.5708 gives -90.
            foreach (XmlElement cell in e.SelectNodes("./a:Cell", nsmgr))
            {
                // FlipX is kept in IsHidden and FlipY in IsLocked; connector building reads these
                // two fields back as the X and Y inversion flags.
                if (cell.Attributes["N"].Value == "Width")
                    info.Width = GetLength(cell);
                if (cell.Attributes["N"].Value == "Height")
                    info.Height = GetLength(cell);
                if (cell.Attributes["N"].Value == "FlipX")
                    info.IsHidden = (cell.Attributes["V"].Value == "1");
                if (cell.Attributes["N"].Value == "FlipY")
                    info.IsLocked = (cell.Attributes["V"].Value == "1");
                if (cell.Attributes["N"].Value == "LocPinX")
                    info.OffsetX = GetLength(cell);
                if (cell.Attributes["N"].Value == "LocPinY")
                    info.OffsetY = GetLength(cell);
                if (cell.Attributes["N"].Value == "Angle")
                    info.Rotation = -(float)((float.Parse(cell.Attributes["V"].Value, CultureInfo.InvariantCulture) * 180) / Math.PI);
            }

            // Group children are parsed with the same method and kept in document order.
            // BuildShape later searches them by MasterShape value.
            XmlAttribute isGroup = e.Attributes["Type"];
            if (isGroup != null && isGroup.Value == "Group")
            {
                info.Children = new List<VisioShapeInfo>();
                foreach (XmlElement subshape in e.SelectNodes("./a:Shapes/a:Shape", nsmgr))
                {
                    VisioShapeInfo subshapeInfo = ParseMasterShape(subshape, "");
                    info.Children.Add(subshapeInfo);
                }
            }

            return info;
        }

        /// <summary>
        /// Builds one Visio page into the given diagram. All shapes are created first, then Connect
        /// elements assign link ends, and the collected control points are applied last, so every
        /// link end refers to a shape that already exists.
        /// </summary>
        private void BuildPage(XmlElement pageElement, Diagram diagram)
        {
            // Post-increment, so this page reads the file numbered by the current counter and the
            // next page reads the following one.
            string pageFile = string.Format(ResourceStrings.hg(18955), pageBuilderIndex++);
            using (Stream pageStream = archive.GetUnzipStream(pageFile))
            {
                diagram.BackBrush = new SolidBrush(Color.White);
                XmlDocument pageDocument = new XmlDocument();
                pageDocument.Load(pageStream);

                // Shapes are keyed by their page-local ID attribute. A repeated ID replaces the
                // earlier entry, and Connect elements see only the last one.
                Dictionary<string, DiagramItem> shapesById = new Dictionary<string, DiagramItem>();
                // Points and link styles are gathered during shape building and applied only after
                // the connections are set.
                Dictionary<DiagramLink, List<PointF>> pointLists = new Dictionary<DiagramLink, List<PointF>>();
                Dictionary<DiagramLink, LinkShape> linkShapes = new Dictionary<DiagramLink, LinkShape>();

                // Selects only the page's top-level shapes. Group members are reached through
                // recursion in BuildShape.
                XmlNodeList shapeElems = pageDocument.SelectNodes(ResourceStrings.hg(19177), nsmgr);
                BuildShape(diagram, shapesById, linkShapes, pointLists, shapeElems, null, null);

                // Each Connect element names a link on one side and a node on the other. Its third
                // attribute decides whether the node becomes the link's Origin or its Destination,
                // depending on a fixed prefix.
                foreach (XmlElement connect in pageDocument.SelectNodes(ResourceStrings.hg(19263), nsmgr))
                {
                    string fromId = connect.Attributes[ResourceStrings.hg(19297)].Value;
                    string toId = connect.Attributes[ResourceStrings.hg(19295)].Value;
                    // A Connect element is skipped when either ID is unknown, or when the ends are
                    // not a link and a node.
                    if (shapesById.ContainsKey(fromId) && shapesById.ContainsKey(toId))
                    {
                        DiagramLink link = shapesById[fromId] as DiagramLink;
                        DiagramNode node = shapesById[toId] as DiagramNode;
                        if (link != null && node != null)
                        {
                            if (connect.Attributes[ResourceStrings.hg(19271)].Value.StartsWith(ResourceStrings.hg(19278)))
                                link.Origin = node;
                            else
                                link.Destination = node;
                        }
                    }
                }

                // Only links created by BuildShape have point lists. Items replaced through
                // ImportItem are not keys of pointLists, so they are skipped.
                foreach (DiagramLink link in diagram.Links)
                {
                    if (link != null && pointLists.ContainsKey(link))
                    {
                        List<PointF> points = pointLists[link];
                        // A link whose origin and destination are the same object, with an origin
                        // that is not a DummyNode, gets three segments.
                        if (!(link.Origin is DummyNode) && link.Origin == link.Destination)
                            link.SegmentCount = 3;

                        // The shape is set before the control points are replaced, and
                        // UpdateFromPoints then rebuilds the link from the new points.
                        link.Shape = linkShapes[link];
                        link.ControlPoints.Clear();
                        link.ControlPoints.AddRange(points);
                        link.UpdateFromPoints(false);
                    }
                }
            }
        }

        /// <summary>
        /// Creates one diagram item per shape element. For each element it resolves master
        /// information, builds a link or a node, lets ImportItem replace the item, records it by
        /// ID, attaches it to the parent group node, and recurses into group members.
        /// </summary>
        private void BuildShape(Diagram target,
                                Dictionary<string, DiagramItem> shapesById, Dictionary<DiagramLink, LinkShape> linkShapes, Dictionary<DiagramLink, List<PointF>> pointLists,
                                XmlNodeList shapeElems, DiagramNode parentNode, VisioShapeInfo parentInfo)
        {
            foreach (XmlElement shapeElem in shapeElems)
            {
                DiagramItem newShape = null;

                VisioShapeInfo info = null;

                if (shapeElem.Attributes["Master"] != null)
                {
                    // The dictionary indexer throws KeyNotFoundException when a shape names a
                    // master that was not loaded.
                    info = masters[shapeElem.Attributes["Master"].Value];
                }
                else if (parentInfo != null && shapeElem.Attributes["MasterShape"] != null)
                {
                    // Inside a group, the shape follows the parent master's sub-shape whose Name,
                    // which ParseMasterShape took from its ID, matches this MasterShape value.
                    info = parentInfo.FindChildByName(shapeElem.Attributes["MasterShape"].Value);
                }

                string masterType = info != null ? info.Text : "";

                // A shape becomes a link when its master name starts with either connector prefix,
                // or when IsPageLink recognises its structure.
                if (masterType.StartsWith("Dynamic Connector") || masterType.StartsWith("Dynamic curved") || IsPageLink(shapeElem))
                {
                    // The link starts with empty points; its current StartPoint and EndPoint serve
                    // as defaults until Begin and End cells overwrite them.
                    DiagramLink newLink = target.Factory.CreateDiagramLink(new PointF(), new PointF());
                    var points = new List<PointF>();

                    var startPt = newLink.StartPoint;
                    var endPt = newLink.EndPoint;
                    // linkPinPosition ends as the shape's local origin in diagram coordinates: pin
                    // position minus LocPin in X, plus LocPin in Y, because Y grows downward. For
                    // example, PinX 2 in with LocPinX 0.5 in gives offsetX + 50.8 - 12.7 = offsetX
                    // + 38.1 mm.
                    PointF linkPinPosition = new PointF();
                    // NaN marks a missing PinX or PinY cell; after the loop it is replaced by the
                    // midpoint of the start and end points.
                    float linkpinOffsetX = float.NaN;
                    float linkpinOffsetY = float.NaN;
                    float linkBeginX = 0;
                    float linkBeginY = 0;
                    float linkEndX = 0;
                    float linkEndY = 0;
                    float angle = 0;
                    // Master values are the defaults, and the shape's own cells below override
                    // them.
                    float fromCellsXOffset = info != null ? info.OffsetX : 0;
                    float fromCellsYOffset = info != null ? info.OffsetY : 0;
                    bool fromCellsXInverted = info != null ? info.IsHidden : false;
                    bool fromCellsYInverted = info != null ? info.IsLocked : false;
                    linkPinPosition.X -= fromCellsXOffset;
                    linkPinPosition.Y += fromCellsYOffset;

                    // Each cell is compared against every name, so cell order only matters between
                    // LocPin and Pin, and both orders give the same sum.
                    foreach (XmlElement cell in shapeElem.SelectNodes("./a:Cell", nsmgr))
                    {
                        if (cell.Attributes["N"].Value == "FlipX")
                            fromCellsXInverted = cell.Attributes["V"].Value == "1";

                        if (cell.Attributes["N"].Value == "FlipY")
                            fromCellsYInverted = cell.Attributes["V"].Value == "1";

                        if (cell.Attributes["N"].Value == "BeginX")
                        {
                            linkBeginX = GetLength(cell);
                            // X is shifted by the page offset. Y is flipped against the page
                            // height: with height 210 mm and BeginY 1 in, Y becomes offsetY + 210
                            // - 25.4 = offsetY + 184.6.
                            startPt.X = pageBoundsOffsetX + linkBeginX;
                        }

                        if (cell.Attributes["N"].Value == "BeginY")
                        {
                            linkBeginY = GetLength(cell);
                            startPt.Y = pageBoundsOffsetY + pageBounds.Height - linkBeginY;
                        }

                        if (cell.Attributes["N"].Value == "EndX")
                        {
                            linkEndX = GetLength(cell);
                            endPt.X = pageBoundsOffsetX + linkEndX;
                        }

                        if (cell.Attributes["N"].Value == "EndY")
                        {
                            linkEndY = GetLength(cell);
                            endPt.Y = pageBoundsOffsetY + pageBounds.Height - linkEndY;
                        }

                        if (cell.Attributes["N"].Value == "PinX")
                        {
                            // Top-level pins are page-relative. Inside a group they are relative
                            // to the parent node's left edge.
                            if (parentNode == null)
                                linkpinOffsetX = pageBoundsOffsetX + GetLength(cell);
                            else
                            {
                                var parentBounds = parentNode.Bounds;
                                linkpinOffsetX = parentBounds.X + GetLength(cell);
                            }
                            linkPinPosition.X += linkpinOffsetX;
                        }

                        if (cell.Attributes["N"].Value == "PinY")
                        {
                            // Inside a group, Y is measured up from the parent node's bottom edge.
                            if (parentNode == null)
                                linkpinOffsetY = pageBoundsOffsetY + pageBounds.Height - GetLength(cell);
                            else
                            {
                                var parentBounds = parentNode.Bounds;
                                linkpinOffsetY = parentBounds.Bottom - GetLength(cell);
                            }
                            linkPinPosition.Y += linkpinOffsetY;
                        }

                        // The master's LocPinX is first undone and then the shape's own value is
                        // subtracted, so exactly one LocPin offset applies to the pin.
                        if (cell.Attributes["N"].Value == "LocPinX")
                        {
                            linkPinPosition.X += fromCellsXOffset;
                            fromCellsXOffset = GetLength(cell);
                            linkPinPosition.X -= fromCellsXOffset;
                        }

                        // Mirror of the X case, with signs reversed because Y is flipped.
                        if (cell.Attributes["N"].Value == "LocPinY")
                        {
                            linkPinPosition.Y -= fromCellsYOffset;
                            fromCellsYOffset = GetLength(cell);
                            linkPinPosition.Y += fromCellsYOffset;
                        }

                        // Kept in radians here and converted to degrees only when the rotation is
                        // applied.
                        if (cell.Attributes["N"].Value == "Angle")
                            angle = float.Parse(cell.Attributes["V"].Value, CultureInfo.InvariantCulture);
                    }

                    if (float.IsNaN(linkpinOffsetX))
                    {
                        // For example, start X 10 and end X 50 give a pin X of 30.
                        linkpinOffsetX = (startPt.X + endPt.X) / 2;
                        linkPinPosition.X += linkpinOffsetX;
                    }

                    if (float.IsNaN(linkpinOffsetY))
                    {
                        linkpinOffsetY = (startPt.Y + endPt.Y) / 2;
                        linkPinPosition.Y += linkpinOffsetY;
                    }

                    // When a flag is set the offset is applied twice more, mirroring the pin to
                    // the other side of its local pin.
                    linkPinPosition.X = linkPinPosition.X + (fromCellsXInverted ? fromCellsXOffset * 2 : 0);
                    linkPinPosition.Y = linkPinPosition.Y + (fromCellsYInverted ? -fromCellsYOffset * 2 : 0);

                    // Find points for the new Diagram link shape
                    XmlNode shapePath = shapeElem.SelectSingleNode("./a:Section[@N='Geometry']", nsmgr);
                    if (shapePath != null)
                    {
                        // Rows whose IX is "1" are skipped. Other MoveTo or NoFill rows replace
                        // the start point, and LineTo or ArcTo rows append points measured from
                        // linkPinPosition through GetPoint.
                        foreach (XmlElement line in shapePath.SelectNodes("./a:Row", nsmgr))
                        {
                            XmlAttribute rowIndex = line.Attributes["IX"];
                            if (rowIndex != null && rowIndex.Value == "1")
                                continue;

                            string rowType = line.Attributes["T"].Value;
                            if (rowType == "MoveTo" || rowType == "NoFill")
                                startPt = GetPoint(linkPinPosition, fromCellsXInverted, fromCellsYInverted, line, nsmgr);
                            else if (rowType == "LineTo" || rowType == "ArcTo")
                            {
                                PointF newPoint = GetPoint(linkPinPosition, fromCellsXInverted, fromCellsYInverted, line, nsmgr);
                                points.Add(newPoint);
                            }
                        }
                    }

                    // The start point always comes first, followed by the geometry points in row
                    // order.
                    points.Insert(0, startPt);

                    // DL require at least two points
                    if (points.Count == 1)
                        points.Add(endPt);

                    // Points are rotated about the pin by the negated angle in degrees; Angle
                    // 0.7854 rad turns them by -45 degrees. For straight-line shapes the pin
                    // itself is inserted twice at the front first.
                    if (angle != 0)
                    {
                        if (IsStraightLine(shapeElem))
                        {
                            points.Insert(0, linkPinPosition);
                            points.Insert(0, linkPinPosition);
                        }

                        PointF[] pointsArray = points.ToArray();
                        System.Drawing.Drawing2D.Matrix changeMatrix = new System.Drawing.Drawing2D.Matrix();
                        changeMatrix.RotateAt((float)(-angle * 180 / Math.PI), new PointF(linkpinOffsetX, linkpinOffsetY));
                        changeMatrix.TransformPoints(pointsArray);
                        changeMatrix.Dispose();

                        points.Clear();
                        points.AddRange(pointsArray);
                    }

                    // Polyline is the default. IsStraightLine switches both the link and the
                    // stored shape to Bezier, and BuildPage applies the stored value later.
                    linkShapes[newLink] = LinkShape.Polyline;

                    newLink.Text = GetShapeText(shapeElem, nsmgr, false);

                    if (IsStraightLine(shapeElem))
                    {
                        newLink.Shape = LinkShape.Bezier;
                        linkShapes[newLink] = LinkShape.Bezier;
                    }

                    pointLists[newLink] = points;
                    newShape = newLink;
                }
                else
                {
                    ShapeNode newNode = new ShapeNode();

                    // Master size is used when available, otherwise 20 by 20 mm. The position
                    // starts at the page offset until PinX or PinY cells move it.
                    RectangleF newBounds = info != null ? new RectangleF(pageBoundsOffsetX, pageBoundsOffsetY, info.Width, info.Height) : new RectangleF(pageBoundsOffsetX, pageBoundsOffsetY, 20, 20);
                    // -1 means the cell was absent. The quick-style brush after the loop needs
                    // both values.
                    int colorIdx = -1;
                    int colorMod = -1;
                    float angle = 0;

                    if (info != null)
                        angle = info.Rotation;

                    foreach (XmlElement cell in shapeElem.SelectNodes("./a:Cell", nsmgr))
                    {

                        string cellName = cell.Attributes["N"].Value;
                        // PinX and PinY are treated as the node centre; half the size is
                        // subtracted after the loop. LocPin cells are not read for nodes.
                        if (cellName == "PinX")
                        {
                            if (parentNode == null)
                                newBounds.X = pageBoundsOffsetX + GetLength(cell);
                            else
                            {
                                RectangleF b = parentNode.Bounds;
                                newBounds.X = b.X + GetLength(cell);
                            }
                        }
                        if (cellName == "PinY")
                        {
                            if (parentNode == null)
                                newBounds.Y = pageBoundsOffsetY + pageBounds.Height - GetLength(cell);
                            else
                            {
                                RectangleF b = parentNode.Bounds;
                                newBounds.Y = b.Bottom - GetLength(cell);
                            }
                        }
                        // FillForegnd, MoveToMaster and NoFill all set the brush, so the last
                        // matching cell in document order wins. The quick-style block after the
                        // loop can override all of them.
                        if (cellName == "FillForegnd")
                            newNode.Brush = GetColor(cell);

                        // GetGradientBrush returns null when no gradient or no usable stop is
                        // found, and the node's brush is then set to null.
                        if (cellName == "MoveToMaster" && cell.Attributes["V"].Value == "1")
                            newNode.Brush = GetGradientBrush(shapeElem, nsmgr);

                        if (cellName == "NoFill" && cell.Attributes["V"].Value == "1")
                        {
                            newNode.Brush = new SolidBrush(Color.Transparent);
                            newNode.ShadowBrush = new SolidBrush(Color.Transparent);
                        }

                        if (cellName == "LineColorTrans" && cell.Attributes["V"].Value == "1")
                            newNode.Pen = new Pen(Color.Transparent, 0);

                        // int.Parse throws on a non-integer value. The value feeds the 200 to 206
                        // range test below.
                        if (cellName == "Style")
                            colorMod = int.Parse(cell.Attributes["V"].Value);

                        if (cellName == "QuickStyleColor")
                            colorIdx = int.Parse(cell.Attributes["V"].Value);

                        // Overrides the master's rotation. Radians become negated degrees, as in
                        // ParseMasterShape.
                        if (cellName == "Angle")
                            angle = -(float)((float.Parse(cell.Attributes["V"].Value, CultureInfo.InvariantCulture) * 180) / Math.PI);

                        if (cell.Attributes["N"].Value == "Width")
                            newBounds.Width = GetLength(cell);

                        if (cell.Attributes["N"].Value == "Height")
                            newBounds.Height = GetLength(cell);
                    }

                    // A zero width becomes 40 mm and a zero height copies the width, so a shape
                    // with neither cell and a zero-sized master ends as 40 by 40.
                    if (newBounds.Width == 0)
                        newBounds.Width = 40;

                    if (newBounds.Height == 0)
                        newBounds.Height = newBounds.Width;

                    // Converts the centre into the top-left corner that Bounds expects.
                    newBounds.X -= newBounds.Width / 2;
                    newBounds.Y -= newBounds.Height / 2;

                    newNode.Bounds = newBounds;
                    if (angle != 0)
                        newNode.RotationAngle = angle;

                    // The mapped id is tried first, then the master name itself as an id, and
                    // finally a rectangle when FromId yields null.
                    if (masterShapes.ContainsKey(masterType))
                        newNode.Shape = Shape.FromId(masterShapes[masterType]);
                    else
                        newNode.Shape = Shape.FromId(masterType) ?? Shapes.Rectangle;

                    newNode.Text = GetShapeText(shapeElem, nsmgr, true);
                    newNode.TextFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

                    newNode.RotateText = true;

                    // Style 200 to 206 picks a base colour, and QuickStyleColor, counted from 1,
                    // picks the factory. For example, Style 203 with QuickStyleColor 2 uses
                    // baseStyleColors[3] and masterStyles[1]. A QuickStyleColor past the list size
                    // throws.
                    if (colorMod >= 200 && colorMod < 200 + 7 && colorIdx > 0 && baseStyleColors != null && masterStyles != null)
                    {
                        Color baseColor = baseStyleColors[colorMod - 200];
                        newNode.Brush = masterStyles[colorIdx - 1].CreateBrush(baseColor);
                    }

                    // Transparent is set only when neither the shape nor its master has a
                    // Geometry section, so only its text is drawn.
                    if (!HasGeometry(shapeElem))
                    {
                        if (info == null || !HasGeometry(info.Element))
                        {
                            newNode.Transparent = true;
                        }
                    }

                    // Only nodes are added to Items here; links come from target.Factory.
                    target.Items.Add(newNode);
                    newShape = newNode;
                }

                // IsFlipped carries the master's Hidden flag, set in Import.
                if (info != null && info.IsFlipped)
                {
                    newShape.Visible = false;
                }

                // Returns the same item when no handler is attached. Otherwise a handler may
                // return a replacement.
                DiagramItem modified = CustomizeShape(
                    shapeElem,
                    info != null ? info.Element : null,
                    info != null ? info.Text : "",
                    newShape,
                    nsmgr);

                // The replacement takes the original's place in Items and in every later step of
                // this method.
                if (modified != newShape)
                {
                    target.Items.Remove(newShape);
                    target.Items.Add(modified);
                    newShape = modified;
                }

                // The final item is recorded, so Connect elements bind to the replacement when
                // there is one.
                shapesById[shapeElem.Attributes["ID"].Value] = newShape;

                // Only nodes are attached to the group node, at its top-left, so they move with
                // it. Links inside groups are not attached.
                if (parentNode != null)
                {
                    DiagramNode newDiagramNode = newShape as DiagramNode;
                    if (newDiagramNode != null)
                    {
                        newDiagramNode.AttachTo(parentNode, AttachToNode.TopLeft);
                    }
                }

                // Members are built with this item as parent and this master info for MasterShape
                // lookups. When the item is not a DiagramNode the parent is null, and members are
                // placed page-relative.
                if (shapeElem.Attributes["Type"] != null && shapeElem.Attributes["Type"].Value == "Group")
                {
                    XmlNodeList subShapeElem = shapeElem.SelectNodes("./a:Shapes/a:Shape", nsmgr);
                    BuildShape(target, shapesById, linkShapes, pointLists,
                        subShapeElem, newShape as DiagramNode, info);
                }
            }
        }

        /// <summary>
        /// Geometry counts as present when the element has a Section whose N attribute is
        /// "Geometry". A null element has none.
        /// </summary>
        bool HasGeometry(XmlElement e)
        {
            if (e == null) return false;

            return e.SelectSingleNode("./a:Section[@N='Geometry']", nsmgr) != null;
        }

        /// <summary>
        /// Reads the V attribute; a missing V throws.
        /// </summary>
        float GetLength(XmlElement e)
        {
            return GetLength(e.Attributes["V"]);
        }

        /// <summary>
        /// Visio values are inches and are converted to millimetres, so 1 becomes 25.4 and 0.5
        /// becomes 12.7.
        /// </summary>
        float GetLength(XmlAttribute e)
        {
            return (float)MeasureUnit.Inch.Convert(
                double.Parse(e.Value, CultureInfo.InvariantCulture),
                MeasureUnit.Millimeter,
                null
                );
        }

        /// <summary>
        /// Offsets the pin by the row's X and Y cells. X is added and Y subtracted, because diagram
        /// Y grows downward, and each sign is reversed when its flip flag is set. Pin (100, 50)
        /// with X 1 in and Y 0.5 in gives (125.4, 37.3).
        /// </summary>
        PointF GetPoint(PointF linkPinPosition, bool fromCellsXInverted, bool fromCellsYInverted, XmlElement line, XmlNamespaceManager nsmgr)
        {
            PointF nextPoint = linkPinPosition;
            foreach (XmlElement cell in line.SelectNodes("./a:Cell", nsmgr))
            {
                if (cell.Attributes["N"].Value == "X")
                    nextPoint.X += GetLength(cell) * (fromCellsXInverted ? -1 : 1);
                else if (cell.Attributes["N"].Value == "Y")
                    nextPoint.Y -= GetLength(cell) * (fromCellsYInverted ? -1 : 1);
            }
            return nextPoint;
        }

        /// <summary>
        /// Returns the concatenated direct text children of the Text element, skipping child
        /// elements and their contents. Without a Text element, it joins the V attributes found
        /// under MoveToCurrent/T/V. The spaces argument is not read.
        /// </summary>
        string GetShapeText(XmlElement e, XmlNamespaceManager nsmgr, bool spaces)
        {
            XmlNode text = e.SelectSingleNode("./a:Text", nsmgr);
            if (text != null)
            {
                StringBuilder builder = new StringBuilder();
                foreach (object o in text)
                {
                    var chunk = o as XmlText;
                    if (chunk != null)
                        builder.Append(chunk.Data);
                }

                return builder.ToString();
            }
            else
            {
                XmlNode alternativeTextContainer = e.SelectSingleNode("./a:MoveToCurrent", nsmgr);

                var text_builder = new StringBuilder();
                if (alternativeTextContainer != null)
                {
                    foreach (XmlElement value in alternativeTextContainer.SelectNodes("./a:T/a:V", nsmgr))
                    {
                        XmlAttribute val = value.Attributes["V"];
                        if (val != null)
                        {
                            text_builder.Append(val.Value);
                        }
                    }
                }

                return text_builder.ToString();
            }
        }

        private Brush GetColor(XmlElement cell)
        {
            // Wraps ParseColor in a solid brush, creating a new brush for each cell.
            return new SolidBrush(ParseColor(cell));
        }

        /// <summary>
        /// Decodes a cell colour value in order: a special value returns
        /// FillBrushFactory.LastColor, an integer from 0 to 23 indexes the standard table, and
        /// anything else is read as hex after dropping a leading marker and prefixing six-digit
        /// values. Integers outside 0 to 23 fall through to the hex parse.
        /// </summary>
        private Color ParseColor(XmlElement cell)
        {
            string value = cell.Attributes[ResourceStrings.hg(18296)].Value;
            if (value == ResourceStrings.hg(18278))
                return FillBrushFactory.LastColor;

            int index;
            if (int.TryParse(value, out index))
            {
                if (index >= 0 && index <= 23)
                    return standardColors[index];
            }

            if (value.StartsWith(ResourceStrings.hg(18287)))
                value = value.Substring(1);

            if (value.Length == 6)
                value = ResourceStrings.hg(18285) + value;

            return Color.FromArgb(int.Parse(value, NumberStyles.HexNumber));
        }

        /// <summary>
        /// Builds a linear gradient from the stop elements, or returns null when there is no
        /// gradient or no stop has both a position and a colour. Stops at 0.2 and 0.8 become
        /// positions 0, 0.2, 0.8 and 1, with the first and last colours repeated.
        /// </summary>
        private Brush GetGradientBrush(XmlNode shapeElement, XmlNamespaceManager nsmgr)
        {
            XmlNode gradient = shapeElement.SelectSingleNode(ResourceStrings.hg(18282), nsmgr);
            if (gradient == null)
                return null;

            List<float> positions = new List<float>();
            List<Color> colors = new List<Color>();
            foreach (XmlElement stop in gradient.SelectNodes(ResourceStrings.hg(18250), nsmgr))
            {
                XmlNode positionNode = stop.SelectSingleNode(ResourceStrings.hg(18356), nsmgr);
                XmlNode colorNode = stop.SelectSingleNode(ResourceStrings.hg(18335), nsmgr);
                if (positionNode != null && colorNode != null)
                {
                    float position = float.Parse(positionNode.Attributes[ResourceStrings.hg(18429)].Value, CultureInfo.InvariantCulture);
                    positions.Add(position);
                    Color color = ParseColor((XmlElement)colorNode);
                    colors.Add(color);
                }
            }

            // Stops are padded so the blend spans 0 to 1, repeating the end colours. A gradient
            // with no usable stops gives no brush.
            if (positions.Count == 0)
                return null;
            if (positions[0] != 0)
            {
                positions.Insert(0, 0);
                colors.Insert(0, colors[0]);
            }

            int last = positions.Count - 1;
            if (positions[last] != 1)
            {
                positions.Add(1);
                colors.Add(colors[last]);
            }

            // The constructor colours are replaced by the interpolation colours set next.
            LinearGradientBrush brush = new LinearGradientBrush(Color.White, Color.Gray);
            brush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(positions.Count)
            {
                Colors = colors.ToArray(),
                Positions = positions.ToArray()
            };

            // The angle value is in radians and converted to degrees, so 1.5708 gives 90.
            XmlNode angleNode = shapeElement.SelectSingleNode(ResourceStrings.hg(18427), nsmgr);
            if (angleNode != null)
                brush.Angle = (float)(float.Parse(angleNode.Attributes[ResourceStrings.hg(18429)].Value, CultureInfo.InvariantCulture) * 180 / Math.PI);

            return brush;
        }

        private Color ColorFromName(string name)
        {
            // Upper-cases only the first letter, so a lower-case name becomes a Color.FromName
            // name. An empty name throws.
            return Color.FromName(char.ToUpper(name[0]) + name.Substring(1));
        }

        private Color ColorFromHex(string hex)
        {
            // Six-digit values get the same prefix treatment as in ParseColor before being parsed
            // as hex ARGB.
            if (hex.Length == 6)
                hex = ResourceStrings.hg(18393) + hex;

            return Color.FromArgb(int.Parse(hex, NumberStyles.HexNumber));
        }

        /// <summary>
        /// Returns Color.Green when the path matches nothing.
        /// </summary>
        private Color ReadColor(XmlElement element, string path, XmlNamespaceManager nsmgr)
        {
            XmlNode colorNode = element.SelectSingleNode(path, nsmgr);
            if (colorNode == null)
                return Color.Green;

            return ReadColorElement((XmlElement)colorNode, nsmgr);
        }

        /// <summary>
        /// Tries a named colour, then a hex colour, then a scheme colour, and returns Color.Green
        /// when none is present. A scheme name is looked up among twelve names that index
        /// themeColors; one further name gives FillBrushFactory.LastColor, and any other name
        /// leaves Green.
        /// </summary>
        internal Color ReadColorElement(XmlElement element, XmlNamespaceManager nsmgr)
        {
            XmlNode namedColor = element.SelectSingleNode(ResourceStrings.hg(18374), nsmgr);
            if (namedColor != null)
                return ColorFromName(namedColor.Attributes[ResourceStrings.hg(18381)].Value);

            XmlNode hexColor = element.SelectSingleNode(ResourceStrings.hg(18377), nsmgr);
            if (hexColor != null)
                return ColorFromHex(hexColor.Attributes[ResourceStrings.hg(18381)].Value);

            XmlNode schemeColor = element.SelectSingleNode(ResourceStrings.hg(16447), nsmgr);
            if (schemeColor != null)
            {
                Color color = Color.Green;
                string schemeName = schemeColor.Attributes[ResourceStrings.hg(18381)].Value;
                if (schemeName != null)
                {
                    string[] themeColorNames = new string[]
                    {
                        ResourceStrings.hg(16419), ResourceStrings.hg(16427), ResourceStrings.hg(16431), ResourceStrings.hg(16407),
                        ResourceStrings.hg(16403), ResourceStrings.hg(16411), ResourceStrings.hg(16387), ResourceStrings.hg(16395),
                        ResourceStrings.hg(16499), ResourceStrings.hg(16507), ResourceStrings.hg(16483), ResourceStrings.hg(16471)
                    };
                    int themeIndex = Array.IndexOf(themeColorNames, schemeName);
                    if (themeIndex >= 0)
                        color = themeColors[themeIndex];
                    else if (schemeName == ResourceStrings.hg(16493))
                        color = FillBrushFactory.LastColor;
                }

                // Lighten is applied before darken when both are present. The value is in
                // hundred-thousandths, so 40000 becomes 0.4 and blends toward white.
                XmlNode lightenNode = schemeColor.SelectSingleNode(ResourceStrings.hg(16478), nsmgr);
                if (lightenNode != null)
                {
                    float amount = float.Parse(lightenNode.Attributes[ResourceStrings.hg(18381)].Value, CultureInfo.InvariantCulture);
                    amount /= 100000f;
                    color = AdjustBrightness(color, amount);
                }

                XmlNode darkenNode = schemeColor.SelectSingleNode(ResourceStrings.hg(16455), nsmgr);
                if (darkenNode != null)
                {
                    // The value is turned into a negative amount: 75000 becomes 0.75 and then
                    // -0.25, which scales each channel to 75 percent, so R 200 becomes 150.
                    float amount = float.Parse(darkenNode.Attributes[ResourceStrings.hg(18381)].Value, CultureInfo.InvariantCulture);
                    amount /= 100000f;
                    amount--;
                    color = AdjustBrightness(color, amount);
                }

                return color;
            }

            return Color.Green;
        }

        /// <summary>
        /// Negative amounts scale the colour channels toward zero, keeping alpha; positive amounts
        /// blend toward 255. For example R 100 with amount 0.4 gives 100 * 0.6 + 102 = 162.
        /// </summary>
        private Color AdjustBrightness(Color color, float amount)
        {
            // Alpha is kept, and the casts truncate; for example G 101 with factor 0.75 becomes
            // 75.
            if (amount < 0)
            {
                double factor = 1f + amount;
                color = Color.FromArgb(
                    color.A,
                    (int)(color.R * factor),
                    (int)(color.G * factor),
                    (int)(color.B * factor));
            }
            else if (amount > 0)
            {
                // Alpha is blended as well, but 255 stays 255, since 255 * 0.6 + 102 = 255.
                double factor = 1f - amount;
                int offset = (int)(255f * amount);
                color = Color.FromArgb(
                    (int)(color.A * factor + offset),
                    (int)(color.R * factor + offset),
                    (int)(color.G * factor + offset),
                    (int)(color.B * factor + offset));
            }

            return color;
        }

        /// <summary>
        /// Reads twelve theme colours, the colour sets of the first variant that has them, one
        /// brush factory per style, and the default style index. The first SelectSingleNode must
        /// find its node, because the second call is chained onto it.
        /// </summary>
        private void ParseMasterColors(XmlDocument document, XmlNamespaceManager nsmgr)
        {
            XmlNode themeElements = document.SelectSingleNode(ResourceStrings.hg(16463), nsmgr).SelectSingleNode(ResourceStrings.hg(16549), nsmgr);
            if (themeElements != null)
            {
                string[] colorNames = new string[]
                {
                    ResourceStrings.hg(16553), ResourceStrings.hg(16533), ResourceStrings.hg(16529), ResourceStrings.hg(16541),
                    ResourceStrings.hg(16537), ResourceStrings.hg(16513), ResourceStrings.hg(16521), ResourceStrings.hg(16625),
                    ResourceStrings.hg(16633), ResourceStrings.hg(16609), ResourceStrings.hg(16617), ResourceStrings.hg(16595)
                };
                // themeColors is filled in the same order as the scheme-name list in
                // ReadColorElement, so both lists must stay aligned.
                themeColors = new Color[colorNames.Length];
                for (int i = 0; i < colorNames.Length; i++)
                    themeColors[i] = ReadColor((XmlElement)themeElements, ResourceStrings.hg(16602) + colorNames[i], nsmgr);

                foreach (XmlElement variant in themeElements.SelectNodes(ResourceStrings.hg(16583), nsmgr))
                {
                    XmlNode variantColors = variant.SelectSingleNode(ResourceStrings.hg(16584), nsmgr);
                    if (variantColors != null)
                    {
                        baseStyleColors = new Color[7];
                        secondStyleColors = new Color[7];
                        thirdStyleColors = new Color[7];
                        fourthStyleColors = new Color[7];
                        Color[][] colorSets = new Color[][] { baseStyleColors, secondStyleColors, thirdStyleColors, fourthStyleColors };
                        int setIndex = 0;
                        // Sets fill baseStyleColors first, then the second, third and fourth
                        // arrays. A fifth set would overrun colorSets, and fewer sets leave later
                        // arrays at default colours.
                        foreach (XmlElement colorSet in variantColors.SelectNodes(ResourceStrings.hg(16672), nsmgr))
                        {
                            Color[] colors = colorSets[setIndex++];
                            // Child names are numbered 1 to 7 and stored at indices 0 to 6.
                            for (int j = 1; j <= 7; j++)
                                colors[j - 1] = ReadColor(colorSet, ResourceStrings.hg(16667) + j.ToString(), nsmgr);
                        }
                        // Only the first variant that has colours is used.
                        break;
                    }
                }
            }

            // After this call masterStyles is never null, even when no styles node exists.
            masterStyles = new List<FillBrushFactory>();
            XmlNode styles = document.SelectSingleNode(ResourceStrings.hg(16640), nsmgr);
            if (styles != null)
            {
                foreach (XmlElement style in styles)
                {
                    FillBrushFactory factory = new FillBrushFactory(style, nsmgr, this);
                    masterStyles.Add(factory);
                }
            }

            XmlNodeList defaultStyles = document.SelectNodes(ResourceStrings.hg(16731), nsmgr);
            // The one-based attribute becomes zero-based, so 3 selects masterStyles[2].
            if (defaultStyles.Count > 0)
                defaultStyleIndex = int.Parse(defaultStyles[0].Attributes[ResourceStrings.hg(16870)].Value) - 1;
        }

        /// <summary>
        /// Falls back to LightSteelBlue until both the styles and the base colours have been read.
        /// </summary>
        internal Brush CreateDefaultBrush()
        {
            if (masterStyles == null || baseStyleColors == null)
                return new SolidBrush(Color.LightSteelBlue);

            return masterStyles[defaultStyleIndex].CreateBrush(baseStyleColors[0]);
        }

        internal SizeF ReadPageSize(XmlElement pageElement)
        {
            // Defaults to 297 by 210 millimetres when the page sheet or either cell is missing.
            // Found cells are converted from inches.
            SizeF size = new SizeF(297f, 210f);
            XmlNode pageSheet = pageElement.SelectSingleNode(ResourceStrings.hg(22714), nsmgr);
            if (pageSheet != null)
            {
                XmlNode widthCell = pageSheet.SelectSingleNode(ResourceStrings.hg(22702), nsmgr);
                if (widthCell != null)
                    size.Width = GetLength((XmlElement)widthCell);

                XmlNode heightCell = pageSheet.SelectSingleNode(ResourceStrings.hg(22660), nsmgr);
                if (heightCell != null)
                    size.Height = GetLength((XmlElement)heightCell);
            }

            return size;
        }

        private bool IsStraightLine(XmlElement e)
        {
            // A shape counts as straight when the node at this path exists.
            return e.SelectSingleNode(ResourceStrings.hg(22777), nsmgr) != null;
        }

        /// <summary>
        /// A shape is a page link only when it has the first node, exactly one matching section,
        /// and exactly two matching rows in that section.
        /// </summary>
        private bool IsPageLink(XmlElement e)
        {
            if (e.SelectSingleNode(ResourceStrings.hg(22837), nsmgr) == null)
                return false;

            XmlNodeList sections = e.SelectNodes(ResourceStrings.hg(22817), nsmgr);
            if (sections.Count != 1)
                return false;

            return sections[0].SelectNodes(ResourceStrings.hg(22789), nsmgr).Count == 2;
        }

        #region ImportItem event

        /// <summary>
        /// The number of pages DiagramPageImporter places in a row before starting a new one. A
        /// value of 0 or less never matches the page counter, so all pages stay in one row.
        /// </summary>
        public int PagesPerRow { get; set; }

        /// <summary>
        /// Occurs when the importer converted a source item to a diagram item.
        /// </summary>
        public event EventHandler<ImportItemEventArgs> ImportItem;

        /// <summary>
        /// Raises ImportItem only when a handler is attached, and returns args.Item, which a
        /// handler may have replaced.
        /// </summary>
        DiagramItem CustomizeShape(XmlElement shapeElement, XmlElement masterElement, string masterName, DiagramItem item, XmlNamespaceManager nsmgr)
        {
            if (ImportItem == null)
                return item;

            ImportItemEventArgs args = new ImportItemEventArgs(
               shapeElement, masterElement, masterName, item, nsmgr);

            OnImportItem(this, args);

            return args.Item;
        }

        /// <summary>
        /// Raises the <see cref="ImportItem" /> event.
        /// </summary>
        /// <param name="sender">The object that raises the event.</param>
        /// <param name="args">Event arguments.</param>
        protected virtual void OnImportItem(object sender, ImportItemEventArgs args)
        {
            // The event is raised with this importer as sender, whatever sender is passed in.
            if (ImportItem != null)
                ImportItem(this, args);
        }

        #endregion

        /// <summary>
        /// Adds one DiagramPage per Visio page. The page offsets are never moved, so every page's
        /// shapes start at its own origin.
        /// </summary>
        internal class DocumentPageImporter : IPageImporter
        {
            private DiagramDocument document;
            public DocumentPageImporter(DiagramDocument document)
            {
                this.document = document;
            }

            public void ImportPage(XmlElement pageElement, Visio2013Importer importer)
            {
                // Name is preferred over NameU, and the title is empty when neither attribute
                // exists.
                XmlAttribute nameAttr = pageElement.Attributes["Name"] ?? pageElement.Attributes["NameU"];
                string title = nameAttr != null ? nameAttr.Value : "";
                DiagramPage page = new DiagramPage();
                page.Title = title;
                page.BackBrush = new SolidBrush(Color.White);
                // Set before shapes are built, so it is the style default; shapes that set their
                // own brush keep it.
                page.ShapeNodeStyle.Brush = importer.CreateDefaultBrush();

                document.Pages.Add(page);

                SizeF pageSize = importer.ReadPageSize(pageElement);
                page.Bounds = new RectangleF(0, 0, pageSize.Width, pageSize.Height);

                // pageBounds must be set before BuildPage, whose Y flipping reads its height.
                importer.pageBounds = pageSize;
                importer.BuildPage(pageElement, page);
            }
        }

        /// <summary>
        /// Places all Visio pages in one diagram, in rows of PagesPerRow, and tracks the total size
        /// they cover. With PagesPerRow 2 and pages of 297 by 210 and 200 by 300, the second page
        /// goes to (297, 0), the next row starts at Y 300, and BoundsSize becomes 497 by 300.
        /// </summary>
        internal class DiagramPageImporter : IPageImporter
        {
            Diagram diagram;
            /// <summary>
            /// Height of the tallest page in the current row, added to the Y offset when the row
            /// closes.
            /// </summary>
            float currentHeightTotal;
            /// <summary>
            /// Pages placed so far in the current row.
            /// </summary>
            int currentPage;
            SizeF boundsSize;

            public DiagramPageImporter(Diagram diagram)
            {
                this.diagram = diagram;
                // Starts at 297 by 210, so the reported size never falls below that.
                BoundsSize = new SizeF(297.0f, 210.0f);
            }

            public void ImportPage(XmlElement pageElement, Visio2013Importer importer)
            {
                SizeF desiredPageSize = importer.ReadPageSize(pageElement);
                importer.pageBounds = desiredPageSize;
                importer.BuildPage(pageElement, diagram);
                currentHeightTotal = Math.Max(currentHeightTotal, desiredPageSize.Height);
                ++currentPage;

                SizeF bounds = BoundsSize;
                // The size grows to reach the far edges of the page just placed.
                bounds.Width = Math.Max(bounds.Width, importer.pageBoundsOffsetX + desiredPageSize.Width);
                bounds.Height = Math.Max(bounds.Height, importer.pageBoundsOffsetY + desiredPageSize.Height);
                BoundsSize = bounds;

                // A full row sends X back to zero and moves Y below the tallest page of that row;
                // otherwise the next page goes to the right.
                if (currentPage == importer.PagesPerRow)
                {
                    importer.pageBoundsOffsetX = 0;
                    importer.pageBoundsOffsetY += currentHeightTotal;
                    currentHeightTotal = 0;
                    currentPage = 0;
                }
                else
                {
                    importer.pageBoundsOffsetX += desiredPageSize.Width;
                }
            }

            public SizeF BoundsSize { get => boundsSize; set => boundsSize = value; }
        }

        /// <summary>
        /// Both implementations here set importer.pageBounds before calling BuildPage for each Page
        /// element.
        /// </summary>
        internal interface IPageImporter
        {
            void ImportPage(XmlElement pageElement, Visio2013Importer importer);
        }
    }
}
