using System;
using System.IO;
using System.Xml.Linq;

namespace IxvoTran.Excel
{
	public sealed class Workbook
	{
		private Document document;
		private Worksheets worksheets;
		private StyleSheet stylesheet;
		private SharedStringTable sharedStrings;

		internal Workbook(Document document)
		{
			this.document = document;
			this.worksheets = new Worksheets(this);
			this.stylesheet = new StyleSheet();
			this.sharedStrings = new SharedStringTable();
		}

		/// <summary>
		/// Saves the workbook to the /xl/workbook.xml part in an OpenXml package.
		/// </summary>
		/// <param name="context">Data structures containing supplementary properties for saving the excel objects.</param>
		internal void WritePackage(SerializationContext context)
		{
			OpcPackage package = context.Package;
			Uri partUri = new Uri("xl/workbook.xml", UriKind.Relative);
			OpcPartPackage docPart = package.CreatePart(partUri, PartNames.Workbook);
			// The workbook part is created first but written last, because its sheet elements need
			// relationship ids that are added while the worksheets are saved.
			Stream docStream = docPart.GetStream();
			context.AddUri(this, partUri);
			// The stylesheet and string table are put in the context before the sheets are
			// written, so cell writing can register styles and strings in them.
			context.Stylesheet = stylesheet;
			context.StringTable = sharedStrings;

			// A sheet index is 1-based.
			int sheetIndex = 1;
			foreach (Worksheet sheet in worksheets)
			{
				// Worksheet part names follow collection order: sheet1, sheet2 and so on.
				Uri sheetUri = new Uri(String.Format("xl/worksheets/sheet{0}.xml", sheetIndex), UriKind.Relative);

				Stream sheetStream = package.CreatePart(sheetUri, PartNames.Worksheet).GetStream();
				context.AddUri(sheet, sheetUri);
				sheet.WriteToStream(sheetStream, context);

				// Add the workbook a new relationship to the worksheet part.
				Uri sheetRelativeUri = PackageUtils.GetRelativeUri(sheetUri, partUri); // workbook.xml need only relationship to worksheet file names.
				docPart.AddRelationship(sheetRelativeUri, XmlNamespaces.Relationships.NamespaceName + "/worksheet");

				// Increment the index for the next file.
				++sheetIndex;
			}

			// Save the workbook shared string table if any.
			SharedStringTable stringTable = context.StringTable;
			// The string table part and its relationship are left out entirely when the table has
			// no strings.
			if (stringTable != null && stringTable.Count > 0) 
			{
				Uri sharedStringsUri = new Uri("xl/sharedStrings.xml", UriKind.Relative);
				Stream sharedStringsStream = package.CreatePart(sharedStringsUri, PartNames.SharedStrings).GetStream();
				context.AddUri(stringTable, sharedStringsUri);
				stringTable.Save(sharedStringsStream, context);

				Uri sharedStringsRelativeUri = PackageUtils.GetRelativeUri(sharedStringsUri, partUri);
				docPart.AddRelationship(sharedStringsRelativeUri, XmlNamespaces.Relationships.NamespaceName + "/sharedStrings");
			}

			// Save the workbook stylesheet if any.
			StyleSheet _stylesheet = context.Stylesheet;
			if (_stylesheet != null) 
			{
				Uri stylesUri = new Uri("xl/styles.xml", UriKind.Relative);
				Stream stylesStream = package.CreatePart(stylesUri, PartNames.Styles).GetStream();
				context.AddUri(_stylesheet, stylesUri);
				_stylesheet.Save(stylesStream, context);

				Uri stylesRelativeUri = PackageUtils.GetRelativeUri(stylesUri, partUri);
				docPart.AddRelationship(stylesRelativeUri, XmlNamespaces.Relationships.NamespaceName + "/styles");
			}

			WriteWorkbookXml(docStream, context);
		}

		internal void WriteWorkbookXml(Stream stream, SerializationContext context)
		{
			XDocument xdoc = new XDocument(
							new XDeclaration("1.0", "UTF-8", "yes"));

			XElement xworkbook = new XElement(XmlNamespaces.Main + "workbook",
				new XAttribute(XNamespace.Xmlns + "r", XmlNamespaces.Relationships));

			if (worksheets != null) 
			{
				XElement xsheets = new XElement(XmlNamespaces.Main + "sheets");

				int sheetIndex = 1;
				foreach (Worksheet ws in worksheets) 
				{
					Uri wsUri = context.GetUri(ws);

					// Find the relationship between a worksheet and the workbook
					OpcPartPackage opart = context.Package.GetPart(context.GetUri(this));

					Uri wsRelativeUri = PackageUtils.GetRelativeUri(wsUri, opart.Uri);

					PackageRelationship link = opart.FindRelationship(wsRelativeUri);
					// sheetId restarts at 1 in the same collection order as the part numbering, so
					// the ids line up with the sheet part names.
					XElement xsheet = new XElement(XmlNamespaces.Main + "sheet",
						new XAttribute("name", ws.Name),// The sheets are in order in the collection.
						new XAttribute("sheetId", sheetIndex),
						new XAttribute(XmlNamespaces.Relationships + "id", link.Id));

					xsheets.Add(xsheet);
					++sheetIndex;
				}

				xworkbook.Add(xsheets);
			}

			xdoc.Add(xworkbook);
			DocumentSaver.Save(xdoc, stream);
		}

		/// <summary>
		/// The worksheets in the workbook.
		/// </summary>
		public Worksheets Worksheets
		{
			get { return this.worksheets; }
		}

		public Font DefaultFont 
		{
			get { return stylesheet.DefaultFont;  }
			set { stylesheet.DefaultFont = value; }
		}
	}
}
