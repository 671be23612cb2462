/*
 * Builds the XML parts of an xlsx spreadsheet package and writes them into a zip archive.
 * SerializationContext carries shared state through a save: id counters, a map from objects to
 * relationship URIs, and the package, stylesheet, string table and indexed color palette.
 * SharedStringTable and XlsxStylesheet each keep a deduplicated list alongside an index
 * dictionary, so callers get stable indexes from Add, and each writes its own XML document from
 * Save. XlsxPackage holds parts keyed by URI plus package-level relationships, and its Save writes
 * a content types document, relationship documents and the part payloads into the archive. The
 * static helpers convert units, build relative part paths and map enum values to XML names.
 */
using System.Linq;
using IxvoTran.Zip;
using System.Xml.Linq;
using IxvoTran.Excel.Wpf;
using System.IO;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Text;
namespace A
{
   
    /// <summary>
    /// Serialization context.
    /// </summary>
    internal class SerializationContext
    {
        /// <summary>
        /// Counters start at 0 and the getters pre-increment, so the first id from each generator
        /// is 1. The constructor does not set Options, Package, Stylesheet, StringTable or
        /// IndexedColors, so they stay null until a caller assigns them.
        /// </summary>
        public SerializationContext()
        {
            idGen = 0;
            stylesGen = 0;
            drawingGen = 0;

            relTargets = new Dictionary<object, System.Uri>();
        }

        /// <summary>
        /// Successive calls return 1, 2, 3 and so on; ids are unique only within one context
        /// instance.
        /// </summary>
        public int GetNextId()
        {
            return ++idGen;
        }

        /// <summary>
        /// A separate sequence from GetNextId, so a style id and a general id can both be 1.
        /// </summary>
        public int GetNextStyleId()
        {
            return ++stylesGen;
        }

        /// <summary>
        /// A third independent sequence; its first value is also 1.
        /// </summary>
        public int GetNextDrawingId()
        {
            return ++drawingGen;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if an equal object is registered twice, so each
        /// object can have only one target.
        /// </summary>
        public void SetRelTarget(object o, System.Uri uri)
        {
            relTargets.Add(o, uri);
        }

        /// <summary>
        /// Returns null for an object that was never registered rather than throwing, so callers
        /// must test for null.
        /// </summary>
        public System.Uri GetRelTarget(object o)
        {
            System.Uri uri = null;
            if (relTargets.TryGetValue(o, out uri))
                return uri;
            return null;
        }

        /// <summary>
        /// Serialization options.
        /// </summary>
        public SerializationOptions Options { get; set; }

        /// <summary>
        /// The package.
        /// </summary>
        public XlsxPackage Package { get; set; }

        /// <summary>
        /// The stylesheet.
        /// </summary>
        public XlsxStylesheet Stylesheet { get; set; }

        /// <summary>
        /// Shared strings.
        /// </summary>
        public SharedStringTable StringTable { get; set; }

        /// <summary>
        /// Indexed colors palette.
        /// </summary>
        public JBQ IndexedColors { get; set; }

        private int idGen;
        private int stylesGen;
        private int drawingGen;

        /// <summary>
        /// Keyed by the object itself, so lookups depend on that object's Equals and GetHashCode.
        /// </summary>
        private Dictionary<object, System.Uri> relTargets;
    }

    /// <summary>
    /// Represents the shared strings.
    /// </summary>
    internal class SharedStringTable
    {
        /// <summary>
        /// stringIndexes maps each item to its position in strings; Add and Remove both update the
        /// two together so they stay in step.
        /// </summary>
        public SharedStringTable()
        {
            stringIndexes = new Dictionary<StringItem, int>();
            strings = new List<StringItem>();
        }

        /// <summary>
        /// Creates a document with the declaration, fills it through the XDocument overload, then
        /// passes the document and the stream to DBQ.V.
        /// </summary>
        internal void Save(System.IO.Stream stream, SerializationContext context)
        {
            XDocument doc = new XDocument(
               new XDeclaration(
                   KWQ.K(2123), KWQ.K(2130), KWQ.K(2141)));

            Save(doc, context);

            DBQ.V(doc, stream);
        }

