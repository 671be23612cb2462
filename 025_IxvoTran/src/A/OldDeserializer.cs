/*
 * Reads an older XML diagram format by walking an XmlReader and setting properties on diagram
 * objects through reflection. Input arrives as a file, a stream, or a string holding either raw
 * XML or base64 of gzip-compressed text; each route builds an XmlTextReader without whitespace
 * nodes and passes it to LoadFromReader. ReadProperties is the general walker: it maps each child
 * element's name through nameMap, finds a writable property of that name, and dispatches on the
 * property's type to converters or to the anchor-pattern and constraint readers. The helpers share
 * one reader cursor and advance it by fixed counts of Read calls that assume an element, text,
 * end-tag layout, so each must be entered with the reader on its element's start tag.
 */
namespace A {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using IxvoTran.Diagramming.Wpf;

    [ComVisible(true)]
    internal class OldDeserializer
    {
        /// <summary>
        /// nameMap holds, per stored element name, either the property name as a string or a
        /// Hashtable from object Type to name. anchorPatterns is consulted for files of version 11
        /// and later, and fileVersion starts at 1 and selects the image and anchor-pattern
        /// decoding.
        /// </summary>
        private Diagram diagram; private Hashtable nameMap; private SortedList anchorPatterns; private int fileVersion = 1;

