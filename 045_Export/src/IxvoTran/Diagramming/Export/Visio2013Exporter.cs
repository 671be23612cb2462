/*
 * Writes a diagram, or every page of a multi-page document, as a zip package built from a template
 * archive. Fixed template parts are copied, page and master XML is rebuilt, and shapes are cloned
 * from template page 1 and filled in from the diagram's nodes and links. Each public Export opens
 * the output archive and hands off to a private Export, which opens the template, resets shared
 * state, renders the pages, then writes masters, relationships, content types and app.xml. Shape
 * IDs, image numbers and master numbers come from counters shared by all pages. Master and title
 * entries gather in StringBuilders while pages render, so the final steps must run after every
 * page.
 */
using IxvoTran.Drawing;
using IxvoTran.Common;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Graphics;
using IxvoTran.Diagramming;

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran.Diagramming.Export
{
/// <summary>
/// Holds both archives and all per-export builders and maps as fields, so one instance runs one
/// export at a time; each private Export resets them through Initialize.
/// </summary>
public class Visio2013Exporter
{
	/// <summary>
	/// Initialize runs here so the builders and master flags exist before any export; each export
	/// calls it again to start from a clean state.
	/// </summary>
	public Visio2013Exporter()
	{
		// An empty path makes OpenTemplate search the default locations for the template file.
		templatePath = "";
		Initialize();
		currDiagram = null;
	}

	/// <summary>
	/// FileMode.Create truncates an existing file. The private Export disposes the zip archive
	/// while the file stream is still open, so the archive's closing records reach the file before
	/// the using block closes it.
	/// </summary>
	public void Export(Diagram diagram, string filePath)
	{
		using (FileStream stream = new FileStream(filePath, FileMode.Create)) {
		  newArchive = new ZipArchive(stream, ZipArchiveMode.Create);
		  Export(diagram);
		}
	}

	/// <summary>
	/// The archive is created without leaveOpen, so when the private Export disposes it, the
	/// caller's stream is closed too.
	/// </summary>
	public void Export(Diagram diagram, Stream stream)
	{
		newArchive = new ZipArchive(stream, ZipArchiveMode.Create);
		Export(diagram);
	}

	/// <summary>
	/// File.Create also truncates an existing file; the archive is disposed inside Export, before
	/// this using block ends.
	/// </summary>
	public void Export(DiagramDocument doc, string filePath)
	{
		using (FileStream stream = File.Create(filePath))
		{
			this.newArchive = new ZipArchive(stream, ZipArchiveMode.Create);
			Export(doc);
		}
	}
        

	/// <summary>
	/// As with the Diagram overload, disposing the archive at the end of the export also closes the
	/// output stream.
	/// </summary>
	public void Export(DiagramDocument doc, System.IO.Stream output)
	{
		this.newArchive = new ZipArchive(output, ZipArchiveMode.Create);
		Export(doc);
	}

	/// <summary>
	/// Single-page path: the diagram becomes page 1, and pages_sizes stays null, so UpdatePagesXml
	/// takes the page size from currDiagram itself.
	/// </summary>
	private void Export(Diagram diagram)
	{
		currDiagram = diagram;
		// Initialize does not touch currDiagram, so the diagram set just above survives the reset;
		// it does set pages_sizes to null.
		Initialize();
		// The template must be open before anything reads from it; it stays open until the finally
		// block below.
		OpenTemplate(); 
		try
		{
			if (currDiagram != null)
			{
				// Here UpdatePagesXml runs before ProcessPage, so "Page-1" enters MainBuilder
				// ahead of any master names that rendering adds, giving the title order app.xml
				// expects.
				CopyTemplateFiles();
				// With one page, WriteRelsXml and UpdatePagesXml add nothing beyond the template's
				// own page 1 entries; their loops start at page 2.
				WriteRelsXml(1);
				UpdatePagesXml(1);
				ProcessPage(1);
			}
			// Closes the masters and relationship builders and writes the per-page rels; these
			// only become complete once every page has been rendered.
			AddMasters(1);
			// nextMasterId starts at 1 and AddMaster raises it once per copied master, so
			// nextMasterId - 1 is the master count; for example, three distinct shape types leave
			// it at 4, giving 3.
			WriteContentTypesXml(nextMasterId - 1, 1);
			InsertHeadingPairsAndTitles(nextMasterId - 1, 1);
			// Disposing the output archive writes the zip's central directory; the caller's file
			// or stream closes only after this.
			newArchive.Dispose();
		}
		finally
		{
			// The template archive is read-only and is released here whether or not writing
			// succeeded.
			archive.Dispose();
		}
	}

	/// <summary>
	/// Multi-page path: pages are rendered in document order, and page numbers follow list
	/// positions, so page N's XML and rels use the same N.
	/// </summary>
	private void Export(DiagramDocument doc)
	{
		OpenTemplate();
		try
		{
			// Initialize sets pages_sizes to null, so the array has to be allocated after it,
			// which happens a few lines down.
			Initialize();
			if (doc != null)
			{
				CopyTemplateFiles();
				WriteRelsXml(doc.Pages.Count);
				// Holds each page's bounds so UpdatePagesXml can size page 1 and every cloned page
				// entry.
				pages_sizes = new Rect[doc.Pages.Count];
				int page = 1;
				// The counter advances even for a null page, so later pages keep the part number
				// that matches their position in doc.Pages.
				foreach (DiagramPage page_diagram in doc.Pages)
				{
					currDiagram = page_diagram;
					if (currDiagram != null)
					{
						// The size is stored before rendering because UpdatePagesXml runs only
						// after all pages are done.
						pages_sizes[page - 1] = page_diagram.Bounds;
						ProcessPage(page);
					}
					page++;
				}
				AddMasters(doc.Pages.Count);
				// Runs after the pages; the master names that AddMaster added while the pages were
				// processed are set aside and put back after the page names it adds to MainBuilder.
				string masterTitles = MainBuilder.ToString();
				MainBuilder.Clear();
				UpdatePagesXml(doc.Pages.Count);
				MainBuilder.Append(masterTitles);
				// Uses the same master and page counts that the titles vector size is based on.
				WriteContentTypesXml(nextMasterId - 1, doc.Pages.Count);
				InsertHeadingPairsAndTitles(nextMasterId - 1, doc.Pages.Count);
			}
			newArchive.Dispose();
		}
		finally
		{
			archive.Dispose();
		}
	}

	/// <summary>
	/// Builds fresh per-export state. Each builder holds an opening root tag without its closing
	/// tag; AddMasters appends the closing tags. All counters restart at 1, and the maps are
	/// emptied so that nodes and links from an earlier export cannot leak their IDs into this one.
	/// </summary>
	private void Initialize()
	{
		// A copy, so marking a master as written during one export leaves the shared all_masters
		// table untouched for the next one.
		is_master_written = (new Dictionary<string, bool>(all_masters));
		MastersBuilder = new System.Text.StringBuilder();
		MastersBuilder.Append("<?xml version='1.0' encoding='utf-8' ?><Masters xmlns='http://schemas.microsoft.com/office/visio/2012/main' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships' xml:space='preserve'>");
		MastersRelBuilder = new System.Text.StringBuilder();
		MastersRelBuilder.Append("<?xml version='1.0' encoding='UTF-8' standalone='yes'?><Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'>");
		PagesRelBuilder = new System.Text.StringBuilder();
		PagesRelBuilder.Append("<?xml version='1.0' encoding='UTF-8' standalone='yes'?><Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'>");
		MainBuilder = new System.Text.StringBuilder();
		all_pages_rels = new Dictionary<int, string>();
		// A chained assignment: the shape, image and master counters all restart at 1.
		id = nextIdPage = nextMasterId = 1;
		pages_sizes = null;
		map_map.Clear();
		map_parent.Clear();
		map_target.Clear();
		map_images.Clear();
	}

	/// <summary>
	/// Opens the template read-only. An explicit TemplatePath wins. Otherwise the default name is
	/// tried in three folders in turn: the folder of the assembly defining VisioExporter, the entry
	/// assembly's folder, and the current directory. If none has it, the bare name is passed on and
	/// resolves against the current directory.
	/// </summary>
	private void OpenTemplate()
	{
		// TEMPLATE
			string fileName = "Visio2013.vxt";

			// Any non-empty TemplatePath is used as given, with no existence check before
			// ZipFile.Open.
			if (this.templatePath != "")
				fileName = this.templatePath;
			else
			{
				string path = typeof(VisioExporter).Assembly.Location;
				string entryAssemblyPath = path;
				// GetEntryAssembly can return null, for example when called from unmanaged code;
				// the library's own folder is then searched twice.
				Assembly assembly = Assembly.GetEntryAssembly();
				if (assembly != null)
					entryAssemblyPath = assembly.Location;

				// Substring up to LastIndexOf + 1 keeps the trailing separator, so
				// "/app/lib/X.dll" gives "/app/lib/". The current directory has no trailing
				// separator, and the loop below adds one.
				string[] searchPaths = new string[] { path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar) + 1), entryAssemblyPath.Substring(0, entryAssemblyPath.LastIndexOf(Path.DirectorySeparatorChar) + 1), Directory.GetCurrentDirectory() };
				for (int i = 0; i < 3; ++i) {
				    // The check makes every folder end in a separator before the file name is
				    // joined to it.
				    if (searchPaths[i][searchPaths[i].Length - 1] != Path.DirectorySeparatorChar)
                                        searchPaths[i] += Path.DirectorySeparatorChar;
				    // The first folder containing the file wins, and fileName becomes a full path.
				    if (File.Exists(searchPaths[i] + fileName)) {
					fileName = searchPaths[i] + fileName;
					break;
				    }
				}
			}

			try
			{
			// A missing file ends up as FileNotFoundException from ZipFile.Open, which propagates
			// to the caller before any part is written.
			archive = System.IO.Compression.ZipFile.Open(fileName, System.IO.Compression.ZipArchiveMode.Read);
			}
			catch (System.IO.FileNotFoundException e) { throw e; }

		// END TEMPLATE
	}

	/// <summary>
	/// Called once, after all pages. It closes and writes masters.xml and its rels, then writes one
	/// rels part per page. Every page rels file lists every master added in the whole export, plus
	/// only that page's own image relationships.
	/// </summary>
	private void AddMasters(int pagenumber)
	{
		MastersBuilder.Append("</Masters>");

		// The masters.xml entries and rIds were appended one by one in WriteMastersXmlElement as
		// each master was first used.
		WriteXmlElement(MastersBuilder.ToString(), "visio/masters/masters.xml");
		MastersRelBuilder.Append("</Relationships>");
		WriteXmlElement(MastersRelBuilder.ToString(), "visio/masters/_rels/masters.xml.rels");
		// all_pages_rels must hold an entry for every page number from 1 to pagenumber;
		// ProcessPage stores one per rendered page.
		for (int i = 1; i <= pagenumber; i++)
		{
			// PagesRelBuilder holds the header plus master relationships and is never closed, so
			// each page gets its own copy with its image relationships and the closing tag added.
			System.Text.StringBuilder s = new System.Text.StringBuilder().Append(PagesRelBuilder).Append(all_pages_rels[i]).Append("</Relationships>");
			WriteXmlElement(s.ToString(), string.Format(Invariant, "visio/pages/_rels/page{0}.xml.rels", i));
		}
	}

	/// <summary>
	/// Copies the eight fixed template parts under the same names; only the EMF thumbnail is copied
	/// byte for byte, the rest go through CopyFile's line-ending rewrite.
	/// </summary>
	private void CopyTemplateFiles()
	{
		foreach (string templateFile in TemplateFiles)
			CopyFile(templateFile);
	}

	/// <summary>
	/// Extends the template's page relationships, which must contain at least one Relationship, for
	/// page 1. That first one is cloned for pages 2 to numPages. For three pages, rId2 pointing to
	/// page2.xml and rId3 pointing to page3.xml are added; UpdatePagesXml assigns the same rIds to
	/// the matching page entries.
	/// </summary>
	private void WriteRelsXml(int numPages)
	{
		XmlDocument xmlDoc = LoadXmlDocument("visio/pages/_rels/pages.xml.rels");

		XmlNamespaceManager m_Mgr = new XmlNamespaceManager(xmlDoc.NameTable);
		m_Mgr.AddNamespace("r", RELS);

		XmlNode rels_xnode = xmlDoc.SelectSingleNode("//r:Relationships", m_Mgr);
		// Only the first Relationship is used as the pattern for the clones.
		XmlNode rel_node = xmlDoc.SelectSingleNode("//r:Relationships/r:Relationship", m_Mgr);

		for (int page = 2; page <= numPages; page++)
		{
			XmlElement rel = (XmlElement)rel_node.Clone();
			rel.Attributes["Target"].Value = "page" + page.ToString() + ".xml";
			rel.Attributes["Id"].Value = "rId" + page.ToString();
			rels_xnode.AppendChild(rel);
		}
		WriteXmlElement(xmlDoc.OuterXml, "visio/pages/_rels/pages.xml.rels");
	}

	/// <summary>
	/// Builds a namespace manager on the name table of a freshly loaded pages.xml and registers the
	/// v, r, ct, p and vt prefixes that the XPath queries below use.
	/// </summary>
	private XmlNamespaceManager CreateManager()
	{
		XmlDocument xmlDoc = LoadXmlDocument("visio/pages/pages.xml");
		XmlNamespaceManager m_Mgr = new XmlNamespaceManager(xmlDoc.NameTable);
		m_Mgr.AddNamespace("v", VISIO);
		m_Mgr.AddNamespace("r", RELS);
		m_Mgr.AddNamespace("ct", CONTENT_TYPES);
		m_Mgr.AddNamespace("p", EXT_PROP);
		m_Mgr.AddNamespace("vt", EXT_TYPES);
		
		return m_Mgr;
	}

	/// <summary>
	/// Rewrites app.xml: the titles vector gets the page and master names collected in MainBuilder,
	/// and its size is pages plus masters. For example, two pages and three masters give size 5.
	/// The i4 under the second variant gets the page count, and the one under the fourth variant
	/// gets the master count.
	/// </summary>
	private void InsertHeadingPairsAndTitles(int numMasters, int numPages)
	{
		XmlDocument xmlDoc = LoadXmlDocument("docProps/app.xml");
		XmlNamespaceManager m_Mgr = CreateManager();

		XmlNode titles_node = xmlDoc.SelectSingleNode("//p:Properties/p:TitlesOfParts/vt:vector", m_Mgr);
		// The lpstr entries in MainBuilder carry the vt prefix; they are parsed here in the
		// context of the vector node.
		titles_node.InnerXml = MainBuilder.ToString();
		titles_node.Attributes["size"].Value = (numMasters + numPages).ToString(Invariant);
		xmlDoc.SelectSingleNode("//p:Properties/p:HeadingPairs/vt:vector/vt:variant[2]/vt:i4", m_Mgr).InnerText = numPages.ToString(Invariant);
		xmlDoc.SelectSingleNode("//p:Properties/p:HeadingPairs/vt:vector/vt:variant[4]/vt:i4", m_Mgr).InnerText = numMasters.ToString(Invariant);
		WriteXmlElement(xmlDoc.OuterXml, "docProps/app.xml");
	}

	/// <summary>
	/// Adds to the template's content types a PNG default for saved images, an override for each
	/// master1..masterN part, and an override for each page2..pageM part. Page 1 gets no override
	/// here.
	/// </summary>
	private void WriteContentTypesXml(int numMasters, int numPages)
	{
		XmlDocument xmlDoc = LoadXmlDocument("[Content_Types].xml");
		XmlNamespaceManager m_Mgr = CreateManager();

		XmlNode override_node = xmlDoc.SelectSingleNode("//ct:Types", m_Mgr);
		var sb = new StringBuilder();
		sb.Append(@"<Default Extension=""png"" ContentType=""image/png""/>");
		for (int master = 1; master <= numMasters; master++)
			sb.Append(string.Format(Invariant, "<Override PartName='/visio/masters/master{0}.xml' ContentType='application/vnd.ms-visio.master+xml'/>", master));
		for (int page = 2; page <= numPages; page++)
			sb.Append(string.Format(Invariant, "<Override PartName='/visio/pages/page{0}.xml' ContentType='application/vnd.ms-visio.page+xml'/>", page));
		// Appending to InnerXml reparses the whole Types content, together with the new entries.
		override_node.InnerXml += sb.ToString();

		WriteXmlElement(xmlDoc.OuterXml, "[Content_Types].xml");
	}

	/// <summary>
	/// Rewrites pages.xml from the template copy. Page 1 gets a new UniqueID GUID, an appended
	/// DynamicsOff cell set to 1, and its width and height in inches. It is then deep-cloned for
	/// each page from 2 to pagenumber, so every clone carries those edits. Page titles are appended
	/// to MainBuilder along the way.
	/// </summary>
	private void UpdatePagesXml(int pagenumber)
	{
		XmlDocument xmlDoc = LoadXmlDocument("visio/pages/pages.xml");
		XmlNamespaceManager m_Mgr = CreateManager();

		// The template must contain a first Page with a PageSheet carrying a UniqueID attribute;
		// the later SelectSingleNode results are used without null checks.
		XmlElement page1 = (XmlElement)xmlDoc.SelectSingleNode("//v:Pages/v:Page[1]", m_Mgr);
		XmlElement page1PageSheet = (XmlElement)page1.SelectSingleNode("v:PageSheet", m_Mgr);
		page1PageSheet.Attributes["UniqueID"].Value = "{" + Guid.NewGuid().ToString() + "}";

		XmlElement dynCell1 = xmlDoc.CreateElement("Cell", VISIO);
		dynCell1.Attributes.Append(xmlDoc.CreateAttribute("V"));
		dynCell1.Attributes.Append(xmlDoc.CreateAttribute("N"));
		dynCell1.Attributes["V"].Value = "1";
		dynCell1.Attributes["N"].Value = "DynamicsOff";
		page1PageSheet.AppendChild(dynCell1);

		XmlElement pageWidht1 = (XmlElement)xmlDoc.SelectSingleNode("//v:Pages/v:Page[1]/v:PageSheet/v:Cell[@N='PageWidth']", m_Mgr);
		if (pageWidht1 == null)
		{
			pageWidht1 = xmlDoc.CreateElement("Cell", VISIO);
			pageWidht1.Attributes.Append(xmlDoc.CreateAttribute("N"));
			pageWidht1.Attributes["N"].Value = "PageWidth";
			pageWidht1.Attributes.Append(xmlDoc.CreateAttribute("V"));
		}

		// A null pages_sizes marks the single-diagram path, where the diagram itself gives the
		// size; in the document path, index 0 is page 1.
		if (pages_sizes == null)
			pageWidht1.Attributes["V"].Value = sScale(currDiagram.Bounds.Width);
		else
			pageWidht1.Attributes["V"].Value = sScale(pages_sizes[0].Width);

		XmlElement pageHeight1 = (XmlElement)xmlDoc.SelectSingleNode("//v:Pages/v:Page[1]/v:PageSheet/v:Cell[@N='PageHeight']", m_Mgr);
		if (pageHeight1 == null)
		{
			pageHeight1 = xmlDoc.CreateElement("Cell", VISIO);
			pageHeight1.Attributes.Append(xmlDoc.CreateAttribute("N"));
			pageHeight1.Attributes["N"].Value = "PageHeight";
			pageHeight1.Attributes.Append(xmlDoc.CreateAttribute("V"));
		}
		if (pages_sizes == null)
			pageHeight1.Attributes["V"].Value = sScale(currDiagram.Bounds.Height);
		else
			pageHeight1.Attributes["V"].Value = sScale(pages_sizes[0].Height);

		// Page 1's title goes in first, ahead of any names appended for pages 2 and up.
		MainBuilder.Append(string.Format(Invariant, "<vt:lpstr>Page-{0}</vt:lpstr>", 1));

		XmlElement pages_rels_xnode = (XmlElement)xmlDoc.SelectSingleNode("//v:Pages", m_Mgr);
		// Clones page 1 after its edits above, so a cloned page starts with page 1's DynamicsOff
		// cell and sizes before its own values overwrite them.
		for (int i = 2; i <= pagenumber; i++)
		{
			MainBuilder.Append(string.Format(Invariant, "<vt:lpstr>Page-{0}</vt:lpstr>", i));

			XmlElement page_node = (XmlElement)page1.CloneNode(true);
			// Page IDs are zero-based while names and rIds are one-based; page 3 gets ID "2", name
			// "Page-3" and r:id "rId3", matching the relationship WriteRelsXml created.
			page_node.Attributes["ID"].Value = (i - 1).ToString(Invariant);
			page_node.Attributes["Name"].Value = "Page-" + i.ToString();
			page_node.Attributes["NameU"].Value = "Page-" + i.ToString();
			// ChildNodes[1] relies on the template putting the relationship element second inside
			// Page.
			page_node.ChildNodes[1].Attributes["r:id"].Value = "rId" + i.ToString();
			((XmlElement)page_node.SelectSingleNode("v:PageSheet", m_Mgr)).Attributes["UniqueID"].Value = "{" + Guid.NewGuid().ToString() + "}";

			#region DIMENSIONS
			// Looked up inside the clone so that only this page's cell is changed; the size comes
			// from the slot that Export(DiagramDocument) filled for this page.
			XmlElement pageWidthXml = (XmlElement)page_node.SelectSingleNode("v:PageSheet/v:Cell[@N='PageWidth']", m_Mgr);
			if (pageWidthXml == null)
			{
				pageWidthXml = xmlDoc.CreateElement("Cell", VISIO);
				pageWidthXml.Attributes.Append(xmlDoc.CreateAttribute("N"));
				pageWidthXml.Attributes["N"].Value = "PageWidth";
				pageWidthXml.Attributes.Append(xmlDoc.CreateAttribute("V"));
			}
			pageWidthXml.Attributes["V"].Value = sScale(pages_sizes[i - 1].Width);

			XmlElement pageHeighthXml = (XmlElement)page_node.SelectSingleNode("v:PageSheet/v:Cell[@N='PageHeight']", m_Mgr);
			if (pageHeighthXml == null)
			{
				pageHeighthXml = xmlDoc.CreateElement("Cell", VISIO);
				pageHeighthXml.Attributes.Append(xmlDoc.CreateAttribute("N"));
				pageHeighthXml.Attributes["N"].Value = "PageHeight";
				pageHeighthXml.Attributes.Append(xmlDoc.CreateAttribute("V"));
			}
			pageHeighthXml.Attributes["V"].Value = sScale(pages_sizes[i - 1].Height);
			#endregion

			// Appended in order, so the page entries follow page 1 as page 2, 3 and so on.
			pages_rels_xnode.AppendChild(page_node);
		}

		WriteXmlElement(xmlDoc.OuterXml, "visio/pages/pages.xml");
	}

	/// <summary>
	/// Renders currDiagram into visio/pages/page{pagenumber}.xml. Every page takes its shape
	/// patterns from template page 1. Nodes and links are turned into Shape elements, and link
	/// endpoints into Connect elements. The page's image relationships are stored for AddMasters.
	/// </summary>
	private void ProcessPage(int pagenumber)
	{
		// The runtime indices and link label layout are refreshed before the items are read.
		currDiagram.UpdateRuntimeIndices();
		currDiagram.ArrangeLinkLabels();
		DiagramItemCollection list = currDiagram.Items;

		XmlNamespaceManager m_Mgr = new XmlNamespaceManager(LoadXmlDocument("visio/pages/pages.xml").NameTable);
		m_Mgr.AddNamespace("v", VISIO);
		// A static property, so every RenderGraphics that ProcessNodes creates for this page uses
		// the same v prefix mapping.
		RenderGraphics.NamespaceManager = m_Mgr;

		// This document is the source of the shapes to clone and the factory for new elements; it
		// is never written back, only the pieces taken from it.
		XmlDocument xmlDoc = LoadTemplatePage(1);
		// Created without a namespace; once it is placed inside PageContents, it takes the default
		// namespace of the serialized text.
		XmlElement connectsElem = xmlDoc.CreateElement("Connects");

		System.Text.StringBuilder sbShapes = new System.Text.StringBuilder();
		// Collects this page's image relationships; it is reset for every page, together with the
		// image map, and stored in all_pages_rels once the page is done.
		MasterBuilder = new System.Text.StringBuilder();
		// Images are deduplicated within a page only. nextIdPage is not reset, so image numbers
		// keep rising across pages: page 1's two images become image1 and image2, and the same
		// image on page 2 becomes image3.
		map_images.Clear();

		sbShapes.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?><PageContents xml:space=""preserve"" xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships"" xmlns=""http://schemas.microsoft.com/office/visio/2012/main"">");
		sbShapes.Append(ProcessShapes(xmlDoc, connectsElem, list, m_Mgr).OuterXml);
		sbShapes.Append(connectsElem.OuterXml);
		sbShapes.Append(@"</PageContents>");
		// The page is written as text in one piece; WriteXmlElement strips xmlns="" so elements
		// created without a namespace fall into the page's default namespace.
		WriteXmlElement(sbShapes.ToString(), "visio/pages/page" + pagenumber.ToString() + ".xml");
		// Keyed by page number so AddMasters can give each page rels file the images of that page
		// only.
		all_pages_rels[pagenumber] = MasterBuilder.ToString();
	}

	/// <summary>
	/// Keeps the template part's name in the output.
	/// </summary>
	private void CopyFile(string sourceName)
	{
		// TEMPLATE
		CopyFile(sourceName, sourceName);
		// END TEMPLATE
	}

	/// <summary>
	/// Copies an entry as text, line by line, and writes CRLF line endings no matter what the
	/// source used; an EMF entry is copied byte for byte instead.
	/// </summary>
	private void CopyFile(string sourceName, string destName)
	{
		// The source comes from the read-only template and the destination is a new entry in the
		// output archive; a missing source throws FileNotFoundException.
		System.IO.Stream inEntryFileStream = GetArchiveEntryInputStream(archive, sourceName);
		System.IO.Stream outEntryFileStream = GetArchiveEntryOutputStream(newArchive, destName);

		System.IO.Stream inStream = inEntryFileStream;
		System.IO.Stream outStream = outEntryFileStream;

		// EMF is binary, and reading it as lines of text would alter its bytes, so it is copied
		// raw.
		if (inStream != null && outStream != null && sourceName.EndsWith(".emf", StringComparison.OrdinalIgnoreCase))
		{
			inStream.CopyTo(outStream);
			inStream.Close();
			outStream.Close();
		}
		else if (inStream != null && outStream != null)
		{
			// ReadLine drops every kind of line ending, and CRLF is appended after each line,
			// including the last, even when the source ended without a newline.
			System.IO.StreamReader reader = new System.IO.StreamReader(inStream);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			while (!reader.EndOfStream)
			{
				sb.Append(reader.ReadLine());
				sb.Append("\r\n");
			}

			reader.Close();
			string content = sb.ToString();
			// StreamWriter on a stream writes UTF-8 without a byte order mark by default.
			System.IO.StreamWriter writer = new System.IO.StreamWriter(outStream);
			writer.Write(content);
			writer.Close();
			reader.Close();
		}
	}

	/// <summary>
	/// Renumbers shapes nested in a cloned shape, depth first in document order, from the shared id
	/// counter so that they do not keep the template's IDs. For example, with id at 10 and two
	/// children where the first has one child: first child 10, grandchild 11, second child 12. The
	/// node passed in is not renumbered.
	/// </summary>
	private void SaveNode(XmlElement node)
	{
		XmlNamespaceManager m_Mgr = CreateManager();

		XmlNodeList childs = node.SelectNodes("v:Shapes/v:Shape", m_Mgr);

		if (childs.Count == 0)
			return;
		foreach (XmlElement el in childs)
		{
			el.Attributes["ID"].Value = id.ToString(Invariant);
			id++;
			SaveNode(el);
		}
	}

	/// <summary>
	/// Pre-pass over a page: gives each node its sheet ID before any XML is built, so a link met
	/// before its end nodes can still reference them. It also numbers each node's connection rows,
	/// outgoing links first and then incoming. With two outgoing links and one incoming, the
	/// indices are 0, 1 and 2.
	/// </summary>
	private void SaveAllShapeNodes(DiagramItemCollection items)
	{
		foreach (DiagramItem item in items)
		{
			if (item is DiagramNode)
			{
				DiagramNode n = item as DiagramNode;
				// The node's own ID is reserved here, so the shapes nested in its clone, numbered
				// later by SaveNode, get higher IDs.
				int ID = id++;
				map_map.Add(n, ID);
				int j = 0;
				foreach (DiagramLink l in n.GetAllOutgoingLinks())
				{
					// Dictionary.Add throws if the same link is added twice, for example one
					// listed twice among a node's outgoing links.
					map_parent.Add(l, j);
					j++;
				}
				foreach (DiagramLink l in n.GetAllIncomingLinks())
				{
					map_target.Add(l, j);
					j++;
				}
			}
		}
	}

	/// <summary>
	/// Set before Export to use a specific template file; an empty value makes OpenTemplate search
	/// the default folders.
	/// </summary>
	public string TemplatePath
	{
		get { return templatePath; }
		set { templatePath = value; }
	}

	/// <summary>
	/// Builds the page's Shapes element in item order. Nodes become shapes and links become
	/// connector shapes, and links also append Connect entries to connectsElem; items of any other
	/// kind are skipped.
	/// </summary>
	XmlElement ProcessShapes(XmlDocument xmldoc, XmlElement connectsElem, DiagramItemCollection items, XmlNamespaceManager m_Mgr)
	{
		// Has to run before the loop so that map_map and the link row indices are complete before
		// any link refers to them.
		SaveAllShapeNodes(items);

		XmlElement shapesElem = xmldoc.CreateElement("Shapes");
		foreach (DiagramItem item in items)
		{
			if (item is DiagramNode)
				shapesElem.AppendChild(ProcessNodes(item as DiagramNode, xmldoc, m_Mgr));

			if (item is DiagramLink)
				shapesElem.AppendChild(ProcessLinks(item as DiagramLink, connectsElem, xmldoc, m_Mgr));
		}
		return shapesElem;
	}

	/// <summary>
	/// Turns one node into a shape cloned from template page 1. ShapeNodes use the master for their
	/// shape id, and anything else uses Rectangle. Text and colors come from the node. Connection
	/// rows are rebuilt from the node's links, and position and size are converted to inches with Y
	/// measured up from the diagram's bottom.
	/// </summary>
	XmlElement ProcessNodes(DiagramNode ns, XmlDocument xmldoc, XmlNamespaceManager m_Mgr)
	{
		int ID = map_map[ns];
		string rootShapeType = "Rectangle";
		Microsoft.Maui.Graphics.IImage img = null;
		// Only ShapeNodes can carry an image or a named shape; every other node type is drawn
		// through RenderGraphics further down.
		ShapeNode img_ns = ns as ShapeNode;
		if (img_ns != null)
		{
			rootShapeType = img_ns.Shape.ToString();
			// Names absent from NameUMaster fall back to Rectangle; Square and Circle are in
			// MasterContent but not in NameUMaster, so they also become Rectangle.
			if (!NameUMaster.ContainsKey(rootShapeType))
				rootShapeType = "Rectangle";
			img = img_ns.Image;
		}
		else
			rootShapeType = "Rectangle";

		string templateName = MasterContent[rootShapeType];
		// The first node of a given type copies that master into the output and registers it;
		// later nodes of the same type reuse it.
		if (is_master_written.ContainsKey(rootShapeType) && !is_master_written[rootShapeType])
			AddMaster(rootShapeType);

		rootShapeType = NameUMaster[rootShapeType];
		// Takes the first shape on template page 1 whose NameU matches; the template page must
		// contain one for each supported type, because the result is cloned without a null check.
		XmlElement myMasterShape = (XmlElement)xmldoc.SelectSingleNode(string.Format(Invariant, "//v:PageContents/v:Shapes/v:Shape[@NameU='{0}'][1]", rootShapeType), m_Mgr);
		myMasterShape = (XmlElement)myMasterShape.CloneNode(true);

		// The nested shapes of the clone get fresh IDs from the shared counter, so two nodes built
		// from the same template shape do not collide.
		SaveNode(myMasterShape);

		string text = ns.Text;
		// Only ShapeNodes get a Text element here; other nodes have their text drawn as child
		// shapes by RenderContents.
		if (ns is ShapeNode && !string.IsNullOrEmpty(text))
			AddText(text, ns.TextBrush, ns.TextFormat.Alignment, myMasterShape, m_Mgr);

		// Reads the template's own master part, not the renumbered copy, because only its pin and
		// size cells are needed.
		var readDocument = LoadXmlDocument(string.Format(Invariant, "visio/masters/{0}", templateName));

		XmlElement locx_node = (XmlElement)readDocument.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape/v:Cell[@N='LocPinX'][1]", m_Mgr);
		XmlElement locy_node = (XmlElement)readDocument.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape/v:Cell[@N='LocPinY'][1]", m_Mgr);
		XmlElement width_node = (XmlElement)readDocument.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape/v:Cell[@N='Width'][1]", m_Mgr);
		XmlElement height_node = (XmlElement)readDocument.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape/v:Cell[@N='Height'][1]", m_Mgr);

		// All four cells must exist in the master and be written in invariant format.
		float locx = Single.Parse(locx_node.Attributes["V"].Value, Invariant);
		float locy = Single.Parse(locy_node.Attributes["V"].Value, Invariant);
		float sizex = Single.Parse(width_node.Attributes["V"].Value, Invariant);
		float sizey = Single.Parse(height_node.Attributes["V"].Value, Invariant);
		float w5 = Scale(ns.Bounds.Width), h6 = Scale(ns.Bounds.Height);
		// The master's pin offset is scaled to the node's size. For example, a master with LocPinX
		// 0.5 and Width 1, drawn as a node 2 inches wide, gives locx 1.0, still the centre.
		locx = locx * w5 / sizex;
		locy = locy * h6 / sizey;

		// Non-ShapeNode: the node draws itself into a RenderGraphics, and the recorded drawing
		// becomes child shapes. The four cells appended to the cloned frame turn off its line and
		// fill so that only the drawing shows.
		if (!(ns is ShapeNode))
		{
			// Bounds are in diagram units; the callbacks convert them to inches.
			RenderGraphics g = RenderGraphics.Create(ns.Bounds);
			ns.DrawLocal(g, new RenderOptions() { MeasureUnit = currDiagram.MeasureUnit });

			SetCell("LinePattern", "0", myMasterShape);
			SetCell("FillPattern", "0", myMasterShape);
			SetCell("NoFill", "1", myMasterShape);
			SetCell("DisplayLevel", "0", myMasterShape);
			// The callback array holds GetPathShape twice, GetTextShape and GetImage; each
			// callback gets the node bounds and the node ID as parent.
			g.RenderContents(myMasterShape, ns.Bounds, ID,
			new Func<XmlElement, Rect, int, ExportShape, string>[]{GetPathShape,
			GetPathShape, GetTextShape, GetImage});
		}

		// Collected now and cleared of values near the end of this method, after the connection
		// rows are built.
		var geo_sections = myMasterShape.SelectNodes("v:Section[@N='Geometry']/v:Row/v:Cell", m_Mgr);
		// The template's connection rows are removed, so the new rows below start at IX 0 and
		// match the indices from SaveAllShapeNodes.
		XmlNode connections = myMasterShape.SelectSingleNode("v:Section[@N='Connection'][1]", m_Mgr);
		if (connections != null)
		{
			foreach (XmlNode row in connections.SelectNodes("v:Row", m_Mgr))
				connections.RemoveChild(row);
		}

		int connection_row_num = 0;
		// Outgoing links come first, then incoming, in the same order as in SaveAllShapeNodes, so
		// row IX here equals the stored index and ProcessLinks' Connections.X{index+1} names this
		// row.
		foreach (DiagramLink link in ns.GetAllOutgoingLinks())
		{
			XmlElement row = xmldoc.CreateElement("Row", VISIO);
			row.Attributes.Append(xmldoc.CreateAttribute("IX"));
			row.Attributes["IX"].Value = connection_row_num.ToString(Invariant);

			XmlNode x_f = row.AppendChild(xmldoc.CreateElement("Cell", VISIO));
			XmlNode y_f = row.AppendChild(xmldoc.CreateElement("Cell", VISIO));

			x_f.Attributes.Append(xmldoc.CreateAttribute("N"));
			y_f.Attributes.Append(xmldoc.CreateAttribute("N"));
			x_f.Attributes.Append(xmldoc.CreateAttribute("V"));
			y_f.Attributes.Append(xmldoc.CreateAttribute("V"));

			x_f.Attributes["N"].Value = "X";
			y_f.Attributes["N"].Value = "Y";

			// The X value is the inch distance from the node's left edge to the link start.
			x_f.Attributes["V"].Value = sScale(link.StartPoint.X - ns.Bounds.X);
			
			// locy cancels out, leaving Scale(node bottom) - Scale(start Y): the height of the
			// start point above the node's bottom edge, because Y is flipped.
			var y_l = (double)(locy + ScaleY(link.StartPoint.Y)) - (locy + ScaleY(ns.Bounds.Bottom));
			y_f.Attributes["V"].Value = y_l.ToString(Invariant);
			// The formula keeps the point at the same fraction of the width when the shape is
			// resized. With left 10, right 30 and start X 15, ddx is 0.25, giving "0.25 * Width".
			double ddx = GetDouble(ns.Bounds.Left, ns.Bounds.Right, link.StartPoint.X);
			x_f.Attributes.Append(xmldoc.CreateAttribute("F"));
			x_f.Attributes["F"].Value = ddx.ToString(Invariant) + " * Width";

			// Measured from the top in diagram space, then flipped. With top 0, bottom 40 and Y
			// 10, the fraction is 0.25, so "0.75 * Height".
			double ddy = 1 - GetDouble(ns.Bounds.Top, ns.Bounds.Bottom, link.StartPoint.Y);

			y_f.Attributes.Append(xmldoc.CreateAttribute("F"));
			y_f.Attributes["F"].Value = ddy.ToString(Invariant) + " * Height";

			connections.AppendChild(row);
			connection_row_num++;
		}

		// Incoming links attach at their end point and continue the row numbering after the
		// outgoing links.
		foreach (DiagramLink link in ns.GetAllIncomingLinks())
		{
			XmlElement row = xmldoc.CreateElement("Row", VISIO);
			row.Attributes.Append(xmldoc.CreateAttribute("IX"));
			row.Attributes["IX"].Value = connection_row_num.ToString(Invariant);

			XmlNode x_f = row.AppendChild(xmldoc.CreateElement("Cell", VISIO));
			XmlNode y_f = row.AppendChild(xmldoc.CreateElement("Cell", VISIO));

			x_f.Attributes.Append(xmldoc.CreateAttribute("N"));
			y_f.Attributes.Append(xmldoc.CreateAttribute("N"));
			x_f.Attributes.Append(xmldoc.CreateAttribute("V"));
			y_f.Attributes.Append(xmldoc.CreateAttribute("V"));

			x_f.Attributes["N"].Value = "X";
			y_f.Attributes["N"].Value = "Y";

			x_f.Attributes["V"].Value = sScale(link.EndPoint.X - ns.Bounds.X);

			// As for outgoing rows, this is the end point's height above the node's bottom edge,
			// in inches.
			var y_f_v = (locy + ScaleY(link.EndPoint.Y)) - (locy + ScaleY(ns.Bounds.Bottom));
			y_f.Attributes["V"].Value = y_f_v.ToString(Invariant);
            
			double ddx = GetDouble(ns.Bounds.Left, ns.Bounds.Right, link.EndPoint.X);

			x_f.Attributes.Append(xmldoc.CreateAttribute("F"));
			x_f.Attributes["F"].Value = ddx.ToString(Invariant) + " * Width";

			double ddy = 1 - GetDouble(ns.Bounds.Top, ns.Bounds.Bottom, link.EndPoint.Y);

			y_f.Attributes.Append(xmldoc.CreateAttribute("F"));
			y_f.Attributes["F"].Value = ddy.ToString(Invariant) + " * Height";

			connections.AppendChild(row);
			connection_row_num++;
		}

		// With the stored value removed, each geometry cell keeps only its formula.
		foreach (XmlNode geo_item in geo_sections)
		{
			XmlAttribute tmp = geo_item.Attributes["V"];
			geo_item.Attributes.Remove(tmp);
		}

		// Replaces the template's ID with the one reserved in SaveAllShapeNodes, which the Connect
		// entries of links also use.
		myMasterShape.Attributes["ID"].Value = ID.ToString(Invariant);

		if (ns is ShapeNode)
			SetColor(myMasterShape, xmldoc, (ns as ShapeNode), m_Mgr);
		else
			SetCell("FillPattern", "0", myMasterShape);
            
		SetLineColor(myMasterShape, xmldoc, ns, m_Mgr);
		SetRotation(myMasterShape, xmldoc, ns, m_Mgr);
		// A transparent image node gets fully transparent fill and line, so only its image shows.
		if (img_ns != null && img_ns.Transparent)
		{
			SetFillTransparency(myMasterShape, xmldoc, m_Mgr, 1.0);
			SetLineTransparency(myMasterShape, xmldoc, m_Mgr, 1.0);
		}

		// Appending an attribute named F replaces one that is already there, so the fixed size is
		// not overridden by a master formula.
		XmlElement width = (XmlElement)myMasterShape.SelectSingleNode("v:Cell[@N='Width'][1]", m_Mgr);
		width.Attributes["V"].Value = sScale(ns.Bounds.Width);
		width.Attributes.Append(xmldoc.CreateAttribute("F"));
		width.Attributes["F"].Value = "No Formula";

		XmlElement height = (XmlElement)myMasterShape.SelectSingleNode("v:Cell[@N='Height'][1]", m_Mgr);
		height.Attributes["V"].Value = sScale(ns.Bounds.Height);
		height.Attributes.Append(xmldoc.CreateAttribute("F"));
		height.Attributes["F"].Value = "No Formula";

		// PinX is the node's left edge relative to the diagram's left plus the scaled LocPinX. For
		// example, a left edge 1 inch in and locx 1 give PinX 2.
		XmlAttribute pinx = ((XmlElement)myMasterShape.SelectSingleNode("v:Cell[@N='PinX'][1]", m_Mgr)).Attributes["V"];
		pinx.Value = (ScaleX(ns.Bounds.X) + locx).ToString(Invariant);
		// PinY is the flipped bottom plus locy. With the diagram bottom at 10 in, the node bottom
		// at 4 in and locy 0.5, PinY is 6.5.
		XmlAttribute piny = ((XmlElement)myMasterShape.SelectSingleNode("v:Cell[@N='PinY'][1]", m_Mgr)).Attributes["V"];
		piny.Value = (locy + ScaleY(ns.Bounds.Bottom)).ToString(Invariant);

		// The fill is hidden and the nested Shapes content is replaced by a single image shape,
		// dropping any child shapes cloned from the template.
		if (img != null)
		{
			SetCell("FillPattern", "0", myMasterShape);

			XmlElement shapes_xnode = (XmlElement)myMasterShape.SelectSingleNode("v:Shapes", m_Mgr);
			if (shapes_xnode == null)
			{
				shapes_xnode = xmldoc.CreateElement("Shapes", VISIO);
				myMasterShape.AppendChild(shapes_xnode);
			}
			shapes_xnode.InnerXml = GetImageShapeXml(img, img_ns.ImageAlign, (ns as DiagramNode).Bounds, ID);
		}

		return myMasterShape;
	}

	/// <summary>
	/// Returns where value lies between low and high as a fraction: 15 between 10 and 30 gives
	/// 0.25. When high equals low, the double division gives an infinity or NaN instead of
	/// throwing.
	/// </summary>
	private double GetDouble(double low, double high, double value)
	{
		double smth_in_the_middle = high - low;
		return (value - low) / smth_in_the_middle;
	}

	/// <summary>
	/// RenderContents callback for text: the recorded bounds are first transformed by the recorded
	/// transform, then laid out inside the parent node.
	/// </summary>
	private string GetTextShape(XmlElement text_el, Rect r, int parentId, ExportShape g)
	{
		return GetTextShapeXml(text_el, g.Brush, GraphicsExtensions.TransformRect(g.Bounds, g.Transform), g.Text, g.Font, g.Transform, g.Format, r, parentId, g);
	}

	/// <summary>
	/// Bounds are clamped to the parent's width and absolute height, and the pin is placed at the
	/// centre, with Y flipped inside the parent. With a parent 2 in high and bounds whose bottom is
	/// 1.5 in and height 0.5 in, piny = 2 - 1.5 + 0.25 = 0.75. The shape takes the next shared ID.
	/// </summary>
	string GetTextShapeXml(XmlElement text_el, Brush brush, Rect bounds, string text, IxvoTran.Drawing.Font font, IMatrix transform, StringFormat format, Rect parentRect, int parentId, ExportShape g)
	{
		bounds = new Rect(bounds.Location, new Microsoft.Maui.Graphics.Size(Math.Min(bounds.Width, parentRect.Width), Math.Min(Math.Abs(bounds.Height), parentRect.Height)));
		float width = Scale(bounds.Width);
		float height = Scale(bounds.Height);
		float locx = width / 2;
		float locy = height / 2;
		float pinx = Scale(bounds.X) + locx;
		float piny = Scale(parentRect.Height) - Scale(bounds.Bottom) + locy;

		// A brush that is not a SolidBrush gives black text.
		SolidBrush solid = brush as SolidBrush;
		return string.Format(Invariant, ExportShape.ShapeXml
		, id++, parentId, VISIO, width, height, locx, locy, pinx, piny, GraphicsExtensions.EscapeMarkup(text)
		, ConvertGdiColorToString(solid != null ? solid.Color : Colors.Black)
		, GraphicsExtensions.ConvertFontSize(font, RenderGraphics.TextUnit), font.Name, GraphicsExtensions.FormatToSvgAttributes(format)
		, GraphicsExtensions.GetFontStyleFlags(font), 1f, GraphicsExtensions.IsNull(g) ? "0" : g.Id.ToString(Invariant));
	}

	/// <summary>
	/// RenderContents callback for paths, with the same bounds transform as text.
	/// </summary>
	private string GetPathShape(XmlElement path_el, Rect r, int parentId, ExportShape g)
	{
		return GetShape(path_el, g.Brush, g.Pen, g.Path, GraphicsExtensions.TransformRect(g.Bounds, g.Transform), g.Transform, r, parentId, g);
	}

	/// <summary>
	/// Fills FormulaShapeXml for one path, pinned at its centre inside the parent. Path coordinates
	/// pass through two mapping callbacks: absolute values are converted to inches, and Y is
	/// flipped against the parent's height; relative values become fractions of the parent's width
	/// or height.
	/// </summary>
	string GetShape(XmlElement ell_el, Brush fill, Pen stroke, IGraphicsPath geometry, Rect bounds, IMatrix transform, Rect parentRect, int parentId, ExportShape g)
	{
		var parentHeightInVisio = Scale(parentRect.Height);
		StringBuilder sb = new StringBuilder();
		float width = Scale(bounds.Width);
		float height = Scale(bounds.Height);
		float locx = width / 2;
		float locy = height / 2;
		float pinx = Scale(bounds.X) + locx;
		float piny = parentHeightInVisio - Scale(bounds.Bottom) + locy;

		// An identity transform is skipped; any other is applied to the path before it is turned
		// into SVG path data.
		if (!transform.IsIdentity)
			geometry.Transform(transform);

		sb.AppendFormat(Invariant, ExportShape.FormulaShapeXml
		, id++, parentId, VISIO, width, height, locx, locy, pinx, piny, GraphicsExtensions.PathToSvg(geometry, null, (v, relative) =>
		{
			// Absolute X is just converted to inches; relative X is divided by the parent's width
			// in inches.
			if (!relative)
				return Scale(v);

			return Scale(v) / Scale(parentRect.Width);
		}
		, (v, relative) =>
		{

			// With the parent 2 in high, an absolute Y of 0.5 in gives 1.5, and a relative Y of
			// 0.5 in gives 0.75.
			if (!relative)
				return parentHeightInVisio - Scale(v);

			return (parentHeightInVisio - Scale(v)) / parentHeightInVisio;
		}), GraphicsExtensions.PenToSvgStroke(stroke, v => Scale(v)), g.ToXml(), GraphicsExtensions.IsNull(g) ? "0" : g.Id.ToString(Invariant));


		return sb.ToString();
	}

	/// <summary>
	/// RenderContents callback for images: the node rectangle is where the image goes, and the
	/// transformed recorded bounds become the crop region.
	/// </summary>
	private string GetImage(XmlElement im_el, Rect r, int parentId, ExportShape g)
	{
		return GetCroppedImageShapeXml(g.Image, r, parentId, GraphicsExtensions.TransformRect(g.Bounds, g.Transform), g);
	}

	/// <summary>
	/// Cropped images always align with Fit inside the crop region.
	/// </summary>
	string GetCroppedImageShapeXml(Microsoft.Maui.Graphics.IImage image, Rect rect, int parentId, Rect cropping, ExportShape g)
	{
		return GetImageShapeXml(image, ImageAlign.Fit, rect, parentId, cropping, g);
	}

	/// <summary>
	/// Passes Rect.Zero as cropping, so the branch taken depends on cropping.IsEmpty in the full
	/// overload.
	/// </summary>
	string GetImageShapeXml(Microsoft.Maui.Graphics.IImage image, ImageAlign align, Rect rect, int parentId)
	{
		return GetImageShapeXml(image, align, rect, parentId, Rect.Zero);
	}

	string GetImageShapeXml(Microsoft.Maui.Graphics.IImage image, ImageAlign align, Rect imageRect, int parentId, Rect cropping)
	{
		return GetImageShapeXml(image, align, imageRect, parentId, cropping, null);
	}

	/// <summary>
	/// Each image instance is saved once per page as visio/media/image{n}.png, with n starting at 1, and
	/// shapes that use it again refer to it by the same number.
	/// </summary>
	string GetImageShapeXml(Microsoft.Maui.Graphics.IImage image, ImageAlign align, Rect imageRect, int parentId, Rect cropping, ExportShape g)
	{
		// The image number id3 also names the media part and the rImg relationship.
		int id3;
		if (map_images.ContainsKey(image))
			id3 = map_images[image];
		else
		{
			// First use of this image on the page: take the next image number, register its
			// relationship in the page's rels builder, and save the PNG.
			id3 = nextIdPage++;
			map_images[image] = id3;
			MasterBuilder.AppendFormat(@"<Relationship Id=""rImg{0}"" Target=""../media/image{0}.png"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/image""/>", id3);
			string rel_path = string.Format(Invariant, "visio/media/image{0}.png", id3);
			SaveImage(image, rel_path);
		}
		// Both rectangles go to WpfPoint units so they can be aligned against the image's pixel
		// size, then the results are converted to inches.
		imageRect = currDiagram.MeasureUnit.Convert(imageRect, MeasureUnit.WpfPoint, null);
		cropping = currDiagram.MeasureUnit.Convert(cropping, MeasureUnit.WpfPoint, null);
		Rect im_r = (cropping.IsEmpty ? GraphicsExtensions.AlignImageRect(align, imageRect, new Microsoft.Maui.Graphics.Size(image.Width, image.Height)) : GraphicsExtensions.AlignImageRect(ImageAlign.Fit, new Rect(cropping.Location, new Microsoft.Maui.Graphics.Size(Math.Min(cropping.Width, image.Width), Math.Min(cropping.Height, image.Height))), new Microsoft.Maui.Graphics.Size(image.Width, image.Height)));
		imageRect = MeasureUnit.WpfPoint.Convert(imageRect, MeasureUnit.Inch, null);
		im_r = MeasureUnit.WpfPoint.Convert(im_r, MeasureUnit.Inch, null);

		// Without cropping, the offsets are those of the aligned image inside the node. With
		// cropping, X is clamped at zero and Y is measured from the bottom. Each relative value is
		// the absolute inch value over the node's size: a 0.5 in offset in a 2 in wide node gives
		// 0.25.
		double crop_x = cropping.IsEmpty ? im_r.X - imageRect.X : Math.Max(im_r.X, 0);
		double crop_x_rel = Math.Abs(crop_x / imageRect.Width);
		double crop_y = cropping.IsEmpty ? im_r.Y - imageRect.Y : (imageRect.Height - im_r.Bottom);
		double crop_y_rel = Math.Abs(crop_y / imageRect.Height);
		double crop_w = im_r.Width;
		double crop_w_rel = Math.Abs(crop_w / imageRect.Width);
		double crop_h = im_r.Height;
		double crop_h_rel = Math.Abs(crop_h / imageRect.Height);

		// Takes the next shared ID; the relationships namespace declaration is passed in so the
		// image reference resolves.
		return string.Format(Invariant, ExportShape.ImageShapeXml
		, id++, parentId, id3, crop_x, crop_x_rel, crop_y, crop_y_rel, crop_w, crop_w_rel, crop_h, crop_h_rel
		, @"xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'", VISIO, GraphicsExtensions.IsNull(g) ? "0" : g.Id.ToString(Invariant));
	}

	/// <summary>
	/// Appends a new Cell without looking for an existing one of the same name; the overload that
	/// takes a namespace manager updates in place instead.
	/// </summary>
	XmlElement SetCell(string cellname, string value, XmlElement root)
	{
		XmlDocument xmldoc = root.OwnerDocument;
		XmlElement elem = xmldoc.CreateElement("Cell", VISIO);
		elem.Attributes.Append(xmldoc.CreateAttribute("N"));
		elem.Attributes["N"].Value = cellname;
		elem.Attributes.Append(xmldoc.CreateAttribute("V"));
		elem.Attributes["V"].Value = value;
		root.AppendChild(elem);
		return elem;
	}

	/// <summary>
	/// Find-or-create: an existing cell with that name gets the new value, otherwise a new cell is
	/// appended to root.
	/// </summary>
	XmlElement SetCell(string cellname, string value, XmlElement root, XmlNamespaceManager m)
	{
		XmlDocument xmldoc = root.OwnerDocument;
		XmlElement elem = (XmlElement)root.SelectSingleNode(string.Format(Invariant, "v:Cell[@N='{0}']", cellname), m);
		if (elem == null)
		{
			elem = xmldoc.CreateElement("Cell", VISIO);
			elem.Attributes.Append(xmldoc.CreateAttribute("N"));
			elem.Attributes.Append(xmldoc.CreateAttribute("V"));
			root.AppendChild(elem);
		}
		elem.Attributes["N"].Value = cellname;
		elem.Attributes["V"].Value = value;
		return elem;
	}

	/// <summary>
	/// Adds a Text element with anything that looks like a markup tag removed, so
	/// "&lt;b&gt;Hi&lt;/b&gt; there" becomes "Hi there". It then sets the color of character row 0
	/// and the horizontal alignment of paragraph row 0, creating the section, row or cell when
	/// missing.
	/// </summary>
	void AddText(string text, Brush color, StringAlignment align, XmlElement shape, XmlNamespaceManager m)
	{
		XmlDocument doc = shape.OwnerDocument;

		XmlElement char_sec = (XmlElement)shape.SelectSingleNode("v:Section[@N='Character'][1]", m);

		shape.AppendChild(doc.CreateElement("Text", VISIO)).InnerText = Regex.Replace(text, "<.*?>", String.Empty);

		// A new Character section gets row 0 with a Color cell; for a brush that is not a
		// SolidBrush, that cell keeps an empty V.
		if (char_sec == null)
		{
			char_sec = (XmlElement)shape.AppendChild(doc.CreateElement("Section", VISIO));
			char_sec.Attributes.Append(doc.CreateAttribute("N"));
			char_sec.Attributes["N"].Value = "Character";
			XmlNode row_ixO = char_sec.AppendChild(doc.CreateElement("Row", VISIO));
			row_ixO.Attributes.Append(doc.CreateAttribute("IX"));
			row_ixO.Attributes["IX"].Value = "0";

			XmlNode colorElem = row_ixO.AppendChild(doc.CreateElement("Cell", VISIO));
			colorElem.Attributes.Append(doc.CreateAttribute("N"));
			colorElem.Attributes.Append(doc.CreateAttribute("V"));
			colorElem.Attributes["N"].Value = "Color";

			SolidBrush brush = color as SolidBrush;
			if (brush != null)
				colorElem.Attributes["V"].Value = ConvertGdiColorToString(brush.Color);

		}
		else
		{
			// An existing Character section must have a Color cell with an F attribute in row 0,
			// because both are written without a null check.
			XmlNode colorElem = char_sec.SelectSingleNode("v:Row[@IX='0'][1]/v:Cell[@N='Color']", m);
			SolidBrush brush = color as SolidBrush;
			if (brush != null)
				colorElem.Attributes["V"].Value = ConvertGdiColorToString(brush.Color);
			colorElem.Attributes["F"].Value = "No Formula";
		}

		XmlElement paragraph_sec = (XmlElement)shape.SelectSingleNode("v:Section[@N='Paragraph'][1]", m);
		if (paragraph_sec == null)
		{
			paragraph_sec = (XmlElement)shape.AppendChild(doc.CreateElement("Section", VISIO));
			paragraph_sec.Attributes.Append(doc.CreateAttribute("N"));
			paragraph_sec.Attributes["N"].Value = "Paragraph";
		}
		XmlElement paragraph_row_ixO = (XmlElement)paragraph_sec.SelectSingleNode("v:Row[@IX='0']", m);
		if (paragraph_row_ixO == null)
		{
			paragraph_row_ixO = (XmlElement)paragraph_sec.AppendChild(doc.CreateElement("Row", VISIO));
			paragraph_row_ixO.Attributes.Append(doc.CreateAttribute("IX"));
			paragraph_row_ixO.Attributes["IX"].Value = "0";
		}
		XmlElement alignElem = (XmlElement)paragraph_row_ixO.SelectSingleNode("v:Cell[@N='HorzAlign']", m);
		if (alignElem == null)
		{
			alignElem = (XmlElement)paragraph_row_ixO.AppendChild(doc.CreateElement("Cell", VISIO));
			alignElem.Attributes.Append(doc.CreateAttribute("N"));
			alignElem.Attributes["N"].Value = "HorzAlign";
			alignElem.Attributes.Append(doc.CreateAttribute("V"));
		}
		alignElem.Attributes["V"].Value = VisioExporter.AlignmentToXmlString(align);
		// F is only updated when the cell already has one; newly created cells carry just N and V.
		if (alignElem.Attributes["F"] != null)
			alignElem.Attributes["F"].Value = "No Formula";
	}

	/// <summary>
	/// Turns a link label into a transparent ShapeNode sized to the label text. The text is
	/// measured at up to 200 units wide, and 20 is added to the width. The label is rendered
	/// through ProcessNodes like any other node. It gets its own ID and map_map entry here because
	/// SaveAllShapeNodes only saw the diagram's own items.
	/// </summary>
	XmlElement NodeOfLabel(LinkLabel lab, PointF origin, XmlDocument xmldoc, XmlNamespaceManager m)
	{
		ShapeNode sn = new ShapeNode();
		sn.Brush = new SolidBrush(Colors.Transparent);
		sn.Pen = new Pen(Colors.Transparent, 1);
		Microsoft.Maui.Graphics.Size size = currDiagram.MeasureString(lab.Text, lab.Link.EffectiveFont, 200, StringFormat.Default);
		size.Width += 20;
		sn.Bounds = new Rect((Point)origin, size);
		sn.Text = lab.Text;
		sn.TextPadding = new IxvoTran.Diagramming.Thickness(0, 0, 0, 0);
		int ID = id++;
		map_map.Add(sn, ID);
		return ProcessNodes(sn, xmldoc, m);
	}

	/// <summary>
	/// Turns a link into a connector shape cloned from template page 1. A Connect entry is added
	/// for each end that touches a node. The endpoints get formulas tied to the node's connection
	/// row, and the geometry is rebuilt as a NURBS curve or a polyline. Text, labels and arrows
	/// follow. Returns null when the template page has no connector shape.
	/// </summary>
	XmlElement ProcessLinks(DiagramLink link, XmlElement connectsElem, XmlDocument xmldoc, XmlNamespaceManager m_Mgr)
	{
		XmlElement z = xmldoc.CreateElement("Connect");
		z.Attributes.Append(xmldoc.CreateAttribute("FromCell"));
		z.Attributes.Append(xmldoc.CreateAttribute("FromSheet"));
		z.Attributes.Append(xmldoc.CreateAttribute("FromPart"));
		z.Attributes.Append(xmldoc.CreateAttribute("ToCell"));
		z.Attributes.Append(xmldoc.CreateAttribute("ToSheet"));

		// line bounds
		Rect r = link.GetBounds(false);

		string orig_s = null;
		string orig_cellX = null;
		string orig_cellY = null;
		string dest_s = null;
		string dest_cellX = null;
		string dest_cellY = null;

		// id is unchanged until the cloned shape takes it, further down, so FromSheet names the
		// connector's own ID.
		z.Attributes["FromSheet"].Value = id.ToString(Invariant);

		// A link recorded among its origin's outgoing links is bound to that node's connection
		// row; index 0 becomes Connections.X1, because row cells are named from 1.
		if (map_parent.ContainsKey(link))
		{
			orig_s = map_map[link.Origin].ToString(Invariant);
			string par = (map_parent[link] + 1).ToString(Invariant);
			orig_cellX = "Connections.X" + par;
			orig_cellY = "Connections.Y" + par;
			z.Attributes["FromCell"].Value = "BeginX";
			z.Attributes["FromPart"].Value = "9";
			z.Attributes["ToCell"].Value = orig_cellX;
			z.Attributes["ToSheet"].Value = orig_s;
			connectsElem.AppendChild(z);
		}

		if (map_target.ContainsKey(link))
		{
			// A shallow clone copies only the attributes, so the begin Connect already appended
			// stays unchanged while this copy is filled in for the end.
			z = (XmlElement)z.CloneNode(false);
			dest_s = map_map[link.Destination].ToString(Invariant);
			string trg = (map_target[link] + 1).ToString(Invariant);
			dest_cellX = "Connections.X" + trg;
			dest_cellY = "Connections.Y" + trg;
			z.Attributes["FromCell"].Value = "EndX";
			z.Attributes["FromPart"].Value = "12";
			z.Attributes["ToCell"].Value = dest_cellX;
			z.Attributes["ToSheet"].Value = dest_s;
			connectsElem.AppendChild(z);
		}

		// link geometry
		PointCollection pts = link.ControlPoints;
		// Cascading links are drawn as polylines. A shape name missing from MasterContent makes
		// the lookup below throw KeyNotFoundException.
		string shape = link.Shape.ToString();
		if (shape == "Cascading")
			shape = "Polyline";

		// Polyline and Bezier are tracked separately, so a document with both kinds copies their
		// shared master file twice, under two numbers.
		if (is_master_written.ContainsKey(shape) && !is_master_written[shape])
			AddMaster(shape);

		string mastername = MasterContent[shape];
		string uniqueName = NameUMaster[shape];

		var readDocument = LoadXmlDocument(string.Format(Invariant, "visio/masters/{0}", mastername));

		XmlElement locx_node = (XmlElement)readDocument.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape/v:Cell[@N='LocPinX'][1]", m_Mgr);
		XmlElement locy_node = (XmlElement)readDocument.SelectSingleNode("//v:MasterContents/v:Shapes/v:Shape/v:Cell[@N='LocPinY'][1]", m_Mgr);
		float locx = Single.Parse(locx_node.Attributes["V"].Value, Invariant);
		float locy = Single.Parse(locy_node.Attributes["V"].Value, Invariant);

		// Both connector kinds map to the same NameU, so they clone the same template shape.
		XmlElement res = (XmlElement)xmldoc.SelectSingleNode(string.Format(Invariant, "//v:PageContents/v:Shapes/v:Shape[@NameU='{0}'][1]", uniqueName), m_Mgr);
		if (res != null)
		{
			res = (XmlElement)res.CloneNode(true);

			// Ensures the cell exists, because both geometry branches set its value.
			XmlNode line_route_ext = res.SelectSingleNode("v:Cell[@N='ConLineRouteExt'][1]", m_Mgr);
			if (line_route_ext == null)
			{
				line_route_ext = res.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				line_route_ext.Attributes.Append(xmldoc.CreateAttribute("N"));
				line_route_ext.Attributes["N"].Value = "ConLineRouteExt";
				line_route_ext.Attributes.Append(xmldoc.CreateAttribute("V"));
			}

			if (shape == "Bezier")
			{
				XmlNode routeStyle = res.SelectSingleNode("v:Cell[@N='ShapeRouteStyle'][1]", m_Mgr);
				if (routeStyle == null)
				{
					XmlElement cell = (XmlElement)res.AppendChild(xmldoc.CreateElement("Cell", VISIO));
					cell.Attributes.Append(xmldoc.CreateAttribute("N"));
					cell.Attributes["N"].Value = "ShapeRouteStyle";
					cell.Attributes.Append(xmldoc.CreateAttribute("V"));
					cell.Attributes["V"].Value = "1";
				}
				line_route_ext.Attributes["V"].Value = "2";
			}

			// Matches the FromSheet value already written into the Connect entries.
			res.Attributes["ID"].Value = id.ToString(Invariant);
			id++;

			XmlNode linecolor = res.SelectSingleNode("v:Cell[@N='LineColor'][1]", m_Mgr);

			XmlNode fillcolor = res.SelectSingleNode("v:Cell[@N='FillForegnd'][1]", m_Mgr);
			XmlNode fillbackgrcolor = res.SelectSingleNode("v:Cell[@N='FillBkgnd'][1]", m_Mgr);

			// The template connector must have LineColor with an F attribute, plus FillForegnd and
			// FillBkgnd cells; the solid pen color goes to all three.
			linecolor.Attributes["F"].Value = "No Formula";

			SolidBrush line_color = link.EffectivePen.Brush as SolidBrush;
			if (line_color != null)
			{
				string s3333 = ConvertGdiColorToString(line_color.Color);
				linecolor.Attributes["V"].Value = s3333;
				fillcolor.Attributes["V"].Value = s3333;
				fillbackgrcolor.Attributes["V"].Value = s3333;
			}


			XmlNode linewidth = res.SelectSingleNode("v:Cell[@N='LineWeight'][1]", m_Mgr);
			if (linewidth != null)
			{
				linewidth.Attributes["V"].Value = sScale(link.EffectivePen.Width);
				linewidth.Attributes["F"].Value = "No Formula";
			}

			// Each trigger formula is only replaced when that end is attached to a node.
			XmlElement begTrigger = (XmlElement)res.SelectSingleNode("v:Cell[@N='BegTrigger'][1]", m_Mgr);
			if (begTrigger != null)
			{
				if (!string.IsNullOrEmpty(orig_s))
					begTrigger.Attributes["F"].Value = string.Format("_XFTRIGGER(Sheet.{0}!EventXFMod)", orig_s);
			}
			XmlElement endTrigger = (XmlElement)res.SelectSingleNode("v:Cell[@N='EndTrigger'][1]", m_Mgr);
			if (endTrigger != null)
			{
				if (!string.IsNullOrEmpty(dest_s))
					endTrigger.Attributes["F"].Value = string.Format("_XFTRIGGER(Sheet.{0}!EventXFMod)", dest_s);
			}

			// The cell sizes come from the link's bounds in inches; GetBounds is called with
			// false.
			XmlElement widthElem = (XmlElement)res.SelectSingleNode("v:Cell[@N='Width'][1]", m_Mgr);
			if (widthElem != null)
			{
				widthElem.Attributes["V"].Value = sScale(r.Width);
				widthElem.Attributes.Append(xmldoc.CreateAttribute("F"));
				widthElem.Attributes["F"].Value = "No Formula";
			}
			XmlElement heightElem = (XmlElement)res.SelectSingleNode("v:Cell[@N='Height'][1]", m_Mgr);
			if (heightElem != null)
			{
				heightElem.Attributes["V"].Value = sScale(r.Height);
				heightElem.Attributes.Append(xmldoc.CreateAttribute("F"));
				heightElem.Attributes["F"].Value = "No Formula";
			}
			XmlNode cnFixedCodeelem = res.SelectSingleNode("v:Cell[@N='ConFixedCode']", m_Mgr);
			if (cnFixedCodeelem != null)
				res.RemoveChild(cnFixedCodeelem);
			// With LocPin at 0, the pin is the shape's local origin, and the pin is put on the
			// begin point below, so local geometry is measured from the link start.
			XmlElement lpxel = (XmlElement)res.SelectSingleNode("v:Cell[@N='LocPinX'][1]", m_Mgr);
			if (lpxel != null)
				lpxel.Attributes["V"].Value = "0";
			XmlElement lpyel = (XmlElement)res.SelectSingleNode("v:Cell[@N='LocPinY'][1]", m_Mgr);
			if (lpyel != null)
				lpyel.Attributes["V"].Value = "0";
			XmlElement endXel = (XmlElement)res.SelectSingleNode("v:Cell[@N='EndX'][1]", m_Mgr);
			endXel.Attributes["V"].Value = ScaleX(link.EndPoint.X).ToString(Invariant);
			// Ties the end to the destination's connection point; with sheet 5 and row 3, this
			// gives PAR(PNT(Sheet.5!Connections.X3,Sheet.5!Connections.Y3)).
			if (!string.IsNullOrEmpty(dest_s))
				endXel.Attributes["F"].Value = string.Format("PAR(PNT(Sheet.{0}!{1},Sheet.{0}!{2}))", dest_s, dest_cellX, dest_cellY);

			XmlElement endYel = (XmlElement)res.SelectSingleNode("v:Cell[@N='EndY'][1]", m_Mgr);
			// Diagram y is flipped against the diagram's bottom edge, so a point at the top of the
			// diagram gets the largest Visio y.
			endYel.Attributes["V"].Value = ScaleY(link.EndPoint.Y).ToString(Invariant);
			// EndY copies EndX's formula, which is the node formula or the template's own when the
			// end is free.
			endYel.Attributes["F"].Value = endXel.Attributes["F"].Value;

			XmlElement beginXel = (XmlElement)res.SelectSingleNode("v:Cell[@N='BeginX'][1]", m_Mgr);
			double beginX = ScaleX(link.StartPoint.X);
			beginXel.Attributes["V"].Value = beginX.ToString(Invariant);
			if (!string.IsNullOrEmpty(orig_s))
				beginXel.Attributes["F"].Value = string.Format("PAR(PNT(Sheet.{0}!{1},Sheet.{0}!{2}))", orig_s, orig_cellX, orig_cellY);

			XmlElement beginYel = (XmlElement)res.SelectSingleNode("v:Cell[@N='BeginY'][1]", m_Mgr);
			double beginY = ScaleY(link.StartPoint.Y);
			beginYel.Attributes["V"].Value = beginY.ToString(Invariant);
			beginYel.Attributes["F"].Value = beginXel.Attributes["F"].Value;

			XmlElement pinxel = (XmlElement)res.SelectSingleNode("v:Cell[@N='PinX'][1]", m_Mgr);
			// The pin sits on the begin point, matching the zeroed LocPin above.
			double x = beginX;
			pinxel.Attributes["V"].Value = x.ToString(Invariant);
			XmlElement pinyel = (XmlElement)res.SelectSingleNode("v:Cell[@N='PinY'][1]", m_Mgr);
			double y = beginY;
			pinyel.Attributes["V"].Value = y.ToString(Invariant);
            

			// Rebuilds the geometry as a MoveTo at the local origin and a single NURBSTo ending at
			// Width by Height. The control points go into the E cell as a NURBS formula.
			if (shape == "Bezier")
			{
				XmlElement geo_sec = (XmlElement)res.SelectSingleNode("v:Section[@N='Geometry'][1]", m_Mgr);
				if (geo_sec == null)
					geo_sec = (XmlElement)res.AppendChild((XmlNode)xmldoc.CreateElement("Section"));
				// RemoveAll also drops the section's attributes, so N and IX are added again after
				// it.
				geo_sec.RemoveAll();

				geo_sec.Attributes.Append(xmldoc.CreateAttribute("N"));
				geo_sec.Attributes.Append(xmldoc.CreateAttribute("IX"));

				geo_sec.Attributes["N"].Value = "Geometry";
				geo_sec.Attributes["IX"].Value = "0";


				// Row 1 starts the curve at the shape's local origin.
				XmlNode first_point = geo_sec.AppendChild(xmldoc.CreateElement("Row", VISIO));
				first_point.Attributes.Append(xmldoc.CreateAttribute("IX"));
				first_point.Attributes["IX"].Value = "1";
				first_point.Attributes.Append(xmldoc.CreateAttribute("T"));
				first_point.Attributes["T"].Value = "MoveTo";

				XmlNode x_f_p = first_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				x_f_p.Attributes.Append(xmldoc.CreateAttribute("N"));
				x_f_p.Attributes["N"].Value = "X";
				x_f_p.Attributes.Append(xmldoc.CreateAttribute("F"));
				x_f_p.Attributes["F"].Value = "Width*0";

				XmlNode y_f_p = first_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				y_f_p.Attributes.Append(xmldoc.CreateAttribute("N"));
				y_f_p.Attributes["N"].Value = "Y";
				y_f_p.Attributes.Append(xmldoc.CreateAttribute("F"));
				y_f_p.Attributes["F"].Value = "Height*0";

				// Row 2 ends the curve at the opposite corner of the shape; its A to D cells are
				// fixed values.
				XmlNode second_point = geo_sec.AppendChild(xmldoc.CreateElement("Row", VISIO));
				second_point.Attributes.Append(xmldoc.CreateAttribute("IX"));
				second_point.Attributes["IX"].Value = "2";
				second_point.Attributes.Append(xmldoc.CreateAttribute("T"));
				second_point.Attributes["T"].Value = "NURBSTo";

				XmlNode x_s_p = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				x_s_p.Attributes.Append(xmldoc.CreateAttribute("N"));
				x_s_p.Attributes["N"].Value = "X";
				x_s_p.Attributes.Append(xmldoc.CreateAttribute("F"));
				x_s_p.Attributes["F"].Value = "Width*1";

				XmlNode y_s_p = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				y_s_p.Attributes.Append(xmldoc.CreateAttribute("N"));
				y_s_p.Attributes["N"].Value = "Y";
				y_s_p.Attributes.Append(xmldoc.CreateAttribute("F"));
				y_s_p.Attributes["F"].Value = "Height*1";

				XmlNode a1 = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				a1.Attributes.Append(xmldoc.CreateAttribute("N"));
				a1.Attributes["N"].Value = "A";
				a1.Attributes.Append(xmldoc.CreateAttribute("V"));
				a1.Attributes["V"].Value = "3.1";

				XmlNode b1 = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				b1.Attributes.Append(xmldoc.CreateAttribute("N"));
				b1.Attributes["N"].Value = "B";
				b1.Attributes.Append(xmldoc.CreateAttribute("V"));
				b1.Attributes["V"].Value = "1";

				XmlNode c1 = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				c1.Attributes.Append(xmldoc.CreateAttribute("N"));
				c1.Attributes["N"].Value = "C";
				c1.Attributes.Append(xmldoc.CreateAttribute("V"));
				c1.Attributes["V"].Value = "1";

				XmlNode d1 = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				d1.Attributes.Append(xmldoc.CreateAttribute("N"));
				d1.Attributes["N"].Value = "D";
				d1.Attributes.Append(xmldoc.CreateAttribute("V"));
				d1.Attributes["V"].Value = "1";

				// The same knot string goes into both the formula and the value; for links that
				// are not Bezier it is empty.
				XmlNode e1 = second_point.AppendChild(xmldoc.CreateElement("Cell", VISIO));
				e1.Attributes.Append(xmldoc.CreateAttribute("N"));
				e1.Attributes["N"].Value = "E";
				e1.Attributes.Append(xmldoc.CreateAttribute("F"));
				e1.Attributes["F"].Value = GetStrKnotsFromPoints(link);
				e1.Attributes.Append(xmldoc.CreateAttribute("V"));
				e1.Attributes["V"].Value = GetStrKnotsFromPoints(link);
			}
			else if (shape == "Polyline")
			{
				// Rebuilds the geometry as one row per control point: MoveTo first, LineTo after,
				// at offsets in inches from the begin point with Y flipped. The section keeps IX
				// 0, and rows start at IX 1.
				XmlElement geo_sec = (XmlElement)res.SelectSingleNode("v:Section[@N='Geometry'][1]", m_Mgr);
				int geom_k = 0;
				line_route_ext.Attributes["V"].Value = "1";

				if (geo_sec == null)
					geo_sec = (XmlElement)res.AppendChild((XmlNode)xmldoc.CreateElement("Section"));
				geo_sec.RemoveAll();

				geo_sec.Attributes.Append(xmldoc.CreateAttribute("N"));
				geo_sec.Attributes.Append(xmldoc.CreateAttribute("IX"));

				geo_sec.Attributes["N"].Value = "Geometry";
				geo_sec.Attributes["IX"].Value = geom_k.ToString(Invariant);
				geom_k++;

				double origX = beginX;
				double origY = beginY;
				int last = pts.Count - 1;
				// Example: a begin point at (1, 5) and a point at (3, 4) after scaling give the
				// row X 2 and Y -1.
				for (int i = 0; i < pts.Count; ++i)
				{
					XmlElement row = (XmlElement)geo_sec.AppendChild(xmldoc.CreateElement("Row", VISIO));
					row.Attributes.Append(xmldoc.CreateAttribute("IX"));
					row.Attributes.Append(xmldoc.CreateAttribute("T"));
					row.Attributes["IX"].Value = geom_k.ToString(Invariant);
					row.Attributes["T"].Value = (i == 0) ? "MoveTo" : "LineTo";

					// lineto x=...
					XmlElement cellX = (XmlElement)row.AppendChild(xmldoc.CreateElement("Cell", VISIO));
					cellX.Attributes.Append(xmldoc.CreateAttribute("N"));
					cellX.Attributes.Append(xmldoc.CreateAttribute("V"));
					cellX.Attributes["N"].Value = "X";
					cellX.Attributes["V"].Value = (ScaleX(pts[i].X) - origX).ToString(Invariant);

					// lineto y=...
					XmlElement cellY = (XmlElement)row.AppendChild(xmldoc.CreateElement("Cell", VISIO));
					cellY.Attributes.Append(xmldoc.CreateAttribute("N"));
					cellY.Attributes.Append(xmldoc.CreateAttribute("V"));
					cellY.Attributes["N"].Value = "Y";
					cellY.Attributes["V"].Value = (ScaleY(pts[i].Y) - origY).ToString(Invariant);

					// The first point's cells inherit their formulas instead.
					if (i == 0)
					{
						cellX.Attributes.Append(xmldoc.CreateAttribute("F"));
						cellY.Attributes.Append(xmldoc.CreateAttribute("F"));
						cellX.Attributes["F"].Value = "Inh";
						cellY.Attributes["F"].Value = "Inh";
					}
					// The last point is tied to the shape's far corner. With a single control
					// point, the first-point and last-point blocks both run, and since appending
					// an attribute with the same name replaces it, "Width * 1" and "Height * 1"
					// win over "Inh".
					if (i == last)
					{
						cellX.Attributes.Append(xmldoc.CreateAttribute("F"));
						cellY.Attributes.Append(xmldoc.CreateAttribute("F"));
						cellX.Attributes["F"].Value = "Width * 1";
						cellY.Attributes["F"].Value = "Height * 1";
					}

					++geom_k;
				}
			}

			// Link text is centred, and its pin sits halfway along the link, relative to the begin
			// point.
			if (!string.IsNullOrEmpty(link.Text))
			{
				AddText(link.Text, link.TextBrush, StringAlignment.Center, res, m_Mgr);

				// With start (0,0) and end (4,2), in a diagram measured in inches, TxtPinX is 2
				// and TxtPinY is -1; the Y sign is reversed because the Y axis is flipped.
				Point p = link.StartPoint;
				double px = (p.X + link.EndPoint.X) / 2;

				float k = Scale(px - link.StartPoint.X);
				SetCell("TxtPinX", k.ToString(Invariant), res, m_Mgr);

				var d = link.StartPoint.Y - (link.StartPoint.Y + link.EndPoint.Y) / 2;
				float k2 = Scale(d);
				SetCell("TxtPinY", k2.ToString(Invariant), res, m_Mgr);
			}

			// Each label becomes a nested shape inside the connector, placed relative to the link
			// start with its Y measured from the diagram's bottom.
			if (link.Labels != null)
			{
				XmlElement child_shapes = (XmlElement)res.SelectSingleNode("v:Shapes", m_Mgr);
				if (child_shapes == null)
				{
					child_shapes = xmldoc.CreateElement("Shapes", VISIO);
					res.AppendChild(child_shapes);
				}

				foreach (LinkLabel lab in link.Labels)
				{
					XmlElement node = NodeOfLabel(lab, (PointF)lab.GetEditRect(link, new Point()).Offset(-link.StartPoint.X + currDiagram.Bounds.X, currDiagram.Bounds.Bottom - link.StartPoint.Y).Location, xmldoc, m_Mgr);
					child_shapes.AppendChild(node);
				}
			}

			// Appended without checking for existing arrow cells; shapes without a mapped head
			// style get "0".
			SetCell("EndArrow", HeadShape(link.HeadShape), res);
			SetCell("BeginArrow", HeadShape(link.BaseShape), res);
		}

		return res;
	}

	/// <summary>
	/// Builds a NURBS formula from the link's control points: each point after the first is given
	/// in inches relative to the first, with Y flipped. A 0 or 1 weight flag follows each point,
	/// and the count parts come from the number of points. Links that are not Bezier, and any
	/// exception, give an empty string.
	/// </summary>
	private string GetStrKnotsFromPoints(DiagramLink link)
	{
		double x, y;
		string s = "";
		string res = "";
		try
		{
			if (link.Shape == LinkShape.Bezier)
			{

				// With 4 control points, knot_counter is 3, and the formula starts "NURBS(4, 3 ,
				// 1, 1, ".
				int knot_counter = link.ControlPoints.Count - 1;
				int middle = link.ControlPoints.Count;
				for (int i = 1; i < link.ControlPoints.Count; i++)
				{
					x = Scale(link.ControlPoints[i].X - link.ControlPoints[0].X);
					y = Scale(link.ControlPoints[0].Y - link.ControlPoints[i].Y);
					
					// The flag is 1 once i reaches Count/2 - 1 in integer division. With 7 points
					// the threshold is 2, so point 1 gets 0 and points 2 to 6 get 1.
					s += string.Format(Invariant, "{0:0.0000000}, {1:0.0000000} ,{2},1,", x, y, i >= middle / 2 - 1 ? 1 : 0);
				}
				// Removes the comma left after the last point's entry.
				s = s.TrimEnd(',');
				res = string.Format(Invariant, "NURBS({2}, {1} , 1, 1, {0})", s, knot_counter, knot_counter + 1);
			}
		}
		catch (Exception)
		{
			res = "";
		}
		return res;
	}

	/// <summary>
	/// Maps an arrowhead shape through VisioExporter.ShapeToHeadStyle; null or unmapped shapes give
	/// "0".
	/// </summary>
	static string HeadShape(Shape s)
	{
		string arrow = "0";
		if (s != null && VisioExporter.ShapeToHeadStyle.ContainsKey(s))
			arrow = VisioExporter.ShapeToHeadStyle[s];
		return arrow;
	}

	/// <summary>
	/// Reads a page part from the template archive, not from the output.
	/// </summary>
	XmlDocument LoadTemplatePage(int number)
	{
		var page = "visio/pages/page" + number.ToString() + ".xml";
		var file_stream = GetArchiveEntryInputStream(archive, page);
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(file_stream);
		file_stream.Close();
		return xmlDocument;
	}

	/// <summary>
	/// Sets the fill: a solid brush gives its color, plus fill transparency when its alpha is not
	/// 1. Any other brush gives a gradient over a white base color. For group shapes, every nested
	/// shape is colored the same way, recursively. The shape must carry a Type attribute.
	/// </summary>
	void SetColor(XmlElement xnode, XmlDocument doc, DiagramNode dgram, XmlNamespaceManager m_Mgr)
	{
		XmlNode color_node = xnode.SelectSingleNode("v:Cell[@N='FillForegnd'][1]", m_Mgr);

		if (color_node == null)
		{
			XmlNode x = xnode.AppendChild(doc.CreateElement("Cell", VISIO));
			x.Attributes.Append(doc.CreateAttribute("N"));
			x.Attributes.Append(doc.CreateAttribute("V"));
			x.Attributes["N"].Value = "FillForegnd";
			var simple_brush = dgram.EffectiveBrush as SolidBrush;
			if (simple_brush != null)
			{
				x.Attributes["V"].Value = ConvertGdiColorToString(simple_brush.Color);
				// Transparency is written only for partly or fully transparent colors, as 1 -
				// alpha.
				if (simple_brush.Color.Alpha != 1)
					SetFillTransparency(xnode, doc, m_Mgr, simple_brush.Color);
			}
			else
			{
				SetGradient(xnode, doc, dgram, m_Mgr);
				x.Attributes["V"].Value = ConvertGdiColorToString(Microsoft.Maui.Graphics.Colors.White);
			}
		}
		else
		{
			var simple_brush = dgram.EffectiveBrush as SolidBrush;
			if (simple_brush != null)
			{
				color_node.Attributes["V"].Value = ConvertGdiColorToString(simple_brush.Color);
				if (simple_brush.Color.Alpha != 1)
					SetFillTransparency(xnode, doc, m_Mgr, simple_brush.Color);
			}
			else
			{
				SetGradient(xnode, doc, dgram, m_Mgr);
				// The base color under a gradient is white, as when a new cell is created.
				color_node.Attributes["V"].Value = ConvertGdiColorToString(Microsoft.Maui.Graphics.Colors.White);
			}
		}
		// Nested shapes of a group get the same node's brush, so the whole group shares one fill.
		if (xnode.Attributes["Type"].Value == "Group")
		{
			foreach (XmlElement elem in xnode.SelectNodes("v:Shapes/v:Shape", m_Mgr))
				SetColor(elem, doc, dgram, m_Mgr);
		}
	}

	/// <summary>
	/// Find-or-create for both fill transparency cells, writing the same given value to each; 1.0
	/// makes the fill fully transparent.
	/// </summary>
	void SetFillTransparency(XmlElement x, XmlDocument doc, XmlNamespaceManager m, double c)
	{
		XmlNode tfg = x.SelectSingleNode("v:Cell[@N='FillForegndTrans'][1]", m);
		if (tfg == null)
		{
			tfg = x.AppendChild(doc.CreateElement("Cell", VISIO));
			tfg.Attributes.Append(doc.CreateAttribute("N"));
			tfg.Attributes.Append(doc.CreateAttribute("V"));
			tfg.Attributes["N"].Value = "FillForegndTrans";
		}
		tfg.Attributes["V"].Value = c.ToString(Invariant);

		XmlNode tbg = x.SelectSingleNode("v:Cell[@N='FillBkgndTrans'][1]", m);
		if (tbg == null)
		{
			tbg = x.AppendChild(doc.CreateElement("Cell", VISIO));
			tbg.Attributes.Append(doc.CreateAttribute("N"));
			tbg.Attributes.Append(doc.CreateAttribute("V"));
			tbg.Attributes["N"].Value = "FillBkgndTrans";
		}
		tbg.Attributes["V"].Value = c.ToString(Invariant);
	}

	/// <summary>
	/// Degrees become radians with the sign flipped, so 90 becomes about -1.5708. Zero leaves the
	/// template's Angle cell as it is.
	/// </summary>
	void SetRotation(XmlElement x, XmlDocument doc, DiagramNode node, XmlNamespaceManager m)
	{
		double angle = node.RotationAngle * -1 * Math.PI / 180;
		if (angle != 0)
		{
			XmlNode angleCell = x.SelectSingleNode("v:Cell[@N='Angle'][1]", m);
			if (angleCell == null)
			{
				angleCell = x.AppendChild(doc.CreateElement("Cell", VISIO));
				angleCell.Attributes.Append(doc.CreateAttribute("N"));
				angleCell.Attributes.Append(doc.CreateAttribute("V"));
				angleCell.Attributes["N"].Value = "Angle";
			}
			angleCell.Attributes["V"].Value = angle.ToString(Invariant);
		}
	}

	/// <summary>
	/// Fill transparency from a color: alpha 0.25 gives 0.75 in both cells.
	/// </summary>
	void SetFillTransparency(XmlElement elem, XmlDocument doc, XmlNamespaceManager m, Microsoft.Maui.Graphics.Color c)
	{
		XmlNode tfg = elem.SelectSingleNode("v:Cell[@N='FillForegndTrans'][1]", m);
		if (tfg == null)
		{
			tfg = elem.AppendChild(doc.CreateElement("Cell", VISIO));
			tfg.Attributes.Append(doc.CreateAttribute("N"));
			tfg.Attributes.Append(doc.CreateAttribute("V"));
			tfg.Attributes["N"].Value = "FillForegndTrans";
		}
		tfg.Attributes["V"].Value = (1d - c.Alpha).ToString(Invariant);

		XmlNode tbg = elem.SelectSingleNode("v:Cell[@N='FillBkgndTrans'][1]", m);
		if (tbg == null)
		{
			tbg = elem.AppendChild(doc.CreateElement("Cell", VISIO));
			tbg.Attributes.Append(doc.CreateAttribute("N"));
			tbg.Attributes.Append(doc.CreateAttribute("V"));
			tbg.Attributes["N"].Value = "FillBkgndTrans";
		}
		tbg.Attributes["V"].Value = (1d - c.Alpha).ToString(Invariant);
	}

	/// <summary>
	/// Line transparency from a color, as 1 - alpha, in a found or created LineColorTrans cell.
	/// </summary>
	void SetLineTransparency(XmlElement elem, XmlDocument doc, XmlNamespaceManager m, Microsoft.Maui.Graphics.Color c)
	{

		XmlNode tlc = elem.SelectSingleNode("v:Cell[@N='LineColorTrans'][1]", m);
		if (tlc == null)
		{
			tlc = elem.AppendChild(doc.CreateElement("Cell", VISIO));
			tlc.Attributes.Append(doc.CreateAttribute("N"));
			tlc.Attributes.Append(doc.CreateAttribute("V"));
			tlc.Attributes["N"].Value = "LineColorTrans";
		}
		tlc.Attributes["V"].Value = (1d - c.Alpha).ToString(Invariant);
	}

	/// <summary>
	/// A null pen gives black; a solid pen brush wins over the pen's own color.
	/// </summary>
	static Microsoft.Maui.Graphics.Color GetLineColor(Pen pen)
	{
		if (pen == null)
			return Colors.Black;

		if (pen.Brush != null)
		{
			SolidBrush simple_brush = pen.Brush as SolidBrush;
			if (simple_brush != null)
				return simple_brush.Color;
		}
		return pen.Color;
	}

	/// <summary>
	/// Sets line color and transparency from the node's effective pen. An existing LineColor cell
	/// must have an F attribute. Group shapes recurse into their nested shapes.
	/// </summary>
	void SetLineColor(XmlElement xnode, XmlDocument doc, DiagramNode dgram, XmlNamespaceManager m_Mgr)
	{
		XmlNode color_node = xnode.SelectSingleNode("v:Cell[@N='LineColor'][1]", m_Mgr);
		if (color_node == null)
		{
			XmlNode x = xnode.AppendChild(doc.CreateElement("Cell", VISIO));
			x.Attributes.Append(doc.CreateAttribute("N"));
			x.Attributes.Append(doc.CreateAttribute("V"));
			x.Attributes["N"].Value = "LineColor";
			Microsoft.Maui.Graphics.Color stroke_color = GetLineColor(dgram.EffectivePen);
			SetLineTransparency(xnode, doc, m_Mgr, stroke_color);
			x.Attributes["V"].Value = ConvertGdiColorToString(stroke_color);
		}
		else
		{
			Microsoft.Maui.Graphics.Color stroke_color = GetLineColor(dgram.EffectivePen);
			color_node.Attributes["V"].Value = ConvertGdiColorToString(stroke_color);
			SetLineTransparency(xnode, doc, m_Mgr, stroke_color);
			color_node.Attributes["F"].Value = "No Formula";
		}
		if (xnode.Attributes["Type"].Value == "Group")
		{
			foreach (XmlElement elem in xnode.SelectNodes("v:Shapes/v:Shape", m_Mgr))
				SetLineColor(elem, doc, dgram, m_Mgr);
		}
	}

	/// <summary>
	/// Writes the given line transparency value into a found or created LineColorTrans cell.
	/// </summary>
	void SetLineTransparency(XmlElement x, XmlDocument doc, XmlNamespaceManager m, double c)
	{

		XmlNode tlc = x.SelectSingleNode("v:Cell[@N='LineColorTrans'][1]", m);
		if (tlc == null)
		{
			tlc = x.AppendChild(doc.CreateElement("Cell", VISIO));
			tlc.Attributes.Append(doc.CreateAttribute("N"));
			tlc.Attributes.Append(doc.CreateAttribute("V"));
			tlc.Attributes["N"].Value = "LineColorTrans";
		}
		tlc.Attributes["V"].Value = c.ToString(Invariant);
	}

	/// <summary>
	/// Appends gradient cells and a FillGradient section with one row of stops per position. The
	/// direction cell depends on the brush type and, for path gradients, on the shape. Each call
	/// appends new cells instead of updating existing ones.
	/// </summary>
	void SetGradient(XmlElement x, XmlDocument doc, DiagramNode dgram, XmlNamespaceManager m)
	{
		XmlNode dir = x.AppendChild(doc.CreateElement("Cell", VISIO));
		dir.Attributes.Append(doc.CreateAttribute("N"));
		dir.Attributes.Append(doc.CreateAttribute("V"));
		dir.Attributes["N"].Value = "FillGradientDir";

		// A brush of neither gradient type leaves the direction cell's V empty.
		if (dgram.EffectiveBrush is LinearGradientBrush)
			dir.Attributes["V"].Value = "0";
		else if (dgram.EffectiveBrush is PathGradientBrush)
		{
			if (!(dgram is ShapeNode))
				dir.Attributes["V"].Value = "10";
			else
			{
				var sn = dgram as ShapeNode;
				if (sn.Shape.Id == "Rectangle" || sn.Shape.Id == "RoundRect")
					dir.Attributes["V"].Value = "10";
				else
					dir.Attributes["V"].Value = "3";
			}
		}

		XmlNode enab = x.AppendChild(doc.CreateElement("Cell", VISIO));
		enab.Attributes.Append(doc.CreateAttribute("N"));
		enab.Attributes.Append(doc.CreateAttribute("V"));
		enab.Attributes["N"].Value = "FillGradientEnabled";
		enab.Attributes["V"].Value = "1";

		XmlNode usegr = x.AppendChild(doc.CreateElement("Cell", VISIO));
		usegr.Attributes.Append(doc.CreateAttribute("N"));
		usegr.Attributes.Append(doc.CreateAttribute("V"));
		usegr.Attributes["N"].Value = "UseGroupGradient";
		if (x.Attributes["Type"].Value == "Group")
			usegr.Attributes["V"].Value = "1";
		else
			usegr.Attributes["V"].Value = "0";

		// Created without a namespace; WriteXmlElement's xmlns="" removal puts it in the page's
		// default namespace.
		XmlNode sect = x.AppendChild(doc.CreateElement("Section"));
		sect.Attributes.Append(doc.CreateAttribute("N"));
		sect.Attributes["N"].Value = "FillGradient";

		if (dgram.EffectiveBrush is LinearGradientBrush)
		{
			var line_grad = dgram.EffectiveBrush as LinearGradientBrush;
			XmlNode grad_angle = x.AppendChild(doc.CreateElement("Cell", VISIO));
			grad_angle.Attributes.Append(doc.CreateAttribute("N"));
			grad_angle.Attributes.Append(doc.CreateAttribute("V"));
			grad_angle.Attributes["N"].Value = "FillGradientAngle";
			// The gradient angle is converted from degrees to radians.
			grad_angle.Attributes["V"].Value = (line_grad.Angle * Math.PI / 180).ToString(Invariant);
			
			// Without explicit positions, two stops at 0 and 1 are used; Colors must have at least
			// as many entries as there are positions.
			double[] pos = null;
			if (line_grad.Positions != null)
				pos = line_grad.Positions;
			else
				pos = new double[] { 0, 1 };
			for (int i = 0; i < pos.Length; ++i)
			{
				XmlNode row = sect.AppendChild(doc.CreateElement("Row", VISIO));
				row.Attributes.Append(doc.CreateAttribute("IX"));
				row.Attributes["IX"].Value = (i + 1).ToString(Invariant);

				XmlNode color = row.AppendChild(doc.CreateElement("Cell", VISIO));
				color.Attributes.Append(doc.CreateAttribute("N"));
				color.Attributes.Append(doc.CreateAttribute("V"));
				color.Attributes["N"].Value = "GradientStopColor";
				color.Attributes["V"].Value = ConvertGdiColorToString(line_grad.Colors[i]);

				XmlNode alpha = row.AppendChild(doc.CreateElement("Cell", VISIO));
				alpha.Attributes.Append(doc.CreateAttribute("N"));
				alpha.Attributes.Append(doc.CreateAttribute("V"));
				alpha.Attributes["N"].Value = "GradientStopColorTrans";
				// Stop transparency is always written as 0.
				alpha.Attributes["V"].Value = "0";

				XmlNode poss = row.AppendChild(doc.CreateElement("Cell", VISIO));
				poss.Attributes.Append(doc.CreateAttribute("N"));
				poss.Attributes.Append(doc.CreateAttribute("V"));
				poss.Attributes["N"].Value = "GradientStopPosition";
				poss.Attributes["V"].Value = pos[i].ToString(Invariant);
			}

		}

		// Path gradients get the same stop rows as linear ones, without an angle cell.
		if (dgram.EffectiveBrush is PathGradientBrush)
		{
			var path_grad = dgram.EffectiveBrush as PathGradientBrush;
			double[] pos = null;
			if (path_grad.Positions != null)
				pos = path_grad.Positions;
			else
				pos = new double[] { 0, 1 };
			for (int i = 0; i < pos.Length; ++i)
			{
				XmlNode row = sect.AppendChild(doc.CreateElement("Row", VISIO));
				row.Attributes.Append(doc.CreateAttribute("IX"));
				row.Attributes["IX"].Value = (i + 1).ToString(Invariant);

				XmlNode color = row.AppendChild(doc.CreateElement("Cell", VISIO));
				color.Attributes.Append(doc.CreateAttribute("N"));
				color.Attributes.Append(doc.CreateAttribute("V"));
				color.Attributes["N"].Value = "GradientStopColor";
				color.Attributes["V"].Value = ConvertGdiColorToString(path_grad.Colors[i]);

				XmlNode alpha = row.AppendChild(doc.CreateElement("Cell", VISIO));
				alpha.Attributes.Append(doc.CreateAttribute("N"));
				alpha.Attributes.Append(doc.CreateAttribute("V"));
				alpha.Attributes["N"].Value = "GradientStopColorTrans";
				alpha.Attributes["V"].Value = "0";

				XmlNode poss = row.AppendChild(doc.CreateElement("Cell", VISIO));
				poss.Attributes.Append(doc.CreateAttribute("N"));
				poss.Attributes.Append(doc.CreateAttribute("V"));
				poss.Attributes["N"].Value = "GradientStopPosition";
				poss.Attributes["V"].Value = pos[i].ToString(Invariant);
			}
		}
	}

	/// <summary>
	/// Copies the template master part for this type into the output as master{nextMasterId}.xml
	/// and registers it. The counter is raised only after registration, so the file name, rId and
	/// relationship target agree. For example, the first Rectangle becomes master1.xml with rId1,
	/// and a later Ellipse becomes master2.xml with rId2.
	/// </summary>
	void AddMaster(string master)
	{
		// Marked first, so later items of the same type skip AddMaster.
		is_master_written[master] = true;
		var masterFile = "visio/masters/" + MasterContent[master];
		CopyFile(masterFile, "visio/masters/master" + nextMasterId.ToString() + ".xml");

		WriteMastersXmlElement(master);
		nextMasterId++;
	}

	/// <summary>
	/// Registers a master under the current nextMasterId: its title goes into MainBuilder, and the
	/// template's Master entry, with its Rel set to the new rId, goes into MastersBuilder. A
	/// relationship is added to the masters rels and to the shared page rels.
	/// </summary>
	void WriteMastersXmlElement(string master)
	{
		XmlDocument xmlDoc = LoadXmlDocument("visio/masters/masters.xml");
		XmlNamespaceManager m_Mgr = CreateManager();

		// Circle and Square have no NameUMaster entry, so their key is used as the NameU.
		if (master != "Circle" && master != "Square")
			master = NameUMaster[master];
		MainBuilder.Append(string.Format("<vt:lpstr>{0}</vt:lpstr>", master));

		// The template's masters.xml must contain a Master with this NameU, because its Rel child
		// is used without a null check.
		XmlNode XmlNode2 = xmlDoc.SelectSingleNode(string.Format("//v:Masters/v:Master[@NameU=\"{0}\"]", master), m_Mgr);
		XmlNode2.SelectSingleNode("v:Rel", m_Mgr).Attributes["r:id"].Value = "rId" + nextMasterId.ToString();
		MastersRelBuilder.Append(string.Format("<Relationship Id='rId{0}' Type='http://schemas.microsoft.com/visio/2010/relationships/master' Target='master{1}.xml'/>", nextMasterId, nextMasterId));
		MastersBuilder.Append(XmlNode2.OuterXml.ToString());

		PagesRelBuilder.Append(string.Format("<Relationship Id='rId{0}' Type='http://schemas.microsoft.com/visio/2010/relationships/master' Target='../masters/master{1}.xml'/>", nextMasterId, nextMasterId));
	}

	#region HELPER FUNCTIONS

	/// <summary>
	/// Converts a length from the diagram's measure unit to inches.
	/// </summary>
	float Scale(double d) {
				return (float)currDiagram.MeasureUnit.Convert(d, MeasureUnit.Inch, null);
		}

	/// <summary>
	/// sScale gives the inch value as an invariant-culture string, so decimal points do not depend
	/// on the current culture.
	/// </summary>
	string sScale(double d) { return Scale(d).ToString(Invariant); }

	/// <summary>
	/// Horizontal position in inches relative to the diagram's left edge.
	/// </summary>
	float ScaleX(double d)
	{
		return Scale(d) - Scale(currDiagram.Bounds.Left);
	}

	/// <summary>
	/// Vertical position in inches measured up from the diagram's bottom; with the bottom at 10 in,
	/// Y 3 in becomes 7.
	/// </summary>
	float ScaleY(double d)
	{
		return Scale(currDiagram.Bounds.Bottom) - Scale(d);
	}

	string ConvertGdiColorToString(Microsoft.Maui.Graphics.Color c) { return c.ToHex(); }

	/// <summary>
	/// Writes text as a new entry in the output archive after removing every xmlns="", so elements
	/// created without a namespace take the default namespace of their serialized parent.
	/// </summary>
	void WriteXmlElement(string data, string src) {
		
		data = data.Replace("xmlns=\"\"", "");

		// In Create mode a ZipArchive allows one open entry stream at a time, so the writer is
		// closed before the next entry is created.
		var sw = new StreamWriter(GetArchiveEntryOutputStream(newArchive, src));
		sw.Write(data);
		sw.Close();
	}

	/// <summary>
	/// Create mode always makes a new entry; any other mode opens an existing entry by name and
	/// throws FileNotFoundException when it is missing.
	/// </summary>
	private Stream GetArchiveEntryOutputStream(ZipArchive archive, string name)
	{
		ZipArchiveEntry entry;
		if (archive.Mode == ZipArchiveMode.Create)
			entry = archive.CreateEntry(name);
		else
			entry = archive.GetEntry(name);

		if (entry == null)
			throw new FileNotFoundException("File missing in zip archive", name);
		else
			return entry.Open();
	}

	/// <summary>
	/// The template archive is opened in Read mode, so this goes through the GetEntry branch and
	/// returns the stored entry's stream.
	/// </summary>
	private Stream GetArchiveEntryInputStream(ZipArchive archive, string name)
	{
		return GetArchiveEntryOutputStream(archive, name);
	}

	/// <summary>
	/// Parts are always read from the template, so editing the same part twice starts from the
	/// template each time, not from what was already written.
	/// </summary>
	private XmlDocument LoadXmlDocument(string path)
	{
		Stream stream = GetArchiveEntryInputStream(archive, path);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(stream);
		stream.Close();
		return xmlDoc;
	}

	/// <summary>
	/// Encodes the image as PNG into memory first, then writes the bytes to the new entry, keeping
	/// only one entry stream open at a time.
	/// </summary>
	void SaveImage(Microsoft.Maui.Graphics.IImage image, string name) {
		
			using (var mm = new MemoryStream())
			{
				image.Save(mm, Microsoft.Maui.Graphics.ImageFormat.Png, 1f);
				
				byte[] raw_data = mm.ToArray();
				using (var has_image_format = GetArchiveEntryOutputStream(newArchive, name))
				{
					has_image_format.Write(raw_data, 0, raw_data.Length);
				}
			}
	}
	#region VARIABLES

	/// <summary>
	/// One bounds rectangle per document page; stays null on the single-diagram path.
	/// </summary>
	Rect[] pages_sizes;
	static string VISIO = "http://schemas.microsoft.com/office/visio/2012/main";
	static string RELS = "http://schemas.openxmlformats.org/package/2006/relationships";
	static string CONTENT_TYPES = "http://schemas.openxmlformats.org/package/2006/content-types";
	static string EXT_PROP = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
	static string EXT_TYPES = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
	/// <summary>
	/// Used for number formatting so every value written to the XML has a '.' decimal point.
	/// </summary>
	static CultureInfo Invariant = CultureInfo.InvariantCulture;
	/// <summary>
	/// The page being rendered; the scaling helpers read its measure unit and bounds.
	/// </summary>
	Diagram currDiagram;
	/// <summary>
	/// Shared shape ID counter across all pages of one export, so IDs never repeat within the
	/// package.
	/// </summary>
	int id = 1;
	/// <summary>
	/// Image number counter; it is not reset per page, so media file names stay unique across
	/// pages.
	/// </summary>
	int nextIdPage = 1;
	/// <summary>
	/// Reset by Initialize.
	/// </summary>
	int nextMasterId = 1;
	/// <summary>
	/// Parts copied unchanged from the template before anything else is written.
	/// </summary>
	private readonly string[] TemplateFiles = new string[] { "_rels/.rels", "docProps/core.xml", "docProps/custom.xml", "docProps/thumbnail.emf", "visio/_rels/document.xml.rels", "visio/theme/theme1.xml", "visio/document.xml", "visio/windows.xml" };
	string templatePath;
	/// <summary>
	/// The template, opened read-only by OpenTemplate and disposed at the end of each export.
	/// </summary>
	ZipArchive archive;
	/// <summary>
	/// The output package; created by the public Export methods and disposed once all parts are
	/// written.
	/// </summary>
	ZipArchive newArchive;
	/// <summary>
	/// MastersBuilder, MastersRelBuilder and PagesRelBuilder are open XML documents closed in
	/// AddMasters; MainBuilder collects app.xml titles; MasterBuilder holds the current page's
	/// image relationships.
	/// </summary>
	System.Text.StringBuilder MastersBuilder, PagesRelBuilder, MainBuilder, MasterBuilder, MastersRelBuilder;
	/// <summary>
	/// Node to sheet ID, filled by SaveAllShapeNodes and NodeOfLabel and read when links refer to
	/// their end nodes.
	/// </summary>
	Dictionary<DiagramNode, int> map_map = new Dictionary<DiagramNode, int>();
	/// <summary>
	/// Link to its connection row index at its origin node; a link missing here gets no begin
	/// Connect.
	/// </summary>
	Dictionary<DiagramLink, int> map_parent = new Dictionary<DiagramLink, int>();
	/// <summary>
	/// Link to its connection row index at its destination node; indices continue after the node's
	/// outgoing links.
	/// </summary>
	Dictionary<DiagramLink, int> map_target = new Dictionary<DiagramLink, int>();
	/// <summary>
	/// Image to its media number, cleared per page.
	/// </summary>
	Dictionary<Microsoft.Maui.Graphics.IImage, int> map_images = new Dictionary<Microsoft.Maui.Graphics.IImage, int>();
	/// <summary>
	/// Page number to that page's image relationship entries, read by AddMasters.
	/// </summary>
	Dictionary<int, string> all_pages_rels;

	/// <summary>
	/// Maps a shape or link name to its master part in the template; Polyline and Bezier share one
	/// file.
	/// </summary>
	readonly Dictionary<string, string> MasterContent = new Dictionary<string, string>() {
		{ "Polyline", "master70.xml"},
		{ "Bezier", "master70.xml"},
		{ "Rectangle", "master1.xml"},
		{ "Square", "master2.xml"},
		{ "Ellipse", "master3.xml"},
		{ "Circle", "master4.xml"},
		{ "Alternative", "master5.xml"},
			{ "RightTriangle", "master6.xml"},
		{ "Decision2", "master8.xml"},
		{ "Cylinder", "master12.xml"},
		{ "Save", "master13.xml"},
		{ "Decision", "master15.xml"},
		{ "Arrow1", "master17.xml"},
		{ "Star4Pointed", "master19.xml"},
		{ "Star5Pointed", "master20.xml"},
		{ "Star6Pointed", "master21.xml"},
		{ "Star7Pointed", "master22.xml"},
		{ "Star16Pointed", "master23.xml"},
		{ "Star24Pointed", "master24.xml"},
		{ "Star32Pointed", "master25.xml"},
		{ "RoundRect", "master26.xml"},
		{ "Lightning", "master28.xml"},

		{ "Process", "master75.xml"},
		{ "Document", "master41.xml"},
		{ "ManualOperation", "master46.xml"},
		{ "Merge", "master45.xml"},
		{ "OffpageReference", "master32.xml"},
		{ "DividedProcess", "master33.xml"},
		{ "MultiDocument", "master34.xml"},
		{ "DiskStorage", "master30.xml"},
		{ "Tape", "master38.xml"},
		{ "DataTransmition", "master74.xml"},
		{ "Input", "master37.xml"},
		{ "DividedEvent", "master35.xml"},
		{ "Start", "master49.xml"},
		{ "Procedure", "master51.xml"},
		{ "MessageFromUser", "master54.xml"},
		{ "PrimitiveFromCall", "master72.xml"},
		{ "MessageToUser", "master56.xml"},
		{ "PrimitiveToCall", "master57.xml"},
		{ "Junction", "master73.xml"},
		{ "Terminator", "master63.xml"},
		{ "Cloud", "master66.xml"}
	};

	// false - is not written
	readonly Dictionary<string, bool> all_masters = new Dictionary<string, bool>() { {"Polyline", false}, 
	{"Bezier", false}, 
	{"Rectangle", false},
	{"Square", false},
	{"Ellipse", false},
	{"Circle", false},
		{ "Alternative", false},
	{ "RightTriangle", false},
	{ "Decision2", false},
	{ "Cylinder", false},
	{ "Save", false},
	{ "Decision", false},
	{ "Arrow1", false},
	{ "Star4Pointed", false},
	{ "Star5Pointed", false},
	{ "Star6Pointed", false},
	{ "Star7Pointed", false},
	{ "Star16Pointed", false},
	{ "Star24Pointed", false},
	{ "Star32Pointed", false},
	{ "RoundRect", false},
	{ "Lightning", false},
		{ "Process", false},
	{ "Document", false},
	{ "ManualOperation", false},
	{ "Merge", false},
	{ "OffpageReference", false},
	{ "DividedProcess", false},
	{ "MultiDocument", false},
	{ "DiskStorage", false},
	{ "Tape", false},
	{ "DataTransmition", false},
	{ "Input", false},
	{ "DividedEvent", false},
	{ "Start", false},
	{ "Procedure", false},
	{ "MessageFromUser", false},
	{ "PrimitiveFromCall", false},
	{ "MessageToUser", false},
	{ "PrimitiveToCall", false},
	{ "Junction", false},
	{ "Terminator", false},
	{ "Cloud", false} };

	/// <summary>
	/// Maps a shape or link name to the NameU used to find its template shape on page 1 and its
	/// entry in the template's masters.xml.
	/// </summary>
	readonly Dictionary<string, string> NameUMaster = new Dictionary<string, string>() { {"Polyline", "Dynamic connector"}, 
	{"Bezier", "Dynamic connector"}, 
	{"Rectangle", "Rectangle"},
	{"Ellipse", "Ellipse"},
	{"Alternative", "Triangle"},
		{ "RightTriangle", "Right Triangle" },
	{ "Decision2", "Hexagon" },
	{ "Cylinder", "Can" },
	{ "Save", "Parallelogram" },
	{ "Decision", "Diamond" },
	{ "Arrow1", "Chevron" },
	{ "Star4Pointed", "4-Point Star" },
	{ "Star5Pointed", "5-Point Star" },
	{ "Star6Pointed", "6-Point Star" },
	{ "Star7Pointed", "7-Point Star" },
	{ "Star16Pointed", "16-Point Star" },
	{ "Star24Pointed", "24-Point Star" },
	{ "Star32Pointed", "32-Point Star" },
	{ "RoundRect", "Rounded Rectangle" },
	{ "Lightning", "Lightning Bolt"},

		{ "Process", "Process" },
	{ "ManualOperation", "Manual operation" },
	{ "Merge", "Manual file" },
	{ "OffpageReference", "Off-page reference" },
	{ "DividedProcess", "Divided process" },
	{ "Document", "Lined document" },
	{ "MultiDocument", "Multi document" },
	{ "DiskStorage", "Disk storage" },
	{ "Tape", "Magnetic tape" },
	{ "DataTransmition", "Data transmission" },
	{ "Input", "Manual input" },
	{ "DividedEvent", "Divided event" },
	{ "Start", "Start" },
	{ "Procedure", "Procedure" },
	{ "MessageFromUser", "Message from user" },
	{ "PrimitiveFromCall", "Primitive from call control" },
	{ "MessageToUser", "Message to user" },
	{ "PrimitiveToCall", "Primitive to call control" },
	{ "Junction", "Return" },
	{ "Terminator", "Terminator" },
	{ "Cloud", "Object.68" }};

	/// <summary>
	/// Per-export copy of all_masters, set to true as each master is first copied.
	/// </summary>
	Dictionary<string, bool> is_master_written;

	#endregion
	#endregion
}
}
