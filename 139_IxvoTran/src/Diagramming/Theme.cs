using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.IO;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Xml;

using System.IO.IsolatedStorage;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Contatins a collection of styles used by diagram items.
	/// </summary>
	public class Theme  
	{
		#region Fields

		/// <summary>
		/// Written as the root Version attribute, and used on load when that attribute is missing.
		/// </summary>
		private const int FileFormat = 1;
		/// <summary>
		/// Holds one style per exact type. Lookups through base types go through GetStyles(Type).
		/// </summary>
		private Dictionary<Type, Style> styles;
		#endregion

		#region Constructor

		public Theme()
		{
			this.styles = new Dictionary<Type, Style>();
		}
		#endregion
		
		#region Persistance

		/// <summary>
		/// Saves the theme in an XML file.
		/// </summary>
		/// <param name="fileName">The name of the output file</param>
		public void SaveToXml(string fileName)
		{
			// The file lives in the application's isolated storage, and CreateFile replaces any
			// existing file of that name.
			using (IsolatedStorageFile store =
				IsolatedStorageFile.GetUserStoreForApplication())
			{
				using (IsolatedStorageFileStream stream =
					store.CreateFile(fileName))
				{
					XDocument document = new XDocument();
					SaveToXml(document);
					document.Save(stream);
				}
			}
		}

		/// <summary>
		/// Saves the theme in an XML data stream.
		/// </summary>
		/// <param name="stream">The output data stream</param>
		public void SaveToXml(Stream stream)
		{
			XDocument document = new XDocument();
			SaveToXml(document);
			// The writer is flushed but not closed, so the caller's stream stays open.
			XmlWriter writer = XmlWriter.Create(stream);
			document.Save(writer);
			writer.Flush();
		}

		/// <summary>
		/// Saves the theme in an XML document and returns the
		/// resulting string.
		/// </summary>
		public string SaveToString()
		{
			XDocument document = new XDocument();
			SaveToXml(document);
			// A StringWriter is UTF-16, so the returned text declares utf-16.
			System.IO.StringWriter output = new System.IO.StringWriter();
			document.Save(output);
			return output.ToString();
		}

		/// <summary>
		/// Saves the theme in XML document.
		/// </summary>
		/// <param name="document">Theme document</param>
		/// <remarks>
		/// Content of the document will be overwritten when the method is called.
		/// </remarks>
		internal void SaveToXml(XDocument document)
		{

            // The encoding and standalone values are left unset.
            XDeclaration declaration = new XDeclaration("1.0", null, null);
			document.Declaration = declaration;
			XmlPersistContext context = new XmlPersistContext(
				null, document, FileFormat);
			context.InplaceResources = true;
			XElement root = new XElement("Theme");
			root.SetAttribute("Version", Converter.FromInt32(FileFormat));
			document.Add(root);
			context.InplaceResources = true;
			SaveToXml(root, context);
		}

		/// <summary>
		/// Saves the theme in the specified XML element residing in a document.
		/// </summary>
		/// <param name="element">An element in which styles will be serialized.</param>
		/// <param name="context">An object that provides context for serialization of a theme.</param>
		/// <remarks>
		/// All existing content of the element will be replaced by theme elements.
		/// </remarks>
		internal void SaveToXml(XElement element, XmlPersistContext context)
		{
			// Each style becomes a Style child keyed by the class id. An unregistered type throws,
			// and the Style elements written before it stay in the element.
			foreach (Type classType in this.styles.Keys)
			{
				Style style = this.styles[classType];
				ClassDescriptor classDesc = Diagram.TypeTable[classType];
				if (classDesc == null)
				{
					throw new InvalidOperationException(
						classType.ToString() +
						" is not registered for serialization. " +
						"Use Diagram.RegisterClass to do that."
						);
				}

				XElement styleElem = context.AddChildElement("Style", element);
				styleElem.SetAttribute("TargetType", classDesc.ClassId);
				context.WriteStyleContent(classType, styleElem, style);
			}
		}

		/// <summary>
		/// Loads a theme from an xml file.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			using (IsolatedStorageFile store =
				IsolatedStorageFile.GetUserStoreForApplication())
			{
				// Isolated storage is searched first. If the file is not there, the name goes
				// straight to XDocument.Load.
				if (store.FileExists(fileName))
				{
					using (IsolatedStorageFileStream stream =
						new IsolatedStorageFileStream(
							fileName, FileMode.Open, store))
					{
						LoadFromXml(stream);
					}

					// Returning here keeps the file from loading a second time through
					// XDocument.Load.
					return;
				}
			}

            XDocument document = XDocument.Load(fileName);
            LoadFromXml(document);
		}
        
        /// <summary>
		/// Loads a theme from an xml data stream.
		/// </summary>
		/// <param name="stream">Theme data stream</param>
		public void LoadFromXml(Stream stream)
		{
			XDocument document = XDocument.Load(XmlReader.Create(stream));
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads a theme from a string that encodes the theme information in xml format.
		/// </summary>
		/// <param name="xml">An xml string that encodes theme information.</param>
		public void LoadFromString(string xml)
		{
            XDocument document;
            using (StringReader reader = new StringReader(xml))
			{
				document = XDocument.Load(reader);
			}

			LoadFromXml(document);
		}

		/// <summary>
		/// Loads theme from XML document.
		/// </summary>
		/// <param name="document">Theme document</param>
		internal void LoadFromXml(XDocument document)
		{
            XElement root = document.SelectSingleNode("Theme");

			// Documents without a Version attribute are read as the current format.
			int version = FileFormat;

			if (root.HasAttribute("Version"))
				version = Converter.ToInt32(root.GetAttribute("Version"));

			XmlPersistContext context = new XmlPersistContext(null, document, version);
			context.InplaceResources = true;
			LoadFromXml(root, context);
		}

		/// <summary>
		/// Loads a theme from specified xml element.
		/// </summary>
		/// <param name="element">An element that encodes the theme information in form of child elements.</param>
		/// <param name="context">An object that provides context for serialization of a theme.</param>
		internal void LoadFromXml(XElement element, XmlPersistContext context)
		{
            // Loading replaces the whole theme rather than merging into it. Styles are assigned
            // directly, so Changed is never raised by a load.
            styles.Clear();

            // Every child element is read as a style, whatever its name.
            foreach (XElement styleElem in element.Elements())
			{
				string typeName =
					styleElem.GetAttribute("TargetType");
				ClassDescriptor classDesc =
					Diagram.ClsidTable[typeName];
				// Unknown class ids are skipped, so the remaining styles still load. If a
				// TargetType repeats, the last one wins.
				if (classDesc == null)
				{
					continue;
				}
				Type styleType = classDesc.ClassType;

				Style style = context.ReadStyleContent(styleType, styleElem);
				styles[styleType] = style;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Associates a style to be used by all instances of a specific class.
		/// </summary>
		/// <param name="type">A class that will be styled with specified style.</param>
		/// <param name="style">A Style object to be assigned to instances of the specified class.</param>
		public void RegisterStyle(Type type, Style style)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			if (style == null)
				throw new ArgumentNullException("style");

			// oldStyle stays null when the type had no style before.
			Style oldStyle = null;
			styles.TryGetValue(type, out oldStyle);

			// Replaces any existing style. Changed fires even when the same style is registered
			// again.
			styles[type] = style;
			OnChanged(new ThemeChangedEventArgs(type, oldStyle, style));
		}

		/// <summary>
		/// Removes a style of specified class from the theme.
		/// </summary>
		/// <param name="type">A class for which the corresponding style is removed.</param>
		public void UnregisterStyle(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			// Removing a type that has no style still raises Changed, with both styles null.
			Style oldStyle = this.GetStyle(type);
			styles.Remove(type);
			OnChanged(new ThemeChangedEventArgs(type, oldStyle, null));
		}

		/// <summary>
		/// Retrieves all the styles contained in a theme.
		/// </summary>
        internal IDictionary<Type, Style> GetStyles()
        {
            // Returns the live dictionary, so edits made through it raise no Changed event.
            return this.styles;
        }

		/// <summary>
		/// Returns the style that is registered for the provided type.
		/// </summary>
		/// <param name="type">Class which style is requested.</param>
		/// <returns>Returns an instance of the Style class, or null if no
		/// style is registered for the specified class.</returns>
		public Style GetStyle(Type type)
		{
			// A null type throws from the dictionary lookup.
			Style style = null;
			if (this.styles.TryGetValue(type, out style))
				return style;

			return null;
		}

		/// <summary>
		/// Retrieves the styles from the class hierarchy of the specified type.
		/// </summary>
		internal IEnumerable<Style> GetStyles(Type type)
		{
			Style style = null;
			// Walks from the given type up to the root and yields only the types that have a
			// style, most derived first. For B deriving from A, with styles for both, B's style
			// comes out before A's.
			while (type != null)
			{
				style = this.GetStyle(type);
				if (style != null)
					yield return style;

				type = type.GetBaseType();
			}
		}
		#endregion

		#region ThemeChanged

		internal virtual void OnChanged(ThemeChangedEventArgs e)
		{
			// Handlers run synchronously, inside RegisterStyle or UnregisterStyle.
			if (this.Changed != null)
				this.Changed(this, e);
		}

		internal event EventHandler<ThemeChangedEventArgs> Changed;
		#endregion
	}

	/// <summary>
	/// OldStyle is null for a first registration, and NewStyle is null after an unregister.
	/// </summary>
	class ThemeChangedEventArgs : EventArgs
	{
		#region Fields

		private Type type;
		private Style oldStyle;
		private Style newStyle;
		#endregion

		#region Constructor

		public ThemeChangedEventArgs(
			Type type, Style oldStyle, Style newStyle)
		{
			this.type = type;
			this.oldStyle = oldStyle;
			this.newStyle = newStyle;
		}
		#endregion

		#region Properties

		public Type Type
		{
			get { return type; }
		}

		public Style OldStyle
		{
			get { return oldStyle; }
		}

		public Style NewStyle
		{
			get { return newStyle; }
		}
		#endregion
	}
}