        /// <summary>
        /// Fills nameMap with renames from stored names to property names; Hashtable.Add throws
        /// ArgumentException on a repeated key, so each stored name can be entered only once.
        /// </summary>
        public OldDeserializer(Diagram diagram) {
            this.diagram = diagram; this.nameMap = new Hashtable();
            Hashtable hashtable = null;
            this.nameMap.Add(EZQ.K(19706), EZQ.K(38722));
            this.nameMap.Add(EZQ.K(38763), EZQ.K(26364));
            this.nameMap.Add(EZQ.K(38780), EZQ.K(19369));
            this.nameMap.Add(EZQ.K(38803), EZQ.K(19404));
            this.nameMap.Add(EZQ.K(38830), EZQ.K(27723));
            this.nameMap.Add(EZQ.K(38859), EZQ.K(23431));
            this.nameMap.Add(EZQ.K(38882), EZQ.K(19877));
            this.nameMap.Add(EZQ.K(18820), EZQ.K(23340));
            this.nameMap.Add(EZQ.K(18849), EZQ.K(23367));
            this.nameMap.Add(EZQ.K(38909), EZQ.K(19511));
            this.nameMap.Add(EZQ.K(38936), EZQ.K(26215));
            this.nameMap.Add(EZQ.K(38975), EZQ.K(19008));
            this.nameMap.Add(EZQ.K(39010), EZQ.K(39035));
            this.nameMap.Add(EZQ.K(39096), EZQ.K(39129));
            this.nameMap.Add(EZQ.K(39160), EZQ.K(7971));
            this.nameMap.Add(EZQ.K(39175), EZQ.K(8009));
            this.nameMap.Add(EZQ.K(39196), EZQ.K(34738));
            this.nameMap.Add(EZQ.K(39225), EZQ.K(20589));
            this.nameMap.Add(EZQ.K(39254), EZQ.K(19767));
            this.nameMap.Add(EZQ.K(39283), EZQ.K(20683));
            this.nameMap.Add(EZQ.K(39316), EZQ.K(39341));
            this.nameMap.Add(EZQ.K(39382), EZQ.K(19910));
            this.nameMap.Add(EZQ.K(39409), EZQ.K(19935));
            this.nameMap.Add(EZQ.K(39448), EZQ.K(20634));
            this.nameMap.Add(EZQ.K(39471), EZQ.K(20255));
            this.nameMap.Add(EZQ.K(39498), EZQ.K(39525));
            this.nameMap.Add(EZQ.K(39554), EZQ.K(39597));
            this.nameMap.Add(EZQ.K(39638), EZQ.K(39671));
            this.nameMap.Add(EZQ.K(39702), EZQ.K(39725));
            this.nameMap.Add(EZQ.K(39746), EZQ.K(39775));
            this.nameMap.Add(EZQ.K(39818), EZQ.K(39849));
            this.nameMap.Add(EZQ.K(39878), EZQ.K(18607));
            this.nameMap.Add(EZQ.K(39909), EZQ.K(19565));
            this.nameMap.Add(EZQ.K(39942), EZQ.K(18795));
            this.nameMap.Add(EZQ.K(39969), EZQ.K(20552));
            this.nameMap.Add(EZQ.K(40008), EZQ.K(18776));
            this.nameMap.Add(EZQ.K(40029), EZQ.K(19731));
            this.nameMap.Add(EZQ.K(40048), EZQ.K(19596));
            this.nameMap.Add(EZQ.K(40077), EZQ.K(40104));
            this.nameMap.Add(EZQ.K(40135), EZQ.K(19121));
            this.nameMap.Add(EZQ.K(40166), EZQ.K(19748));
            this.nameMap.Add(EZQ.K(40181), EZQ.K(40208));
            this.nameMap.Add(EZQ.K(40233), EZQ.K(19472));
            this.nameMap.Add(EZQ.K(40262), EZQ.K(19544));
            this.nameMap.Add(EZQ.K(40285), EZQ.K(18884));
            this.nameMap.Add(EZQ.K(40312), EZQ.K(18404));
            this.nameMap.Add(EZQ.K(40333), EZQ.K(27649));
            this.nameMap.Add(EZQ.K(40372), EZQ.K(27686));
            // These entries map one stored name to different properties depending on whether the
            // object being read is a Diagram or a DiagramLink; MapName returns the stored name for
            // any other type.
            hashtable = new Hashtable();
            hashtable.Add(typeof(Diagram), EZQ.K(18467));
            hashtable.Add(typeof(DiagramLink), EZQ.K(26458));
            this.nameMap.Add(EZQ.K(40411), hashtable);
            hashtable = new Hashtable();
            hashtable.Add(typeof(Diagram), EZQ.K(18572));
            hashtable.Add(typeof(DiagramLink), EZQ.K(26477));
            this.nameMap.Add(EZQ.K(40430), hashtable);
            hashtable = new Hashtable();
            hashtable.Add(typeof(Diagram), EZQ.K(18440));
            hashtable.Add(typeof(DiagramLink), EZQ.K(26582));
            this.nameMap.Add(EZQ.K(40457), hashtable);
            hashtable = new Hashtable();
            hashtable.Add(typeof(Diagram), EZQ.K(18537));
            hashtable.Add(typeof(DiagramLink), EZQ.K(26601));
            this.nameMap.Add(EZQ.K(40476), hashtable);
            this.nameMap.Add(EZQ.K(40503), EZQ.K(18404));
            this.nameMap.Add(EZQ.K(40528), EZQ.K(26023));
            hashtable = new Hashtable();
            hashtable.Add(typeof(Diagram), EZQ.K(18494));
            hashtable.Add(typeof(DiagramLink), EZQ.K(26504));
            this.nameMap.Add(EZQ.K(40549), hashtable);
            this.nameMap.Add(EZQ.K(40580), EZQ.K(26539));
            this.nameMap.Add(EZQ.K(40609), EZQ.K(25959));
            this.nameMap.Add(EZQ.K(40630), EZQ.K(40657));
        }

        /// <summary>
        /// Indexed by the integer attribute of each constraint element in ReadConstraints; the
        /// seven entries allow indexes 0 through 6, and any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        static string[] constraintNames = new string[] { EZQ.K(29253), EZQ.K(29280), EZQ.K(29297), EZQ.K(7933), EZQ.K(29316), EZQ.K(29335), EZQ.K(29368)
        };

        public void LoadFromBase64(string s) {
            // A leading '<' marks raw XML; anything else goes to Convert.FromBase64String, which
            // throws FormatException on malformed text, and an empty string throws
            // IndexOutOfRangeException on s[0].
            if (s[0] != '<') {
                MemoryStream result1 = new MemoryStream(Convert.FromBase64String(s));
                using (StreamReader reader = new StreamReader(new System.IO.Compression.GZipStream(result1, System.IO.Compression.CompressionMode.Decompress)))
                    s = reader.ReadToEnd();
            }

            // StreamWriter encodes the text as UTF-8; Flush pushes its buffered characters into
            // memoryStream, and Seek rewinds it, without which the XML reader would start at the
            // end and see no data.
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter errorWriter = new StreamWriter(memoryStream);
            errorWriter.Write(s);
            errorWriter.Flush();
            long position = memoryStream.Seek(0, SeekOrigin.Begin);
            this.LoadFromStream(memoryStream);
        }

