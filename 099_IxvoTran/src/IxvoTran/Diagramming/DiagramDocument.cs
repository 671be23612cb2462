using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using IxvoTran.Diagramming.Components;
#if MAUI
using System.Collections;
using IxvoTran.Json;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/DiagramDocument.cs (Silverlight copy), ported to
	// the WinForms core: files instead of isolated storage, XmlDocument instead of XDocument, and
	// the core's Components.ObservableCollection, whose CollectionChanged the WinForms
	// PagedDiagramView handles with NotifyCollectionChangedEventArgs<DiagramPage>.
	/// <summary>
	/// Represents a collection of diagram pages saved together in one XML document.
	/// </summary>
	public class DiagramDocument : Component
	{
		private ObservableCollection<DiagramPage> pages;
		private bool loading, dirty;

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramDocument"/> class.
		/// </summary>
		public DiagramDocument()
		{
			Pages = new ObservableCollection<DiagramPage>();
		}

		#region XML

		/// <summary>
		/// Saves the document to an XML file.
		/// </summary>
		public void SaveToXml(string fileName)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document);
			document.Save(fileName);
		}

		/// <summary>
		/// Saves the document to a stream, which is left open.
		/// </summary>
		public void SaveToXml(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document);
			document.Save(stream);
		}

		/// <summary>
		/// Fills an XML document with the pages: a DiagramDocument element holding one Diagram
		/// element per page, each tagged with the latest format version so that pages load
		/// independently.
		/// </summary>
		public void SaveToXml(XmlDocument document)
		{
			document.RemoveAll();
			document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement root = document.CreateElement("DiagramDocument");
			document.AppendChild(root);
			foreach (DiagramPage page in pages)
			{
				XmlElement diagram = document.CreateElement("Diagram");
				diagram.SetAttribute("Version", XmlPersistContext.LatestFormat.ToString());
				root.AppendChild(diagram);
				page.SaveToXml(document, diagram);
			}
			// Only the document flag is cleared here; saving a page clears the page's flag.
			dirty = false;
		}

		/// <summary>
		/// Loads the document from an XML file.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads the document from a stream.
		/// </summary>
		public void LoadFromXml(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads the pages from an XML document; a document holding a single diagram is loaded
		/// as one page.
		/// </summary>
		public void LoadFromXml(XmlDocument document)
		{
			loading = true;
			try
			{
				// Existing pages are removed before parsing, so a failed load leaves the document
				// empty or partly filled.
				pages.Clear();

				XmlElement root = document.DocumentElement;
				if (root != null && root.Name == "DiagramDocument")
				{
					foreach (XmlNode node in root.ChildNodes)
					{
						XmlElement diagram = node as XmlElement;
						if (diagram == null || diagram.Name != "Diagram")
							continue;
						DiagramPage page = new DiagramPage();
						page.LoadFromXml(document, diagram);
						pages.Add(page);
					}
				}
				else if (root != null && root.Name == "Diagram")
				{
					DiagramPage page = new DiagramPage();
					page.LoadFromXml(document, root);
					pages.Add(page);
				}
				else
				{
					throw new InvalidOperationException("Unrecognizable root element.");
				}
				dirty = false;
			}
			finally
			{
				loading = false;
			}
		}

		#endregion

		#region Strings

		/// <summary>
		/// Saves the document to an XML string.
		/// </summary>
		public string SaveToString()
		{
			return SaveToString(SaveToStringFormat.Xml);
		}

		/// <summary>
		/// Saves the document to a string, as XML text or as the Base64 form of the XML.
		/// </summary>
		public string SaveToString(SaveToStringFormat format)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document);
			if (format == SaveToStringFormat.Base64)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					document.Save(stream);
					return Convert.ToBase64String(stream.ToArray());
				}
			}
			return document.OuterXml;
		}

		/// <summary>
		/// Loads the document from a string SaveToString returned: text starting with '&lt;' is
		/// read as XML, anything else as Base64.
		/// </summary>
		public void LoadFromString(string str)
		{
			XmlDocument document = new XmlDocument();
			if (str.StartsWith("<"))
				document.LoadXml(str);
			else
				using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(str)))
					document.Load(stream);
			LoadFromXml(document);
		}

		#endregion

#if MAUI
		#region JSON

		// Written for 064's TabbedDiagramView (the ASP.NET Core MVC view), which sends the
		// document to its client and reads it back from the post in one object with its own
		// settings: the pages stand in a "pages" array, each saved through its diagram's JSON with
		// a context of its own (its items' ids and tag handlers are the page's), as they are read.

		/// <summary>
		/// Adds the pages to a JSON object as a "pages" array, each page's diagram with its title,
		/// in the context's format.
		/// </summary>
		public void SaveToJsonObject(JsonObject obj, JsonPersistContext context)
		{
			ArrayList pageArr = new ArrayList();
			foreach (DiagramPage page in pages)
			{
				JsonObject pageObj = new JsonObject();
				page.SaveToJson(pageObj, new JsonPersistContext(page, context.FileVersion));
				pageObj.Add("title", page.Title);
				pageArr.Add(pageObj);
			}
			obj.Add("pages", new JsonValue(pageArr));
		}

		/// <summary>
		/// Replaces the pages by those of the "pages" array SaveToJsonObject wrote; each page is
		/// read with a context of its own, which creates its items.
		/// </summary>
		public void LoadFromJsonObject(JsonObject obj)
		{
			loading = true;
			try
			{
				pages.Clear();
				if (obj.GetValue("pages") != null)
				{
					foreach (JsonObject pageObj in obj["pages"].ToArrayList())
					{
						DiagramPage page = new DiagramPage();
						page.LoadFromJson(pageObj, new JsonPersistContext(page, JsonPersistContext.LatestFormat));
						page.Title = (string)pageObj.GetValue("title");
						pages.Add(page);
					}
				}
				dirty = false;
			}
			finally
			{
				loading = false;
			}
		}

		#endregion
#endif

		#region Pages

		private void OnPagesChanged(object sender, NotifyCollectionChangedEventArgs<DiagramPage> e)
		{
			dirty = true;
		}

		/// <summary>
		/// Returns the first page with the specified title, or null.
		/// </summary>
		public DiagramPage FindPage(string title, StringComparison comparison)
		{
			foreach (DiagramPage page in pages)
				if (string.Compare(page.Title, title, comparison) == 0)
					return page;
			return null;
		}

		/// <summary>
		/// Gets or sets the collection of pages.
		/// </summary>
		public ObservableCollection<DiagramPage> Pages
		{
			get { return pages; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				// Detaching from the old collection first keeps its later changes from marking
				// this document dirty.
				if (pages != null)
					pages.CollectionChanged -= OnPagesChanged;
				pages = value;
				pages.CollectionChanged += OnPagesChanged;
			}
		}

		/// <summary>
		/// Gets whether the document or any of its pages changed since it was loaded or saved.
		/// </summary>
		public bool Dirty
		{
			get
			{
				if (dirty)
					return true;
				foreach (DiagramPage page in pages)
					if (page.Dirty)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Gets whether the document is being loaded.
		/// </summary>
		public bool IsLoading
		{
			get { return loading; }
		}

		#endregion
	}
}