        /// <summary>
        /// Items are visited in list order, so each item's position matches the index Add returned
        /// for it. The root is added last, and an XDocument accepts only one root element, so doc
        /// must not already have one.
        /// </summary>
        internal void Save(XDocument doc, SerializationContext context)
        {
            XElement sst = new XElement(
                XlsxNamespaces.Main + KWQ.K(3906));

            foreach (StringItem item in strings)
                item.K(sst, context);

            doc.Add(sst);
        }

        /// <summary>
        /// Checks if a string exists in the string table.
        /// </summary>
        public bool Contains(StringItem si)
        {
            // Uses the same equality as Add, so it tells whether Add would reuse an existing
            // index.
            return stringIndexes.ContainsKey(si);
        }

        /// <summary>
        /// Adds a string to the string table.
        /// If the string already exists the index of the existing string is returned.
        /// </summary>
        public int Add(StringItem si)
        {
            // Equal items, as judged by StringItem's Equals and GetHashCode, share one index.
            // Example: adding a, b, then a again returns 0, 1, 0 and leaves Count at 2.
            int index = -1;
            if (stringIndexes.TryGetValue(si, out index))
                return index;

            // Inserting at Count appends, so a new item's index is the list length before the add.
            index = strings.Count;
            strings.Insert(index, si);

            stringIndexes.Add(si, index);
            return index;
        }
        
        /// <summary>
        /// Removes a string from the string table.
        /// </summary>
        public bool Remove(StringItem si)
        {
            int index = -1;
            // An unknown item returns false and leaves the table unchanged.
            if (!stringIndexes.TryGetValue(si, out index))
                return false;

            bool res = stringIndexes.Remove(si);
            // After RemoveAt, each later item moves down one place, so the loop rewrites their
            // stored indexes. Example: with a, b, c at 0, 1, 2, removing b leaves a at 0 and c
            // rewritten from 2 to 1. Any index handed out earlier for an item after the removed
            // one no longer matches.
            strings.RemoveAt(index);
            for (int i = index; i < strings.Count; i++)
                stringIndexes[strings[i]] = i;

            return true;
        }

        /// <summary>
        /// Returns the number of string in the string table.
        /// </summary>
        public int Count
        {
            get
            {
                return strings.Count;
            }
        }

        Dictionary<StringItem, int> stringIndexes;
        List<StringItem> strings;
    }

    /// <summary>
    /// Represents all styles in the package.
    /// </summary>
    internal class XlsxStylesheet
    {
        /// <summary>
        /// Sets up the defaults that Save places at fixed ids: DefaultFont as font 0, DefaultFill
        /// and DefaultFill2 as fills 0 and 1, DefaultBorder as border 0, and DefaultStyle as cell
        /// format 0.
        /// </summary>
        public XlsxStylesheet()
        {
            DefaultFont = new Font
            {
                FontName = KWQ.K(4106),
                FontSize = 10
            };

            DefaultFill = new Fill
            {
                PatternFill = new Pattern
                {
                    PatternType = PatternType.None
                }
            };

            DefaultFill2 = new Fill
            {
                PatternFill = new Pattern
                {
                    PatternType = PatternType.Gray125
                }
            };

            DefaultBorder = new Border();
            DefaultStyle = new Style();

            NumberFormats = new List<NumberFormat>();
            Fonts = new List<Font>();
            Fills = new List<Fill>();
            Borders = new List<Border>();

            stylesIndexes = new Dictionary<Style, int>();
            styles = new List<Style>();
        }

        /// <summary>
        /// Follows the same steps as SharedStringTable.Save: a new document with the declaration,
        /// filled by the XDocument overload, then passed with the stream to DBQ.V.
        /// </summary>
        internal void Save(System.IO.Stream stream, SerializationContext context)
        {
            XDocument doc = new XDocument(
                new XDeclaration(KWQ.K(2123), KWQ.K(2130), KWQ.K(2141)));

            Save(doc, context);

            DBQ.V(doc, stream);
        }