        public void LoadFromStream(Stream stream) {
            XmlTextReader xmlTextReader = new XmlTextReader(stream);
            // With whitespace-only nodes suppressed, the fixed Read counts in the helpers land on
            // element, text and end-tag nodes; indentation would otherwise shift every count.
            xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
            // A null resolver leaves external DTDs and entities unresolved.
            xmlTextReader.XmlResolver = null;
            this.LoadFromReader(xmlTextReader);
            xmlTextReader.Close();
        }

        public void LoadFromFile(string fileName) {
            // The stream is closed whether loading returns normally or throws.
            Stream stream = File.OpenRead(fileName);
            try {
                this.LoadFromStream(stream);
            } finally {
                stream.Close();
            }
        }

        public void LoadFromReader(XmlReader reader) { throw new InvalidOperationException(EZQ.K(36527)); }

        /// <summary>
        /// Advances one node and throws a plain Exception carrying message if the input has ended
        /// or the new node is not of nodeType; the overload below checks the element name instead.
        /// </summary>
        private void ReadExpected(XmlReader reader, XmlNodeType nodeType, string message) {
            if (!reader.Read())
                throw new Exception(message);
            if (reader.NodeType != nodeType)
                throw new Exception(message);
        }

        private void ReadExpected(XmlReader reader, string elementName, string message) {
            if (!reader.Read())
                throw new Exception(message);
            if (reader.Name != elementName)
                throw new Exception(message);
        }

        private Font ReadFont(XmlReader reader) {
            int depth = reader.Depth;
            while (true) {
                reader.Read();
                if (reader.Depth == depth)
                    break;
                string name = reader.Name;
                bool flag = reader.Read();
                if (name == EZQ.K(34955)) {
                    string value2 = reader.Value;
                } else if (name == EZQ.K(36796)) {
                    float num = Converter.ToSingle(reader.Value);
                } else if (name == EZQ.K(36805)) {
                    GraphicsUnit result = GraphicsUnit.FromId(Converter.ToInt32(reader.Value), this.diagram);
                } else if (name == EZQ.K(15374)) {
                    bool result1 = Converter.ToBoolean(reader.Value.ToLower());
                } else if (name == EZQ.K(15340)) {
                    bool result2 = Converter.ToBoolean(reader.Value.ToLower());
                } else if (name == EZQ.K(15179)) {
                    Converter.ToBoolean(reader.Value.ToLower());
                } else if (name == EZQ.K(36814)) {
                    bool result4 = Converter.ToBoolean(reader.Value.ToLower());
                } else if (name == EZQ.K(37918)) {
                    int num2 = Converter.ToInt32(reader.Value);
                }
                bool flag1 = reader.Read();
            }
            throw new InvalidOperationException(EZQ.K(36527));
        }

        /// <summary>
        /// Takes the length from a count attribute, then does three Reads per item (item start,
        /// text, item end) and a final Read onto the array's end tag, so a count of 2 takes seven
        /// Reads. Values are parsed as float and widened, so they keep only single precision.
        /// </summary>
        private double[] ReadDoubleArray(XmlReader reader) {
            double[] result = null;
            int num = Converter.ToInt32(reader.GetAttribute(EZQ.K(3620)));
            result = new double[num];
            for (int i = 0; i < num; i++) {
                reader.Read();
                reader.Read();
                result[i] = Converter.ToSingle(reader.Value);
                reader.Read();
            }
            reader.Read();
            return result;
        }

        /// <summary>
        /// Same layout as ReadDoubleArray: count attribute, three Reads per item and one onto the
        /// end tag, with each text parsed by Converter.ToColor.
        /// </summary>
        private Color[] ReadColorArray(XmlReader reader) {
            Color[] result = null;
            int num = Converter.ToInt32(reader.GetAttribute(EZQ.K(3620)));
            result = new Color[num];
            for (int i = 0; i < num; i++) {
                reader.Read();
                bool flag = reader.Read();
                result[i] = Converter.ToColor(reader.Value);
                bool flag1 = reader.Read();
            }
            reader.Read();
            return result;
        }

