using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

using IxvoTran.Json;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming
{
	/// <summary>
    /// Represents a collection of styles for diagram elements.
    /// </summary>
    public class Theme
    {
		EventHandler<ThemeChangedEventArgs> changed = null;
		private const int CurrentVersion = 1;

		public Theme()
		{
			styles = new Dictionary<System.Type, Style>();
		}

		/// <summary>
		/// Saves the theme's contents in XML format.
		/// </summary>
		/// <param name="fileName">Name of file in which theme's data will be saved.</param>
		public void SaveToXml(string fileName)
		{
			var doc = new XmlDocument();
			BuildXmlDocument(doc);
			doc.Save(fileName);
		}

		/// <summary>
		/// Returns the theme XML string.
		/// </summary>
		/// <returns>An XML string representing this theme's data.</returns>
		public string SaveToString()
		{
			var doc = new XmlDocument();
			BuildXmlDocument(doc);
			return doc.OuterXml;
		}

		internal void BuildXmlDocument(XmlDocument doc)
		{
			// The declaration has to be appended before the root element, because an XML
			// declaration may only come first in the document.
			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
			doc.AppendChild(xmldecl);

			// Resources are written in place, so the XML stands alone without a separate resource
			// section.
			var context = new XmlPersistContext(null, doc, CurrentVersion);
			context.InplaceResources = true;
			context.TypeMap = Style.TypeMap;

			var theme = doc.CreateElement("Theme");
			theme.SetAttribute("Version", Converter.FromInt32(CurrentVersion));
			doc.AppendChild(theme);

			WriteStyleElements(theme, context);
		}

		/// <summary>
		/// Each type must be present in Diagram.TypeTable; otherwise writing stops with an
		/// exception partway through, and the container keeps the elements already added.
		/// </summary>
		internal void WriteStyleElements(XmlElement container, XmlPersistContext context)
		{
			foreach(System.Type type in styles.Keys)
			{
				var style = styles[type];

				var registeredType = Diagram.TypeTable[type] as ClassDescriptor;
				if (registeredType == null)
					throw new InvalidOperationException(type + " is not registered as a diagram element.");

				XmlElement styleNode = context.AddChildElement("ElementStyle", container);
				styleNode.SetAttribute("ClsId", registeredType.ClassId);
				context.WriteStyle(styleNode, style);
			}
		}

		/// <summary>
		/// Loads theme styles from an XML file.
		/// </summary>
		/// <param name="fileName">Name of file that contains XML data for style loading</param>
		public void LoadFromXml(string fileName)
		{
			var document = new XmlDocument();
			document.Load(fileName);
			ReadXmlDocument(document);
		}

		/// <summary>
		/// Loads theme styles from an XML string.
		/// </summary>
		/// <param name="xml">String that contains XML data representing the theme.</param>
		public void LoadFromString(string xml)
		{
			var document = new XmlDocument();
			document.LoadXml(xml);
			ReadXmlDocument(document);
		}


		/// <summary>
		/// The root must be a Theme element. A missing Version attribute is read as CurrentVersion,
		/// so older files without it load under the current format.
		/// </summary>
		internal void ReadXmlDocument(XmlDocument document)
		{
			var theme = document.SelectSingleNode("/Theme") as XmlElement;
			if (theme == null)
				throw new FileLoadException();

			int version = CurrentVersion;
			if (theme.HasAttribute("Version"))
				version = Converter.ToInt32(theme.GetAttribute("Version"));

			var context = new XmlPersistContext(null, document, version);
			context.InplaceResources = true;
			context.TypeMap = Style.TypeMap;

			ReadStyleElements(theme, context);
		}

		/// <summary>
		/// Replaces the whole style set: every old style is unsubscribed before the clear, so
		/// discarded styles no longer raise theme changes. Children whose ClsId is not in the class
		/// table are skipped silently, and no Changed event is raised for the reload.
		/// </summary>
		internal void ReadStyleElements(XmlElement node, XmlPersistContext context)
		{
			foreach (var style in styles.Values)
				style.PropertyChanged -= OnStylePropertyChanged;

			styles.Clear();

			foreach (XmlNode childNode in node.ChildNodes)
			{
				var child = childNode as XmlElement;
				if (child == null)
					continue;
				string clsid = child.GetAttribute("ClsId");
				var type = Diagram.ClsidTable[clsid] as ClassDescriptor;
				if (type != null)
				{
					var targetClass = type.ClassType;
					var style = context.LoadStyle(child);
					style.PropertyChanged += OnStylePropertyChanged;
					styles[targetClass] = style;
				}
			}
		}

		/// <summary>
		/// Writes all twelve keys every time; for a type with no registered style GetStyle returns
		/// null and that null is passed to WriteStyle.
		/// </summary>
		internal void WriteJsonStyles(JsonObject theme, JsonPersistContext context)
		{
			theme.Add("Diagram", context.WriteStyle(GetStyle(typeof(Diagram))));
			theme.Add("DiagramLink", context.WriteStyle(GetStyle(typeof(DiagramLink))));
			theme.Add("DiagramNode", context.WriteStyle(GetStyle(typeof(DiagramNode))));
			theme.Add("ShapeNode", context.WriteStyle(GetStyle(typeof(ShapeNode))));
			theme.Add("TableNode", context.WriteStyle(GetStyle(typeof(TableNode))));
			theme.Add("ContainerNode", context.WriteStyle(GetStyle(typeof(ContainerNode))));
			theme.Add("FreeformNode", context.WriteStyle(GetStyle(typeof(FreeFormNode))));
#if !MAUI
			theme.Add("SvgNode", context.WriteStyle(GetStyle(typeof(SvgNode))));
#endif
			theme.Add("TreeViewNode", context.WriteStyle(GetStyle(typeof(TreeViewNode))));
			theme.Add("CompositeNode", context.WriteStyle(GetStyle(typeof(CompositeNode))));
			theme.Add("BarcodeNode", context.WriteStyle(GetStyle(typeof(BarcodeNode))));
#if !MAUI
			theme.Add("VisioNode", context.WriteStyle(GetStyle(typeof(VisioNode))));
#endif
		}

		/// <summary>
		/// Rebuilds the set from JSON. Old styles are unsubscribed and cleared first; each key that
		/// is present then goes through RegisterStyle, so one Changed event fires per loaded style,
		/// while keys that are absent leave that type without a style.
		/// </summary>
		internal void ReadJsonStyles(JsonObject theme, JsonPersistContext context)
		{
			foreach (var style in styles.Values)
				style.PropertyChanged -= OnStylePropertyChanged;

			styles.Clear();

			if (theme.GetValue("Diagram") != null)
			{
				var style = new DiagramStyle();
				style.LoadFromJson((JsonObject)theme["Diagram"], context);
				RegisterStyle(typeof(Diagram), style);
			}
			if (theme.GetValue("DiagramLink") != null)
			{
				var style = new DiagramLinkStyle();
				style.LoadFromJson((JsonObject)theme["DiagramLink"], context);
				RegisterStyle(typeof(DiagramLink), style);
			}
			// The "DiagramNode" key is read into a ShapeNodeStyle, so the base node type gets the
			// shape node style class.
			if (theme.GetValue("DiagramNode") != null)
			{
				var style = new ShapeNodeStyle();
				context.ReadStyle(theme["DiagramNode"], style);
				RegisterStyle(typeof(DiagramNode), style);
			}
			if (theme.GetValue("ShapeNode") != null)
			{
				var style = new ShapeNodeStyle();
				context.ReadStyle(theme["ShapeNode"], style);
				RegisterStyle(typeof(ShapeNode), style);
			}
			if (theme.GetValue("TableNode") != null)
			{
				var style = new TableNodeStyle();
				context.ReadStyle(theme["TableNode"], style);
				RegisterStyle(typeof(TableNode), style);
			}
			if (theme.GetValue("ContainerNode") != null)
			{
				var style = new ContainerNodeStyle();
				context.ReadStyle(theme["ContainerNode"], style);
				RegisterStyle(typeof(ContainerNode), style);
			}
			if (theme.GetValue("FreeformNode") != null)
			{
				var style = new FreeFormNodeStyle();
				context.ReadStyle(theme["FreeformNode"], style);
				RegisterStyle(typeof(FreeFormNode), style);
			}
#if !MAUI
			if (theme.GetValue("SvgNode") != null)
			{
				var style = new SvgNodeStyle();
				context.ReadStyle(theme["SvgNode"], style);
				RegisterStyle(typeof(SvgNode), style);
			}
#endif
			if (theme.GetValue("TreeViewNode") != null)
			{
				var style = new TreeViewNodeStyle();
				context.ReadStyle(theme["TreeViewNode"], style);
				RegisterStyle(typeof(TreeViewNode), style);
			}
			if (theme.GetValue("CompositeNode") != null)
			{
				var style = new CompositeNodeStyle();
				context.ReadStyle(theme["CompositeNode"], style);
				RegisterStyle(typeof(CompositeNode), style);
			}
			if (theme.GetValue("BarcodeNode") != null)
			{
				var style = new BarcodeNodeStyle();
				context.ReadStyle(theme["BarcodeNode"], style);
				RegisterStyle(typeof(BarcodeNode), style);
			}
#if !MAUI
			if (theme.GetValue("VisioNode") != null)
			{
				var style = new VisioNodeStyle();
				context.ReadStyle(theme["VisioNode"], style);
				RegisterStyle(typeof(VisioNode), style);
			}
#endif
		}

		Dictionary<System.Type, Style> styles;

		/// <summary>
		/// Registers a style to be associated and automatically
		/// applied to all the elements of a given type.
		/// </summary>
		public void RegisterStyle(System.Type type, Style style)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			if (style == null)
				throw new ArgumentNullException("style");

			Style oldStyle = null;
			if (styles.TryGetValue(type, out oldStyle))
				oldStyle.PropertyChanged -= OnStylePropertyChanged;

			styles[type] = style;
			style.PropertyChanged += OnStylePropertyChanged;
			OnChanged(new ThemeChangedEventArgs(type, oldStyle, style));
		}

		/// <summary>
		/// Unregisters a style previously associated with a type of elements.
		/// </summary>
		/// <param name="type">Type of DiagramItem</param>
		public void UnregisterStyle(System.Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			Style style = GetStyle(type);
			if (style != null)
				style.PropertyChanged -= OnStylePropertyChanged;

			styles.Remove(type);
			OnChanged(new ThemeChangedEventArgs(type, style, null));
		}

		/// <summary>
		/// Gets the registered style for a given type of diagram elements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style GetStyle(System.Type type)
		{
			Style style = null;

			if (styles.TryGetValue(type, out style))
				return style;

			return null;
		}

		/// <summary>
		/// Enumerates the styles registered for the specified type and its base types.
		/// </summary>
		internal IEnumerable<Style> EnumerateStyleHierarchy(System.Type type)
		{
			while (type != null)
			{
				var style = GetStyle(type);
				if (style != null)
					yield return style;
				type = type.BaseType;
			}
		}

		/// <summary>
		/// Finds which type owns the edited style by a linear search over the set. If the sender is
		/// not registered, the event still fires with a null Type. When one style object is
		/// registered for several types, only the first match found is reported.
		/// </summary>
		private void OnStylePropertyChanged(object sender, StylePropertyChangedEventArgs e)
		{
			var changedStyle = sender as Style;
			System.Type changedType = null;

			foreach (var style in styles)
			{
				if (style.Value == changedStyle)
				{
					changedType = style.Key;
					break;
				}
			}

			// OldStyle and NewStyle are the same object here; the property and its old and new
			// values tell listeners what changed.
			OnChanged(new ThemeChangedEventArgs(changedType, changedStyle, e.Property, e.OldValue, e.NewValue));
		}

		internal event EventHandler<ThemeChangedEventArgs> Changed
		{
			add { changed += value; }
			remove { changed -= value; }
		}

		internal virtual void OnChanged(ThemeChangedEventArgs args)
		{
			if (changed != null)
				changed(this, args);
		}
    }
}

internal class ThemeChangedEventArgs : EventArgs
{
	public ThemeChangedEventArgs(System.Type type, Style oldStyle, Style newStyle)
	{
		this.type = type;
		this.oldStyle = oldStyle;
		this.newStyle = newStyle;
	}

	public ThemeChangedEventArgs(System.Type type, Style style, object property, object oldValue, object newValue)
	{
		this.type = type;
		this.oldStyle = style;
		this.newStyle = style;
		this.property = property;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public System.Type Type
	{
		get { return type; }
	}
	System.Type type;

	public Style OldStyle
	{
		get { return oldStyle; }
	}
	Style oldStyle;

	public Style NewStyle
	{
		get { return newStyle; }
	}
	Style newStyle;

	public object Property
	{
		get { return property; }
	}
	object property;

	public object OldValue
	{
		get { return oldValue; }
	}
	object oldValue;

	public object NewValue
	{
		get { return newValue; }
	}
	object newValue;		
}