        internal void Save(XDocument doc, SerializationContext context)
        {
            XElement styleSheet = new XElement(XlsxNamespaces.Main + KWQ.K(3969));

            // create an empty indexed color palette and use
            // it throughout styles serialization;
            // later we will add it to styles, or if empty
            // leave it out
            context.IndexedColors = new JBQ();

            // Ids are the dictionary Count at insertion, so they run 0, 1, 2 in the order items
            // are first seen, and a repeated item keeps its first id. Number formats have no
            // reserved default, so the first one gets id 0.
            Dictionary<NumberFormat, int> numberFormats = new Dictionary<NumberFormat, int>();
            foreach (NumberFormat nf in NumberFormats)
                if (!numberFormats.ContainsKey(nf))
                    numberFormats.Add(nf, numberFormats.Count);
            
            // The default font goes in first and so holds id 0; an entry in Fonts equal to it is
            // not added a second time.
            Dictionary<Font, int> fonts = new Dictionary<Font, int>();
            fonts.Add(DefaultFont, 0);
            foreach (Font f in Fonts)
                if (!fonts.ContainsKey(f))
                    fonts.Add(f, fonts.Count);

            // The two defaults reserve fill ids 0 and 1, so the first custom fill gets id 2.
            Dictionary < Fill, int > fills = new Dictionary<Fill, int>();
            fills.Add(DefaultFill, 0);
            fills.Add(DefaultFill2, 1);
            foreach (Fill f in Fills)
                if (!fills.ContainsKey(f))
                    fills.Add(f, fills.Count);

            Dictionary < Border, int > borders = new Dictionary<Border, int>();
            borders.Add(DefaultBorder, 0);
            foreach (Border b in Borders)
                if (!borders.ContainsKey(b))
                    borders.Add(b, borders.Count);

            // Components referenced by styles but absent from the explicit lists are appended
            // after them, so their ids follow the ones above. Example: with Fonts empty and two
            // styles sharing font f, f gets id 1 once and both styles point to it. All ids must be
            // settled here, before any cell format is written.
            foreach (Style s in styles)
            {
                if(s.NumberFormat != null)
                    if (!numberFormats.ContainsKey(s.NumberFormat))
                        numberFormats.Add(s.NumberFormat, numberFormats.Count);

                if(s.Font != null)
                    if (!fonts.ContainsKey(s.Font))
                        fonts.Add(s.Font, fonts.Count);

                if(s.Fill != null)
                    if (!fills.ContainsKey(s.Fill))
                        fills.Add(s.Fill, fills.Count);

                if (s.Border != null)
                    if (!borders.ContainsKey(s.Border))
                        borders.Add(s.Border, borders.Count);
            }

            // Each collection element's count attribute is the dictionary size after all additions
            // above.
            if (numberFormats.Count > 0)
            {
                XElement nFormats = new XElement(
                    XlsxNamespaces.Main + KWQ.K(3990),
                    new XAttribute(KWQ.K(4005), numberFormats.Count));

                // Each key's id is its insertion position, so the keys must come out in insertion
                // order for a style's id to name the right entry.
                foreach (NumberFormat nf in numberFormats.Keys)
                    nf.J(nFormats, context);

                styleSheet.Add(nFormats);
            }

            if (fonts.Count > 0)
            {
                XElement fnts = new XElement(
                    XlsxNamespaces.Main + KWQ.K(4016),
                    new XAttribute(KWQ.K(4005), fonts.Count));

                foreach (Font f in fonts.Keys)
                    f.ZQ(fnts, context);

                styleSheet.Add(fnts);
            }

            if (fills.Count > 0)
            {
                XElement flls = new XElement(
                    XlsxNamespaces.Main + KWQ.K(4027),
                    new XAttribute(KWQ.K(4005), fills.Count));

                foreach (Fill f in fills.Keys)
                    f.J(flls, context);

                styleSheet.Add(flls);
            }

            if (borders.Count > 0)
            {
                XElement brds = new XElement(
                    XlsxNamespaces.Main + KWQ.K(4038),
                    new XAttribute(KWQ.K(4005), borders.Count));

                foreach (Border b in borders.Keys)
                    b.VQ(brds, context);

                styleSheet.Add(brds);
            }

            // Only one record, with all ids 0, is written into this collection, which is why the
            // count attribute is the literal 1.
            XElement csfs = new XElement(
                XlsxNamespaces.Main + KWQ.K(4053),
                new XAttribute(KWQ.K(4005), 1));

            // default style
            XElement cxf = new ZBQ()
            {
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0
            }.ZQ(csfs, context);

            styleSheet.Add(csfs);

            // Cell format 0 is DefaultStyle and each added style follows it, which is why Add
            // returns the list index plus one.
            List<Style> styles = new List<Style>();
            styles.Add(DefaultStyle);
            foreach (Style s in this.styles)
                styles.Add(s);
            
            if (styles.Count > 0)
            {
                XElement cellStyles = new XElement(
                    XlsxNamespaces.Main + KWQ.K(4078),
                    new XAttribute(KWQ.K(4005), styles.Count));

                // For styles in the stylesheet's own list, each component was added to the
                // dictionaries by the earlier loop, so these lookups find it. A style without a
                // component gets id 0 for that kind and its Apply flag is not set.
                foreach (Style s in styles)
                {
                    ZBQ sInfo = new ZBQ();
                    if (s.Alignment != null)
                    {
                        sInfo.ApplyAlignment = true;
                        sInfo.Alignment = s.Alignment;
                    }

                    if (s.Protection != null)
                    {
                        sInfo.ApplyProtection = true;
                        sInfo.ProtectionProperties = s.Protection;
                    }

                    if (s.NumberFormat != null)
                    {
                        sInfo.ApplyNumberFormat = true;
                        sInfo.NumberFormatId = numberFormats[s.NumberFormat];
                    }
                    else sInfo.NumberFormatId = 0;

                    if (s.Font != null)
                    {
                        sInfo.ApplyFont = true;
                        sInfo.FontId = fonts[s.Font];
                    }
                    else sInfo.FontId = 0;

                    if (s.Fill != null)
                    {
                        sInfo.ApplyFill = true;
                        sInfo.FillId = fills[s.Fill];
                    }
                    else sInfo.FillId = 0;

                    if (s.Border != null)
                    {
                        sInfo.ApplyBorder = true;
                        sInfo.BorderId = borders[s.Border];
                    }
                    else sInfo.BorderId = 0;

                    // Every record gets FormatId 0, the position of the single record written into
                    // csfs above.
                    sInfo.FormatId = 0;

                    XElement cxfs = sInfo.ZQ(cellStyles, context);
                }

                styleSheet.Add(cellStyles);
            }

            // add the indexed color palette
            if (context.IndexedColors.Count > 0)
            {
                // This check has to come after the number format, font, fill and border
                // serializers above, because they receive the same context and its IndexedColors
                // palette.
                XElement indexedColors = new XElement(
                    XlsxNamespaces.Main + KWQ.K(4093));

                XElement colors = context.IndexedColors.J(indexedColors, context);

                styleSheet.Add(indexedColors);
            }

            doc.Add(styleSheet);
        }