        /// <summary>
        /// Builds a WPF Pen starting from a black pen of thickness 1, so absent children keep those
        /// defaults; an empty element returns the defaults without moving the reader.
        /// </summary>
        private Pen ReadPen(XmlReader reader, SortedList colorRefs) {
            int depth;
            Pen result = new Pen(Brushes.Black, 1);
            if (reader.IsEmptyElement) {
                return result;
            }
            depth = reader.Depth;
            // if has subelements
            while (true) {
                bool flag2 = reader.Read();
                // Reading stops on returning to the pen element's depth, which is its end tag;
                // unmatched children and their descendants are passed over node by node by this
                // same loop.
                if (reader.Depth == depth) break;
                string name = reader.Name;
                if (name == EZQ.K(4777)) {
                    // The brush is looked up in colorRefs by an integer attribute; SortedList
                    // returns null for an absent key, so an unknown id leaves the pen with a null
                    // brush.
                    Brush brush = (Brush)colorRefs[Converter.ToInt32(reader.GetAttribute(EZQ.K(24850)))];
                    result.Brush = brush;
                } else if (name == EZQ.K(3944)) {
                    // Branches of this shape read to the text node, use it, and read to the end
                    // tag, so the loop's next Read lands on the next sibling.
                    reader.Read();
                    Brush brush2 = Converter.ToBrush(reader.Value);
                    result.Brush = brush2;
                    reader.Read();
                } else if (name == EZQ.K(38661)) {
                    reader.Read();
                    reader.Read();
                } else if (name == EZQ.K(38682)) {
                    // A dash array replaces the dash pattern but keeps the current dash offset.
                    double[] arr = ReadDoubleArray(reader);
                    DoubleCollection coll = new DoubleCollection(arr);
                    result.DashStyle = new DashStyle(coll, result.DashStyle.Offset);
                } else if (name == EZQ.K(36737)) {
                    reader.Read();
                    // The stored text is looked up as a public static property of DashStyles; an
                    // unknown name leaves the dash style as it was.
                    PropertyInfo dashInfo = typeof(DashStyles).GetProperty(reader.Value, BindingFlags.Public | BindingFlags.Static);
                    if (dashInfo != null)
                        result.DashStyle = (DashStyle)dashInfo.GetValue(null, null);
                    reader.Read();
                } else if (name == EZQ.K(36756)) {
                    reader.Read();
                    reader.Read();
                } else if (name == EZQ.K(36775)) {
                    reader.Read();
                    result.MiterLimit = Converter.ToSingle(reader.Value);
                    reader.Read();
                } else if (name == EZQ.K(2659)) {
                    reader.Read();
                    result.Thickness = Converter.ToSingle(reader.Value);
                    reader.Read();
                }
            }

            return result;
        }

        /// <summary>
        /// The first Read moves onto the container holding the point count; each point element is
        /// then filled by ReadProperties at its children's depth, which returns with the reader on
        /// the point's end tag.
        /// </summary>
        private AnchorPattern ReadAnchorPattern(XmlReader reader) {
            AnchorPointCollection anchorPointCollection = new AnchorPointCollection();
            bool flag = reader.Read();
            int num = Converter.ToInt32(reader.GetAttribute(EZQ.K(3620)));
            for (int i = 0; i < num; i++) {
                AnchorPoint anchorPoint = new AnchorPoint(0, 0);
                reader.Read();
                flag = this.ReadProperties(reader, anchorPoint, reader.Depth + 1);
                anchorPointCollection.Add(anchorPoint);
            }
            // The container's end tag is read only when points were read; the last Read lands on
            // the pattern element's end tag.
            if (num > 0) {
                reader.Read();
            }
            flag = reader.Read();
            return new AnchorPattern(anchorPointCollection);
        }

        /// <summary>
        /// An index attribute of -1 means the pattern is stored inline and is read by
        /// ReadAnchorPattern; any other value is passed to AnchorPattern.QQ.
        /// </summary>
        private AnchorPattern ReadIndexedAnchorPattern(XmlReader reader) {
            int patternIndex = Converter.ToInt32(reader.GetAttribute(EZQ.K(38705)));
            AnchorPattern anchorPattern = null;
            if (patternIndex == Constants.NoAnchorPattern) {
                anchorPattern = null;
            }
            if (patternIndex != -1) {
                anchorPattern = AnchorPattern.QQ(patternIndex);
            }
            if (patternIndex == -1) {
                anchorPattern = this.ReadAnchorPattern(reader);
            }
            return anchorPattern;
        }

