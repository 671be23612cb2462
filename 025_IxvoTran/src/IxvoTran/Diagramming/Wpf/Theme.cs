using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using IxvoTran.Json.Wpf;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A collection of styles for various item types.
	/// </summary>
	/// <remarks>
    /// Styles for base classes will be applied to item classes, 
    /// derived from them, unless they have their own style. Registering
    /// custom styles for any of the item classes will override styles, defined
    /// for their base classes. Styles can be saved/loaded along with a diagram 
    /// or standalone. Items, serialized with a style also persist the style themselves.
	/// </remarks>
	public class Theme
	{
        /// <summary>
		/// Occurs when a style is registered or unregistered.
		/// </summary>
		internal event EventHandler<StyleChangedEventArgs> Changed;

        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class.
        /// </summary>
        public Theme()
        {
            // Keyed by exact item type. GetStyle matches only that key, and lookup through base
            // classes is done by EnumerateInheritedStyles.
            styles = new Dictionary<Type, Style>();
        }

        /// <summary>
        /// Saves the theme in an XML file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void SaveToXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            WriteXml(doc);
            doc.Save(fileName);
        }

        /// <summary>
        /// Saves the theme into an XML string.
        /// </summary>
        /// <returns>A string with the theme XML content.</returns>
        public string SaveToString()
        {
            XmlDocument doc = new XmlDocument();
            WriteXml(doc);
            return doc.OuterXml;
        }

        internal void WriteXml(XmlDocument doc)
        {
            // The declaration is appended first so it precedes the root element, as XML requires.
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);

            XmlPersistContext context = new XmlPersistContext(null, doc, current_export_version);
            context.InplaceResources = true;

            // ReadXml looks for this root name and its version attribute, so both must stay in
            // step with it.
            XmlElement xmlDiagram = doc.CreateElement("mfdiagram");
            xmlDiagram.SetAttribute("version", Converter.FromInt32(current_export_version));
            doc.AppendChild(xmlDiagram);

            context.InplaceResources = true;
            WriteStyles(xmlDiagram, context);
        }

        internal void WriteStyles(XmlElement xmlDiagram, XmlPersistContext context)
        {
            // Every key must be registered in Diagram.TypeTable. One missing type throws here, and
            // SaveToXml then never reaches doc.Save, so no file is written.
            foreach (Type t in styles.Keys)
            {
                Style style = styles[t];

                ClassRegistration sampleItem = Diagram.TypeTable[t] as ClassRegistration;

                if (sampleItem == null)
                {
                    throw new InvalidOperationException(
                        t + " is not registered with TypeTable");
                }

                XmlElement xmlStyle = context.AddChildElement("style", xmlDiagram);
                // ClassId is written so that ReadStyles can map it back to a type through
                // Diagram.ClsidTable.
                xmlStyle.SetAttribute("Id", sampleItem.ClassId);

                context.WriteStyle(t, xmlStyle, style);
            }
        }

        /// <summary>
        /// Loads a theme from an XML file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
		public void LoadFromXml(string fileName)
		{
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            ReadXml(doc);
		}

        /// <summary>
        /// Loads a theme from an XML string.
        /// </summary>
        /// <param name="xml">A valid theme XML string.</param>
        /// <exception cref="T:System.Xml.XmlException">The XML specified is not well formed.</exception>
        public void LoadFromString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            ReadXml(doc);
        }

        internal void ReadXml(XmlDocument doc)
        {
            // The root must be named mfdiagram. Otherwise this is null and the next line throws
            // NullReferenceException.
            XmlElement xmlDiagram = doc.SelectSingleNode("mfdiagram") as XmlElement;

            // A theme without a version attribute is read as the current export version, 1.
            int version = current_export_version;
            if (xmlDiagram.HasAttribute("version"))
                version = Converter.ToInt32(xmlDiagram.GetAttribute("version"));

            XmlPersistContext context = new XmlPersistContext(null, doc, version);
            context.InplaceResources = true;

            ReadStyles(xmlDiagram, context);
        }

        internal void ReadStyles(XmlElement xmlDiagram, XmlPersistContext context)
        {
            // Styles are cleared and filled directly, so unlike the JSON path no Changed event
            // fires for loaded or dropped styles. If reading fails part way, the theme keeps only
            // the styles read so far.
            styles.Clear();

            // A comment or other non-element child is skipped.
            foreach (XmlNode node in xmlDiagram.ChildNodes)
            {
                XmlElement xmlStyle = node as XmlElement;
                if (xmlStyle == null)
                    continue;

                string clsid = xmlStyle.GetAttribute("Id");
                ClassRegistration sampleItem = Diagram.ClsidTable[clsid] as ClassRegistration;

                // Class ids not found in ClsidTable are skipped without error.
                if (sampleItem != null)
                {
                    Type t = sampleItem.ClassType;
                    Style style = context.ReadStyle(t, xmlStyle);

                    styles[t] = style;
                }
            }
        }

        /// <summary>
        /// Only these eleven types are written, under fixed keys that ReadJsonStyles expects.
        /// Styles registered for any other type are not saved to JSON.
        /// </summary>
        internal void WriteJsonStyles(IxvoTran.Json.Wpf.JsonObject parent, JsonPersistContext context)
        {
            parent.Add("diagramStyle", context.WriteStyle(GetStyle(typeof(Diagram))));
            parent.Add("linkStyle", context.WriteStyle(GetStyle(typeof(DiagramLink))));
            parent.Add("itemStyle", context.WriteStyle(GetStyle(typeof(DiagramNode))));
            parent.Add("shapeStyle", context.WriteStyle(GetStyle(typeof(ShapeNode))));
            parent.Add("tableStyle", context.WriteStyle(GetStyle(typeof(TableNode))));
            parent.Add("containerStyle", context.WriteStyle(GetStyle(typeof(ContainerNode))));
            parent.Add("freeFormStyle", context.WriteStyle(GetStyle(typeof(FreeFormNode))));
            parent.Add("svgStyle", context.WriteStyle(GetStyle(typeof(SvgNode))));
            parent.Add("treeStyle", context.WriteStyle(GetStyle(typeof(TreeViewNode))));
            parent.Add("barcodeStyle", context.WriteStyle(GetStyle(typeof(BarcodeNode))));
            parent.Add("visioStyle", context.WriteStyle(GetStyle(typeof(VisioNode))));
        }

        internal void ReadJsonStyles(IxvoTran.Json.Wpf.JsonObject root, JsonPersistContext context)
        {
            // Cleared without events. Each style found below goes through RegisterStyle, so
            // Changed fires once per key with a null old style.
            styles.Clear();

            if (root.GetValue("diagramStyle") != null)
            {
                Style style = context.ReadStyle(root["diagramStyle"], typeof(Diagram));
                RegisterStyle(typeof(Diagram), style);
            }

            if (root.GetValue("linkStyle") != null)
            {
                Style style = context.ReadStyle(root["linkStyle"], typeof(DiagramLink));
                RegisterStyle(typeof(DiagramLink), style);
            }

            if (root.GetValue("itemStyle") != null)
            {
                Style style = context.ReadStyle(root["itemStyle"], typeof(DiagramNode));
                RegisterStyle(typeof(DiagramNode), style);
            }

            if (root.GetValue("shapeStyle") != null)
            {
                Style style = context.ReadStyle(root["shapeStyle"], typeof(ShapeNode));
                RegisterStyle(typeof(ShapeNode), style);
            }

            if (root.GetValue("tableStyle") != null)
            {
                Style style = context.ReadStyle(root["tableStyle"], typeof(TableNode));
                RegisterStyle(typeof(TableNode), style);
            }

            if (root.GetValue("containerStyle") != null)
            {
                Style style = context.ReadStyle(root["containerStyle"], typeof(ContainerNode));
                RegisterStyle(typeof(ContainerNode), style);
            }

            if (root.GetValue("freeFormStyle") != null)
            {
                Style style = context.ReadStyle(root["freeFormStyle"], typeof(FreeFormNode));
                RegisterStyle(typeof(FreeFormNode), style);
            }

            if (root.GetValue("svgStyle") != null)
            {
                Style style = context.ReadStyle(root["svgStyle"], typeof(SvgNode));
                RegisterStyle(typeof(SvgNode), style);
            }

            if (root.GetValue("treeStyle") != null)
            {
                Style style = context.ReadStyle(root["treeStyle"], typeof(TreeViewNode));
                RegisterStyle(typeof(TreeViewNode), style);
            }

            if (root.GetValue("barcodeStyle") != null)
            {
                Style style = context.ReadStyle(root["barcodeStyle"], typeof(BarcodeNode));
                RegisterStyle(typeof(BarcodeNode), style);
            }

            if (root.GetValue("visioStyle") != null)
            {
                Style style = context.ReadStyle(root["visioStyle"], typeof(VisioNode));
                RegisterStyle(typeof(VisioNode), style);
            }
        }
		
		/// <summary>
		/// Registers a custom style to be applied to any new item of the 
		/// specified type, or derived from it.
		/// </summary>
		/// <param name="type">The type of the items.</param>
		/// <param name="style">The new style.</param>
		public void RegisterStyle(Type type, Style style)
		{
            if (type == null)
                throw new ArgumentNullException("type");

            if (style == null)
                throw new ArgumentNullException("style");

            Style prev = null;
            // Stays null when the type had no style, and the event then reports a null OldStyle.
            styles.TryGetValue(type, out prev);

            // Changed fires even when the same style instance is registered again.
            styles[type] = style;
            OnChanged(new StyleChangedEventArgs(type, prev, style));
		}
		
		/// <summary>
		/// Unregisters a style. Default styling will be used for items of the specified type.
		/// </summary>
		/// <param name="type">The type of the items, affected by the style.</param>
		public void UnregisterStyle(Type type)
		{
            if (type == null)
                throw new ArgumentNullException("type");

            // Read before removal so the event can report it. An unregistered type still raises
            // Changed, with both styles null.
            Style style = GetStyle(type);
            styles.Remove(type);
            OnChanged(new StyleChangedEventArgs(type, style, null));
		}

        /// <summary>
        /// Returns the live dictionary, not a copy. Changes made through it raise no Changed event.
        /// </summary>
        internal IDictionary<Type, Style> GetStyleMap()
        {
            return styles;
        }
		
		/// <summary>
		/// Retrieves a style previously registered for the specified type.
		/// </summary>
		/// <param name="type">The type of the items.</param>
		/// <returns>The registered style, or null if no such style exists.</returns>
		public Style GetStyle(Type type)
		{
            Style style = null;
            if (styles.TryGetValue(type, out style))
                return style;

			return null;
		}

        /// <summary>
        /// Yields the type's own style first, then each base class's up to object, skipping types
        /// without one. Evaluation is lazy, so it reflects registrations at enumeration time.
        /// </summary>
        internal IEnumerable<Style> EnumerateInheritedStyles(Type type)
        {
            while (type != null)
            {
                Style style = GetStyle(type);
                if (style != null)
                    yield return style;

                type = type.BaseType;
            }
        }

        internal virtual void OnChanged(StyleChangedEventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// Written as the version attribute, and used when a loaded theme has none.
        /// </summary>
        const int current_export_version = 1;
        Dictionary<Type, Style> styles;
    }
}
