/*
 * Holds a workbook's sheets, style sheet and shared string table, and writes them into a package
 * as separate parts. Save creates the workbook part first, then one part per worksheet, then the
 * shared strings and the styles. For each of those it registers the part's Uri in the WriteContext
 * and adds a relationship from the workbook part to it. The workbook XML itself is written last,
 * because WriteWorkbookXml looks up those registered Uris and relationships to fill in each
 * sheet's r:id.
 */
using System;
using A;
using PartType = A.ContentTypes;
using System.Xml.Linq;
using System.IO;
using System.IO.Compression;
using System.Windows;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// This class is not intended for public use and in future this declaration may change.
	/// </summary>
	public sealed class Workbook
	{
		internal Workbook(Document doc)
		{
			this.doc = doc;
			worksheets = new Worksheets(this);
			stylesheet = new StyleSheet();
			sharedStrings = new SharedStringTable();
		}

		internal void Save(WriteContext sc)
		{
			OpcPackage package = sc.Package;
			Uri workbookUri = new Uri("xl/workbook.xml", UriKind.Relative);
			OpcPart workbookPart = package.CreatePart(workbookUri, PartType.Workbook);
			Stream workbookStream = workbookPart.GetStream();

			sc.RegisterUri(this, workbookUri);

			// Set before the worksheet loop so that each ws.Save call gets them through sc; the
			// blocks below also read them back from sc.
			sc.Stylesheet = stylesheet;
			sc.StringTable = sharedStrings;

			int wsIndex = 1;
			foreach(Worksheet ws in worksheets)
			{
				// Parts are numbered from 1 in enumeration order, so the second sheet goes to
				// xl/worksheets/sheet2.xml.
				Uri worksheetUri = new Uri("xl/worksheets/sheet" + wsIndex++ + ".xml", UriKind.Relative);
				Stream worksheetStream = package.CreatePart(worksheetUri, PartType.Worksheet).GetStream();

				sc.RegisterUri(ws, worksheetUri);
				ws.Save(worksheetStream, sc);

				Uri relativeUri = UriHelper.GetRelativeUri(worksheetUri, workbookUri);
				workbookPart.AddRelationship(relativeUri, XmlNamespaces.Relationships.NamespaceName + "/worksheet");
			}

			SharedStringTable shared = sc.StringTable;
			// The table is written only if it holds a string at this point, after every worksheet
			// has been saved with sc.
			if (shared != null && shared.Count > 0)
			{
				Uri sharedUri = new Uri("xl/sharedStrings.xml", UriKind.Relative);
				Stream fsharedStream = package.CreatePart(sharedUri, PartType.SharedStrings).GetStream();

				sc.RegisterUri(shared, sharedUri);
				shared.Save(fsharedStream, sc);

				Uri relativeUri = UriHelper.GetRelativeUri(sharedUri, workbookUri);
				workbookPart.AddRelationship(relativeUri, XmlNamespaces.Relationships.NamespaceName + "/sharedStrings");
			}

			StyleSheet styleSheet = sc.Stylesheet;
			if (styleSheet != null)
			{
				Uri stylesheetUri = new Uri("xl/styles.xml", UriKind.Relative);
				Stream styleStream = package.CreatePart(stylesheetUri, PartType.Styles).GetStream();

				sc.RegisterUri(styleSheet, stylesheetUri);
				styleSheet.Save(styleStream, sc);

				Uri relativeUri = UriHelper.GetRelativeUri(stylesheetUri, workbookUri);
				workbookPart.AddRelationship(relativeUri, XmlNamespaces.Relationships.NamespaceName + "/styles");
			}

			WriteWorkbookXml(workbookStream, sc);
		}

		internal void WriteWorkbookXml(Stream stream, WriteContext sc)
		{
			XDocument doc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
			XElement workbook = new XElement(XmlNamespaces.Main + "workbook",
				new XAttribute(XNamespace.Xmlns + "r", XmlNamespaces.Relationships));
			if (worksheets != null)
			{
				XElement sheets = new XElement(XmlNamespaces.Main + "sheets");
				// sheetId counts from 1 in the same order as the loop in Save, so the first sheet
				// gets sheetId 1 and the part sheet1.xml.
				int i = 1;
				foreach (Worksheet ws in worksheets)
				{
					Uri worksheetUri = sc.FindUri(ws);
					OpcPart thisPart = sc.Package.GetPart(sc.FindUri(this));
					// For xl/worksheets/sheet1.xml against xl/workbook.xml this gives
					// worksheets/sheet1.xml, the same key Save passed to AddRelationship, so the
					// relationship is found only after Save has added it.
					Uri relativeUri = UriHelper.GetRelativeUri(worksheetUri, thisPart.Uri);
					OpcRelationship rel = thisPart.GetRelationship(relativeUri);

					XElement xws = new XElement(XmlNamespaces.Main + "sheet",
						new XAttribute("name", ws.Name),
						new XAttribute("sheetId", i),
						new XAttribute(XmlNamespaces.Relationships + "id", rel.Id));
					sheets.Add(xws);

					i++;
				}
				workbook.Add(sheets);
			}

			doc.Add(workbook);
			DocumentSaver.Save(doc, stream);
		}

		public Worksheets Worksheets { get { return worksheets; } }

		public Font DefaultFont
		{
			get { return stylesheet.DefaultFont; }
			set { stylesheet.DefaultFont = value; }
		}

		Document doc;
		Worksheets worksheets;
		StyleSheet stylesheet;
		SharedStringTable sharedStrings;
	}
}