        /// <summary>
        /// Checks if a style exists in the stylesheet.
        /// </summary>
        public bool Contains(Style style)
        {
            return stylesIndexes.ContainsKey(style);
        }
        
        /// <summary>
        /// Adds a style to the stylesheet.
        /// Returns the index of the new or existing style.
        /// </summary>
        public int Add(Style style)
        {
            // Equal styles share a slot. The return value is the list index plus one because Save
            // reserves cell format 0 for DefaultStyle. Example: the first style added returns 1,
            // adding an equal style again also returns 1, and a second distinct style returns 2.
            int index = -1;
            if (stylesIndexes.TryGetValue(style, out index))
                return index + 1;

            index = styles.Count;
            styles.Insert(index, style);

            stylesIndexes.Add(style, index);
            return index + 1;
        }

        /// <summary>
        /// Removes a style from the stylesheet.
        /// </summary>
        public bool Remove(Style style)
        {
            int index = -1;
            if (!stylesIndexes.TryGetValue(style, out index))
                return false;

            bool res = stylesIndexes.Remove(style);
            // As in SharedStringTable.Remove, later styles shift down and their stored indexes are
            // rewritten, so any value Add returned earlier for a later style becomes stale.
            styles.RemoveAt(index);
            for (int i = index; i < styles.Count; i++)
                stylesIndexes[styles[i]] = i;

            return true;
        }