        /// <summary>
        /// Writes to the object node.Constraints returns, not through a property setter; each
        /// element's integer attribute picks a property name from constraintNames, and the value is
        /// converted by that property's type.
        /// </summary>
        private void ReadConstraints(XmlReader reader, DiagramNode node) {
            int num = Converter.ToInt32(reader.GetAttribute(EZQ.K(3620)));
            NodeConstraints nodeConstraints = node.Constraints;
            for (int i = 0; i < num; i++) {
                reader.Read();
                int num2 = Converter.ToInt32(reader.GetAttribute(EZQ.K(12288)));
                string name = OldDeserializer.constraintNames[num2];
                PropertyInfo property = nodeConstraints.GetType().GetProperty(name);
                // Two Reads reach the value's text node; the two after the conversion step onto
                // the closing tags, and the Read after the loop lands on the container's end tag.
                reader.Read();
                reader.Read();
                // Only DirectionConstraint, float and bool properties are set; a property of
                // another type is read past unchanged.
                if (property.PropertyType.Equals(typeof(DirectionConstraint))) {
                    property.SetValue(nodeConstraints, Converter.ToEnum(property.PropertyType, reader.Value), null);
                } else if (property.PropertyType.Equals(typeof(float))) {
                    property.SetValue(nodeConstraints, Converter.ToSingle(reader.Value), null);
                } else if (property.PropertyType.Equals(typeof(bool))) {
                    property.SetValue(nodeConstraints, Converter.ToBoolean(reader.Value), null);
                }
                reader.Read();
                reader.Read();
            }
            reader.Read();
        }

        /// <summary>
        /// Returns the mapped property name, or name itself when nothing matches; a per-type table
        /// matches only the exact runtime type, so a type derived from DiagramLink gets the stored
        /// name back.
        /// </summary>
        private string MapName(string name, Type objType) {
            if (this.nameMap.Contains(name)) {
                object obj = this.nameMap[name];
                if (obj is string) {
                    return obj as string;
                } else if (obj is Hashtable) {
                    Hashtable hashtable = obj as Hashtable;
                    if (hashtable.Contains(objType))
                        return hashtable[objType] as string;
                }
            }
            return name;
        }

