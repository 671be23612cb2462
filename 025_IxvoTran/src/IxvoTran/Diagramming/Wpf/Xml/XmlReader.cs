/*
 * Provides the entry points and reflection helpers for loading a diagram from XML held in a
 * string, stream, file or XmlReader. A string input may be Base64-encoded GZip data. The
 * constructor fills propertyMap, which renames element names from older documents to current
 * property names; some names map per owner type. ReadProperties walks the child elements at one
 * depth and maps each name through GetPropertyName. It then finds a writable property by
 * reflection and converts the element text by the property's type. Pens, anchor patterns, node
 * constraints and numeric or color arrays go to dedicated helpers.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

using IxvoTran.Diagramming.Wpf;
using System.Linq;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf.Xml
{
	/// <summary>
	/// Reads a diagram from XML format.
	/// </summary>
	[ComVisible(true)]
	internal class XmlReader
    {
		/// <summary>
		/// Constructs a new instance of XmlReader.
		/// </summary>
        /// <param name="diagram">Diagram to read into.</param>		
        public XmlReader(Diagram diagram)
		{
			// The diagram is also passed to GraphicsUnit.FromId when a font unit is converted.
			this.diagram = diagram;
            // Keys are element names from older documents. A string value is the new name for
            // every owner type. A Hashtable value maps an owner Type to its name and is resolved
            // by GetPropertyName. Hashtable.Add throws on a repeated key, so each old name may
            // appear only once.
            propertyMap = new Hashtable();
            Hashtable t = null;

            // retained for backward compatibility (pre-v1.5) reasons
            propertyMap.Add("ExpandBtnPos", "ExpandButtonPosition");
            propertyMap.Add("SelStyle", "HandlesStyle");
            propertyMap.Add("BoxSelStyle", "ShapeHandlesStyle");
            propertyMap.Add("TableSelStyle", "TableHandlesStyle");
            propertyMap.Add("MnpHandlesMask", "EnabledHandles");
            propertyMap.Add("CellBorders", "CellFrameStyle");
            propertyMap.Add("ArrowSelStyle", "LinkHandlesStyle");
            propertyMap.Add("TableRowsCount", "TableRowCount");
            propertyMap.Add("TableColumnsCount", "TableColumnCount");
            propertyMap.Add("ShapeRotation", "ShapeOrientation");
            propertyMap.Add("PrpStartOrientation", "CascadeOrientation");
            propertyMap.Add("PrpArrowStartOrnt", "LinkCascadeOrientation");
            propertyMap.Add("PrpHorzFirst", "CascadeStartHorizontalInternal");
            propertyMap.Add("ArrowsSplittable", "AllowSplitLinks");
            propertyMap.Add("Picture", "Image");
            propertyMap.Add("PicturePos", "ImageAlign");
            propertyMap.Add("RotateContents", "RotateImage");
            propertyMap.Add("ActiveMnpColor", "ActiveItemHandlesColor");
            propertyMap.Add("ArrowCrossings", "LinkCrossings");
            propertyMap.Add("DisabledMnpColor", "DisabledHandlesColor");
            propertyMap.Add("BkgrImagePos", "BackgroundImageAlign");
            propertyMap.Add("RoundedArrows", "RoundedLinks");
            propertyMap.Add("RoundedArrowsRadius", "RoundedLinksRadius");
            propertyMap.Add("SelMnpColor", "SelectedItemHandlesColor");
            propertyMap.Add("SelHandleSize", "AdjustmentHandlesSize");
            propertyMap.Add("AllowRefLinks", "AllowSelfLoops");
            propertyMap.Add("AllowUnanchoredArrows", "AllowUnanchoredLinks");
            propertyMap.Add("ArrowEndsMovable", "LinkEndsMovable");
            propertyMap.Add("AutoSizeDoc", "AutoResize");
            propertyMap.Add("RestrObjsToDoc", "RestrictItemsToBounds");
            propertyMap.Add("ArrowCustomDraw", "LinkCustomDraw");
            propertyMap.Add("ArrowIntermSize", "LinkIntermediateShapeSize");
            propertyMap.Add("ArrowsRetainForm", "LinksRetainForm");
            propertyMap.Add("ArrowSegments", "LinkSegments");
            propertyMap.Add("ArrowsSnapToBorders", "LinksSnapToBorders");
            propertyMap.Add("ArrowStyle", "LinkStyle");
            propertyMap.Add("ArrowText", "LinkText");
            propertyMap.Add("ArrowTextStyle", "LinkTextStyle");
            propertyMap.Add("BoxCustomDraw", "ShapeCustomDraw");
            propertyMap.Add("BoxesExpandable", "NodesExpandable");
            propertyMap.Add("BoxText", "ShapeText");
            propertyMap.Add("DynamicArrows", "DynamicLinks");
            propertyMap.Add("PolyTextLayout", "PolygonalTextLayout");
            propertyMap.Add("RouteArrows", "RouteLinks");
            propertyMap.Add("TableColWidth", "TableColumnWidth");
            propertyMap.Add("DocExtents", "Bounds");
            propertyMap.Add("AllowIncomingArrows", "AllowIncomingLinks");
            propertyMap.Add("AllowOutgoingArrows", "AllowOutgoingLinks");
            // For ArrowBase the new name depends on the owner: a Diagram gets LinkBaseShape and a
            // DiagramLink gets BaseShape. Any other owner keeps ArrowBase.
            t = new Hashtable();
            t.Add(typeof(Diagram), "LinkBaseShape");
            t.Add(typeof(DiagramLink), "BaseShape");
            propertyMap.Add("ArrowBase", t);
            t = new Hashtable();
            t.Add(typeof(Diagram), "LinkBaseShapeSize");
            t.Add(typeof(DiagramLink), "BaseShapeSize");
            propertyMap.Add("ArrowBaseSize", t);
            t = new Hashtable();
            t.Add(typeof(Diagram), "LinkHeadShape");
            t.Add(typeof(DiagramLink), "HeadShape");
            propertyMap.Add("ArrowHead", t);
            t = new Hashtable();
            t.Add(typeof(Diagram), "LinkHeadShapeSize");
            t.Add(typeof(DiagramLink), "HeadShapeSize");
            propertyMap.Add("ArrowHeadSize", t);
            // Both BoundingRect and DocExtents map to Bounds.
            propertyMap.Add("BoundingRect", "Bounds");
            propertyMap.Add("DestAnchor", "DestinationAnchor");
            t = new Hashtable();
            t.Add(typeof(Diagram), "LinkIntermediateShape");
            t.Add(typeof(DiagramLink), "IntermediateShape");
            propertyMap.Add("IntermArrowHead", t);
            propertyMap.Add("IntermHeadSize", "IntermediateShapeSize");
            propertyMap.Add("OrgnAnchor", "OriginAnchor");
            propertyMap.Add("CurrScrollRow", "CurrentRow");
        }

		/// <summary>
		/// These strings are indexed by the Type attribute of each constraint element in
		/// ReadNodeConstraints, so their order fixes what each stored index means. For example,
		/// Type 2 selects MinHeight. Each string must match a NodeConstraints property name.
		/// </summary>
		static string[] Constraints = {
			"MoveDirection",
			"MinWidth",
			"MinHeight",
			"MaxWidth",
			"MaxHeight",
			"KeepInsideParent",
			"KeepRatio"
		};

		/// <summary>
		/// Reads a diagram from string.
		/// </summary>
		/// <param name="diagram">String containing a diagram in XML format.</param>
		public void ReadFromString(string diagram)
		{
			// Text whose first character is not '<' is treated as Base64-encoded GZip data and
			// decompressed into the XML text. An empty string fails at this index check.
			if (diagram[0] != '<')
			{ // it appears to be compressed ...
				MemoryStream s = new MemoryStream(Convert.FromBase64String(diagram));
				using (StreamReader reader = new StreamReader(new GZipStream(s, CompressionMode.Decompress)))
					diagram = reader.ReadToEnd();
			}

			// StreamWriter encodes as UTF-8 by default. Flushing and rewinding to the start lets
			// the XML reader see the whole text from the first byte.
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(diagram);
			writer.Flush();
			stream.Seek(0, SeekOrigin.Begin);

			this.Read(stream);
		}

		/// <summary>
		/// Reads a diagram from stream.
		/// </summary>
		/// <param name="stream">Stream containing a diagram in XML format.</param>
		public void Read(Stream stream)
		{
			// WhitespaceHandling.None drops whitespace nodes. The helpers advance by fixed counts
			// of Read calls, so stray whitespace nodes would shift every count.
			XmlTextReader reader = new XmlTextReader(stream);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			this.Read(reader);
			reader.Close();
		}

		/// <summary>
		/// Reads a diagram from a file.
		/// </summary>
		/// <param name="fileName">File containing a diagram in XML format.</param>
		public void Read(string fileName)
		{
			// The finally block closes the file even when reading throws.
			Stream stream = File.OpenRead(fileName);
			try
			{
				this.Read(stream);
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// Reads a diagram from XML stream.
		/// </summary>
		/// <param name="reader">XML stream.</param>
		public void Read(System.Xml.XmlReader reader)
		{
            throw new InvalidOperationException("not ported to wpf");
        }

		/// <summary>
		/// Advances one node and throws with the caller's message when input has ended or the node
		/// type differs from the expected type.
		/// </summary>
		private void ReadMandatory(System.Xml.XmlReader reader, XmlNodeType expected, string exMessage)
		{
			if (!reader.Read())
				throw new Exception(exMessage);

			if (reader.NodeType != expected)
				throw new Exception(exMessage);
		}

		/// <summary>
		/// Like the overload above, but it checks the element name instead of the node type.
		/// </summary>
		private void ReadMandatory(System.Xml.XmlReader reader, string expected, string exMessage)
		{
			if (!reader.Read())
				throw new Exception(exMessage);

			if (reader.Name != expected)
				throw new Exception(exMessage);
		}

		private Font ReadFontElement(System.Xml.XmlReader reader)
		{
			GraphicsUnit unitDef = GraphicsUnit.Pixel;
			int parentDepth = reader.Depth;

			// Each pass reads a child start tag, its text and its end tag. Returning to the
			// parent's depth means the reader is on the closing tag.
			int depth;
			do
			{
				reader.Read();
				depth = reader.Depth;

				if (depth == parentDepth)
					break;

				string fontPropName = reader.Name;

				reader.Read();
				switch (fontPropName)
				{
					case "Name":
						string name = reader.Value;
						break;
					case "Size":
						float size = Converter.ToSingle(reader.Value);
						break;
					case "Unit":
						int gunit = Converter.ToInt32(reader.Value);
                        GraphicsUnit unit = GraphicsUnit.FromId( gunit, diagram );
						break;
					case "Bold":
						bool bo = Converter.ToBoolean(reader.Value.ToLower());
						break;
					case "Italic":
						bool i = Converter.ToBoolean(reader.Value.ToLower());
						break;
					case "Underline":
						bool u = Converter.ToBoolean(reader.Value.ToLower());
						break;
					case "Strikeout":
						bool st = Converter.ToBoolean(reader.Value.ToLower());
						break;
					case "GdiCharSet":
						Int32 g = Converter.ToInt32(reader.Value);
						break;
				}
				reader.Read();
			}
			while (true);
            throw new InvalidOperationException("not ported to wpf");
        }

		/// <summary>
		/// Expects a Count attribute on the current element and exactly that many children. Each
		/// child takes three reads (start tag, text, end tag), and one more read consumes the
		/// closing tag, so Count 2 takes seven reads. Values are parsed as single precision and
		/// widened to double.
		/// </summary>
		private double[] ReadFloatArrayElement(System.Xml.XmlReader reader)
		{
			double[] arr = null;

			// Read Count attribute
			int size = Converter.ToInt32(reader.GetAttribute("Count"));
			arr = new double[size];

			int parentDepth = reader.Depth;
			for (int i = 0; i < size; i++)
			{
				// skip begin tag
				reader.Read();
				// move to value
				reader.Read();
				// read value
				arr[i] = Converter.ToSingle(reader.Value);
				// skip to end tag
				reader.Read();
			}

			// skip end tag
			reader.Read();

			return arr;
		}

		/// <summary>
		/// Same layout and read counts as ReadFloatArrayElement, but each text is converted with
		/// Converter.ToColor.
		/// </summary>
		private Color[] ReadColorArrayElement(System.Xml.XmlReader reader)
		{
			Color[] arr = null;

			// Read Count attribute
			int size = Converter.ToInt32(reader.GetAttribute("Count"));
			arr = new Color[size];

			int parentDepth = reader.Depth;
			for (int i = 0; i < size; i++)
			{
				// Skip begin tag
				reader.Read();
				// Move to value
				reader.Read();
				// Read value
				arr[i] = Converter.ToColor(reader.Value);
				// Skip to end tag
				reader.Read();
			}

			// Skip end tag
			reader.Read();

			return arr;
		}

		/// <summary>
		/// Starts from a black pen of thickness 1 and returns it unchanged for an empty element.
		/// Otherwise each child overrides part of the pen until the reader returns to the element's
		/// own depth, which is its end tag.
		/// </summary>
		private System.Windows.Media.Pen ReadPenElement(System.Xml.XmlReader reader, SortedList brushes)
		{
			double[] customDashPattern = null;
			System.Windows.Media.Pen pen =
                new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, 1);

			if (reader.IsEmptyElement)
				return pen;

			int parentDepth = reader.Depth;

			int depth;
			do
			{
				reader.Read();

				depth = reader.Depth;

				if (depth == parentDepth)
					break;

				switch (reader.Name)
				{
					case "Brush":
                        // A Brush child refers by its Id attribute to a brush already collected in
                        // brushes. A Color child instead replaces the brush with one built from
                        // the color text, so the later of the two wins.
                        pen.Brush = (System.Windows.Media.Brush)brushes[Converter.ToInt32(reader.GetAttribute("Id"))];
						break;
					case "Color":
						reader.Read();
						pen.Brush = Converter.ToBrush(reader.Value);
						reader.Read();
						break;
					case "Width":
						reader.Read();
						pen.Thickness = (double)Converter.ToSingle(reader.Value);
						reader.Read();
						break;
					case "DashStyle":
						reader.Read();
                        // The text names a static property of DashStyles, found by reflection. An
                        // unrecognized name leaves the current dash style in place.
                        PropertyInfo dashInfo = typeof(System.Windows.Media.DashStyles).GetProperty(reader.Value, BindingFlags.Public | BindingFlags.Static);
                        if (dashInfo != null)
                            pen.DashStyle = (System.Windows.Media.DashStyle)dashInfo.GetValue(null, null);
						reader.Read();
						break;
					// DashOffset and LineJoint take the two reads to pass their text and end tag,
					// but their values are not applied.
					case "DashOffset":
						reader.Read();
						reader.Read();
						break;
					case "DashPattern":
						customDashPattern = ReadFloatArrayElement(reader);
                        // The custom pattern keeps the offset of the dash style set so far, which
                        // is 0 for the default solid style.
                        pen.DashStyle = new System.Windows.Media.DashStyle(customDashPattern, pen.DashStyle.Offset);
						break;
					case "LineJoint":
						reader.Read();
						reader.Read();
						break;
					case "MiterLimit":
						reader.Read();
						pen.MiterLimit = Converter.ToSingle(reader.Value);
						reader.Read();
						break;
					case "CompoundArray":
						break;
				}
			}
			while (true);

			return pen;
		}

		/// <summary>
		/// Reads past the current node to the element carrying Count, then reads that many anchor
		/// points. Each point's properties are the child elements one level below the point's start
		/// tag.
		/// </summary>
		private AnchorPattern ReadAnchorPatternCore(System.Xml.XmlReader reader)
		{
			AnchorPointCollection pts = new AnchorPointCollection();

			reader.Read();
			int size = Converter.ToInt32(reader.GetAttribute("Count"));
			for (int i = 0; i < size; i++)
			{
				AnchorPoint p = new AnchorPoint(0, 0);
				reader.Read();
				this.ReadProperties(reader, p, reader.Depth + 1);
				pts.Add(p);
			}

			if (size > 0)
				reader.Read();  // skip ap: to eliminate leaking whitespace

			// skip end tag
			reader.Read();

			return new AnchorPattern(pts);
		}

		/// <summary>
		/// A RegIndex of -1 means the pattern is stored inline and is read by
		/// ReadAnchorPatternCore. Any other index fetches the registered pattern with that index
		/// instead of reading any elements.
		/// </summary>
		private AnchorPattern ReadAnchorPatternElement(System.Xml.XmlReader reader)
		{
			int reg = Converter.ToInt32(reader.GetAttribute("RegIndex"));

			AnchorPattern ap = null;
			if (reg == Constants.NoAnchorPattern)
				ap = null;

			if (reg != -1)
				ap = AnchorPattern.GetRegisteredPattern(reg);

			if (reg == -1)
				ap = this.ReadAnchorPatternCore(reader);

			return ap;
		}

		/// <summary>
		/// For each of Count children, the Type attribute picks a property name from Constraints.
		/// The element text is converted according to that property's type: enum for
		/// DirectionConstraint, float or bool. A property of another type has its value read past
		/// without being set.
		/// </summary>
		private void ReadNodeConstraints(System.Xml.XmlReader reader, DiagramNode node)
		{
			int size = Converter.ToInt32(reader.GetAttribute("Count"));
			NodeConstraints nc = node.Constraints;
			for (int i = 0; i < size; i++)
			{
				reader.Read();
				int type = Converter.ToInt32(reader.GetAttribute("Type"));
				string prop = XmlReader.Constraints[type];
				PropertyInfo propInfo = nc.GetType().GetProperty(prop);

				// These two reads move from the child's start tag to its text node.
				reader.Read();
				reader.Read();
				if (propInfo.PropertyType.Equals(typeof(DirectionConstraint)))
				{
					object dirConstr = Converter.ToEnum(propInfo.PropertyType, reader.Value);
					propInfo.SetValue(nc, dirConstr, null);
				}
				else
					if (propInfo.PropertyType.Equals(typeof(float)))
				{
					float val = Converter.ToSingle(reader.Value);
					propInfo.SetValue(nc, val, null);
				}
				else
					if (propInfo.PropertyType.Equals(typeof(bool)))
				{
					bool val = Converter.ToBoolean(reader.Value);
					propInfo.SetValue(nc, val, null);
				}

				// skip end tag
				reader.Read();
				// skip to beginning of next tag
				reader.Read();
			}

			// skip </NodeConstraints>
			reader.Read();
		}

        /// <summary>
        /// Resolves an element name against propertyMap. For example, ArrowHead on a DiagramLink
        /// gives HeadShape, on a Diagram gives LinkHeadShape, and on any other owner returns
        /// ArrowHead unchanged. A name absent from the map is returned as it is.
        /// </summary>
        private string GetPropertyName(string propertyName, Type objectType)
        {
            if (propertyMap.Contains(propertyName))
            {
                object pval = propertyMap[propertyName];
                if (pval is string)
                    return (pval as string);
                else if (pval is Hashtable)
                {
                    Hashtable lval = pval as Hashtable;
                    if (lval.Contains(objectType))
                        return (lval[objectType] as string);
                }
            }

            return propertyName;
        }

		/// <summary>
		/// Assigns each element at the given depth to the matching instance property of component,
		/// including non-public ones. The first node at another depth, such as the parent's end
		/// tag, ends the loop with true. Running out of input returns false.
		/// </summary>
		private bool ReadProperties(System.Xml.XmlReader reader, object component, int depth)
		{
			Type type = component.GetType();
			while (reader.Read())
			{
				if (reader.Depth != depth)
					return true;

				string name = this.GetPropertyName(reader.Name, type);
				PropertyInfo info = type.GetProperty(name, BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty);
				// Names with no writable property go to the final branch, which skips the element
				// together with any nested children.
				if (info != null && info.CanWrite)
				{
					Type propertyType = info.PropertyType;

                    // Most branches read the text node, set the value, then read the end tag. An
                    // empty element is skipped, so the property keeps its current value.
                    if (propertyType.Equals(typeof(System.Windows.Media.Color)))
                    {
						if (!reader.IsEmptyElement)
						{
							reader.Read();
                            info.SetValue(component, Converter.ToColor(reader.Value), null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(Font)))
					{
						if (!reader.IsEmptyElement)
						{
                            Font font = this.ReadFontElement(reader);
                            info.SetValue(component, font, null);
						}
					}
					else if (propertyType.Equals(typeof(StringFormat)))
					{
                        // A StringFormat is built only from the Alignment and LineAlignment
                        // attributes, so no child nodes are read.
                        string alignment = reader.GetAttribute("Alignment");
                        string lineAlignment = reader.GetAttribute("LineAlignment");
                        StringAlignment a = (StringAlignment)Converter.ToEnum(typeof(StringAlignment), alignment);
                        StringAlignment l = (StringAlignment)Converter.ToEnum(typeof(StringAlignment), lineAlignment);
                        StringFormat format = new StringFormat();
                        format.Alignment = a;
                        format.LineAlignment = l;
                        info.SetValue(component, format, null);
					}
					else if (propertyType.IsEnum)
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							object enumValue = Converter.ToEnum(propertyType, reader.Value);
							if (enumValue != null)
                                info.SetValue(component, enumValue, null);
							reader.Read();
						}
					}
                    else if (propertyType.Equals(typeof(System.Windows.Controls.Image)))
                    {
                        if (!reader.IsEmptyElement)
                        {
                            reader.Read();
                            // for document version 4..11, we had a wrong serializtion of class Image
                            var image = (version >= 4 && version < 11) ? 
                                Converter.ToImageV4(reader.Value) :
                                Converter.ToImage(reader.Value);
                            // The decoded image is wrapped in a new Image control, which becomes
                            // the property value.
                            info.SetValue(component, new System.Windows.Controls.Image { Source = image }, null);
                            reader.Read();
                        }
                    }
					else if (propertyType.Equals(typeof(bool)))
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							bool val = Converter.ToBoolean(reader.Value.ToLower());
							info.SetValue(component, val, null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(float)))
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							float val = Converter.ToSingle(reader.Value);
							info.SetValue(component, val, null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(string)))
					{
						// An empty element assigns an empty string rather than keeping the old
						// value. For <X></X> the first Read already lands on the end tag, whose
						// value is empty, so the extra read is skipped.
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							info.SetValue(component, reader.Value, null);
							if (reader.NodeType != XmlNodeType.EndElement)
								reader.Read();
						}
						else
						{
							info.SetValue(component, "", null);
						}
					}
					else if (propertyType.Equals(typeof(short)))
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							short val = Converter.ToInt16(reader.Value);
							info.SetValue(component, val, null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(int)))
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							int val = Converter.ToInt32(reader.Value);
							info.SetValue(component, val, null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(long)))
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							long val = Converter.ToInt64(reader.Value);
							info.SetValue(component, val, null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(Shape)))
					{
						if (!reader.IsEmptyElement)
						{
							reader.Read();
							// Shape.FromId turns the stored text into a shape.
							Shape shape = Shape.FromId(reader.Value);
							info.SetValue(component, shape, null);
							reader.Read();
						}
					}
					else if (propertyType.Equals(typeof(System.Windows.Rect)))
					{
						// Stored as edges and converted to position and size. For example, Left
						// 10, Top 20, Right 50 and Bottom 80 give a Rect at (10,20) that is 40
						// wide and 60 high. A right edge left of the left edge gives a negative
						// width, which Rect's constructor rejects with ArgumentException.
						double left = Converter.ToSingle(reader.GetAttribute("Left"));
						double top = Converter.ToSingle(reader.GetAttribute("Top"));
						double right = Converter.ToSingle(reader.GetAttribute("Right"));
						double bottom = Converter.ToSingle(reader.GetAttribute("Bottom"));
                        System.Windows.Rect rect = new System.Windows.Rect(left, top, right - left, bottom - top);
						info.SetValue(component, rect, null);
					}
					else if (propertyType.Equals(typeof(AnchorPattern)))
					{
						// reading old pattern style
						if (version < 11)
						{
							// Before version 11, patterns are stored inline in the element. From
							// version 11 the element holds only an Id into patterns, and an Id not
							// found there leaves the property unchanged.
							AnchorPattern ap = this.ReadAnchorPatternElement(reader);
							if (ap != null)
								info.SetValue(component, ap, null);
						}
						else
						{
							int id = Converter.ToInt32(reader.GetAttribute("Id"));
							if (this.patterns.Contains(id))
								info.SetValue(component, this.patterns[id], null);
						}
					}
					else if (propertyType.Equals(typeof(NodeConstraints)))
					{
						// The cast yields null when the component is not a DiagramNode.
						ReadNodeConstraints(reader, component as DiagramNode);
					}
					else if (!reader.IsEmptyElement)
					{
						// For any other property type, the reader moves past the text node and the
						// value is not assigned.
						reader.Read();
						if (info.Name == "Tag" || reader.NodeType == XmlNodeType.Text)
						{
							bool isDiagramItem = component is DiagramItem ||
								component is AnchorPoint ||
								component is Diagram ||
                                component is TableNode.Cell;

							if (reader.NodeType != XmlNodeType.EndElement)
								reader.Read();
						}
					}
				}
				else if (!reader.IsEmptyElement)
				{
					// Records the depth of the unmatched element's start tag. Reading continues
					// until the reader is back at that depth, its end tag, so all nested children
					// are skipped.
					int capturedDepth = reader.Depth;
					do
					{
						reader.Read();
					}
					while (capturedDepth != reader.Depth);
				}
			}

			return false;
		}

        Diagram diagram;

        /// <summary>
        /// Anchor patterns keyed by Id, consulted only for documents of version 11 and later.
        /// </summary>
        SortedList patterns;

        /// <summary>
        /// Document format version. It chooses the Image decoding and the anchor pattern layout in
        /// ReadProperties.
        /// </summary>
        int version = 1;

        Hashtable propertyMap;
    }
}