        /// <summary>
        /// Resolved number formats.
        /// </summary>
        public List<NumberFormat> NumberFormats { get; private set; }

        /// <summary>
        /// Resolved fonts.
        /// </summary>
        public List<Font> Fonts { get; private set; }

        /// <summary>
        /// Resolved fills.
        /// </summary>
        public List<Fill> Fills { get; private set; }

        /// <summary>
        /// Resolved borders.
        /// </summary>
        public List<Border> Borders { get; private set; }

        /// <summary>
        /// Default font.
        /// </summary>
        public Font DefaultFont { get; set; }

        /// <summary>
        /// Default fill.
        /// </summary>
        public Fill DefaultFill { get; set; }

        /// <summary>
        /// Default fill in the built-in styles.
        /// </summary>
        public Fill DefaultFill2 { get; set; }

        /// <summary>
        /// Default border.
        /// </summary>
        public Border DefaultBorder { get; set; }

        /// <summary>
        /// Default style.
        /// </summary>
        public Style DefaultStyle { get; set; }

        Dictionary<Style, int> stylesIndexes;
        List<Style> styles;
    }

    /// <summary>
    /// Myriad extensions to OpenXml elements.
    /// </summary>
    internal static class OpenXmlExtensions
    {
        /// <summary>
        /// Convert points to EMU.
        /// </summary>
        public static int ToEmu(double p)
        {
            // One point is 12700 EMU, so 1.5 pt gives 19050; the cast truncates any fraction
            // toward zero.
            return (int)(p * 12700.0);
        }

        #region Math - Degree conversions

        // Atribute values for angular measurements must be expressed in 1/60000
        // of a degree.

        /// <summary>
        /// Converts a degree value to its OpenXml expression.
        /// </summary>
        public static int ToAngle(double degree)
        {
            // Example: 90 degrees becomes 5400000 and 45.5 becomes 2730000; any remainder finer
            // than 1/60000 of a degree is truncated.
            return (int)(degree * 60000);
        }

        #endregion

        /// <summary>
        /// Get's the relative path from source to destination in the package.
        /// </summary>
        public static System.Uri GetRelativePath(System.Uri destination, System.Uri source)
        {
            // Both URIs are split on '/' and compared segment by segment from the start; matchEnd
            // ends as the number of leading segments they share.
            string[] srcParts = source.ToString().Split('/');
            string[] destParts = destination.ToString().Split('/');

            int matchEnd = 0;
            while (matchEnd < srcParts.Length && matchEnd < destParts.Length)
            {
                if (srcParts[matchEnd] != destParts[matchEnd])
                    break;

                matchEnd++;
            }

            StringBuilder path = new StringBuilder();

            // A prefix is added for each unshared source segment before the last. In the
            // example, 1 < 2 - 1 is false, so the result is just the unshared destination
            // segments, "worksheets" and "sheet1.xml", joined by the separator.
            for (int i = matchEnd; i < srcParts.Length - 1; i++)
                path.Append(KWQ.K(4145));

            // Remaining destination segments are joined with the separator, with none after the
            // last. When both URIs are identical, nothing is appended and the result is an empty
            // relative URI.
            for (int i = matchEnd; i < destParts.Length; i++)
            {
                path.Append(destParts[i]);
                if (i != destParts.Length - 1)
                    path.Append(KWQ.K(4152));
            }

            return new System.Uri(path.ToString(), System.UriKind.Relative);
        }

