/*
 * Writes a diagram, or each page of a diagram document, into a new zip archive by reading XML
 * parts from a template archive, rewriting them and storing the results in the target. An Export
 * overload creates the target, then ExportDiagram or ExportDiagramDocument resets per-export
 * state, opens the template, copies fixed parts, clones page entries, builds each page's shapes
 * and connections, and writes masters, relationship and title parts. Nodes get ids in
 * nodesShapesDictionary before any shape is built so links can refer to their ends, and
 * shapeIdCounter numbers each emitted shape. StringBuilders gather stencil and page data across
 * pages until CreateContentTypes and FillContentTypes flush them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Text.RegularExpressions;
using IxvoTran.Zip;

namespace IxvoTran.Diagramming.Export
{
    /// <summary>
    /// Class for exporting IxvoTran.Diagramming diagrams to Visio 2013 and later
    /// </summary>
    public class Visio2013Exporter
    {
        #region Exporter internals

        /// <summary>
        /// Bounds of each page's diagram, filled only by ExportDiagramDocument. It stays null for a
        /// single diagram, and CreateMasters uses that null to fall back to diagram.Bounds for the
        /// page size.
        /// </summary>
        private RectangleF[] viewRectsPerPage;

        /// <summary>
        /// Gets or sets the path to the template archive used to build the target Visio 2013 file.
        /// </summary>
        public string TemplatePath
        {
            set { templatePath = value; }
            get { return templatePath; }
        }

        /// <summary>
        /// The diagram currently being written. Document export reassigns it for each page, and
        /// ToInches, ToPageX and ToPageY read its MeasureUnit and Bounds, so those helpers only
        /// work while a diagram is set.
        /// </summary>
        private Diagram diagram;
        /// <summary>
        /// An empty value makes OpenTemplateFiles search for a default template name next to the
        /// assemblies and in the current directory; any other value is opened as given.
        /// </summary>
        private string templatePath;
        /// <summary>
        /// Read-only source of every template part: ReadTemplateXML and CopyMasters pull entries
        /// from it, and each export closes it in a finally block.
        /// </summary>
        private Archive visioArchive;
        /// <summary>
        /// Output archive created by the public Export overloads; CopyStream, CopyMasters and
        /// WriteImageToZip each add a new entry to it, and the export methods close it in their
        /// outer finally block.
        /// </summary>
        private Archive targetArchive;
        /// <summary>
        /// Part paths copied unchanged by CopyFixedParts before any page is built; each entry is
        /// used as both the source path in the template and the target path in the output.
        /// </summary>
        private readonly string[] customStencils =
        {
            Strings.Lookup(7898),
            Strings.Lookup(7884),
            Strings.Lookup(7866),
            Strings.Lookup(7830),
            Strings.Lookup(7816),
            Strings.Lookup(7699),
            Strings.Lookup(7692),
            Strings.Lookup(8185)
        };

        /// <summary>
        /// Single running id shared by node shapes, link shapes, renumbered sub-shapes, label
        /// shapes and the text, path and image fragments. InitializeExport resets it to 1; document
        /// export does not reset it between pages, so ids keep rising across the whole document.
        /// </summary>
        private int shapeIdCounter = 1;
        /// <summary>
        /// Index for the next distinct bitmap written to the archive. A bitmap already seen keeps
        /// its first index through imageShapesDictionary, so the counter only advances for new
        /// images.
        /// </summary>
        private int imageCounter = 1;
        /// <summary>
        /// Number of the next stencil part LoadCustomStencil copies. After an export,
        /// stencilCounter - 1 is the number of stencils loaded: two loaded stencils leave it at 3,
        /// so 2 is passed to FillPagesRels and FillContentTypes.
        /// </summary>
        private int stencilCounter = 1;
        /// <summary>
        /// Image relationship XML for each page number, stored by CreatePages. CreateContentTypes
        /// reads the entry for each page number from 1 to the page count.
        /// </summary>
        private Dictionary<int, string> pageImageRels;

        /// <summary>
        /// Master XML built up across the export: it starts with a looked-up header,
        /// AddStencilDeclaration appends one master node per loaded stencil, and CreateContentTypes
        /// appends the closing piece and writes it.
        /// </summary>
        private StringBuilder mastersXML;
        /// <summary>
        /// Relationship entries for the masters part, one per loaded stencil, opened by
        /// InitializeExport and closed and written by CreateContentTypes.
        /// </summary>
        private StringBuilder mastersRelsXML;
        /// <summary>
        /// Stencil relationship entries shared by all pages. CreateContentTypes copies this text in
        /// front of each page's own image relationships.
        /// </summary>
        private StringBuilder pageRelsXML;
        /// <summary>
        /// Image relationships for the page being built; CreatePages recreates it for each page and
        /// CreateShapeImage appends to it.
        /// </summary>
        private StringBuilder imageRelsXML;
        /// <summary>
        /// Title entries for pages (from CreateMasters) and stencils (from AddStencilDeclaration),
        /// placed into the template's title list by FillContentTypes.
        /// </summary>
        private StringBuilder partTitlesXML;
        #endregion

        #region Exporter's navigation
        /// <summary>
        /// Node to shape id. Ids are assigned by CopyLabelsToSharedStrings and CreateLabelShape,
        /// and CreateShape and ProcessLink look them up, so a node must be registered before either
        /// of those runs or the indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<DiagramNode, int> nodesShapesDictionary = new Dictionary<DiagramNode, int>();
        /// <summary>
        /// For each link, its zero-based connection row position on the origin node and on the
        /// destination node. The positions come from one counter per node: outgoing links first,
        /// then incoming. A node with two outgoing links and one incoming link gives positions 0
        /// and 1 to the outgoing links and 2 to the incoming one.
        /// </summary>
        private Dictionary<DiagramLink, int> linksShapesDictionaryOrigin = new Dictionary<DiagramLink, int>(), linksShapesDictionaryDestination = new Dictionary<DiagramLink, int>();
        /// <summary>
        /// Bitmap to image index, keyed by the Bitmap object itself, so a picture shared by several
        /// nodes is written to the archive once per export.
        /// </summary>
        private Dictionary<Bitmap, int> imageShapesDictionary = new Dictionary<Bitmap, int>();
        /// <summary>
        /// Image indices already related from the current page. CreatePages clears it so each
        /// page's relationship XML lists each image it uses exactly once.
        /// </summary>
        private HashSet<int> pageImageIndices = new HashSet<int>();
        #endregion

        #region Shape presets
        /// <summary>
        /// Shape key to stencil file name. CreateShape and ProcessLink read the stencil part named
        /// here for geometry, and LoadCustomStencil copies it. This map has 43 keys and several
        /// keys share a stencil. The master-id map below lacks two of them, so CreateShape treats
        /// those two keys as unknown and uses the default shape.
        /// </summary>
        private readonly Dictionary<string, string> mapFullSquareIdToStencil = new Dictionary<string, string>()
        {
            { Strings.Lookup(8149), Strings.Lookup(8115) },
            { Strings.Lookup(8106), Strings.Lookup(8115) },
            { Strings.Lookup(8074), Strings.Lookup(8036) },
            { Strings.Lookup(8040), Strings.Lookup(8017) },
            { Strings.Lookup(8005), Strings.Lookup(8013) },
            { Strings.Lookup(7985), Strings.Lookup(7994) },
            { Strings.Lookup(7982), Strings.Lookup(7954) },
            { Strings.Lookup(7942), Strings.Lookup(7944) },
            { Strings.Lookup(7420), Strings.Lookup(7394) },
            { Strings.Lookup(7373), Strings.Lookup(7354) },
            { Strings.Lookup(7300), Strings.Lookup(117) },
            { Strings.Lookup(120), Strings.Lookup(111) },
            { Strings.Lookup(82), Strings.Lookup(91) },
            { Strings.Lookup(78), Strings.Lookup(49) },
            { Strings.Lookup(36), Strings.Lookup(23) },
            { Strings.Lookup(26), Strings.Lookup(13) },
            { Strings.Lookup(496), Strings.Lookup(451) },
            { Strings.Lookup(438), Strings.Lookup(419) },
            { Strings.Lookup(406), Strings.Lookup(408) },
            { Strings.Lookup(395), Strings.Lookup(381) },
            { Strings.Lookup(352), Strings.Lookup(342) },
            { Strings.Lookup(345), Strings.Lookup(335) },
            { Strings.Lookup(306), Strings.Lookup(314) },
            { Strings.Lookup(301), Strings.Lookup(276) },
            { Strings.Lookup(263), Strings.Lookup(16119) },
            { Strings.Lookup(16122), Strings.Lookup(16098) },
            { Strings.Lookup(16083), Strings.Lookup(15414) },
            { Strings.Lookup(15417), Strings.Lookup(15402) },
            { Strings.Lookup(15389), Strings.Lookup(15375) },
            { Strings.Lookup(15858), Strings.Lookup(15846) },
            { Strings.Lookup(15849), Strings.Lookup(15828) },
            { Strings.Lookup(15815), Strings.Lookup(15799) },
            { Strings.Lookup(15802), Strings.Lookup(15780) },
            { Strings.Lookup(15767), Strings.Lookup(15770) },
            { Strings.Lookup(15757), Strings.Lookup(15735) },
            { Strings.Lookup(15738), Strings.Lookup(15712) },
            { Strings.Lookup(15699), Strings.Lookup(15683) },
            { Strings.Lookup(15670), Strings.Lookup(15652) },
            { Strings.Lookup(15639), Strings.Lookup(15641) },
            { Strings.Lookup(15628), Strings.Lookup(15100) },
            { Strings.Lookup(15087), Strings.Lookup(15062) },
            { Strings.Lookup(15047), Strings.Lookup(15052) },
            { Strings.Lookup(15039), Strings.Lookup(15033) }
        };

        /// <summary>
        /// Per-export copy of defaultStencilsLoaded. LoadCustomStencil sets an entry to true, so
        /// each stencil is copied and declared at most once per export.
        /// </summary>
        private Dictionary<string, bool> mapStringStencilLoaded;

        /// <summary>
        /// All-false flags with the same 43 keys as the stencil map. The shown code only copies
        /// them in InitializeExport, so each export starts with no stencils loaded.
        /// </summary>
        private Dictionary<string, bool> defaultStencilsLoaded = new Dictionary<string, bool>()
        {
            { Strings.Lookup(8149), false },
            { Strings.Lookup(8106), false },
            { Strings.Lookup(8074), false },
            { Strings.Lookup(8040), false },
            { Strings.Lookup(8005), false },
            { Strings.Lookup(7985), false },
            { Strings.Lookup(7982), false },
            { Strings.Lookup(7942), false },
            { Strings.Lookup(7420), false },
            { Strings.Lookup(7373), false },
            { Strings.Lookup(7300), false },
            { Strings.Lookup(120), false },
            { Strings.Lookup(82), false },
            { Strings.Lookup(78), false },
            { Strings.Lookup(36), false },
            { Strings.Lookup(26), false },
            { Strings.Lookup(496), false },
            { Strings.Lookup(438), false },
            { Strings.Lookup(406), false },
            { Strings.Lookup(395), false },
            { Strings.Lookup(352), false },
            { Strings.Lookup(345), false },
            { Strings.Lookup(306), false },
            { Strings.Lookup(301), false },
            { Strings.Lookup(263), false },
            { Strings.Lookup(16122), false },
            { Strings.Lookup(16083), false },
            { Strings.Lookup(15417), false },
            { Strings.Lookup(15389), false },
            { Strings.Lookup(15858), false },
            { Strings.Lookup(15849), false },
            { Strings.Lookup(15815), false },
            { Strings.Lookup(15802), false },
            { Strings.Lookup(15767), false },
            { Strings.Lookup(15757), false },
            { Strings.Lookup(15738), false },
            { Strings.Lookup(15699), false },
            { Strings.Lookup(15670), false },
            { Strings.Lookup(15639), false },
            { Strings.Lookup(15628), false },
            { Strings.Lookup(15087), false },
            { Strings.Lookup(15047), false },
            { Strings.Lookup(15039), false }
        };

        /// <summary>
        /// Shape key to the master id that CreateShape and ProcessLink put into an XPath to find
        /// the master shape in the template page. Some keys map to themselves, and CreateShape
        /// accepts a ShapeNode's shape key only when it appears here.
        /// </summary>
        private Dictionary<string, string> mapFullSquareIdToMasterId = new Dictionary<string, string>()
        {
            { Strings.Lookup(8149), Strings.Lookup(14968) },
            { Strings.Lookup(8106), Strings.Lookup(14968) },
            { Strings.Lookup(8074), Strings.Lookup(8074) },
            { Strings.Lookup(8005), Strings.Lookup(8005) },
            { Strings.Lookup(7982), Strings.Lookup(14900) },
            { Strings.Lookup(7942), Strings.Lookup(14904) },
            { Strings.Lookup(7420), Strings.Lookup(14851) },
            { Strings.Lookup(7373), Strings.Lookup(14857) },
            { Strings.Lookup(7300), Strings.Lookup(15254) },
            { Strings.Lookup(120), Strings.Lookup(15256) },
            { Strings.Lookup(82), Strings.Lookup(15246) },
            { Strings.Lookup(78), Strings.Lookup(15220) },
            { Strings.Lookup(36), Strings.Lookup(15205) },
            { Strings.Lookup(26), Strings.Lookup(15186) },
            { Strings.Lookup(496), Strings.Lookup(15171) },
            { Strings.Lookup(438), Strings.Lookup(15156) },
            { Strings.Lookup(406), Strings.Lookup(15142) },
            { Strings.Lookup(395), Strings.Lookup(15124) },
            { Strings.Lookup(352), Strings.Lookup(14580) },
            { Strings.Lookup(345), Strings.Lookup(14533) },
            { Strings.Lookup(306), Strings.Lookup(306) },
            { Strings.Lookup(263), Strings.Lookup(14513) },
            { Strings.Lookup(16122), Strings.Lookup(14507) },
            { Strings.Lookup(16083), Strings.Lookup(14477) },
            { Strings.Lookup(15417), Strings.Lookup(14423) },
            { Strings.Lookup(301), Strings.Lookup(14407) },
            { Strings.Lookup(15389), Strings.Lookup(14408) },
            { Strings.Lookup(15858), Strings.Lookup(14393) },
            { Strings.Lookup(15849), Strings.Lookup(14380) },
            { Strings.Lookup(15815), Strings.Lookup(14366) },
            { Strings.Lookup(15802), Strings.Lookup(14348) },
            { Strings.Lookup(15767), Strings.Lookup(14847) },
            { Strings.Lookup(15757), Strings.Lookup(15757) },
            { Strings.Lookup(15738), Strings.Lookup(15738) },
            { Strings.Lookup(15699), Strings.Lookup(14798) },
            { Strings.Lookup(15670), Strings.Lookup(14751) },
            { Strings.Lookup(15639), Strings.Lookup(14679) },
            { Strings.Lookup(15628), Strings.Lookup(14661) },
            { Strings.Lookup(15087), Strings.Lookup(14651) },
            { Strings.Lookup(15047), Strings.Lookup(15047) },
            { Strings.Lookup(15039), Strings.Lookup(14624) }
        };

        #endregion

        /// <summary>
        /// Initializes a new instance of the Visio2013Exporter class.
        /// </summary>
        public Visio2013Exporter()
        {
            templatePath = "";

            // Builds the StringBuilders and dictionaries so the fields are usable at once. Each
            // export calls InitializeExport again, so one instance can export several times.
            InitializeExport();

            diagram = null;
        }

        /// <summary>
        /// Exports the specified diagram to the file provided.
        /// </summary>
        /// <param name="diagram">The diagram to export.</param>
        /// <param name="filePath">The target file path.</param>
        public void Export(Diagram diagram, string filePath)
        {
            // Sets the output before delegating; ExportDiagram closes this archive in a finally
            // block even when writing fails.
            targetArchive = Archive.Create(filePath);
            ExportDiagram(diagram);
        }

        /// <summary>
        /// Exports the specified diagram to the stream provided.
        /// </summary>
        /// <param name="diagram">The diagram to export.</param>
        /// <param name="output">The target stream.</param>
        public void Export(Diagram diagram, Stream output)
        {
            // Same flow as the file overload, but the archive is written into the caller's stream.
            targetArchive = Archive.Create(output);
            ExportDiagram(diagram);
        }

        /// <summary>
        /// Exports the specified diagram document to the file provided.
        /// </summary>
        /// <param name="doc">The diagram document to export.</param>
        /// <param name="filePath">The target file path.</param>
        public void Export(DiagramDocument doc, string filePath)
        {
            // Multi-page variant: the document's pages become numbered pages in one output
            // archive.
            targetArchive = Archive.Create(filePath);
            ExportDiagramDocument(doc);
        }

        /// <summary>
        /// Exports the specified diagram document to the stream provided.
        /// </summary>
        /// <param name="doc">The diagram document to export.</param>
        /// <param name="output">The target stream.</param>
        public void Export(DiagramDocument doc, Stream output)
        {
            targetArchive = Archive.Create(output);
            ExportDiagramDocument(doc);
        }

        private void ExportDiagram(Diagram diagram)
        {
            // Assigned before InitializeExport. InitializeExport nulls viewRectsPerPage, which
            // makes CreateMasters size the single page from diagram.Bounds.
            this.diagram = diagram;

            try
            {
                // Counters, builders and dictionaries are reset before the template is opened, so
                // nothing from an earlier export leaks into this one.
                InitializeExport();
                OpenTemplateFiles();

                try
                {
                    // With a null diagram, the stencil copy, page list, masters and page content
                    // are skipped, and only the remaining steps run.
                    if (this.diagram != null)
                    {
                        CopyFixedParts();
                        // With one page, the clone loop in SaveTargetPagesXML starts at 2 and does
                        // nothing, so the template's page list is written back with its single
                        // entry.
                        SaveTargetPagesXML(1);
                        CreateMasters(1);
                        // Building the page is what triggers LoadCustomStencil, so the builders
                        // flushed by CreateContentTypes below are complete only after this call.
                        CreatePages(1);
                    }

                    // Must follow CreatePages: it writes the master and relationship builders that
                    // stencil loading and image export have filled.
                    CreateContentTypes(1);
                    // stencilCounter - 1 is the number of stencils loaded during the page build.
                    FillPagesRels(stencilCounter - 1, 1);
                    FillContentTypes(stencilCounter - 1, 1);
                }
                finally
                {
                    // The inner finally releases the template even if a write fails; the outer
                    // finally then closes the output.
                    visioArchive.Close();
                }
            }
            finally
            {
                targetArchive.Close();
            }
        }

        private void ExportDiagramDocument(DiagramDocument doc)
        {
            try
            {
                // Unlike the single-diagram path, the template is opened before the state reset;
                // the reset itself happens inside the inner try.
                OpenTemplateFiles();

                try
                {
                    // InitializeExport nulls viewRectsPerPage, so the array must be allocated
                    // after this call, as is done below.
                    InitializeExport();
                    if (doc != null)
                    {
                        CopyFixedParts();
                        SaveTargetPagesXML(doc.Pages.Count);
                        // One slot per page. CreateMasters reads slot 0 for the first page and
                        // slot page-1 for each later page.
                        viewRectsPerPage = new RectangleF[doc.Pages.Count];
                        int pg = 1;
                        // pg advances for each entry, null pages included, so part numbers match
                        // positions in doc.Pages. A null page gets no content, and its rectangle
                        // stays empty.
                        foreach (Diagram d in doc.Pages)
                        {
                            diagram = d;
                            if (diagram != null)
                            {
                                // Recorded before CreatePages so CreateMasters can size each page
                                // later from its own diagram bounds.
                                viewRectsPerPage[pg - 1] = d.Bounds;
                                CreatePages(pg);
                            }
                            pg++;
                        }
                        // Written here after all pages, so the builders already hold the stencils
                        // loaded by every page and the image relationships of each page.
                        CreateContentTypes(doc.Pages.Count);
                        // Runs after the page loop, so partTitlesXML receives page titles after
                        // the stencil titles already added by AddStencilDeclaration; `diagram` now
                        // refers to the last page.
                        CreateMasters(doc.Pages.Count);
                        FillPagesRels(stencilCounter - 1, doc.Pages.Count);
                        FillContentTypes(stencilCounter - 1, doc.Pages.Count);
                    }
                }
                finally
                {
                    visioArchive.Close();
                }
            }
            finally
            {
                targetArchive.Close();
            }
        }


        /// <summary>
        /// Returns the exporter to a clean state for a new output: fresh stencil flags, builders
        /// seeded with their opening text, counters back to 1, and empty lookup dictionaries.
        /// </summary>
        private void InitializeExport()
        {
            // A new copy, so flags set during one export cannot mark stencils as loaded for the
            // next one.
            mapStringStencilLoaded = new Dictionary<string, bool>(defaultStencilsLoaded);

            mastersXML = new StringBuilder();
            // Seeded with an opening piece; CreateContentTypes appends the matching closing piece
            // before writing.
            mastersXML.Append(Strings.Lookup(14078));

            mastersRelsXML = new StringBuilder();
            mastersRelsXML.Append(Strings.Lookup(13869));

            pageRelsXML = new StringBuilder();
            // Both relationship builders start with the same looked-up opening text.
            pageRelsXML.Append(Strings.Lookup(13869));

            partTitlesXML = new StringBuilder();
            pageImageRels = new Dictionary<int, string>();

            // Ids, image indices and stencil numbers all restart at 1 for each output archive.
            shapeIdCounter = imageCounter = stencilCounter = 1;
            // Null selects single-diagram sizing in CreateMasters until ExportDiagramDocument
            // allocates the array.
            viewRectsPerPage = null;
            nodesShapesDictionary.Clear();
            linksShapesDictionaryDestination.Clear();
            linksShapesDictionaryOrigin.Clear();
            imageShapesDictionary.Clear();
        }

        /// <summary>
        /// Resolves and opens the template. An explicit TemplatePath is used as given. Otherwise
        /// the default name is searched in the exporter assembly's folder, the entry assembly's
        /// folder and the current directory, and the first existing file wins. If none exists, the
        /// bare name is passed to Archive.Open.
        /// </summary>
        private void OpenTemplateFiles()
        {
            string filePath = Strings.Lookup(14176);

            if (templatePath != "")
            {
                filePath = templatePath;
            }
            else
            {
                // Location of the assembly containing VisioExporter, used as the first search
                // folder and as the fallback when there is no entry assembly.
                string exporterPath = typeof(VisioExporter).Assembly.Location;
                string executablePath = exporterPath;

                // GetEntryAssembly returns null when the process has no managed entry point; the
                // exporter folder is then searched twice.
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                {
                    executablePath = entry.Location;
                }

                // Each location keeps the directory part up to and including its last backslash,
                // for example dir\lib.dll becomes dir\. The current directory usually comes back
                // without a trailing separator.
                string[] possibleLocations = new string[] {
                    exporterPath.Substring(0, exporterPath.LastIndexOf('\\') + 1),
                    executablePath.Substring(0, executablePath.LastIndexOf('\\') + 1),
                    Directory.GetCurrentDirectory()
                };

                for (int i = 0; i < 3; ++i)
                {
                    // Adds a looked-up separator when the path does not end in a backslash, so the
                    // file name can be appended directly.
                    if (possibleLocations[i][possibleLocations[i].Length - 1] != '\\')
                    {
                        possibleLocations[i] += Strings.Lookup(14175);
                    }

                    // The search stops at the first folder holding the file. The order gives the
                    // exporter's own folder priority over the application folder and the current
                    // directory.
                    if (File.Exists(possibleLocations[i] + filePath))
                    {
                        filePath = possibleLocations[i] + filePath;
                        break;
                    }
                }
            }

            // A missing template surfaces to Export's caller as FileNotFoundException, and the
            // outer finally in the export methods still closes the target archive.
            try
            {
                visioArchive = Archive.Open(filePath);
            }
            catch (FileNotFoundException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and writes the accumulated master XML and master relationships, then writes one
        /// relationship part per page. Each page part is the shared stencil relationships, followed
        /// by that page's image relationships and a closing piece.
        /// </summary>
        private void CreateContentTypes(int pages)
        {
            mastersXML.Append(Strings.Lookup(14168));
            // The master builder becomes a complete part only here, so no stencil loaded after
            // this call would be included.
            CopyStream(mastersXML.ToString(), Strings.Lookup(14135));

            mastersRelsXML.Append(Strings.Lookup(14125));
            CopyStream(mastersRelsXML.ToString(), Strings.Lookup(14108));

            for (int page = 1; page <= pages; page++)
            {
                // For page 2 with images 1 and 3, this gives all stencil entries, then the two
                // image entries collected while that page was built, then the closing text.
                StringBuilder pageRels = new StringBuilder().Append(pageRelsXML).Append(pageImageRels[page]).Append(Strings.Lookup(14125));
                CopyStream(pageRels.ToString(), string.Format(culture, Strings.Lookup(13543), page));
            }
        }

        /// <summary>
        /// Copies the fixed parts listed in customStencils unchanged, each to the same path in the
        /// output.
        /// </summary>
        private void CopyFixedParts()
        {
            foreach (string stencil in customStencils)
            {
                CopyMasters(stencil);
            }
        }

        /// <summary>
        /// Reads the template's page list, clones its first page entry once for each page after the
        /// first, and gives each clone two attributes built from the page number. The result is
        /// written to the same path in the output. For three pages, clones for pages 2 and 3 follow
        /// the original entry.
        /// </summary>
        private void SaveTargetPagesXML(int pages)
        {
            XmlDocument pagesXML = ReadTemplateXML(Strings.Lookup(13491));
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(pagesXML.NameTable);
            namespaceManager.AddNamespace(Strings.Lookup(13458), SECOND_SCHEMA);

            XmlNode pagesNode = pagesXML.SelectSingleNode(Strings.Lookup(13456), namespaceManager);
            XmlNode firstPage = pagesXML.SelectSingleNode(Strings.Lookup(13454), namespaceManager);

            for (int i = 2; i <= pages; i++)
            {
                // Clone copies the element with its children, so each new page entry carries the
                // full structure of the first one.
                XmlElement page = (XmlElement)firstPage.Clone();
                page.Attributes[Strings.Lookup(13421)].Value = Strings.Lookup(13398) + i.ToString() + Strings.Lookup(13393);
                page.Attributes[Strings.Lookup(13381)].Value = Strings.Lookup(13201) + i.ToString();
                // Appended after the existing entry, so the list order is 1, 2, 3 and matches the
                // page part numbers.
                pagesNode.AppendChild(page);
            }

            CopyStream(pagesXML.OuterXml, Strings.Lookup(13491));
        }

        /// <summary>
        /// Builds a namespace manager on the name table of a freshly loaded template part and
        /// registers five prefixes for the schema constants. The template part is read again on
        /// each call.
        /// </summary>
        private XmlNamespaceManager GetNamespaceManager()
        {
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(ReadTemplateXML(Strings.Lookup(13211)).NameTable);
            namespaceManager.AddNamespace(Strings.Lookup(13183), VISIO_SCHEMA);
            namespaceManager.AddNamespace(Strings.Lookup(13181), SECOND_SCHEMA);
            namespaceManager.AddNamespace(Strings.Lookup(13179), THIRD_SCHEMA);
            namespaceManager.AddNamespace(Strings.Lookup(13176), FOURTH_SCHEMA);
            namespaceManager.AddNamespace(Strings.Lookup(13158), FIFTH_SCHEMA);
            return namespaceManager;
        }

        /// <summary>
        /// Fills the template's title list with partTitlesXML and records the totals. With 2
        /// stencils and 3 pages, the count attribute becomes 5, the page-count element 3 and the
        /// stencil-count element 2.
        /// </summary>
        private void FillContentTypes(int stencils, int pages)
        {
            XmlDocument document = ReadTemplateXML(Strings.Lookup(13155));
            XmlNamespaceManager namespaceManager = GetNamespaceManager();

            XmlNode titles = document.SelectSingleNode(Strings.Lookup(13138), namespaceManager);
            // Replaces any titles the template had; partTitlesXML must already hold all page and
            // stencil titles.
            titles.InnerXml = partTitlesXML.ToString();
            titles.Attributes[Strings.Lookup(13113)].Value = (stencils + pages).ToString(culture);

            document.SelectSingleNode(Strings.Lookup(13092), namespaceManager).InnerText = pages.ToString(culture);
            document.SelectSingleNode(Strings.Lookup(12536), namespaceManager).InnerText = stencils.ToString(culture);

            CopyStream(document.OuterXml, Strings.Lookup(13155));
        }

        /// <summary>
        /// Writes the page list part with sizes. It gives the first page a new GUID-based id, adds
        /// a cell and sets its width and height. It then clones that page for pages 2 to n with a
        /// new index, names, relation id, GUID and size, and records a title for each page.
        /// </summary>
        private void CreateMasters(int pages)
        {
            XmlDocument document = ReadTemplateXML(Strings.Lookup(12474));
            XmlNamespaceManager namespaceManager = GetNamespaceManager();

            XmlElement firstPage = (XmlElement)document.SelectSingleNode(Strings.Lookup(12441), namespaceManager);
            XmlElement pageSheet = (XmlElement)firstPage.SelectSingleNode(Strings.Lookup(12405), namespaceManager);
            // A new GUID for each export, wrapped in looked-up prefix and suffix text, so sheets
            // from different exports do not share ids.
            pageSheet.Attributes[Strings.Lookup(12409)].Value = Strings.Lookup(12384) + Guid.NewGuid().ToString() + Strings.Lookup(12398);

            // Added to the first page before any cloning, so each cloned page inherits this cell.
            XmlElement cell = document.CreateElement(Strings.Lookup(12392), VISIO_SCHEMA);
            cell.Attributes.Append(document.CreateAttribute(Strings.Lookup(12371)));
            cell.Attributes.Append(document.CreateAttribute(Strings.Lookup(12360)));
            cell.Attributes[Strings.Lookup(12371)].Value = Strings.Lookup(12342);
            cell.Attributes[Strings.Lookup(12360)].Value = Strings.Lookup(12340);
            pageSheet.AppendChild(cell);

            // When the template has no width cell, a new cell element is built with the looked-up
            // name and an empty value attribute.
            XmlElement pageWidth = (XmlElement)document.SelectSingleNode(Strings.Lookup(12344), namespaceManager);
            if (pageWidth == null)
            {
                pageWidth = document.CreateElement(Strings.Lookup(12392), VISIO_SCHEMA);
                pageWidth.Attributes.Append(document.CreateAttribute(Strings.Lookup(12360)));
                pageWidth.Attributes[Strings.Lookup(12360)].Value = Strings.Lookup(12785);
                pageWidth.Attributes.Append(document.CreateAttribute(Strings.Lookup(12371)));
            }

            // Null means single-diagram export. Otherwise page 1 uses slot 0. FormatInches
            // converts with `diagram`'s unit, which in document export is the last page's unit.
            if (viewRectsPerPage == null)
            {
                pageWidth.Attributes[Strings.Lookup(12371)].Value = FormatInches(diagram.Bounds.Width);
            }
            else
            {
                pageWidth.Attributes[Strings.Lookup(12371)].Value = FormatInches(viewRectsPerPage[0].Width);
            }

            XmlElement pageHeight = (XmlElement)document.SelectSingleNode(Strings.Lookup(12775), namespaceManager);
            if (pageHeight == null)
            {
                pageHeight = document.CreateElement(Strings.Lookup(12392), VISIO_SCHEMA);
                pageHeight.Attributes.Append(document.CreateAttribute(Strings.Lookup(12360)));
                pageHeight.Attributes[Strings.Lookup(12360)].Value = Strings.Lookup(12735);
                pageHeight.Attributes.Append(document.CreateAttribute(Strings.Lookup(12371)));
            }

            if (viewRectsPerPage == null)
            {
                pageHeight.Attributes[Strings.Lookup(12371)].Value = FormatInches(diagram.Bounds.Height);
            }
            else
            {
                pageHeight.Attributes[Strings.Lookup(12371)].Value = FormatInches(viewRectsPerPage[0].Height);
            }

            // Page 1's title goes in before the loop so titles follow page order.
            partTitlesXML.Append(string.Format(culture, Strings.Lookup(12708), 1));

            XmlElement pagesNode = (XmlElement)document.SelectSingleNode(Strings.Lookup(12678), namespaceManager);
            // Runs only when more than one page is requested, which happens only in document
            // export, where viewRectsPerPage is allocated.
            for (int page = 2; page <= pages; page++)
            {
                partTitlesXML.Append(string.Format(culture, Strings.Lookup(12708), page));

                // Cloned from the first page after its cell and size were set, then overwritten
                // with this page's own values.
                XmlElement pageElement = (XmlElement)firstPage.CloneNode(true);
                // Zero-based index: page 3 gets "2".
                pageElement.Attributes[Strings.Lookup(12665)].Value = (page - 1).ToString(culture);
                pageElement.Attributes[Strings.Lookup(12639)].Value = Strings.Lookup(12634) + page.ToString();
                pageElement.Attributes[Strings.Lookup(12610)].Value = Strings.Lookup(12634) + page.ToString();
                // The second child is reached by position, so the template's child order under a
                // page must not change.
                pageElement.ChildNodes[1].Attributes[Strings.Lookup(12620)].Value = Strings.Lookup(12599) + page.ToString();
                ((XmlElement)pageElement.SelectSingleNode(Strings.Lookup(12405), namespaceManager)).Attributes[Strings.Lookup(12409)].Value = Strings.Lookup(12384) + Guid.NewGuid().ToString() + Strings.Lookup(12398);

                XmlElement width = (XmlElement)pageElement.SelectSingleNode(Strings.Lookup(12595), namespaceManager);
                if (width == null)
                {
                    width = document.CreateElement(Strings.Lookup(12392), VISIO_SCHEMA);
                    width.Attributes.Append(document.CreateAttribute(Strings.Lookup(12360)));
                    width.Attributes[Strings.Lookup(12360)].Value = Strings.Lookup(12785);
                    width.Attributes.Append(document.CreateAttribute(Strings.Lookup(12371)));
                }

                // Each later page gets its own diagram's size from the slot saved during the page
                // loop.
                width.Attributes[Strings.Lookup(12371)].Value = FormatInches(viewRectsPerPage[page - 1].Width);

                XmlElement height = (XmlElement)pageElement.SelectSingleNode(Strings.Lookup(12560), namespaceManager);
                if (height == null)
                {
                    height = document.CreateElement(Strings.Lookup(12392), VISIO_SCHEMA);
                    height.Attributes.Append(document.CreateAttribute(Strings.Lookup(12360)));
                    height.Attributes[Strings.Lookup(12360)].Value = Strings.Lookup(12735);
                    height.Attributes.Append(document.CreateAttribute(Strings.Lookup(12371)));
                }

                height.Attributes[Strings.Lookup(12371)].Value = FormatInches(viewRectsPerPage[page - 1].Height);

                pagesNode.AppendChild(pageElement);
            }

            CopyStream(document.OuterXml, Strings.Lookup(12474));
        }

        /// <summary>
        /// Builds the content part of one page. The parameter is the page number, not a count. It
        /// refreshes the diagram's indices and label layout, converts all items into shape XML
        /// against template page 1, writes the page part, and saves that page's image relationships
        /// for CreateContentTypes.
        /// </summary>
        private void CreatePages(int pages)
        {
            // Runs before items are read, so indices and link label positions are current when
            // shapes and links are exported.
            diagram.UpdateRuntimeIndices();
            diagram.ArrangeLinkLabels();
            DiagramItemCollection tiCollection = diagram.Items;

            float divWidth = diagram.Bounds.Width;
            float divHeight = diagram.Bounds.Height;

            // Template page 1 is loaded only to borrow its name table for the namespace manager.
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(ReadTemplateXML(Strings.Lookup(11895)).NameTable);
            namespaceManager.AddNamespace(Strings.Lookup(11873), VISIO_SCHEMA);

            // Static hand-off: MeasureGraphics, used by CreateShape for non-ShapeNode nodes,
            // resolves its XPath queries with this manager.
            MeasureGraphics.NamespaceManager = namespaceManager;

            // Every page is built from template page 1. CreateShape and ProcessLink clone master
            // shapes out of this document.
            XmlDocument pageXML1 = GetTemplatePageXMLDocument(1);
            // Collects the connect elements that ProcessLink appends for each link end attached to
            // a node.
            XmlElement shapes = pageXML1.CreateElement(Strings.Lookup(11863));

            StringBuilder targetPageXML = new StringBuilder();
            // Per-page reset, so each page's relationship part lists only the images used on that
            // page.
            imageRelsXML = new StringBuilder();
            pageImageIndices.Clear();

            targetPageXML.Append(Strings.Lookup(11870));
            // The shape XML is built first, and building it fills `shapes` with connects, so
            // appending `shapes` next yields the complete connect list.
            targetPageXML.Append(CreateShapes(pageXML1, shapes, tiCollection, divWidth, divHeight, namespaceManager).OuterXml);
            targetPageXML.Append(shapes.OuterXml);
            targetPageXML.Append(Strings.Lookup(12159));

            CopyStream(targetPageXML.ToString(), Strings.Lookup(12143) + pages.ToString() + Strings.Lookup(12126));
            // Stored under the page number and combined with the shared stencil relationships when
            // CreateContentTypes runs.
            pageImageRels[pages] = imageRelsXML.ToString();
        }

        /// <summary>
        /// Copies a template part to the same path in the output.
        /// </summary>
        private void CopyMasters(string masterId)
        {
            CopyMasters(masterId, masterId);
        }

        /// <summary>
        /// Copies a template part to a possibly different output path as text. Nothing is written
        /// unless both the source and the target stream are ZipStream instances.
        /// </summary>
        private void CopyMasters(string masterId, string stencilId)
        {
            Stream masterSource = visioArchive.GetUnzipStream(masterId);
            Stream masterTarget = targetArchive.GetZipStream(stencilId);

            ZipStream source = masterSource as ZipStream;
            ZipStream target = masterTarget as ZipStream;

            if (source != null)
            {
                if (target != null)
                {
                    StreamReader reader = new StreamReader(source);
                    StringBuilder text = new StringBuilder();

                    // Reads line by line and ends each line with a looked-up separator, so the
                    // copied part's line endings are replaced by that separator.
                    while (!reader.EndOfStream)
                    {
                        text.Append(reader.ReadLine());
                        text.Append(Strings.Lookup(12096));
                    }
                    reader.Close();

                    string txt = text.ToString();

                    StreamWriter writer = new StreamWriter(target);
                    writer.Write(txt);
                    writer.Close();
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Despite its name, this renumbers rather than removes. Each element matched by the
        /// looked-up XPath gets the next shapeIdCounter value, in document order, and the method
        /// then recurses into it. With the counter at 10 and two matched sub-shapes, they become 10
        /// and 11 and the counter ends at 12.
        /// </summary>
        private void RemoveCustomProperties(XmlElement node)
        {
            XmlNamespaceManager nsMgr = GetNamespaceManager();
            XmlNodeList elemsToRename = node.SelectNodes(Strings.Lookup(12084), nsMgr);

            // A master with no matches stops the recursion here and consumes no ids.
            if (elemsToRename.Count == 0)
            {
                return;
            }

            foreach (XmlElement elem in elemsToRename)
            {
                elem.Attributes[Strings.Lookup(12067)].Value = shapeIdCounter.ToString(culture);
                shapeIdCounter++;
                RemoveCustomProperties(elem); // Recurse to deal with sub shapes.
            }
        }

        /// <summary>
        /// Despite its name, this only registers ids. Each node in the items gets the next shape id
        /// in item order, and each of its links gets a row position. It must run before CreateShape
        /// or ProcessLink, which index these dictionaries. Dictionary.Add throws ArgumentException
        /// if a node, or a link within one dictionary, is registered twice.
        /// </summary>
        private void CopyLabelsToSharedStrings(DiagramItemCollection items)
        {
            foreach (DiagramItem item in items)
            {
                DiagramNode node = item as DiagramNode;
                if (node == null)
                {
                    continue;
                }

                // Only nodes advance the counter here, so with the counter at 5, three nodes get
                // 5, 6 and 7 and the counter ends at 8.
                nodesShapesDictionary.Add(node, shapeIdCounter++);
                int count = 0;
                // One counter for outgoing and then incoming links keeps positions unique per
                // node. A self-loop gets one position in the origin dictionary and another in the
                // destination dictionary.
                foreach (DiagramLink outgoing in node.GetAllOutgoingLinks())
                {
                    linksShapesDictionaryOrigin.Add(outgoing, count);
                    ++count;
                }

                foreach (DiagramLink incoming in node.GetAllIncomingLinks())
                {
                    linksShapesDictionaryDestination.Add(incoming, count);
                    ++count;
                }
            }
        }

        /// <summary>
        /// Converts items in collection order: nodes through CreateShape, links through
        /// ProcessLink, all into one container whose outer XML CreatePages uses. Connects produced
        /// by links go into shapesParent.
        /// </summary>
        private XmlElement CreateShapes(XmlDocument documentXML, XmlElement shapesParent, DiagramItemCollection items, float divWidth, float divHeight, XmlNamespaceManager namespaceManager)
        {
            CopyLabelsToSharedStrings(items);

            // The container has no namespace and only serves as a wrapper whose OuterXml is copied
            // into the page text.
            XmlElement shapesXML = documentXML.CreateElement(Strings.Lookup(12078));
            foreach (DiagramItem item in items)
            {
                DiagramNode node = item as DiagramNode;
                if (node != null)
                {
                    shapesXML.AppendChild(CreateShape(node, documentXML, namespaceManager));
                }

                DiagramLink link = item as DiagramLink;
                if (link != null)
                {
                    shapesXML.AppendChild(ProcessLink(link, shapesParent, documentXML, divWidth, divHeight, namespaceManager));
                }
            }
            return shapesXML;
        }

        /// <summary>
        /// Produces one node's shape. It picks a shape key, loads its stencil on first use, clones
        /// the master from the template page and renumbers its sub-shapes. Pins are scaled from the
        /// stencil's master size, non-ShapeNode nodes are drawn into primitives, and connection
        /// rows are added for each link. Finally it sets id, fill, gradient, rotation,
        /// transparency, size, position and an optional image.
        /// </summary>
        private XmlElement CreateShape(DiagramNode node, XmlDocument documentXML, XmlNamespaceManager namespaceManager)
        {
            // Throws KeyNotFoundException unless CopyLabelsToSharedStrings or CreateLabelShape
            // registered the node first.
            int idNode = nodesShapesDictionary[node];
            string nodeShape = Strings.Lookup(12056);
            Bitmap nodeImage = null;

            ShapeNode shape = node as ShapeNode;
            if (shape != null)
            {
                // The shape's text form is the lookup key. Any key without a master id falls back
                // to the default key, so later map lookups find an entry.
                nodeShape = shape.Shape.ToString();
                if (!mapFullSquareIdToMasterId.ContainsKey(nodeShape))
                {
                    nodeShape = Strings.Lookup(12056);
                }

                // Only Bitmap images are exported; other image types leave nodeImage null.
                nodeImage = shape.Image as Bitmap;
            }
            else
            {
                nodeShape = Strings.Lookup(12056);
            }

            // The stencil lookup uses the shape key, before the key is replaced by its master id
            // below.
            string stencilFile = mapFullSquareIdToStencil[nodeShape];

            // Loads and declares the stencil the first time the key is used in this export; later
            // nodes reuse it.
            if (mapStringStencilLoaded.ContainsKey(nodeShape))
            {
                if (!mapStringStencilLoaded[nodeShape])
                {
                    LoadCustomStencil(nodeShape);
                }
            }

            nodeShape = mapFullSquareIdToMasterId[nodeShape];

            // The master id goes into a looked-up XPath over the template page. If nothing
            // matches, element is null and the clone below throws NullReferenceException.
            XmlElement element = (XmlElement)documentXML.SelectSingleNode(string.Format(culture, Strings.Lookup(12046), nodeShape), namespaceManager);
            // A deep clone leaves the template's master untouched for the next node of the same
            // shape.
            element = (XmlElement)element.CloneNode(true);
            // Gives the cloned sub-shapes new ids so several copies of one master do not collide.
            RemoveCustomProperties(element);

            string text = node.Text;
            // Only ShapeNodes get text this way; other nodes emit their text through the drawing
            // primitives below.
            if ((node is ShapeNode) && !string.IsNullOrEmpty(text))
            {
                AddSharedText(text, node.TextBrush, node.TextFormat.Alignment, element, namespaceManager);
            }

            // The stencil part is read again for each node; its pin and size cells give the
            // master's reference geometry.
            XmlDocument stencilXML = ReadTemplateXML(string.Format(culture, Strings.Lookup(11468), stencilFile));
            XmlElement pinXCell = (XmlElement)stencilXML.SelectSingleNode(Strings.Lookup(11427), namespaceManager);
            XmlElement pinYCell = (XmlElement)stencilXML.SelectSingleNode(Strings.Lookup(11365), namespaceManager);
            XmlElement widthCell = (XmlElement)stencilXML.SelectSingleNode(Strings.Lookup(11301), namespaceManager);
            XmlElement heightCell = (XmlElement)stencilXML.SelectSingleNode(Strings.Lookup(11751), namespaceManager);

            float pinX = float.Parse(pinXCell.Attributes[Strings.Lookup(11708)].Value, culture);
            float pinY = float.Parse(pinYCell.Attributes[Strings.Lookup(11708)].Value, culture);
            float masterWidth = float.Parse(widthCell.Attributes[Strings.Lookup(11708)].Value, culture);
            float masterHeight = float.Parse(heightCell.Attributes[Strings.Lookup(11708)].Value, culture);

            float nodeWidth = ToInches(node.Bounds.Width);
            float nodeHeight = ToInches(node.Bounds.Height);
            // Pins scale with the node's size relative to the master. A master 1 inch wide with
            // pinX 0.5, on a node 3 inches wide, gives pinX 1.5.
            pinX = pinX * nodeWidth / masterWidth;
            pinY = pinY * nodeHeight / masterHeight;

            // Nodes that are not ShapeNodes are drawn into a MeasureGraphics that records
            // primitives. After four properties are set, ExportAll turns each recorded primitive
            // into XML fragments using the handler array, given in the order path, path, text,
            // image.
            if (!(node is ShapeNode))
            {
                using (MeasureGraphics graphics = new MeasureGraphics(node.Bounds, diagram.MeasureUnit))
                {
                    node.DrawLocal(graphics, new RenderOptions() { MeasureUnit = diagram.MeasureUnit });
                    SetProperty(Strings.Lookup(11706), Strings.Lookup(11694), element);
                    SetProperty(Strings.Lookup(11692), Strings.Lookup(11694), element);
                    SetProperty(Strings.Lookup(11664), Strings.Lookup(11673), element);
                    SetProperty(Strings.Lookup(11655), Strings.Lookup(11694), element);
                    graphics.ExportAll(element, node.Bounds, idNode, new Func<XmlElement, RectangleF, int, DrawingPrimitive, string>[]
                    {
                        ExportPath,
                        ExportPath,
                        ExportText,
                        ExportImage
                    });
                }
            }

            // Fill cells are collected now and have their value attribute removed after the
            // connection rows are added.
            XmlNodeList nodesFill = element.SelectNodes(Strings.Lookup(11658), namespaceManager);
            XmlNode nodesLine = element.SelectSingleNode(Strings.Lookup(11604), namespaceManager);
            // Existing rows under the connection section are dropped, so the section holds only
            // the rows generated for this node's links.
            if (nodesLine != null)
            {
                foreach (XmlNode child in nodesLine.SelectNodes(Strings.Lookup(11571), namespaceManager))
                {
                    nodesLine.RemoveChild(child);
                }
            }

            // Rows are numbered in the same order CopyLabelsToSharedStrings used, outgoing then
            // incoming, so a row's index equals the position ProcessLink reads for that link.
            int numberOfLinks = 0;

            foreach (DiagramLink link in node.GetAllOutgoingLinks())
            {
                XmlElement connect = documentXML.CreateElement(Strings.Lookup(11581), VISIO_SCHEMA);
                connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11577)));
                connect.Attributes[Strings.Lookup(11577)].Value = numberOfLinks.ToString(culture);

                XmlNode fromCell = connect.AppendChild(documentXML.CreateElement(Strings.Lookup(11558), VISIO_SCHEMA));
                XmlNode toCell = connect.AppendChild(documentXML.CreateElement(Strings.Lookup(11558), VISIO_SCHEMA));

                fromCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11553)));
                toCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11553)));

                fromCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11708)));
                toCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11708)));
                fromCell.Attributes[Strings.Lookup(11553)].Value = Strings.Lookup(11567);
                toCell.Attributes[Strings.Lookup(11553)].Value = Strings.Lookup(11565);

                // Horizontal offset of the link start from the node's left edge, in inches. In
                // millimetre units, a start X of 30 with a node X of 20 gives 10 mm, about 0.3937.
                fromCell.Attributes[Strings.Lookup(11708)].Value = FormatInches(link.StartPoint.X - node.Bounds.X);

                float pointY = pinY + ToPageY(link.StartPoint.Y);
                // pinY cancels out, so the value is the node's bottom minus the start Y, in
                // inches, measured upward. It is written as a raw float in invariant culture, not
                // through FormatInches.
                toCell.Attributes[Strings.Lookup(11708)].Value = (pointY - (pinY + ToPageY(node.Bounds.Bottom))).ToString(culture);

                RectangleF bounds3 = node.Bounds;
                // Fraction across the node's width: left 20, right 60 and start X 30 give 0.25.
                float relativeX = this.GetRelative(bounds3.Left, bounds3.Right, link.StartPoint.X);
                fromCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11563)));
                fromCell.Attributes[Strings.Lookup(11563)].Value = string.Format(culture, Strings.Lookup(11538), relativeX);

                // Flipped so the fraction runs up from the bottom: top 10, bottom 50 and start Y
                // 40 give 0.75 from the top, which becomes 0.25.
                float relativeY = 1f - this.GetRelative(bounds3.Top, bounds3.Bottom, link.StartPoint.Y);
                toCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11563)));
                toCell.Attributes[Strings.Lookup(11563)].Value = string.Format(culture, Strings.Lookup(10998), relativeY);

                nodesLine.AppendChild(connect);
                ++numberOfLinks;
            }

            // Incoming links use EndPoint and continue the same row numbering after the outgoing
            // ones.
            foreach (DiagramLink link in node.GetAllIncomingLinks())
            {
                XmlElement connect = documentXML.CreateElement(Strings.Lookup(11581), VISIO_SCHEMA);
                connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11577)));
                connect.Attributes[Strings.Lookup(11577)].Value = numberOfLinks.ToString(culture);

                XmlNode fromCell = connect.AppendChild(documentXML.CreateElement(Strings.Lookup(11558), VISIO_SCHEMA));
                XmlNode toCell = connect.AppendChild(documentXML.CreateElement(Strings.Lookup(11558), VISIO_SCHEMA));

                fromCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11553)));
                toCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11553)));

                fromCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11708)));
                toCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11708)));
                fromCell.Attributes[Strings.Lookup(11553)].Value = Strings.Lookup(11567);
                toCell.Attributes[Strings.Lookup(11553)].Value = Strings.Lookup(11565);

                fromCell.Attributes[Strings.Lookup(11708)].Value = FormatInches(link.EndPoint.X - node.Bounds.X);

                float pointY = pinY + ToPageY(link.EndPoint.Y);
                toCell.Attributes[Strings.Lookup(11708)].Value = (pointY - (pinY + ToPageY(node.Bounds.Bottom))).ToString(culture);

                RectangleF bounds4 = node.Bounds;
                float relativeX = this.GetRelative(bounds4.Left, bounds4.Right, link.EndPoint.X);
                fromCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11563)));
                fromCell.Attributes[Strings.Lookup(11563)].Value = string.Format(culture, Strings.Lookup(11538), relativeX);

                float relativeY = 1f - this.GetRelative(bounds4.Top, bounds4.Bottom, link.EndPoint.Y);
                toCell.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11563)));
                toCell.Attributes[Strings.Lookup(11563)].Value = string.Format(culture, Strings.Lookup(10998), relativeY);

                nodesLine.AppendChild(connect);
                ++numberOfLinks;
            }

            foreach (XmlNode node2 in nodesFill)
            {
                XmlAttribute attr2 = node2.Attributes[Strings.Lookup(11708)];
                node2.Attributes.Remove(attr2);
            }

            // The shape's id attribute becomes the id registered for the node, the one links use
            // to refer to it.
            element.Attributes[Strings.Lookup(10966)].Value = idNode.ToString(culture);

            // ShapeNodes get fill from their brush; other nodes get a single property instead,
            // because their look comes from the primitives.
            if (node is ShapeNode)
            {
                SetFillStencil(element, documentXML, node, namespaceManager);
            }
            else
            {
                SetProperty(Strings.Lookup(11692), Strings.Lookup(11694), element);
            }

            SetFillGradient(element, documentXML, node, namespaceManager);
            SetRotation(element, documentXML, node, namespaceManager);
            // A transparent ShapeNode gets line and fill transparency 1.
            if (shape != null && shape.Transparent)
            {
                SetLineTransparency(element, documentXML, namespaceManager, 1d);
                SetFillTransparency(element, documentXML, namespaceManager, 1d);
            }

            // The width cell must exist in the master: a missing cell makes the attribute access
            // throw NullReferenceException. Its value becomes the node width in inches, with a
            // looked-up extra attribute.
            XmlElement width2 = (XmlElement)element.SelectSingleNode(Strings.Lookup(10963), namespaceManager);

            XmlAttribute attr = width2.Attributes[Strings.Lookup(11708)];
            attr.Value = FormatInches(node.Bounds.Width);
            width2.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11563)));
            width2.Attributes[Strings.Lookup(11563)].Value = Strings.Lookup(10957);

            XmlElement height2 = (XmlElement)element.SelectSingleNode(Strings.Lookup(10930), namespaceManager);
            XmlAttribute attr1 = height2.Attributes[Strings.Lookup(11708)];
            attr1.Value = FormatInches(node.Bounds.Height);
            height2.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(11563)));
            height2.Attributes[Strings.Lookup(11563)].Value = Strings.Lookup(10957);

            XmlAttribute attr4 = ((XmlElement)element.SelectSingleNode(Strings.Lookup(10923), namespaceManager)).Attributes[Strings.Lookup(11708)];
            // Horizontal pin position: the node's left edge in page coordinates plus the scaled
            // pinX.
            attr4.Value = (ToPageX(node.Bounds.X) + pinX).ToString(culture);

            XmlAttribute attr3 = ((XmlElement)element.SelectSingleNode(Strings.Lookup(10886), namespaceManager)).Attributes[Strings.Lookup(11708)];
            // Page Y grows upward from the diagram bottom. With a bottom of 100 mm and a node
            // bottom of 80 mm, this is about 0.787 inches plus pinY.
            attr3.Value = (pinY + ToPageY(node.Bounds.Bottom)).ToString(culture);

            // nodeImage is only set for a ShapeNode, so `shape` is non-null here. The image
            // fragment replaces the whole content of the section found or created here.
            if (nodeImage != null)
            {
                SetProperty(Strings.Lookup(11692), Strings.Lookup(11694), element);

                XmlElement userDefinedCells = (XmlElement)element.SelectSingleNode(Strings.Lookup(10865), namespaceManager);
                if (userDefinedCells == null)
                {
                    userDefinedCells = documentXML.CreateElement(Strings.Lookup(10872), VISIO_SCHEMA);
                    element.AppendChild(userDefinedCells);
                }

                userDefinedCells.InnerXml = CreateShapeImage(nodeImage, shape.ImageAlign, shape.Bounds, idNode);
            }

            return element;
        }

        /// <summary>
        /// Position of value between min and max as a fraction, 0 at min and 1 at max. Equal min
        /// and max divide by zero and give NaN or infinity.
        /// </summary>
        private float GetRelative(float min, float max, float value)
        {
            float length = max - min;
            return (value - min) / length;
        }

        /// <summary>
        /// True when the values are identical or differ by less than one millimetre converted to
        /// the diagram's unit: a tolerance of 1 in millimetre units, about 0.03937 in inch units.
        /// </summary>
        private bool AreEqual(float float1, float float2)
        {
            if (float1 == float2)
            {
                return true;
            }

            return Math.Abs(float1 - float2) < MeasureUnit.Millimeter.Convert(1d, diagram.MeasureUnit, null);
        }

        /// <summary>
        /// Text handler for ExportAll: transforms the primitive's bounds by its matrix before
        /// building the fragment.
        /// </summary>
        private string ExportText(XmlElement element, RectangleF viewBounds, int idNode, DrawingPrimitive primitive)
        {
            return CreateShapeText(element, primitive.Brush, GdiExtensions.TransformBounds(primitive.Bounds, primitive.Transform), primitive.Text,
                primitive.TextFont, primitive.Transform, primitive.Format, viewBounds, idNode, primitive);
        }

        /// <summary>
        /// Builds one text fragment. Its size is clipped to the view bounds, and its pin and local
        /// pin come in inches with Y flipped against the view height. It takes the next shape id
        /// and fills the text resource template with colour, font size, font name, format, style
        /// flags and marker index.
        /// </summary>
        private string CreateShapeText(XmlElement element, System.Drawing.Brush brush, RectangleF bounds, string text, Font font, Matrix matrix,
            StringFormat format, RectangleF viewBounds, int idNode, DrawingPrimitive primitive)
        {
            // Clipped to the view size. Height is taken as an absolute value, since a transformed
            // rectangle can have a negative height.
            bounds = new RectangleF(bounds.Location, new SizeF(Math.Min(bounds.Width, viewBounds.Width), Math.Min(Math.Abs(bounds.Height), viewBounds.Height)));

            float width = ToInches(bounds.Width);
            float height = ToInches(bounds.Height);
            float pinX = width / 2;
            float pinY = height / 2;

            float locPinX = ToInches(bounds.X) + pinX;
            // Flips Y against the view height. With a view height of 50 mm, a bottom of 30 mm and
            // a height of 10 mm, pinY is about 0.197, so this gives about 0.787 + 0.197 = 0.984.
            float locPinY = ToInches(viewBounds.Height) - ToInches(bounds.Bottom) + pinY;

            return string.Format(culture, DrawingPrimitive.ResourceString4, shapeIdCounter++, idNode, VISIO_SCHEMA, width, height, pinX, pinY,
                                                  locPinX, locPinY, GdiExtensions.SanitizeText(text),
                                                  SetFillColor(brush is System.Drawing.SolidBrush ? (brush as System.Drawing.SolidBrush).Color : Color.Black), GdiExtensions.GetFontSizeIn(font, MeasureGraphics.ExportUnit),
                                                  font.Name, GdiExtensions.ToFormatStyle(format), GdiExtensions.GetStyleFlags(font), 1f, GdiExtensions.IsNull(primitive) ? Strings.Lookup(10849) : primitive.MarkerIndex.ToString(culture));
        }

        /// <summary>
        /// Path handler for ExportAll, used for both path entries in the handler array.
        /// </summary>
        private string ExportPath(XmlElement element, RectangleF viewBounds, int idNode, DrawingPrimitive primitive)
        {
            return CreateShapePath(element, primitive.Brush, primitive.Pen, primitive.gPath, GdiExtensions.TransformBounds(primitive.Bounds, primitive.Transform),
                primitive.Transform, viewBounds, idNode, primitive);
        }

        /// <summary>
        /// Builds one geometry fragment. Path coordinates are mapped to inches with Y flipped
        /// against the view height, optionally normalised to fractions of the view size. The pen
        /// becomes a stroke style, and the fragment takes the next shape id.
        /// </summary>
        private string CreateShapePath(XmlElement element, System.Drawing.Brush brush, System.Drawing.Pen pen, GraphicsPath path, RectangleF bounds, Matrix matrix,
            RectangleF viewBounds, int idNode, DrawingPrimitive primitive)
        {
            // Converts X to inches and, when normalising, divides by the view width in inches.
            float MapX(double value, bool normalize)
            {
                if (!normalize)
                {
                    return ToInches(value);
                }

                return ToInches(value) / ToInches(viewBounds.Width);
            }

            // Flips Y against the view height. With a view 2 inches high, a point at 0.5 inch
            // becomes 1.5, or 0.75 when normalised.
            float MapY(double value, bool normalize)
            {
                if (!normalize)
                {
                    return ToInches(viewBounds.Height) - ToInches(value);
                }

                return (ToInches(viewBounds.Height) - ToInches(value)) / ToInches(viewBounds.Height);
            }

            float From(double from)
            {
                return ToInches(from);
            }

            var segBuilder = new StringBuilder();
            float width = ToInches(bounds.Width);
            float height = ToInches(bounds.Height);
            float pinX = width / 2;
            float pinY = height / 2;
            float locPinX = ToInches(bounds.X) + pinX;
            float locPinY = ToInches(viewBounds.Height) - ToInches(bounds.Bottom) + pinY;

            if (!matrix.IsIdentity)
            {
                // GraphicsPath.Transform changes the path object itself, so the primitive's own
                // path is left transformed after this call.
                path.Transform(matrix);
            }

            segBuilder.AppendFormat(culture, DrawingPrimitive.ResourceString5,
                shapeIdCounter++,
                idNode,
                VISIO_SCHEMA,
                width,
                height,
                pinX,
                pinY,
                locPinX,
                locPinY,
                GdiExtensions.ToPathData(
                    path,
                    null,
                    new Func<double, bool, float>(MapX),
                    new Func<double, bool, float>(MapY)
                ),
                GdiExtensions.ToStrokeStyle(pen, new Func<double, float>(From)),
                primitive.BuildStyle(),
                GdiExtensions.IsNull(primitive) ? Strings.Lookup(10863) : primitive.MarkerIndex.ToString(culture));

            return segBuilder.ToString();
        }

        /// <summary>
        /// Image handler for ExportAll: passes the transformed primitive bounds as the crop area
        /// and the view bounds as the shape bounds.
        /// </summary>
        private string ExportImage(XmlElement element, RectangleF viewBounds, int idNode, DrawingPrimitive primitive)
        {
            return CreateShapeImage(primitive.Image as Bitmap, viewBounds, idNode,
                GdiExtensions.TransformBounds(primitive.Bounds, primitive.Transform), primitive);
        }

        /// <summary>
        /// The crop-area overload fixes the alignment to Fit.
        /// </summary>
        private string CreateShapeImage(Bitmap image, RectangleF bounds, int idNode, RectangleF cropArea, DrawingPrimitive info)
        {
            return CreateShapeImage(image, IxvoTran.Drawing.ImageAlign.Fit, bounds, idNode, cropArea, info);
        }

        /// <summary>
        /// The node-image overload, used by CreateShape, passes no crop area and no primitive.
        /// </summary>
        private string CreateShapeImage(Bitmap image, IxvoTran.Drawing.ImageAlign imageAlignRects, RectangleF bounds, int idNode)
        {
            return CreateShapeImage(image, imageAlignRects, bounds, idNode, RectangleF.Empty);
        }

        private string CreateShapeImage(Bitmap image, IxvoTran.Drawing.ImageAlign imageAlignRects, RectangleF bounds, int idNode, RectangleF cropArea)
        {
            return CreateShapeImage(image, imageAlignRects, bounds, idNode, cropArea, null);
        }

        /// <summary>
        /// Writes each distinct bitmap once as a PNG and relates it to the current page once. It
        /// then computes where the image sits inside the shape bounds, in inches and as fractions
        /// of the bounds, and fills the image resource template with the next shape id.
        /// </summary>
        private string CreateShapeImage(Bitmap image, IxvoTran.Drawing.ImageAlign imageAlignRects, RectangleF bounds, int idNode, RectangleF cropArea, DrawingPrimitive info)
        {
            int imagesIndex;
            // A null bitmap makes the dictionary lookup throw ArgumentNullException, so callers
            // must pass a Bitmap.
            if (imageShapesDictionary.ContainsKey(image))
            {
                imagesIndex = imageShapesDictionary[image];
            }
            else
            {
                imagesIndex = imageCounter++;
                imageShapesDictionary[image] = imagesIndex;

                string name = string.Format(culture, Strings.Lookup(11231), imagesIndex);
                WriteImageToZip(image, name);
            }

            // HashSet.Add returns false for an index already related on this page, so a repeated
            // image adds no second relationship entry.
            if (pageImageIndices.Add(imagesIndex))
            {
                imageRelsXML.AppendFormat(Strings.Lookup(10861), imagesIndex);
            }

            bounds = diagram.MeasureUnit.Convert(bounds, MeasureUnit.WpfPoint, null);
            cropArea = diagram.MeasureUnit.Convert(cropArea, MeasureUnit.WpfPoint, null);
            // Without a crop area, the image is aligned inside the bounds by the requested
            // alignment. With one, it is fitted into the crop rectangle, limited to the image's
            // pixel size.
            RectangleF imageBounds = cropArea.IsEmpty ? GdiExtensions.AlignImageRect(imageAlignRects, bounds, new Size(image.Width, image.Height)) :
                GdiExtensions.AlignImageRect(IxvoTran.Drawing.ImageAlign.Fit, new RectangleF(cropArea.Location, new SizeF(Math.Min(cropArea.Width, image.Width), Math.Min(cropArea.Height, image.Height))), new Size(image.Width, image.Height));
            bounds = MeasureUnit.WpfPoint.Convert(bounds, MeasureUnit.Inch, null);
            imageBounds = MeasureUnit.WpfPoint.Convert(imageBounds, MeasureUnit.Inch, null);
            // Without a crop area, the offset is measured from the bounds' left edge. With one,
            // left is the crop position clamped at zero, and top is measured from the bounds'
            // bottom.
            double left = cropArea.IsEmpty ? imageBounds.X - bounds.X : Math.Max(imageBounds.X, 0f);
            // Fractions of the bounds: a 1 inch offset in bounds 4 inches wide gives 0.25. Abs
            // keeps the ratios non-negative.
            double relLeft = Math.Abs(left / bounds.Width);
            double top = cropArea.IsEmpty ? imageBounds.Y - bounds.Y : bounds.Height - imageBounds.Bottom;
            double relTop = Math.Abs(top / bounds.Height);
            double width = imageBounds.Width;
            double relWidth = Math.Abs(width / bounds.Width);
            double height = imageBounds.Height;
            double relHeight = Math.Abs(height / bounds.Height);
            return string.Format(culture, cropArea.IsEmpty ? DrawingPrimitive.ResourceString6 : DrawingPrimitive.ResourceString6, shapeIdCounter++, idNode, imagesIndex, left, relLeft, top, relTop,
                                                                                width, relWidth, height, relHeight, Strings.Lookup(11190), VISIO_SCHEMA, GdiExtensions.IsNull(info) ? Strings.Lookup(11128) : info.MarkerIndex.ToString(culture));
        }

        /// <summary>
        /// Adds text to a shape element. It appends a text element with the text after a looked-up
        /// regex removes matches. It then makes sure a character section and row exist and sets
        /// their colour from a solid brush, and makes sure a paragraph section, row and cell exist
        /// and sets their alignment.
        /// </summary>
        private void AddSharedText(string txt, IxvoTran.Drawing.Brush brush, StringAlignment alignment, XmlElement element, XmlNamespaceManager namespaceManager)
        {
            XmlDocument doc = element.OwnerDocument;

            XmlElement textElement = (XmlElement)element.SelectSingleNode(Strings.Lookup(11110), namespaceManager);
            // The text element is appended whether or not sections already exist, so each call
            // adds another text element.
            element.AppendChild(doc.CreateElement(Strings.Lookup(11097), VISIO_SCHEMA)).InnerText = Regex.Replace(txt, Strings.Lookup(11076), string.Empty);
            if (textElement == null)
            {
                textElement = (XmlElement)element.AppendChild(doc.CreateElement(Strings.Lookup(11086), VISIO_SCHEMA));
                textElement.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11062)));
                textElement.Attributes[Strings.Lookup(11062)].Value = Strings.Lookup(11060);
                XmlNode types = textElement.AppendChild(doc.CreateElement(Strings.Lookup(11066), VISIO_SCHEMA));
                types.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11046)));
                types.Attributes[Strings.Lookup(11046)].Value = Strings.Lookup(11043);
                XmlNode firstChildOfText = types.AppendChild(doc.CreateElement(Strings.Lookup(11041), VISIO_SCHEMA));
                firstChildOfText.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11062)));
                firstChildOfText.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11052)));
                firstChildOfText.Attributes[Strings.Lookup(11062)].Value = Strings.Lookup(11050);

                // Only a solid brush sets the colour attribute; other brushes leave it as created
                // or as the master had it.
                IxvoTran.Drawing.SolidBrush solidBrush = brush as IxvoTran.Drawing.SolidBrush;
                if (solidBrush != null)
                {
                    firstChildOfText.Attributes[Strings.Lookup(11052)].Value = SetFillColor(solidBrush.Color);
                }
            }
            else
            {
                XmlNode firstChildOfText = textElement.SelectSingleNode(Strings.Lookup(11028), namespaceManager);
                IxvoTran.Drawing.SolidBrush solidBrush = brush as IxvoTran.Drawing.SolidBrush;
                if (solidBrush != null)
                {
                    firstChildOfText.Attributes[Strings.Lookup(11052)].Value = SetFillColor(solidBrush.Color);
                }

                // Only when the character section came from the master is this extra attribute
                // forced to its looked-up value; a newly created row does not get it.
                firstChildOfText.Attributes[Strings.Lookup(10495)].Value = Strings.Lookup(10493);
            }

            XmlElement paragraphElement = (XmlElement)element.SelectSingleNode(Strings.Lookup(10466), namespaceManager);
            if (paragraphElement == null)
            {
                paragraphElement = (XmlElement)element.AppendChild(doc.CreateElement(Strings.Lookup(11086), VISIO_SCHEMA));
                paragraphElement.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11062)));
                paragraphElement.Attributes[Strings.Lookup(11062)].Value = Strings.Lookup(10437);
            }

            XmlElement paragraphVelement = (XmlElement)paragraphElement.SelectSingleNode(Strings.Lookup(10443), namespaceManager);
            if (paragraphVelement == null)
            {
                paragraphVelement = (XmlElement)paragraphElement.AppendChild(doc.CreateElement(Strings.Lookup(11066), VISIO_SCHEMA));
                paragraphVelement.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11046)));
                paragraphVelement.Attributes[Strings.Lookup(11046)].Value = Strings.Lookup(11043);
            }

            XmlElement parraghraphChild = (XmlElement)paragraphVelement.SelectSingleNode(Strings.Lookup(10428), namespaceManager);
            if (parraghraphChild == null)
            {
                parraghraphChild = (XmlElement)paragraphVelement.AppendChild(doc.CreateElement(Strings.Lookup(11041), VISIO_SCHEMA));
                parraghraphChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11062)));
                parraghraphChild.Attributes[Strings.Lookup(11062)].Value = Strings.Lookup(10389);
                parraghraphChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(11052)));
            }

            // Alignment text comes from VisioExporter.AlignmentToXmlString.
            parraghraphChild.Attributes[Strings.Lookup(11052)].Value = VisioExporter.AlignmentToXmlString(alignment);
            if (parraghraphChild.Attributes[Strings.Lookup(10495)] != null)
            {
                parraghraphChild.Attributes[Strings.Lookup(10495)].Value = Strings.Lookup(10493);
            }
        }

        /// <summary>
        /// Turns a link label into a temporary transparent ShapeNode, so CreateShape builds it like
        /// any other node. The node exists only for the export and is not added to the diagram.
        /// </summary>
        private XmlElement CreateLabelShape(LinkLabel label, PointF position, XmlDocument documentXML, XmlNamespaceManager namespaceManager)
        {
            ShapeNode labelAsNode = new ShapeNode();
            labelAsNode.Brush = new IxvoTran.Drawing.SolidBrush(Color.Transparent);
            labelAsNode.Pen = new IxvoTran.Drawing.Pen(Color.Transparent, 1f);

            // Measured with a width limit of 200 and widened by 20, both in diagram units:
            // measured 60 by 12 gives 80 by 12 bounds.
            SizeF labelSize = diagram.MeasureString(label.Text, label.Link.EffectiveFont, 200, StringFormat.GenericDefault);
            labelSize.Width += 20;
            labelAsNode.Bounds = new RectangleF(position, labelSize);
            labelAsNode.Text = label.Text;
            labelAsNode.TextPadding = new Thickness(0, 0, 0, 0);

            // The label node is registered before CreateShape, which requires an id for every node
            // it builds.
            int idLabel = shapeIdCounter++;
            nodesShapesDictionary.Add(labelAsNode, idLabel);

            return CreateShape(labelAsNode, documentXML, namespaceManager);
        }

        /// <summary>
        /// Produces one link shape. It appends a connect element to visioTags for each end attached
        /// to a registered node, then clones the link master for the link's shape. It sets id,
        /// colour, width and size, and gives the end points formulas that refer to the nodes'
        /// connection rows. Geometry is rewritten for two shape kinds, and text, labels and head
        /// and base styles are added.
        /// </summary>
        private XmlElement ProcessLink(DiagramLink link, XmlElement visioTags, XmlDocument documentXML, float divWidth, float divHeight, XmlNamespaceManager namespaceManager)
        {
            XmlElement connect = documentXML.CreateElement(Strings.Lookup(10395));

            connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10371)));
            connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10378)));
            connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10352)));
            connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10343)));
            connect.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10336)));

            RectangleF bounds = link.GetBounds(false);

            string originId = null, originBegin = null, originEnd = null;
            string destinationId = null, destinationBegin = null, destinationEnd = null;

            // The counter is not advanced before the link shape takes its id below, so the
            // connects record exactly the id the link element receives.
            connect.Attributes[Strings.Lookup(10378)].Value = shapeIdCounter.ToString(culture);

            // Only links registered from their origin node's outgoing list get an origin connect
            // and an origin formula.
            if (linksShapesDictionaryOrigin.ContainsKey(link))
            {
                originId = nodesShapesDictionary[link.Origin].ToString(culture);

                // Row position plus one: position 0 becomes "1", which is appended to the
                // looked-up name prefixes.
                string idDestination = (linksShapesDictionaryOrigin[link] + 1).ToString(culture);

                originBegin = Strings.Lookup(10344) + idDestination;
                originEnd = Strings.Lookup(10330) + idDestination;

                connect.Attributes[Strings.Lookup(10371)].Value = Strings.Lookup(10316);
                connect.Attributes[Strings.Lookup(10352)].Value = Strings.Lookup(10293);
                connect.Attributes[Strings.Lookup(10343)].Value = originBegin;
                connect.Attributes[Strings.Lookup(10336)].Value = originId;
                visioTags.AppendChild(connect);
            }

            if (linksShapesDictionaryDestination.ContainsKey(link))
            {
                destinationId = nodesShapesDictionary[link.Destination].ToString(culture);

                string idOrigin = (linksShapesDictionaryDestination[link] + 1).ToString(culture);

                destinationBegin = Strings.Lookup(10344) + idOrigin;
                destinationEnd = Strings.Lookup(10330) + idOrigin;
                // Cloning gives the destination connect its own element while keeping the
                // attribute set; its four values are then overwritten.
                connect = (XmlElement)connect.CloneNode(true);

                connect.Attributes[Strings.Lookup(10371)].Value = Strings.Lookup(10291);
                connect.Attributes[Strings.Lookup(10352)].Value = Strings.Lookup(10302);
                connect.Attributes[Strings.Lookup(10343)].Value = destinationBegin;
                connect.Attributes[Strings.Lookup(10336)].Value = destinationId;

                visioTags.AppendChild(connect);
            }

            PointCollection cpoints = link.ControlPoints;

            string nroP = link.Shape.ToString();
            // One looked-up shape name is mapped to another before the lookups, so both share the
            // same stencil, master and geometry branch.
            if (nroP == Strings.Lookup(10299))
            {
                nroP = Strings.Lookup(10273);
            }

            if (mapStringStencilLoaded.ContainsKey(nroP))
            {
                if (!mapStringStencilLoaded[nroP])
                {
                    LoadCustomStencil(nroP);
                }
            }

            // A link shape key missing from either map throws KeyNotFoundException.
            string stencilFile = mapFullSquareIdToStencil[nroP];
            string nroPX = mapFullSquareIdToMasterId[nroP];

            XmlDocument doc = ReadTemplateXML(string.Format(culture, Strings.Lookup(10280), stencilFile));
            XmlElement element1 = (XmlElement)doc.SelectSingleNode(Strings.Lookup(10246), namespaceManager);
            XmlElement element2 = (XmlElement)doc.SelectSingleNode(Strings.Lookup(10714), namespaceManager);

            float.Parse(element1.Attributes[Strings.Lookup(10654)].Value, culture);
            float.Parse(element2.Attributes[Strings.Lookup(10654)].Value, culture);

            // If the template page has no matching master, the method returns null, and any
            // connects appended above stay in visioTags.
            XmlElement linkElement = (XmlElement)documentXML.SelectSingleNode(string.Format(culture, Strings.Lookup(10652), nroPX), namespaceManager);

            if (linkElement == null)
            {
                return null;
            }

            // A deep clone keeps the template master intact for the next link.
            linkElement = (XmlElement)linkElement.CloneNode(true);
            XmlNode linkLine = linkElement.SelectSingleNode(Strings.Lookup(10601), namespaceManager);
            if (linkLine == null)
            {
                linkLine = linkElement.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                linkLine.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                linkLine.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(10546);
                linkLine.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
            }

            // For this shape key, a second row is added if missing and the line row value is set
            // to a looked-up value.
            if (nroP == Strings.Lookup(10530))
            {
                if (linkElement.SelectSingleNode(Strings.Lookup(10539), namespaceManager) == null)
                {
                    XmlElement rowTwo = (XmlElement)linkElement.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                    rowTwo.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                    rowTwo.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(10507);
                    rowTwo.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                    rowTwo.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(9979);
                }

                linkLine.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(9977);
            }

            // Consumes the id the connects recorded above.
            linkElement.Attributes[Strings.Lookup(9959)].Value = shapeIdCounter.ToString(culture);
            shapeIdCounter++;

            XmlNode linkProtection = linkElement.SelectSingleNode(Strings.Lookup(9956), namespaceManager);
            XmlNode linkTransform1D = linkElement.SelectSingleNode(Strings.Lookup(9946), namespaceManager);
            XmlNode linkGeometry = linkElement.SelectSingleNode(Strings.Lookup(9918), namespaceManager);

            // Setting the line color.
            IxvoTran.Drawing.SolidBrush brushForLink = link.EffectivePen.Brush as IxvoTran.Drawing.SolidBrush;
            // This attribute gets its looked-up value whatever the brush; the colour value itself
            // changes only for a solid pen brush.
            linkProtection.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9874);

            // The same colour goes into three cells; non-solid pen brushes keep the master's
            // colours.
            if (brushForLink != null)
            {
                string strForColor = SetFillColor(brushForLink.Color);

                linkProtection.Attributes[Strings.Lookup(10654)].Value = strForColor;
                linkTransform1D.Attributes[Strings.Lookup(10654)].Value = strForColor;
                linkGeometry.Attributes[Strings.Lookup(10654)].Value = strForColor;
            }

            XmlNode linkWidth = linkElement.SelectSingleNode(Strings.Lookup(9863), namespaceManager);

            if (linkWidth != null)
            {
                // Pen width converted to inches with the diagram unit.
                linkWidth.Attributes[Strings.Lookup(10654)].Value = FormatInches(link.EffectivePen.Width);
                linkWidth.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9874);
            }

            XmlElement linkApplyToFromHeadTemplate = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9852), namespaceManager);
            // The formula names the origin shape's id, so it is only written when the link starts
            // at a registered node.
            if (linkApplyToFromHeadTemplate != null && !string.IsNullOrEmpty(originId))
            {
                linkApplyToFromHeadTemplate.Attributes[Strings.Lookup(9876)].Value = string.Format(Strings.Lookup(9809), originId);
            }

            XmlElement linkApplyToFromBaseTemplate = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9776), namespaceManager);

            if (linkApplyToFromBaseTemplate != null && !string.IsNullOrEmpty(destinationId))
            {
                linkApplyToFromBaseTemplate.Attributes[Strings.Lookup(9876)].Value = string.Format(Strings.Lookup(9809), destinationId);
            }

            XmlElement widthInTemplate = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9749), namespaceManager);
            if (widthInTemplate != null)
            {
                // Width and height come from the link's bounds and are converted to inches.
                widthInTemplate.Attributes[Strings.Lookup(10654)].Value = FormatInches(bounds.Width);
                widthInTemplate.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                widthInTemplate.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9874);
            }

            XmlElement heightInTemplate = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9743), namespaceManager);
            if (heightInTemplate != null)
            {
                heightInTemplate.Attributes[Strings.Lookup(10654)].Value = FormatInches(bounds.Height);
                heightInTemplate.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                heightInTemplate.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9874);
            }

            XmlNode nodeToRemove = linkElement.SelectSingleNode(Strings.Lookup(10232), namespaceManager);
            if (nodeToRemove != null)
            {
                linkElement.RemoveChild(nodeToRemove);
            }

            XmlElement firstResetCell = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10206), namespaceManager);
            if (firstResetCell != null)
            {
                firstResetCell.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(10166);
            }

            XmlElement secondResetCell = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10164), namespaceManager);
            if (secondResetCell != null)
            {
                secondResetCell.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(10166);
            }

            XmlElement connectorEndX = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10156), namespaceManager);
            // End X in inches, converted directly without subtracting the diagram's left edge.
            connectorEndX.Attributes[Strings.Lookup(10654)].Value = FormatInches(link.EndPoint.X);

            if (!string.IsNullOrEmpty(destinationId))
            {
                // When the link ends at a node, the end X formula uses the destination id and the
                // row names built above, so the end follows that node's connection row.
                connectorEndX.Attributes[Strings.Lookup(9876)].Value = string.Format(Strings.Lookup(10119), destinationId, destinationBegin, destinationEnd);
            }

            XmlElement connectorEndY = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10081), namespaceManager);
            // Flipped against the diagram height: a height of 100 with an end Y of 30 gives 70
            // units, converted to inches.
            connectorEndY.Attributes[Strings.Lookup(10654)].Value = FormatInches(divHeight - link.EndPoint.Y);
            // Y receives the same formula text as X, whether it was set above or came from the
            // master.
            connectorEndY.Attributes[Strings.Lookup(9876)].Value = connectorEndX.Attributes[Strings.Lookup(9876)].Value;

            XmlElement connectorBeginX = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10076), namespaceManager);
            double actualConnectorBeginX = ToInches(link.StartPoint.X);
            connectorBeginX.Attributes[Strings.Lookup(10654)].Value = actualConnectorBeginX.ToString(culture);

            if (!string.IsNullOrEmpty(originId))
            {
                connectorBeginX.Attributes[Strings.Lookup(9876)].Value = string.Format(Strings.Lookup(10119), originId, originBegin, originEnd);
            }

            XmlElement connectorBeginY = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10046), namespaceManager);
            // Begin Y flipped against the diagram height, like the end point.
            double actualConnectorBeginY = ToInches(divHeight - link.StartPoint.Y);
            connectorBeginY.Attributes[Strings.Lookup(10654)].Value = actualConnectorBeginY.ToString(culture);
            connectorBeginY.Attributes[Strings.Lookup(9876)].Value = connectorBeginX.Attributes[Strings.Lookup(9876)].Value;

            XmlElement controlPointX = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(10007), namespaceManager);
            // The control point is placed on the begin point.
            double controlX = actualConnectorBeginX;
            controlPointX.Attributes[Strings.Lookup(10654)].Value = controlX.ToString(culture);

            XmlElement controlPointY = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9996), namespaceManager);
            double controlY = actualConnectorBeginY;
            controlPointY.Attributes[Strings.Lookup(10654)].Value = controlY.ToString(culture);

            // For this shape key, the geometry section is rebuilt with a move row and a curve row,
            // and the curve's last cell gets the CreateJump string as both formula and value.
            if (nroP == Strings.Lookup(10530))
            {
                XmlElement geometryElement = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9448), namespaceManager);
                if (geometryElement == null)
                {
                    geometryElement = (XmlElement)linkElement.AppendChild(documentXML.CreateElement(Strings.Lookup(9298)));
                }

                // RemoveAll clears attributes as well as children, which is why the attributes are
                // added again right after.
                geometryElement.RemoveAll();
                geometryElement.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                geometryElement.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9282)));
                geometryElement.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9270);
                geometryElement.Attributes[Strings.Lookup(9282)].Value = Strings.Lookup(10166);

                XmlNode moveToRow = geometryElement.AppendChild(documentXML.CreateElement(Strings.Lookup(9258), VISIO_SCHEMA));
                moveToRow.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9282)));
                moveToRow.Attributes[Strings.Lookup(9282)].Value = Strings.Lookup(9979);
                moveToRow.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9727)));
                moveToRow.Attributes[Strings.Lookup(9727)].Value = Strings.Lookup(9704);

                XmlNode moveToX = moveToRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                moveToX.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                moveToX.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9689);
                moveToX.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                moveToX.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9679);

                XmlNode moveToY = moveToRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                moveToY.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                moveToY.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9657);
                moveToY.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                moveToY.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(8898);

                XmlNode curveRow = geometryElement.AppendChild(documentXML.CreateElement(Strings.Lookup(9258), VISIO_SCHEMA));
                curveRow.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9282)));
                curveRow.Attributes[Strings.Lookup(9282)].Value = Strings.Lookup(9977);
                curveRow.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9727)));
                curveRow.Attributes[Strings.Lookup(9727)].Value = Strings.Lookup(8873);

                XmlNode curveX = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveX.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveX.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9689);
                curveX.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                curveX.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(8808);

                XmlNode curveY = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveY.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveY.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9657);
                curveY.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                curveY.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(8781);

                XmlNode curveA = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveA.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveA.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(8753);
                curveA.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                curveA.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(8767);

                XmlNode curveB = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveB.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveB.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(8760);
                curveB.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                curveB.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(9979);

                XmlNode curveC = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveC.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveC.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(8742);
                curveC.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                curveC.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(9979);

                XmlNode curveD = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveD.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveD.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9203);
                curveD.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                curveD.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(9979);

                XmlNode curveE = curveRow.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                curveE.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                curveE.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9201);
                curveE.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                // CreateJump returns an empty string unless the link is Bezier, so other links get
                // empty values here.
                curveE.Attributes[Strings.Lookup(9876)].Value = CreateJump(link);
                curveE.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                curveE.Attributes[Strings.Lookup(10654)].Value = CreateJump(link);
            }
            else if (nroP == Strings.Lookup(10273))
            {
                XmlElement geometryTagPolylineLink = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9448), namespaceManager);
                int idCounter = 0;
                linkLine.Attributes[Strings.Lookup(10654)].Value = Strings.Lookup(9979);
                if (geometryTagPolylineLink == null)
                {
                    geometryTagPolylineLink = (XmlElement)linkElement.AppendChild(documentXML.CreateElement(Strings.Lookup(9298)));
                }

                geometryTagPolylineLink.RemoveAll();
                geometryTagPolylineLink.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                geometryTagPolylineLink.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9282)));
                geometryTagPolylineLink.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9270);
                geometryTagPolylineLink.Attributes[Strings.Lookup(9282)].Value = idCounter.ToString(culture);
                idCounter++;

                double a = actualConnectorBeginX;
                double b = actualConnectorBeginY;
                // Index of the last control point; the first and last rows get formula attributes.
                int c = cpoints.Count - 1;

                for (int i = 0; i < cpoints.Count; i++)
                {
                    XmlElement rowOfGeometryTagLine = (XmlElement)geometryTagPolylineLink.AppendChild(documentXML.CreateElement(Strings.Lookup(9258), VISIO_SCHEMA));
                    rowOfGeometryTagLine.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9282)));
                    rowOfGeometryTagLine.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9727)));
                    rowOfGeometryTagLine.Attributes[Strings.Lookup(9282)].Value = idCounter.ToString(culture);
                    rowOfGeometryTagLine.Attributes[Strings.Lookup(9727)].Value = i == 0 ? Strings.Lookup(9704) : Strings.Lookup(9215);

                    XmlElement firstChildOfLineTag = (XmlElement)rowOfGeometryTagLine.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                    firstChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                    firstChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                    firstChildOfLineTag.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9689);
                    // A control point 3 inches across, with the begin point at 1 inch, gives 2.
                    firstChildOfLineTag.Attributes[Strings.Lookup(10654)].Value = (ToInches(cpoints[i].X) - a).ToString(culture);

                    XmlElement lastChildOfLineTag = (XmlElement)rowOfGeometryTagLine.AppendChild(documentXML.CreateElement(Strings.Lookup(10569), VISIO_SCHEMA));
                    lastChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10548)));
                    lastChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(10654)));
                    lastChildOfLineTag.Attributes[Strings.Lookup(10548)].Value = Strings.Lookup(9657);
                    // Y is flipped against the diagram height and made relative to the begin Y, so
                    // a point 1.5 inches up with a begin Y of 2 gives -0.5.
                    lastChildOfLineTag.Attributes[Strings.Lookup(10654)].Value = (ToInches(divHeight - cpoints[i].Y) - b).ToString(culture);

                    if (i == 0)
                    {
                        firstChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                        lastChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                        firstChildOfLineTag.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9208);
                        lastChildOfLineTag.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9208);
                    }

                    // With a single control point both conditions hold; appending an attribute
                    // with an existing name replaces it, so the last-row formulas win.
                    if (i == c)
                    {
                        firstChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                        lastChildOfLineTag.Attributes.Append(documentXML.CreateAttribute(Strings.Lookup(9876)));
                        firstChildOfLineTag.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9188);
                        lastChildOfLineTag.Attributes[Strings.Lookup(9876)].Value = Strings.Lookup(9194);
                    }

                    idCounter++;
                }
            }

            if (!string.IsNullOrEmpty(link.Text))
            {
                AddSharedText(link.Text, link.TextBrush, StringAlignment.Center, linkElement, namespaceManager);
                // Horizontal text offset is half the link's X span: start 10 and end 50 give (30 -
                // 10) = 20 units, converted to inches.
                float width = ToInches((link.StartPoint.X + link.EndPoint.X) / 2 - link.StartPoint.X);
                SetProperty(Strings.Lookup(9183), width.ToString(culture), linkElement, namespaceManager);
                // Vertical offset is the start Y minus the midpoint Y, converted to inches.
                float relativeHeight = ToInches(link.StartPoint.Y - (link.StartPoint.Y + link.EndPoint.Y) / 2);
                SetProperty(Strings.Lookup(9159), relativeHeight.ToString(culture), linkElement, namespaceManager);
            }

            // Each label becomes its own shape nested inside a labels element, which is found or
            // created first.
            if (link.Labels != null)
            {
                XmlElement labelsRoot = (XmlElement)linkElement.SelectSingleNode(Strings.Lookup(9167), namespaceManager);
                if (labelsRoot == null)
                {
                    labelsRoot = documentXML.CreateElement(Strings.Lookup(9142), VISIO_SCHEMA);
                    linkElement.AppendChild(labelsRoot);
                }

                foreach (LinkLabel label in link.Labels)
                {
                    RectangleF labelRect = label.GetEditRect(link, new PointF());
                    // Shifts the label's edit rectangle from the link start into coordinates based
                    // on the diagram's left and bottom.
                    labelRect.Offset(-link.StartPoint.X + diagram.Bounds.X, diagram.Bounds.Bottom - link.StartPoint.Y);

                    PointF lPosition = labelRect.Location;
                    XmlElement resultShape = CreateLabelShape(label, lPosition, documentXML, namespaceManager);

                    labelsRoot.AppendChild(resultShape);
                }
            }

            // Setting the head and base shapes.
            SetProperty(Strings.Lookup(9151), GetHeadBaseShape(link.HeadShape), linkElement);
            // Both ends use GetHeadBaseShape, so unmapped or null shapes get its default.
            SetProperty(Strings.Lookup(9126), GetHeadBaseShape(link.BaseShape), linkElement);

            return linkElement;
        }

        /// <summary>
        /// Always appends a new cell with the name and value, even when one with that name already
        /// exists.
        /// </summary>
        private XmlElement SetProperty(string name, string val, XmlElement element)
        {
            XmlDocument doc = element.OwnerDocument;
            XmlElement cell = doc.CreateElement(Strings.Lookup(23612), VISIO_SCHEMA);
            cell.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23591)));
            cell.Attributes[Strings.Lookup(23591)].Value = name;
            cell.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23596)));
            cell.Attributes[Strings.Lookup(23596)].Value = val;
            element.AppendChild(cell);

            return cell;
        }

        /// <summary>
        /// Updates the cell found by the looked-up XPath for this name, or creates and appends one,
        /// so repeated calls set one cell.
        /// </summary>
        private XmlElement SetProperty(string name, string val, XmlElement element, XmlNamespaceManager namespaceManager)
        {
            XmlDocument doc = element.OwnerDocument;
            XmlElement cell = (XmlElement)element.SelectSingleNode(string.Format(culture, Strings.Lookup(23557), name), namespaceManager);
            if (cell == null)
            {
                cell = doc.CreateElement(Strings.Lookup(24052), VISIO_SCHEMA);
                cell.Attributes.Append(doc.CreateAttribute(Strings.Lookup(24063)));
                cell.Attributes.Append(doc.CreateAttribute(Strings.Lookup(24061)));
                element.AppendChild(cell);
            }

            cell.Attributes[Strings.Lookup(24063)].Value = name;
            cell.Attributes[Strings.Lookup(24061)].Value = val;

            return cell;
        }

        /// <summary>
        /// Maps an arrowhead shape to the style text in VisioExporter.ShapeToHeadStyle; null or
        /// unmapped shapes get a looked-up default.
        /// </summary>
        private static string GetHeadBaseShape(Shape shape)
        {
            string result = Strings.Lookup(24018);
            if (shape != null)
            {
                if (VisioExporter.ShapeToHeadStyle.ContainsKey(shape))
                {
                    result = VisioExporter.ShapeToHeadStyle[shape];
                }
            }

            return result;
        }

        /// <summary>
        /// For Bezier links, lists each control point after the first, relative to the first point
        /// in inches with Y flipped, plus a flag: 0 while i &lt; count/2 - 1, otherwise 1. The list
        /// goes into a looked-up pattern with the last index and the count. With 7 points, point 1
        /// gets 0 and points 2 to 6 get 1. Non-Bezier links and any exception give an empty string.
        /// </summary>
        private string CreateJump(DiagramLink link)
        {
            double curX, curY;
            string segments = "";
            string ret = "";
            try
            {
                if (link.Shape == LinkShape.Bezier)
                {
                    int lastIdx = link.ControlPoints.Count - 1;
                    int count = link.ControlPoints.Count;
                    for (int i = 1; i < link.ControlPoints.Count; i++)
                    {
                        curX = ToInches(link.ControlPoints[i].X - link.ControlPoints[0].X);
                        curY = ToInches(link.ControlPoints[0].Y - link.ControlPoints[i].Y);
                        segments += string.Format(culture, Strings.Lookup(24016), curX, curY, i < count / 2 - 1 ? 0 : 1);
                    }

                    // Removes trailing commas left by the per-point pattern.
                    segments = segments.TrimEnd(new char[] { ',' });

                    ret = string.Format(culture, Strings.Lookup(23968),
                                segments, lastIdx, lastIdx + 1);
                }
            }
            catch (Exception)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Template page part for a page number, built from looked-up prefix and suffix text.
        /// </summary>
        private XmlDocument GetTemplatePageXMLDocument(int pageNumber)
        {
            string targetPath = Strings.Lookup(23940) + pageNumber.ToString() + Strings.Lookup(23923);

            return ReadTemplateXML(targetPath);
        }

        /// <summary>
        /// Sets a shape's fill. A solid brush gives its colour, plus transparency when alpha is not
        /// 255. Other brushes get gradient cells through SetGradientFill over a white base. The
        /// fill cell is created when the master lacks it. When the element's looked-up attribute
        /// has a particular value, each matched child element gets the same treatment.
        /// </summary>
        private void SetFillStencil(XmlElement element, XmlDocument doc, DiagramNode node, XmlNamespaceManager namespaceManager)
        {
            XmlNode shapeFill = element.SelectSingleNode(Strings.Lookup(23934), namespaceManager);
            if (shapeFill == null)
            {
                XmlNode columnOfFillTags = element.AppendChild(doc.CreateElement(Strings.Lookup(23890), VISIO_SCHEMA));
                columnOfFillTags.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23901)));
                columnOfFillTags.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23899)));
                columnOfFillTags.Attributes[Strings.Lookup(23901)].Value = Strings.Lookup(23897);

                IxvoTran.Drawing.SolidBrush brush = node.EffectiveBrush as IxvoTran.Drawing.SolidBrush;
                if (brush != null)
                {
                    columnOfFillTags.Attributes[Strings.Lookup(23899)].Value = SetFillColor(brush.Color);
                    // Only partly transparent colours write transparency cells; opaque fills keep
                    // the master's.
                    if (brush.Color.A != 255)
                    {
                        SetFillTransparency(element, doc, namespaceManager, brush.Color);
                    }
                }
                else
                {
                    SetGradientFill(element, doc, node, namespaceManager);
                    columnOfFillTags.Attributes[Strings.Lookup(23899)].Value = SetFillColor(Color.White);
                }
            }
            else
            {
                IxvoTran.Drawing.SolidBrush brush = node.EffectiveBrush as IxvoTran.Drawing.SolidBrush;
                if (brush != null)
                {
                    shapeFill.Attributes[Strings.Lookup(23899)].Value = SetFillColor(brush.Color);
                    if (brush.Color.A != 255)
                    {
                        SetFillTransparency(element, doc, namespaceManager, brush.Color);
                    }
                }
                else
                {
                    SetGradientFill(element, doc, node, namespaceManager);
                    shapeFill.Attributes[Strings.Lookup(23899)].Value = SetFillColor(Color.White);
                }
            }

            if (element.Attributes[Strings.Lookup(23885)].Value == Strings.Lookup(23880))
            {
                foreach (object son in element.SelectNodes(Strings.Lookup(23858), namespaceManager))
                {
                    SetFillStencil((XmlElement)son, doc, node, namespaceManager);
                }
            }
        }

        /// <summary>
        /// Writes the same transparency value into two cells, creating either one when missing.
        /// </summary>
        private void SetLineTransparency(XmlElement element, XmlDocument doc, XmlNamespaceManager namespaceManager, double transparency)
        {
            XmlNode lineAtlavaTransparency = element.SelectSingleNode(Strings.Lookup(23841), namespaceManager);
            if (lineAtlavaTransparency == null)
            {
                lineAtlavaTransparency = element.AppendChild(doc.CreateElement(Strings.Lookup(23808), VISIO_SCHEMA));
                lineAtlavaTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23819)));
                lineAtlavaTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23817)));
                lineAtlavaTransparency.Attributes[Strings.Lookup(23819)].Value = Strings.Lookup(23287);
            }

            lineAtlavaTransparency.Attributes[Strings.Lookup(23817)].Value = transparency.ToString(culture);

            XmlNode shadowLineTransparency = element.SelectSingleNode(Strings.Lookup(23270), namespaceManager);
            if (shadowLineTransparency == null)
            {
                shadowLineTransparency = element.AppendChild(doc.CreateElement(Strings.Lookup(23808), VISIO_SCHEMA));
                shadowLineTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23819)));
                shadowLineTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23817)));
                shadowLineTransparency.Attributes[Strings.Lookup(23819)].Value = Strings.Lookup(23239);
            }

            shadowLineTransparency.Attributes[Strings.Lookup(23817)].Value = transparency.ToString(culture);
        }

        private void SetRotation(XmlElement element, XmlDocument doc, DiagramNode node, XmlNamespaceManager namespaceManager)
        {
            // Degrees become radians with the sign flipped: 90 becomes about -1.5708. A zero angle
            // writes nothing and keeps the master's value.
            double anglerot = node.RotationAngle * -1 * Math.PI / 180;
            if (anglerot != 0)
            {
                XmlNode angle = element.SelectSingleNode(Strings.Lookup(23240), namespaceManager);
                if (angle == null)
                {
                    angle = element.AppendChild(doc.CreateElement(Strings.Lookup(23202), VISIO_SCHEMA));
                    angle.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23213)));
                    angle.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23211)));
                    angle.Attributes[Strings.Lookup(23213)].Value = Strings.Lookup(23209);
                }

                angle.Attributes[Strings.Lookup(23211)].Value = anglerot.ToString(culture);
            }
        }

        /// <summary>
        /// Converts alpha to transparency as (255 - A) / 255, so A 128 gives about 0.498 and A 255
        /// gives 0. The value goes into two cells, created when missing.
        /// </summary>
        private void SetFillTransparency(XmlElement element, XmlDocument doc, XmlNamespaceManager namespaceManager, Color color)
        {
            XmlNode shapeTransparency = element.SelectSingleNode(Strings.Lookup(23170), namespaceManager);
            if (shapeTransparency == null)
            {
                shapeTransparency = element.AppendChild(doc.CreateElement(Strings.Lookup(23137), VISIO_SCHEMA));
                shapeTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23148)));
                shapeTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23146)));
                shapeTransparency.Attributes[Strings.Lookup(23148)].Value = Strings.Lookup(23124);
            }

            shapeTransparency.Attributes[Strings.Lookup(23146)].Value = ((255d - (float)color.A) / (double)255).ToString(culture);

            XmlNode backgroundTransparency = element.SelectSingleNode(Strings.Lookup(23113), namespaceManager);
            if (backgroundTransparency == null)
            {
                backgroundTransparency = element.AppendChild(doc.CreateElement(Strings.Lookup(23137), VISIO_SCHEMA));
                backgroundTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23148)));
                backgroundTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23146)));
                backgroundTransparency.Attributes[Strings.Lookup(23148)].Value = Strings.Lookup(23081);
            }

            backgroundTransparency.Attributes[Strings.Lookup(23146)].Value = ((255d - (float)color.A) / (double)255).ToString(culture);
        }

        /// <summary>
        /// Writes one cell with the same (255 - A) / 255 transparency, used for the line colour.
        /// </summary>
        private void SetLineColorTransparency(XmlElement element, XmlDocument doc, XmlNamespaceManager namespaceManager, Color color)
        {
            XmlNode lineTransparency = element.SelectSingleNode(Strings.Lookup(23044), namespaceManager);
            if (lineTransparency == null)
            {
                lineTransparency = element.AppendChild(doc.CreateElement(Strings.Lookup(23513), VISIO_SCHEMA));
                lineTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23492)));
                lineTransparency.Attributes.Append(doc.CreateAttribute(Strings.Lookup(23490)));
                lineTransparency.Attributes[Strings.Lookup(23492)].Value = Strings.Lookup(23488);
            }

            lineTransparency.Attributes[Strings.Lookup(23490)].Value = ((255d - (float)color.A) / (double)255).ToString(culture);
        }

        /// <summary>
        /// Line colour: black without a pen, the colour of a solid pen brush when there is one,
        /// otherwise the pen's own colour.
        /// </summary>
        private Color GetColorFromPen(IxvoTran.Drawing.Pen pen)
        {
            if (pen == null)
            {
                return Color.Black;
            }

            if (pen.Brush != null)
            {
                IxvoTran.Drawing.SolidBrush brush = pen.Brush as IxvoTran.Drawing.SolidBrush;
                if (brush != null)
                {
                    return brush.Color;
                }
            }

            return pen.Color;
        }

        /// <summary>
        /// Despite its name, this sets the line colour cell from the node's pen and writes the line
        /// transparency for that colour. An opaque pen writes 0. It applies the same to matched
        /// child elements when the element's looked-up attribute has a particular value.
        /// </summary>
        private void SetFillGradient(XmlElement element, XmlDocument doc, DiagramNode node, XmlNamespaceManager namespaceManager)
        {
            XmlNode shapeGradient = element.SelectSingleNode(Strings.Lookup(23441), namespaceManager);
            if (shapeGradient == null)
            {
                XmlNode firstGradient = element.AppendChild(doc.CreateElement(Strings.Lookup(22575), VISIO_SCHEMA));
                firstGradient.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22529)));
                firstGradient.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22543)));
                firstGradient.Attributes[Strings.Lookup(22529)].Value = Strings.Lookup(22541);
                Color c = GetColorFromPen(node.EffectivePen);

                SetLineColorTransparency(element, doc, namespaceManager, c);

                firstGradient.Attributes[Strings.Lookup(22543)].Value = SetFillColor(c);
            }
            else
            {
                Color c = GetColorFromPen(node.EffectivePen);
                shapeGradient.Attributes[Strings.Lookup(22543)].Value = SetFillColor(c);

                SetLineColorTransparency(element, doc, namespaceManager, c);

                // Only when the cell came from the master is this extra attribute set to its
                // looked-up value.
                shapeGradient.Attributes[Strings.Lookup(23027)].Value = Strings.Lookup(23025);
            }

            if (element.Attributes[Strings.Lookup(23014)].Value == Strings.Lookup(23009))
            {
                foreach (object son in element.SelectNodes(Strings.Lookup(23019), namespaceManager))
                {
                    SetFillGradient((XmlElement)son, doc, node, namespaceManager);
                }
            }
        }

        /// <summary>
        /// Fixed-value fill transparency, used with 1 for transparent ShapeNodes; only one cell is
        /// written.
        /// </summary>
        private void SetFillTransparency(XmlElement element, XmlDocument doc, XmlNamespaceManager namespaceManager, double transparency)
        {
            XmlNode atlava = element.SelectSingleNode(Strings.Lookup(22948), namespaceManager);
            if (atlava == null)
            {
                atlava = element.AppendChild(doc.CreateElement(Strings.Lookup(22921), VISIO_SCHEMA));
                atlava.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22900)));
                atlava.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22898)));
                atlava.Attributes[Strings.Lookup(22900)].Value = Strings.Lookup(22896);
            }

            atlava.Attributes[Strings.Lookup(22898)].Value = transparency.ToString(culture);
        }

        /// <summary>
        /// Appends gradient cells for a non-solid brush without checking for existing ones. A kind
        /// cell is chosen by brush type, and for path gradients on ShapeNodes also by shape id. Two
        /// colour cells follow, then a stop section with one row per stop. A linear brush also gets
        /// an angle cell. Brushes of neither gradient type get no kind value and no stops.
        /// </summary>
        private void SetGradientFill(XmlElement element, XmlDocument doc, DiagramNode node, XmlNamespaceManager namespaceManager)
        {
            XmlNode firstChildOfSection = element.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
            firstChildOfSection.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
            firstChildOfSection.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
            firstChildOfSection.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22858);

            if (node.EffectiveBrush is IxvoTran.Drawing.LinearGradientBrush)
            {
                firstChildOfSection.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22842);
            }
            else if (node.EffectiveBrush is IxvoTran.Drawing.PathGradientBrush)
            {
                if (!(node is ShapeNode))
                {
                    firstChildOfSection.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22840);
                }
                else
                {
                    ShapeNode shapeForStencil = node as ShapeNode;
                    if (shapeForStencil.Shape.Id == Strings.Lookup(22821) || shapeForStencil.Shape.Id == Strings.Lookup(22827))
                    {
                        firstChildOfSection.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22840);
                    }
                    else
                    {
                        firstChildOfSection.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22801);
                    }
                }
            }

            XmlNode fillColor = element.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
            fillColor.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
            fillColor.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
            fillColor.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22815);
            fillColor.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22795);

            XmlNode fillColorSecond = element.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
            fillColorSecond.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
            fillColorSecond.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
            fillColorSecond.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22793);
            // The second colour cell's value depends on a looked-up attribute of the element.
            if (element.Attributes[Strings.Lookup(22242)].Value == Strings.Lookup(22225))
            {
                fillColorSecond.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22795);
            }
            else
            {
                fillColorSecond.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22842);
            }

            XmlNode fillGradient = element.AppendChild(doc.CreateElement(Strings.Lookup(22219)));
            fillGradient.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
            fillGradient.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22195);

            if (node.EffectiveBrush is IxvoTran.Drawing.LinearGradientBrush)
            {
                IxvoTran.Drawing.LinearGradientBrush b1 = node.EffectiveBrush as IxvoTran.Drawing.LinearGradientBrush;

                XmlNode nodeOfGradient = element.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                nodeOfGradient.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                nodeOfGradient.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
                nodeOfGradient.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22172);
                // Degrees to radians: 45 gives about 0.785.
                nodeOfGradient.Attributes[Strings.Lookup(22860)].Value = (b1.Angle * Math.PI / 180).ToString(culture);

                float[] zz = null;

                // Positions come from InterpolationColors when set, otherwise two stops at 0 and
                // 1.
                if (b1.InterpolationColors != null)
                {
                    zz = b1.InterpolationColors.Positions;
                }
                else
                {
                    zz = new float[]
                    {
                        0,
                        1
                    };
                }

                for (int i = 0; i < zz.Length; i++)
                {
                    XmlNode linearGradienttNodes = fillGradient.AppendChild(doc.CreateElement(Strings.Lookup(22152), VISIO_SCHEMA));
                    linearGradienttNodes.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22137)));
                    linearGradienttNodes.Attributes[Strings.Lookup(22137)].Value = (i + 1).ToString(culture);

                    XmlNode oneLinearfirstNodeChildElem = linearGradienttNodes.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                    oneLinearfirstNodeChildElem.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                    oneLinearfirstNodeChildElem.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
                    oneLinearfirstNodeChildElem.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22099);
                    // Only more than two positions use the interpolation colours; with exactly
                    // two, colours come from LinearColors.
                    if (zz.Length > 2)
                    {
                        oneLinearfirstNodeChildElem.Attributes[Strings.Lookup(22860)].Value = SetFillColor(b1.InterpolationColors.Colors[i]);
                    }
                    else
                    {
                        oneLinearfirstNodeChildElem.Attributes[Strings.Lookup(22860)].Value = SetFillColor(b1.LinearColors[i]);
                    }

                    XmlNode oneLinearSecondCellInNureNodeChild = linearGradienttNodes.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                    oneLinearSecondCellInNureNodeChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                    oneLinearSecondCellInNureNodeChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));

                    oneLinearSecondCellInNureNodeChild.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22078);
                    oneLinearSecondCellInNureNodeChild.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22842);

                    XmlNode oneLinearLastCellOfNodeChild = linearGradienttNodes.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                    oneLinearLastCellOfNodeChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                    oneLinearLastCellOfNodeChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
                    oneLinearLastCellOfNodeChild.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22019);
                    oneLinearLastCellOfNodeChild.Attributes[Strings.Lookup(22860)].Value = zz[i].ToString(culture);
                }
            }

            if (node.EffectiveBrush is IxvoTran.Drawing.PathGradientBrush)
            {
                IxvoTran.Drawing.PathGradientBrush b1 = node.EffectiveBrush as IxvoTran.Drawing.PathGradientBrush;

                float[] zz = null;

                if (b1.InterpolationColors != null)
                {
                    zz = b1.InterpolationColors.Positions;
                }
                else
                {
                    zz = new float[]
                    {
                        0,
                        1
                    };
                }

                for (int i = 0; i < zz.Length; i++)
                {
                    XmlNode b15 = fillGradient.AppendChild(doc.CreateElement(Strings.Lookup(22152), VISIO_SCHEMA));
                    b15.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22137)));
                    b15.Attributes[Strings.Lookup(22137)].Value = (i + 1).ToString(culture);

                    XmlNode stopColor = b15.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                    stopColor.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                    stopColor.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
                    stopColor.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22099);
                    // Same rule for path gradients, except that two stops take the centre colour
                    // first and the surrounding colour second.
                    if (zz.Length > 2)
                    {
                        stopColor.Attributes[Strings.Lookup(22860)].Value = SetFillColor(b1.InterpolationColors.Colors[i]);
                    }
                    else if (i == 0)
                    {
                        stopColor.Attributes[Strings.Lookup(22860)].Value = SetFillColor(b1.CenterColor);
                    }
                    else
                    {
                        stopColor.Attributes[Strings.Lookup(22860)].Value = SetFillColor(b1.SurroundingColor);
                    }

                    XmlNode oneLinearSecondCellInNureNodeChild = b15.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                    oneLinearSecondCellInNureNodeChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                    oneLinearSecondCellInNureNodeChild.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
                    oneLinearSecondCellInNureNodeChild.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22078);
                    oneLinearSecondCellInNureNodeChild.Attributes[Strings.Lookup(22860)].Value = Strings.Lookup(22842);

                    XmlNode oneLinearSecondCellInNureNodeChildChildOfCellInNureNode = b15.AppendChild(doc.CreateElement(Strings.Lookup(22853), VISIO_SCHEMA));
                    oneLinearSecondCellInNureNodeChildChildOfCellInNureNode.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22848)));
                    oneLinearSecondCellInNureNodeChildChildOfCellInNureNode.Attributes.Append(doc.CreateAttribute(Strings.Lookup(22860)));
                    oneLinearSecondCellInNureNodeChildChildOfCellInNureNode.Attributes[Strings.Lookup(22848)].Value = Strings.Lookup(22019);
                    oneLinearSecondCellInNureNodeChildChildOfCellInNureNode.Attributes[Strings.Lookup(22860)].Value = zz[i].ToString(culture);
                }
            }
        }

        /// <summary>
        /// Marks the key loaded, copies its stencil from a prefixed template path to an output part
        /// numbered by stencilCounter, declares it, and then advances the counter. The declaration
        /// therefore uses the same number: the first stencil becomes part 1 with relation number 1,
        /// and the counter moves to 2.
        /// </summary>
        private void LoadCustomStencil(string shapeIdCode)
        {
            // Set before copying, so the stencil is not loaded a second time during this export.
            mapStringStencilLoaded[shapeIdCode] = true;
            string stencilToLoad = Strings.Lookup(21750) + mapFullSquareIdToStencil[shapeIdCode];

            CopyMasters(stencilToLoad, Strings.Lookup(21735) + stencilCounter.ToString() + Strings.Lookup(21714));

            AddStencilDeclaration(shapeIdCode);
            stencilCounter++;
        }

        /// <summary>
        /// Declares a loaded stencil. It finds the stencil's master node in the template by master
        /// id, sets its relation id to the current stencil number, and appends the node, a master
        /// relationship, a page relationship and a title to the builders. Two looked-up keys are
        /// used as master ids without mapping. A missing master node makes the attribute access
        /// throw NullReferenceException.
        /// </summary>
        private void AddStencilDeclaration(string shapeIdToDelcare)
        {
            XmlDocument stencilXML = ReadTemplateXML(Strings.Lookup(21725));
            XmlNamespaceManager namespaceManager = GetNamespaceManager();

            if (shapeIdToDelcare != Strings.Lookup(21683) && shapeIdToDelcare != Strings.Lookup(21692))
            {
                shapeIdToDelcare = mapFullSquareIdToMasterId[shapeIdToDelcare];
            }

            partTitlesXML.Append(string.Format(Strings.Lookup(21669), shapeIdToDelcare));

            XmlNode addStencilNode = stencilXML.SelectSingleNode(string.Format(Strings.Lookup(21660), shapeIdToDelcare), namespaceManager);
            XmlAttribute attribute = addStencilNode.SelectSingleNode(Strings.Lookup(21625), namespaceManager).Attributes[Strings.Lookup(21603)];

            attribute.Value = Strings.Lookup(21614) + stencilCounter.ToString();
            // The stencil number fills both placeholders, linking the master entry to the part
            // copied by LoadCustomStencil.
            mastersRelsXML.Append(string.Format(Strings.Lookup(21610), stencilCounter, stencilCounter));

            mastersXML.Append(addStencilNode.OuterXml.ToString());

            // The page relationship added here goes into pageRelsXML, which is shared, so each
            // page lists each loaded stencil.
            string rels = string.Format(Strings.Lookup(21987), stencilCounter, stencilCounter);
            pageRelsXML.Append(rels);
        }

        /// <summary>
        /// Converts from the current diagram's unit to inches as float: 25.4 in millimetre units
        /// gives 1.
        /// </summary>
        private float ToInches(double value)
        {
            return (float)diagram.MeasureUnit.Convert(value, MeasureUnit.Inch, null);
        }

        /// <summary>
        /// Invariant culture gives "1.5" rather than "1,5" whatever the machine's locale.
        /// </summary>
        private string FormatInches(double value)
        {
            return ToInches(value).ToString(culture);
        }

        /// <summary>
        /// X relative to the diagram's left edge: Left 10 mm and x 35.4 mm give 1 inch.
        /// </summary>
        private float ToPageX(double value)
        {
            return ToInches(value) - ToInches(diagram.Bounds.Left);
        }

        private string FormatPageX(double value)
        {
            return ToPageX(value).ToString(culture);
        }

        /// <summary>
        /// Y measured upward from the diagram's bottom: bottom 100 mm and y 74.6 mm give 1 inch.
        /// </summary>
        private float ToPageY(double value)
        {
            return ToInches(diagram.Bounds.Bottom) - ToInches(value);
        }

        private string FormatPageY(double value)
        {
            return ToPageY(value).ToString(culture);
        }

        /// <summary>
        /// Formats red, green and blue with a looked-up format and combines them with a looked-up
        /// pattern. A component whose formatted text is one character long first goes through a
        /// second pattern. Alpha is not used.
        /// </summary>
        private static string SetFillColor(Color color)
        {
            return string.Format(Strings.Lookup(21856),
                color.R.ToString(Strings.Lookup(21845)).Length == 1 ? string.Format(Strings.Lookup(21843), color.R.ToString(Strings.Lookup(21845))) : color.R.ToString(Strings.Lookup(21845)),
                color.G.ToString(Strings.Lookup(21845)).Length == 1 ? string.Format(Strings.Lookup(21843), color.G.ToString(Strings.Lookup(21845))) : color.G.ToString(Strings.Lookup(21845)),
                color.B.ToString(Strings.Lookup(21845)).Length == 1 ? string.Format(Strings.Lookup(21843), color.B.ToString(Strings.Lookup(21845))) : color.B.ToString(Strings.Lookup(21845)));
        }

        /// <summary>
        /// Adds relationship entries to the template's page-level relationship part. Despite the
        /// parameter names, the first argument is the stencil count and the second the page count.
        /// With 2 stencils and 3 pages, entries for stencils 1 and 2 follow the opening piece, then
        /// entries for pages 2 and 3; page 1's entry is left to the template.
        /// </summary>
        private void FillPagesRels(int oldPages, int newPages)
        {
            XmlDocument pagesRels = ReadTemplateXML(Strings.Lookup(21854));
            XmlNamespaceManager namespaceManager = GetNamespaceManager();
            XmlNode relationshipsTag = pagesRels.SelectSingleNode(Strings.Lookup(21834), namespaceManager);

            StringBuilder tagsBuilder = new StringBuilder();
            tagsBuilder.Append(Strings.Lookup(21823));

            for (int i = 1; i <= oldPages; i++)
            {
                tagsBuilder.Append(string.Format(culture, Strings.Lookup(21772), i));
            }

            for (int i = 2; i <= newPages; i++)
            {
                tagsBuilder.Append(string.Format(culture, Strings.Lookup(21142), i));
            }

            // Appending to InnerXml reparses the combined text, so the built entries must be
            // well-formed XML fragments.
            relationshipsTag.InnerXml += tagsBuilder.ToString();
            CopyStream(pagesRels.OuterXml, Strings.Lookup(21854));
        }

        /// <summary>
        /// Removes each occurrence of a looked-up string from the text and writes the rest as a new
        /// output entry. StreamWriter encodes as UTF-8 by default. If the archive does not return a
        /// ZipStream, the cast yields null and the writer constructor throws ArgumentNullException.
        /// </summary>
        private void CopyStream(string stream, string path)
        {
            stream = stream.Replace(Strings.Lookup(21046), "");
            StreamWriter writerStream = new StreamWriter(targetArchive.GetZipStream(path) as ZipStream);
            writerStream.Write(stream);
            writerStream.Close();
        }

        /// <summary>
        /// Loads a whole template part into a new XmlDocument. Edits to it never reach the
        /// template; callers write changes out through CopyStream, usually to the same path in the
        /// output.
        /// </summary>
        private XmlDocument ReadTemplateXML(string path)
        {
            Stream MasterPage = visioArchive.GetUnzipStream(path);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(MasterPage);

            MasterPage.Close();

            return xmlDoc;
        }

        /// <summary>
        /// Encodes the bitmap as PNG in memory and writes the bytes as a new output entry; both
        /// streams are disposed when done.
        /// </summary>
        private void WriteImageToZip(Bitmap image, string path)
        {
            using (MemoryStream png = new MemoryStream())
            {
                image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                byte[] data = png.ToArray();

                using (Stream zipStream = targetArchive.GetZipStream(path))
                {
                    zipStream.Write(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// Namespace used for elements created in the documents, so new elements match the
        /// template's own elements when XPath queries them.
        /// </summary>
        private static string VISIO_SCHEMA = Strings.Lookup(21053);
        private static string SECOND_SCHEMA = Strings.Lookup(21001);
        private static string THIRD_SCHEMA = Strings.Lookup(21452);
        private static string FOURTH_SCHEMA = Strings.Lookup(21391);
        private static string FIFTH_SCHEMA = Strings.Lookup(21301);
        /// <summary>
        /// Invariant culture for all numeric text, so decimal points stay "." in the output.
        /// </summary>
        private static CultureInfo culture = CultureInfo.InvariantCulture;
    }
}
