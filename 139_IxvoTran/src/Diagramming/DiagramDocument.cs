using System;
using System.Windows;
using System.Xml.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Timer = System.Windows.Threading.DispatcherTimer;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a collection of pages.
	/// </summary>
	[System.Windows.Markup.ContentProperty("Pages")]
	public class DiagramDocument : DiagramBase
	{
		// Initializes a new instance of the DiagramDocument class
		public DiagramDocument()
		{
			Pages = new ObservableCollection<DiagramPage>();
		}

		#region XmlPersistenceSupport

		/// <summary>
		/// Persists a DiagramDocument object to an XML file.
		/// </summary>
		/// <param name="fileName">The specified file</param>
		public void SaveToXml(string fileName)
		{
			// support for isostores
			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				using (var sw = store.CreateFile(fileName))
				{
					XDocument document = new XDocument();
					SaveToXml(document);
					document.Save(sw);
				}
			}
		}

		/// <summary>
		/// Persists a DiagramDocument object to a designated Stream.
		/// </summary>
		/// <param name="s">The specified Stream.</param>
		public void SaveToXml(Stream s)
		{
			XDocument document = new XDocument();
			SaveToXml(document);
			// Flush without disposing leaves the caller's stream open and positioned after the
			// XML.
			XmlWriter xmlWriter = XmlWriter.Create(s);
			document.Save(xmlWriter);
			xmlWriter.Flush();
		}

		/// <summary>
		/// Populates specified XDocument with DiagramDocument's serialized data.
		/// </summary>
		/// <param name="document">The XDocument object that will contain the XML data.</param>
		public void SaveToXml(XDocument document)
		{
			XElement root = new XElement("DiagramDocument");
			document.Add(root);
			// Each page gets its own Diagram element tagged with the latest format version, so
			// pages load independently.
			foreach (DiagramPage page in pages)
			{
				XElement diagram = new XElement("Diagram");
				diagram.SetAttribute("Version", XmlPersistContext.LatestFormat.ToString());
				root.Add(diagram);
				page.SaveToXml(document, diagram);
			}
			// Only the document flag is cleared here; Dirty still reports true while any page
			// stays dirty.
			dirty = false;
		}

		/// <summary>
		/// Loads a DiagramDocument object from an XML file.
		/// </summary>
		/// <param name="fileName">The specified file</param>
		public void LoadFromXml(string fileName)
		{
			// support for isostores
			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				// Isolated storage is checked first; a name not found there is passed to
				// XDocument.Load as a path or URI.
				if (store.FileExists(fileName))
				{
					using (var sw = new IsolatedStorageFileStream(fileName, FileMode.Open, store))
					{
						LoadFromXml(sw);
					}
					return;
				}
			}

			XDocument document = XDocument.Load(fileName);
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads a DiagramDocument object from a designated Stream.
		/// </summary>
		/// <param name="stream">The specified Stream.</param>
		public void LoadFromXml(Stream stream)
		{
			XDocument document = XDocument.Load(XmlReader.Create(stream));
			LoadFromXml(document);
		}

		/// <summary>
		/// Restores the diagram with data stored in a XML document.
		/// </summary>
		/// <param name="document"> XML document that holds the serialized diagram data.</param>
		public void LoadFromXml(XDocument document)
		{
			loading = true;
			try
			{
				// Existing pages are removed before parsing, so a failed load leaves the document
				// empty or partly filled.
				foreach (DiagramPage existing in pages)
					existing.EventTarget = existing;
				pages.Clear();

				XElement root = document.Element("DiagramDocument");
				if (root != null)
				{
					IEnumerable<XElement> machines = root.SelectNodes("Diagram");
					foreach (XElement diagram in machines)
					{
						DiagramPage page = new DiagramPage();
						page.LoadFromXml(document, diagram);
						pages.Add(page);
					}
				}
				else
				{
					// A lone Diagram root is accepted and loaded as a single page.
					root = document.Element("Diagram"); // if not a DiagramDocument
					if (root == null) throw new Exception("Unrecognizable root element.");

					DiagramPage page = new DiagramPage();
					page.LoadFromXml(document, root);
					pages.Add(page);
				}
				dirty = false;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				// The loading flag is reset even when parsing throws, so IsLoading never stays set
				// after an exception.
				loading = false;
			}
		}

		#endregion

		#region Dehydration/Hydration support

		/// <summary>
		/// Persists the object to a string.
		/// </summary>
		/// <returns>
		/// The string gets created using the XML format.
		/// </returns>
		public string SaveToString()
		{
			return SaveToString(SaveToStringFormat.Xml, true);
		}

		/// <summary>
		/// Persists the object to a string.
		/// </summary>
		/// <param name="format">Determines if the string format will be Base64 or XML.</param>
		/// <param name="clearDirty">Determines if the dirty indicator will be cleared.</param>
		public string SaveToString(SaveToStringFormat format, bool clearDirty)
		{
			bool wasDirty = dirty;
			try
			{
				switch (format)
				{
					case SaveToStringFormat.Base64: return SaveToBase64String();
					case SaveToStringFormat.Xml: return SaveToPlainString();
					default: return "";
				}
			}
			finally
			{
				if (!clearDirty) dirty = wasDirty;
			}
		}

		private string SaveToBase64String()
		{
			using (MemoryStream s = new MemoryStream())
			{
				SaveToXml(s);
				s.Flush();

				byte[] inArray = s.ToArray();
				return Convert.ToBase64String(inArray);
			}
		}

		private string SaveToPlainString()
		{
			XDocument document = new XDocument();
			SaveToXml(document);

			StringWriter sw = new StringWriter();
			document.Save(sw);

			return sw.ToString();
		}

		/// <summary>
		/// Initializes the object with data contained in a string.
		/// </summary>
		/// <param name="str">String, which contains the object data.</param>
		public void LoadFromString(string str)
		{
			XDocument document;
			// Text starting with '<' is treated as XML and anything else as Base64, so leading
			// whitespace sends XML to the Base64 decoder.
			if (str.StartsWith("<"))
			{
				using (StringReader sr = new StringReader(str))
				{
					document = XDocument.Load(sr);
				}
			}
			else
			{
				byte[] outArray = Convert.FromBase64String(str);
				document = XDocument.Load(new MemoryStream(outArray));
			}
			LoadFromXml(document);
		}
		#endregion Dehydration/Hydration support

		#region Privates
		private void OnPagesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			dirty = true;
			DiagramPage page;

			// Added pages route events to this document; removed pages target themselves again.
			if (e.NewItems != null)
				foreach (object item in e.NewItems)
				{
					page = (DiagramPage)item;
					page.EventTarget = this;
				}

			if (e.OldItems != null)
				foreach (object item in e.OldItems)
				{
					page = (DiagramPage)item;
					page.EventTarget = page;
				}
		}

		private ObservableCollection<DiagramPage> pages;
		private bool loading, dirty;
		#endregion
		#region Public interface
		/// <summary>
		/// Searches the collection for a page with specified title.
		/// </summary>
		/// <param name="title">Title of the page.</param>
		/// <param name="comparison">Specifies how to compare titles - case sensitive or insensitive.</param>
		/// <returns>Returns a DiagramPage item if one has been found, null otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DiagramPage FindPage(string title, StringComparison comparison)
		{
			foreach (DiagramPage page in pages)
			{
				if (string.Compare(page.Title, title, comparison) == 0)
					return page;
			}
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
				// Detaching handlers from the old collection first keeps its later changes from
				// marking this document dirty.
				if (value == null)
					throw new ArgumentNullException("value");

				if (pages != null)
				{
					pages.CollectionChanged -= OnPagesChanged;
					foreach (DiagramPage page in pages)
						page.EventTarget = page;
				}

				pages = value;
				
				pages.CollectionChanged += OnPagesChanged;
				foreach (DiagramPage page in pages)
					page.EventTarget = this;
			}
		}

		internal bool Dirty
		{
			get
			{
				if (dirty) return true;
				foreach (DiagramPage page in pages)
				{
					if (page.Dirty) return true;
				}
				return false;
			}
		}

		internal bool IsLoading
		{
			get { return loading; }
		}
		#endregion
	}

	/// <summary>
	/// A null cursor here leaves the default arrow; several resize hints share SizeNS.
	/// </summary>
	class CursorHint
	{
		internal static Cursor Move = null;
		internal static Cursor Rotate = Cursors.Stylus;
		internal static Cursor HorizontalResize = Cursors.SizeWE;
		internal static Cursor VerticalResize = Cursors.SizeNS;
		internal static Cursor DiagonalResize = Cursors.SizeNS;
		internal static Cursor CounterDiagonalResize = Cursors.SizeNS;
		internal static Cursor DrawLink = Cursors.Hand;
		internal static Cursor Pointer = null;
		internal static Cursor AllowLink = null;
		internal static Cursor DisallowLink = Cursors.Wait;
		internal static Cursor Disallow = Cursors.Wait;
		internal static Cursor DontChange = null;
	}
}