        /// <summary>
        /// Reads the children of the current element, expected at depth, and writes each to the
        /// matching property of obj. Returns true on reading a node at another depth, normally the
        /// parent's end tag, and false only when input ends; each branch leaves the reader on the
        /// child's last node so the next Read reaches its sibling.
        /// </summary>
        private bool ReadProperties(XmlReader reader, object obj, int depth) {
            Type type = obj.GetType();
            while (reader.Read()) {
                if (reader.Depth != depth) {
                    return true;
                }
                string name = this.MapName(reader.Name, type);
                // Non-public instance properties are matched too; a missing or read-only property
                // falls through to the skip at the end of the loop.
                PropertyInfo property = type.GetProperty(name, BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property != null && property.CanWrite) {
                    Type propertyType = property.PropertyType;
                    if (propertyType.Equals(typeof(Color))) {
                        // Value branches act only on non-empty elements, so an empty element
                        // leaves the property unchanged, except that a string property becomes
                        // string.Empty.
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            property.SetValue(obj, Converter.ToColor(reader.Value), null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(Font))) {
                        if (!reader.IsEmptyElement) {
                            Font value = this.ReadFont(reader);
                            property.SetValue(obj, value, null);
                        }
                    } else if (propertyType.Equals(typeof(StringFormat))) {
                        // StringFormat and Rect come from attributes only, so these branches make
                        // no Reads.
                        string attribute = reader.GetAttribute(EZQ.K(37005));
                        string attribute1 = reader.GetAttribute(EZQ.K(37035));
                        StringAlignment stringAlignment = (StringAlignment)Converter.ToEnum(typeof(StringAlignment), attribute);
                        StringAlignment stringAlignment1 = (StringAlignment)Converter.ToEnum(typeof(StringAlignment), attribute1);
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Alignment = stringAlignment;
                        stringFormat.LineAlignment = stringAlignment1;
                        property.SetValue(obj, stringFormat, null);
                    } else if (propertyType.IsEnum) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            object obj2 = Converter.ToEnum(propertyType, reader.Value);
                            if (obj2 != null)
                                property.SetValue(obj, obj2, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(System.Windows.Controls.Image))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            // Files of version 4 to 10 use ToImageV4 and all others ToImage; with
                            // the default fileVersion 1 this picks ToImage. The bitmap is set
                            // wrapped in a new Image control.
                            BitmapSource source = this.fileVersion >= 4 && this.fileVersion < 11 ?
                                Converter.ToImageV4(reader.Value) : Converter.ToImage(reader.Value);
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                            image.Source = source;
                            property.SetValue(obj, image, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(bool))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            bool flag = Converter.ToBoolean(reader.Value.ToLower());
                            property.SetValue(obj, flag, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(float))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            float value1 = Converter.ToSingle(reader.Value);
                            property.SetValue(obj, value1, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(string))) {
                        if (reader.IsEmptyElement) {
                            property.SetValue(obj, string.Empty, null);
                        } else {
                            reader.Read();
                            property.SetValue(obj, reader.Value, null);
                            // For an element like <a></a> the first Read already lands on the end
                            // tag with an empty Value, so no second Read is made.
                            if (reader.NodeType != XmlNodeType.EndElement) {
                                reader.Read();
                            }
                        }
                    } else if (propertyType.Equals(typeof(short))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            short value2 = Converter.ToInt16(reader.Value);
                            property.SetValue(obj, value2, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(int))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            int num = Converter.ToInt32(reader.Value);
                            property.SetValue(obj, num, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(long))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            long value3 = Converter.ToInt64(reader.Value);
                            property.SetValue(obj, value3, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(Shape))) {
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            Shape value4 = Shape.FromId(reader.Value);
                            property.SetValue(obj, value4, null);
                            reader.Read();
                        }
                    } else if (propertyType.Equals(typeof(Rect))) {
                        double num1 = Converter.ToSingle(reader.GetAttribute(EZQ.K(2759)));
                        double num2 = Converter.ToSingle(reader.GetAttribute(EZQ.K(2768)));
                        double num3 = Converter.ToSingle(reader.GetAttribute(EZQ.K(2748)));
                        double num4 = Converter.ToSingle(reader.GetAttribute(EZQ.K(2866)));
                        // The four attributes are two corners, so width and height are
                        // differences: 10, 20, 110, 70 gives Rect(10, 20, 100, 50).
                        Rect rect = new Rect(num1, num2, num3 - num1, num4 - num2);
                        property.SetValue(obj, rect, null);
                    } else if (propertyType.Equals(typeof(AnchorPattern))) {
                        // Before version 11 patterns are indexed or inline; from version 11 an
                        // integer id attribute is looked up in anchorPatterns, and an absent id
                        // leaves the property unchanged.
                        if (this.fileVersion < 11) {
                            AnchorPattern anchorPattern = this.ReadIndexedAnchorPattern(reader);
                            if (anchorPattern != null) {
                                property.SetValue(obj, anchorPattern, null);
                            }
                        } else {
                            int num5 = Converter.ToInt32(reader.GetAttribute(EZQ.K(24850)));
                            if (this.anchorPatterns.Contains(num5)) {
                                property.SetValue(obj, this.anchorPatterns[num5], null);
                            }
                        }
                    } else if (propertyType.Equals(typeof(NodeConstraints))) {
                        this.ReadConstraints(reader, obj as DiagramNode);
                    } else {
                        // Properties of other types are not set; the reader steps into the element
                        // and, when it holds text or the property has one specific name, past the
                        // text too.
                        if (!reader.IsEmptyElement) {
                            reader.Read();
                            if ((property.Name == EZQ.K(1606) || reader.NodeType == XmlNodeType.Text) && reader.NodeType != XmlNodeType.EndElement) {
                                reader.Read();
                            }
                        }
                    }
                    continue;
                }
                // An unmatched element is skipped by reading until the depth returns to its own,
                // which is its end tag; empty elements have no end tag and need no skipping.
                if (!reader.IsEmptyElement) {
                    int startDepth = reader.Depth;
                    do {
                        reader.Read();
                    } while (reader.Depth != startDepth);
                }
            }
            return false;
        }
    }
}