        /// <summary>
        /// Appends a string to the URI.
        /// </summary>
        public static System.Uri Append(System.Uri uri, string value)
        {
            // Plain string concatenation with no separator inserted, so the caller supplies any
            // needed slash; for example, xl/ and x give xl/x.
            return new System.Uri(uri.ToString() + value, System.UriKind.Relative);
        }

        /// <summary>
        /// Returns the local part of the uri.
        /// </summary>
        public static System.Uri GetLocalPart(System.Uri uri)
        {
            // Returns the text after the last '/'. A URI with no '/' comes back whole, and one
            // ending in '/' yields an empty segment.
            string[] parts = uri.ToString().Split('/');
            return new System.Uri(parts[parts.Length - 1], System.UriKind.Relative);
        }

        /// <summary>
        /// Removes the local part from the uri.
        /// </summary>
        public static System.Uri RemoveLocalPart(System.Uri uri)
        {
            // Keeps each segment except the last, each followed by '/'. Example:
            // xl/worksheets/sheet1.xml becomes xl/worksheets/, and a URI with no '/' becomes
            // empty. Appending GetLocalPart of the same URI to this result rebuilds the original
            // text.
            string[] parts = uri.ToString().Split('/');

            StringBuilder res = new StringBuilder();
            for (int i = 0; i < parts.Length - 1; i++)
            {
                res.Append(parts[i]);
                res.Append('/');
            }

            return new System.Uri(res.ToString(), System.UriKind.Relative);
        }
    }

    /// <summary>
    /// Enum extensions.
    /// </summary>
    internal static class EnumExtensions
    {
        /// <summary>
        /// Returns the XML value of an enum member.
        /// </summary>
        public static string GetValueName(Type type, object value)
        {
            // The enum member's name locates its field, and the ValueNameAttribute on that field
            // supplies the XML text. Returns null when the field has no such attribute; the
            // attribute allows only one per field, so only attrs[0] matters.
            string name = Enum.GetName(type, value);
            FieldInfo field = type.GetField(name);
            if (field == null)
                return null;

            object[] attrs = field.GetCustomAttributes(typeof(ValueNameAttribute), false);
            if (attrs == null || attrs.Length == 0)
                return null;

            return (attrs[0] as ValueNameAttribute).Name;
        }

        #region Color conversions

        public static string ToHexColor(uint color)
        {
            // Passes four bytes to the format string: a constant 0 first, then bits 16-23, 8-15
            // and 0-7 of color, so the top eight bits of the input are dropped. Example:
            // 0x12FF8000 gives 0, 255, 128, 0.
            return string.Format(KWQ.K(5017),
                (byte)0,
                (byte)(color >> 16),
                (byte)(color >> 8),
                (byte)color);
        }

        #endregion
    }

    static class XlsxNamespaces
    {
        #region Namespaces

        /// <summary>
        /// Each getter converts the string through XNamespace's implicit conversion on every call.
        /// XNamespace instances are atomized, so repeated calls give equal namespaces that can be
        /// combined with + to build element names.
        /// </summary>
        public static XNamespace Main
        {
            get { return KWQ.K(5066); }
        }

        public static XNamespace Relationships
        {
            get { return KWQ.K(5181); }
        }

        public static XNamespace PackageRelationships
        {
            get { return KWQ.K(5317); }
        }

        public static XNamespace Core
        {
            get { return KWQ.K(5438); }
        }

        public static XNamespace Extended
        {
            get { return KWQ.K(5582); }
        }

        public static XNamespace Custom
        {
            get { return KWQ.K(5730); }
        }

        public static XNamespace Dc
        {
            get { return KWQ.K(5874); }
        }

        public static XNamespace DcTerms
        {
            get { return KWQ.K(5939); }
        }

        public static XNamespace DcmiType
        {
            get { return KWQ.K(5990); }
        }

        public static XNamespace Xsi
        {
            get { return KWQ.K(6047); }
        }

        public static XNamespace Vt
        {
            get { return KWQ.K(6130); }
        }

        public static XNamespace ContentTypes
        {
            get { return KWQ.K(6268); }
        }

        public static XNamespace Drawing
        {
            get { return KWQ.K(6389); }
        }

        public static XNamespace DrawingMain
        {
            get { return KWQ.K(6525); }
        }

        #endregion
    }

    /// <summary>
    /// Attribute to define serialization value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class ValueNameAttribute : Attribute
    {
        /// <summary>
        /// Creates new instance of a ValueNameAttribute.
        /// </summary>
        public ValueNameAttribute(string value)
        {
            Name = value;
        }

        /// <summary>
        /// Name of the value to serialize to.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Represents an xlsx package.
    /// </summary>
    internal class XlsxPackage
    {
        /// <summary>
        /// parts is keyed by part URI; thumbnailParts holds package-level relationships keyed by
        /// their id string.
        /// </summary>
        public XlsxPackage()
        {
            parts = new Dictionary<System.Uri, PBQ>();
            thumbnailParts = new Dictionary<string, FBQ>();
        }

        /// <summary>
        /// Saves the package.
        /// </summary>
        public void Save(string file)
        {
            // FileMode.Create replaces any existing file, and the using block closes the stream
            // whether Save(Stream) returns or throws.
            using (FileStream stream = new FileStream(file, FileMode.Create))
                Save(stream);
        }

        /// <summary>
        /// Serializes the package into a stream.
        /// </summary>
        public void Save(Stream stream)
        {
            // The content types document is built first, so it is the first key added to
            // serializedParts.
            XDocument contentTypes = new XDocument(
                new XDeclaration(KWQ.K(2123), KWQ.K(2130), KWQ.K(2141)));

            SerializeContentTypes(contentTypes);

            // Maps each archive entry path to its payload; Dictionary.Add throws if two entries
            // resolve to the same path.
            Dictionary<string, object> serializedParts = new Dictionary<string, object>();
            serializedParts.Add(KWQ.K(6632), contentTypes);

            // The package-level relationship document is added only when at least one root
            // relationship exists.
            if (thumbnailParts.Count > 0)
                serializedParts.Add(KWQ.K(6671), SerializeRels(thumbnailParts.Values));

            foreach (PBQ p in parts.Values)
            {
                // p.U() supplies the part's payload; the write loop below handles it only if it is
                // an XDocument or a Stream.
                serializedParts.Add(p.Uri.ToString(), p.U());

                if (p.I().Count() > 0)
                {
                    // The relationships path is built from the part's folder, a fixed string, the
                    // part's file name and a fixed suffix. For example, for xl/workbook.xml the
                    // pieces are xl/, the fixed string, workbook.xml and the suffix.
                    string partRelsUri = OpenXmlExtensions.Append(OpenXmlExtensions.RemoveLocalPart(p.Uri), KWQ.K(6694)).ToString()
                        + OpenXmlExtensions.GetLocalPart(p.Uri) + KWQ.K(6707);

                    XDocument part = SerializeRels(p.I());
                    serializedParts.Add(partRelsUri, part);
                }
            }

            // Entries are written in the dictionary's key order. Each entry stream is closed
            // before the next one is opened, and the archive is closed only after all entries are
            // written.
            Archive z = Archive.Create(stream);
            foreach (string key in serializedParts.Keys)
            {
                object p = serializedParts[key];

                XDocument xmlPart = p as XDocument;
                if (xmlPart != null)
                {
                    Stream entry = z.GetZipStream(key);
                    DBQ.V(xmlPart, entry);
                    entry.Close();
                }

                // Stream payloads are rewound first, so they must support seeking, and are copied
                // in 32 KB blocks until Read returns 0. The source stream is left open here.
                Stream streamPart = p as Stream;
                if (streamPart != null)
                {
                    streamPart.Seek(0, SeekOrigin.Begin);
                    Stream entry = z.GetZipStream(key);

                    byte[] buffer = new byte[32768];
                    int count;
                    while ((count = streamPart.Read(buffer, 0, buffer.Length)) > 0)
                        entry.Write(buffer, 0, count);

                    entry.Close();
                }
            }

            z.Close();
        }

        /// <summary>
        /// Writes one child per relationship, with its Id, RelationshipType and TargetUri as
        /// attributes, in the order rels yields them.
        /// </summary>
        private XDocument SerializeRels(IEnumerable<FBQ> rels)
        {
            XDocument doc = new XDocument(
                new XDeclaration(KWQ.K(2123), KWQ.K(2130), KWQ.K(2141)));

            XElement relationships = new XElement(
                XlsxNamespaces.PackageRelationships + KWQ.K(6718));

            foreach (FBQ r in rels)
            {
                relationships.Add(new XElement(
                    XlsxNamespaces.PackageRelationships + KWQ.K(6745),
                    new XAttribute(KWQ.K(6770), r.Id),
                    new XAttribute(KWQ.K(6775), r.RelationshipType),
                    new XAttribute(KWQ.K(6784), r.TargetUri)));
            }

            doc.Add(relationships);
            return doc;
        }

        /// <summary>
        /// Two fixed entries map CBQ.Rels and CBQ.Xml. After them, one entry per registered part
        /// records that part's content type, in the order of the parts dictionary.
        /// </summary>
        private void SerializeContentTypes(XDocument doc)
        {
            XElement types = new XElement(XlsxNamespaces.ContentTypes + KWQ.K(6797));

            types.Add(new XElement(XlsxNamespaces.ContentTypes + KWQ.K(6808),
                new XAttribute(KWQ.K(6823), KWQ.K(6842)),
                new XAttribute(KWQ.K(6851), CBQ.Rels)));

            types.Add(new XElement(XlsxNamespaces.ContentTypes + KWQ.K(6808),
                new XAttribute(KWQ.K(6823), KWQ.K(6874)),
                new XAttribute(KWQ.K(6851), CBQ.Xml)));

            foreach (KeyValuePair<System.Uri, PBQ> p in parts)
            {
                string partUri = p.Key.ToString();

                // part names are written with a leading slash
                if (!partUri.StartsWith(KWQ.K(4152)))
                    partUri = KWQ.K(4152) + partUri;

                types.Add(new XElement(XlsxNamespaces.ContentTypes + KWQ.K(6881),
                    new XAttribute(KWQ.K(6898), partUri),
                    new XAttribute(KWQ.K(6851), p.Value.ContentType)));
            }

            doc.Add(types);
        }

        /// <summary>
        /// Creates and adds a new part to the package.
        /// </summary>
        public PBQ CreatePart(System.Uri uri, string contentType)
        {
            // Dictionary.Add throws ArgumentException if a part is already registered under an
            // equal URI, so each URI holds only one part.
            PBQ p = new PBQ(uri, contentType);
            parts.Add(uri, p);

            return p;
        }

        /// <summary>
        /// Returns a part for some URI.
        /// </summary>
        public PBQ GetPart(System.Uri uri)
        {
            // Returns null rather than throwing when no part has this URI.
            PBQ p = null;
            if (parts.TryGetValue(uri, out p))
                return p;

            return null;
        }

        /// <summary>
        /// Creates a new relationship to the package root.
        /// </summary>
        public FBQ CreateRelationship(System.Uri uri, string relationshipType)
        {
            // Tries numbers from 1 upward, formatting each into an id, until it finds one not yet
            // used. Example: with the ids for 1 and 2 already taken, the loop runs three times and
            // uses 3. The search restarts at 1 on each call.
            int conflictBreaker = 0;
            string relId = "";

            bool hasId;
            do
            {
                relId = string.Format(KWQ.K(6915), ++conflictBreaker);
                hasId = thumbnailParts.ContainsKey(relId);
            }
            while (hasId);

            FBQ r = new FBQ(relId, uri, relationshipType);
            thumbnailParts.Add(relId, r);

            return r;
        }

        /// <summary>
        /// Returns a relationship in the package.
        /// </summary>
        public FBQ GetRelationship(string relId)
        {
            // Returns null for an unknown id.
            FBQ r = null;
            if (thumbnailParts.TryGetValue(relId, out r))
                return r;

            return null;
        }

        Dictionary<System.Uri, PBQ> parts;
        Dictionary<string, FBQ> thumbnailParts;
    }
}
