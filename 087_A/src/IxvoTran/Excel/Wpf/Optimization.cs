/*
 * Writes a spreadsheet as an Open XML zip package. A SerializationContext carries per-save state:
 * sequential drawing, chart and picture ids, a map from objects to their part URIs, and the
 * indexed colors gathered while the stylesheet is written. XLStringTable and XLStyleSheet remove
 * duplicate strings and styles, hand back list positions for cells to refer to, and later turn
 * their lists into XML in that same order. The static helpers convert sizes to EMU, build part and
 * relationship paths, map enum members to their OOXML aliases and supply the XML namespaces.
 * OpenXMLPackage holds parts and relationships, and Save gathers the content types, the
 * relationship files and every part into named entries before writing each one into a zip archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Text;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// State shared by the serializers during one save; the id counters and the URI map live only
    /// as long as this instance, so a new context restarts ids at 1.
    /// </summary>
    internal class SerializationContext
    {
        public SerializationOptions Options { get; set; }
        public OpenXMLPackage Package { get; set; }
        public XLStyleSheet Stylesheet { get; set; }
        public XLStringTable StringTable { get; set; }
        public DrawingColors IndexedColors { get; set; }

        /// <summary>
        /// Counters start at 0 and are pre-incremented by the Next methods, so the first id handed
        /// out is 1, then 2, and so on, separately for each kind.
        /// </summary>
        int drawingId;
        int chartId;
        int pictureId;

        /// <summary>
        /// Maps an object to the part URI it was written to, so other parts can look that URI up to
        /// build relationships to it.
        /// </summary>
        Dictionary<Object, Uri> dictUri;

        public SerializationContext()
        {
            drawingId = 0;
            chartId = 0;
            pictureId = 0;

            dictUri = new Dictionary<object, Uri>();
        }

        public int NextDrawingId()
        {
            // Pre-increment returns the new value: the first call yields 1, not 0.
            return ++drawingId;
        }
        public int NextChartId()
        {
            return ++chartId;
        }
        public int NextPictureId()
        {
            return ++pictureId;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the object is already registered and
        /// ArgumentNullException for a null key, so each object can be given a URI only once.
        /// </summary>
        public void PutPartUri(Object obj, Uri uri)
        {
            dictUri.Add(obj, uri);
        }

        /// <summary>
        /// Returns null when the object was never registered, instead of throwing.
        /// </summary>
        public Uri GetPartUri(Object obj)
        {
            Uri uri = null;
            if (dictUri.TryGetValue(obj, out uri))
                return uri;

            return null;
        }
    }

    /// <summary>
    /// Shared-string table: each distinct StringItem is stored once, and its position in values is
    /// the index cells use to refer to it; dictIndexes mirrors those positions for lookups.
    /// </summary>
    internal class XLStringTable
    {
        Dictionary<StringItem, int> dictIndexes;
        List<StringItem> values;

        public XLStringTable()
        {
            dictIndexes = new Dictionary<StringItem, int>();
            values = new List<StringItem>();
        }

        /// <summary>
        /// Wraps the table in a UTF-8 standalone XML document and saves it to the stream through
        /// XDocumentHelper.
        /// </summary>
        internal void Serialize(Stream stream, SerializationContext ctx)
        { 
            var xdoc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
            Serialize(xdoc, ctx);
            XDocumentHelper.Save(xdoc, stream);
        }

        internal void Serialize(XDocument xdoc, SerializationContext ctx)
        {
            var sst = new XElement(DrawingNamespaces.Main + XLNames.SharedStrings);

            // Items are written in list order, so the n-th child matches the index Add returned
            // for that item.
            foreach (var value in values)
                value.Serialize(sst, ctx);

            xdoc.Add(sst);
        }

        /// <summary>
        /// Uses the dictionary, so equality is whatever StringItem's Equals and GetHashCode define.
        /// </summary>
        public bool Contains(StringItem value)
        {
            return dictIndexes.ContainsKey(value);
        }

        public int Add(StringItem value)
        {
            // An item that is already present gets its old index back, so the table stays without
            // duplicates: Add(a)=0, Add(b)=1, Add(a)=0 again.
            int index = -1;
            if (dictIndexes.TryGetValue(value, out index))
                return index;

            // The new index is the current count, so inserting at that index appends to the end
            // and keeps list position and stored index equal.
            index = values.Count;
            values.Insert(index, value);
            dictIndexes.Add(value, index);

            return index;
        }

        /// <summary>
        /// RemoveAt moves every later item down one place, and the stored indexes of those items
        /// are updated to match.
        /// </summary>
        public bool Remove(StringItem value)
        {
            // Removing shifts the indexes of later items: after Add(a)=0, Add(b)=1 and Remove(a),
            // b is at 0, so a cell that stored 1 for b would no longer find it there.
            int index = -1;
            if (!dictIndexes.TryGetValue(value, out index))
                return false;

            bool res = dictIndexes.Remove(value);
            values.RemoveAt(index);
            for (int i = index; i < values.Count; i++)
                dictIndexes[values[i]] = i;

            return true;
        }

        /// <summary>
        /// The number of distinct items, which is also the next index Add will hand out.
        /// </summary>
        public int Count
        {
            get { return values.Count; }
        }
    }

    /// <summary>
    /// Collects cell styles and their fonts, fills, borders and number formats, and writes them as
    /// a stylesheet whose cellXfs positions match the values Add returns.
    /// </summary>
    internal class XLStyleSheet
    {
        public XLStyleSheet()
        {
            // Defaults that always take id 0 in their sections: Calibri at size 10, no border and
            // a plain Style.
            DefaultFont = new Font()
            {
                FontName = "Calibri",
                FontSize = 10
            };

            // The two default fills take fill ids 0 and 1, ahead of every fill from Fills or from
            // the styles.
            DefaultFill = new Fill()
            {
                PatternFill = new Pattern() { PatternType = PatternType.None }
            };

            DefaultFill2 = new Fill()
            {
                PatternFill = new Pattern() { PatternType = PatternType.Gray125 }
            };

            DefaultBorder = new Border();
            DefaultStyle = new Style();

            // Items placed in these public lists are written even if no style uses them; items
            // that appear only on styles are appended after them.
            NumberFormats = new List<NumberFormat>();
            Fonts = new List<Font>();
            Fills = new List<Fill>();
            Borders = new List<Border>();

            // styles keeps the order of addition, and dictStyles maps each style to its position
            // in that list.
            dictStyles = new Dictionary<Style, int>();
            styles = new List<Style>();
        }

        public List<NumberFormat> NumberFormats { get; private set; }
        public List<Font> Fonts { get; private set; }
        public List<Fill> Fills { get; private set; }
        public List<Border> Borders { get; private set; }

        public Font DefaultFont { get; set; }
        public Fill DefaultFill { get; set; }
        public Fill DefaultFill2 { get; set; }
        public Border DefaultBorder { get; set; }
        public Style DefaultStyle { get; set; }

        /// <summary>
        /// Wraps the stylesheet in a UTF-8 standalone XML document and saves it to the stream.
        /// </summary>
        internal void Serialize(Stream stream, SerializationContext ctx)
        {
            var xdoc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
            Serialize(xdoc, ctx);
            XDocumentHelper.Save(xdoc, stream);
        }

        internal void Serialize(XDocument xdoc, SerializationContext ctx)
        {
            var ss = new XElement(DrawingNamespaces.Main + XLNames.StyleSheet);

            // A fresh DrawingColors replaces any earlier one on the context before any element is
            // written; the colors element at the end depends on what it holds once the other
            // sections are done.
            ctx.IndexedColors = new DrawingColors();

            // Number formats
            var uniqueNumberFormats = new Dictionary<NumberFormat, int>();
            // Each distinct number format gets the next id in first-seen order; unlike fonts,
            // fills and borders, this section has no default entry, so its ids start at 0 with the
            // first listed format.
            foreach (var nf in NumberFormats)
            {
                if (!uniqueNumberFormats.ContainsKey(nf))
                    uniqueNumberFormats.Add(nf, uniqueNumberFormats.Count);
            }

            // Fonts
            var uniqueFonts = new Dictionary<Font, int>();
            // The default font is added before the list, so a list font equal to it reuses id 0
            // rather than being written twice.
            uniqueFonts.Add(DefaultFont, 0);
            foreach (var font in Fonts)
            {
                if (!uniqueFonts.ContainsKey(font))
                    uniqueFonts.Add(font, uniqueFonts.Count);
            }

            // Fills
            var uniqueFills = new Dictionary<Fill, int>();
            // With both default fills in place, the first new fill from Fills gets id 2.
            uniqueFills.Add(DefaultFill, 0);
            uniqueFills.Add(DefaultFill2, 1);
            foreach (var fill in Fills)
            {
                if (!uniqueFills.ContainsKey(fill))
                    uniqueFills.Add(fill, uniqueFills.Count);
            }

            // Borders
            var uniqueBorders = new Dictionary<Border, int>();
            // The default border takes id 0, so the first different border gets id 1.
            uniqueBorders.Add(DefaultBorder, 0);
            foreach (var border in Borders)
            {
                if (!uniqueBorders.ContainsKey(border))
                    uniqueBorders.Add(border, uniqueBorders.Count);
            }

            // Obtain unique items
            foreach (var st in styles)
            {
                // Pulls in each piece a style refers to that was not already registered, giving it
                // the next id in its section; null pieces are skipped and later fall back to id 0.
                if (st.NumberFormat != null)
                {
                    if (!uniqueNumberFormats.ContainsKey(st.NumberFormat))
                        uniqueNumberFormats.Add(st.NumberFormat, uniqueNumberFormats.Count);
                }

                if (st.Font != null)
                {
                    if (!uniqueFonts.ContainsKey(st.Font))
                        uniqueFonts.Add(st.Font, uniqueFonts.Count);
                }

                if (st.Fill != null)
                {
                    if (!uniqueFills.ContainsKey(st.Fill))
                        uniqueFills.Add(st.Fill, uniqueFills.Count);
                }

                if (st.Border != null)
                {
                    if (!uniqueBorders.ContainsKey(st.Border))
                        uniqueBorders.Add(st.Border, uniqueBorders.Count);
                }
            }

            // Number formats
            if (uniqueNumberFormats.Count > 0)
            {
                // Every section writes a count attribute equal to its number of distinct entries,
                // then one child per entry, in the order the dictionary's keys are enumerated.
                var xnumFmts = new XElement(DrawingNamespaces.Main + XLNames.NumFmts, new[] 
                { 
                    new XAttribute(XLNames.Count, uniqueNumberFormats.Count) 
                });
                foreach (var unique in uniqueNumberFormats.Keys)
                    unique.SerializeNumFmt(xnumFmts, ctx);

                ss.Add(xnumFmts);
            }

            // Fonts
            if (uniqueFonts.Count > 0)
            {
                var xfonts = new XElement(DrawingNamespaces.Main + XLNames.Fonts, new[] 
                { 
                    new XAttribute(XLNames.Count, uniqueFonts.Count) 
                });
                foreach (var unique in uniqueFonts.Keys)
                    unique.SerializeFont(xfonts, ctx);

                ss.Add(xfonts);
            }

            // Fills
            if (uniqueFills.Count > 0)
            {
                var xfills = new XElement(DrawingNamespaces.Main + XLNames.Fills, new[] 
                { 
                    new XAttribute(XLNames.Count, uniqueFills.Count) 
                });
                foreach (var unique in uniqueFills.Keys)
                    unique.Serialize(xfills, ctx);

                ss.Add(xfills);
            }

            // Borders
            if (uniqueBorders.Count > 0)
            {
                var xborders = new XElement(DrawingNamespaces.Main + XLNames.Borders, new[] 
                { 
                    new XAttribute(XLNames.Count, uniqueBorders.Count) 
                });
                foreach (var unique in uniqueBorders.Keys)
                    unique.Serialize(xborders, ctx);

                ss.Add(xborders);
            }

            // A single master cell style format is written with every id set to 0; each cell
            // format below points back to it through FormatId 0.
            var cellStyleXfs = new XElement(DrawingNamespaces.Main + XLNames.CellStyleXfs, new[] 
            { 
                new XAttribute(XLNames.Count, 1) 
            });
            var xfs = new XLXf()
            {
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0
            };
            xfs.Serialize(cellStyleXfs, ctx);

            ss.Add(cellStyleXfs);

            // All of the styles
            var mystyles = new List<Style>();
            // The default style comes first, so the style at position i in styles is written at
            // cellXfs position i + 1, which is the value Add returns for it.
            mystyles.Add(DefaultStyle);
            foreach (var style in styles)
            {
                mystyles.Add(style);
            }

            // CellXfs
            if (mystyles.Count > 0)
            {
                var cellXfs = new XElement(DrawingNamespaces.Main + XLNames.CellXfs, new[] 
                { 
                    new XAttribute(XLNames.Count, mystyles.Count) 
                });
                // Each style becomes one cell format: a piece that is present sets its Apply flag
                // and the id looked up above, and a missing piece leaves its flag unset and uses
                // id 0.
                foreach (var style in mystyles)
                {
                    var xf = new XLXf();

                    if (style.Alignment != null)
                    {
                        xf.ApplyAlignment = true;
                        xf.Alignment = style.Alignment;
                    }

                    if (style.Protection != null)
                    {
                        xf.ApplyProtection = true;
                        xf.ProtectionProperties = style.Protection;
                    }

                    // The dictionary lookup cannot miss here, because the loop above added every
                    // non-null number format, font, fill and border of each style.
                    if (style.NumberFormat != null)
                    {
                        xf.ApplyNumberFormat = true;
                        xf.NumberFormatId = uniqueNumberFormats[style.NumberFormat];
                    }
                    else
                        xf.NumberFormatId = 0;

                    if (style.Font != null)
                    {
                        xf.ApplyFont = true;
                        xf.FontId = uniqueFonts[style.Font];
                    }
                    else
                        xf.FontId = 0;

                    if (style.Fill != null)
                    {
                        xf.ApplyFill = true;
                        xf.FillId = uniqueFills[style.Fill];
                    }
                    else
                        xf.FillId = 0;

                    if (style.Border != null)
                    {
                        xf.ApplyBorder = true;
                        xf.BorderId = uniqueBorders[style.Border];
                    }
                    else
                        xf.BorderId = 0;

                    // Points every cell format at the single master format written above.
                    xf.FormatId = 0;

                    xf.Serialize(cellXfs, ctx);
                }
                ss.Add(cellXfs);
            }

            // The colors element is added only when the context's IndexedColors holds entries at
            // this point.
            if (ctx.IndexedColors.Count > 0)
            {
                var indxcolors = new XElement(DrawingNamespaces.Main + XLNames.Colors);
                ctx.IndexedColors.Serialize(indxcolors, ctx);
                ss.Add(indxcolors);
            }

            xdoc.Add(ss);
        }

        /// <summary>
        /// Uses Style's own equality through the dictionary, as Add does.
        /// </summary>
        public bool Contains(Style style)
        {
            return dictStyles.ContainsKey(style);
        }

        public int Add(Style style)
        {
            // The returned value is the position plus one, because cellXfs position 0 belongs to
            // DefaultStyle: the first added style gets 1, and adding an equal style again returns
            // 1 too.
            int index = -1;
            if (dictStyles.TryGetValue(style, out index))
                return index + 1;

            // The position is the current count, so the insert appends and list position and
            // stored position stay equal.
            index = styles.Count;
            styles.Insert(index, style);
            dictStyles.Add(style, index);

            return index + 1;
        }

        /// <summary>
        /// RemoveAt moves every later style down one place, and the indexes stored for those
        /// styles are updated to match.
        /// </summary>
        public bool Remove(Style style)
        {
            // After removal the cellXfs positions of later styles drop by one, so values returned
            // earlier by Add for them point one place further on.
            int index = -1;
            if (!dictStyles.TryGetValue(style, out index))
                return false;

            bool res = dictStyles.Remove(style);
            styles.RemoveAt(index);
            for (int i = index; i < styles.Count; i++)
                dictStyles[styles[i]] = i;

            return true;
        }

        Dictionary<Style, int> dictStyles;
        List<Style> styles;
    }

    /// <summary>
    /// Unit conversion and part-path helpers that work on URI strings split on '/'.
    /// </summary>
    static class DrawingAlgorithms
    {
        public static int PointsToEMU(double points)
        {
            // 12,700 EMU make one point, so 10 points gives 127,000; the cast to int truncates
            // toward zero, and in an unchecked context values past the int range give an
            // unspecified result.
            return (int)(points * 12700);
        }

        public static int UnitsToEMU(double units)
        {
            // Multiplies by 60,000 and truncates toward zero, so 1.5 gives 90,000.
            return (int)(units * 60000);
        }

        /// <summary>
        /// Calculates part(word) path for target using specified source part.
        /// </summary>
        /// <param name="source">Source part path.</param>
        /// <param name="target">Target part path.</param>
        /// <returns>Reference from source part to target part.</returns>
        public static Uri GetRelative(Uri source, Uri target)
        {
            // Both paths are split on '/' and the shared leading segments are skipped. One "../"
            // is added for each folder the target has left, and the rest of the
            // source path is then appended. For example, source "/xl/media/a.png" with target
            // "/xl/drawings/d1.xml" gives "../media/a.png".
            var sourceFolders = source.ToString().Split(new[] { '/' });
            // Splitting a rooted path such as "/xl/a.xml" gives an empty first segment, so the
            // shared-prefix count includes that leading empty entry.
            var targetFolders = target.ToString().Split(new[] { '/' });

            int i = 0;
            while (i < sourceFolders.Length && i < targetFolders.Length)
            {
                if (sourceFolders[i] != targetFolders[i])
                    break;
                i++;
            }

            StringBuilder relativePath = new StringBuilder();

            // The target's last segment is its file name, so only the folders after the shared
            // prefix add a "../".
            for (int k = i; k < targetFolders.Length - 1; k++)
                relativePath.Append("../");

            for (int j = i; j < sourceFolders.Length; j++)
            {
                relativePath.Append(sourceFolders[j]);
                if (j != sourceFolders.Length - 1)
                    relativePath.Append('/');
            }

            return new Uri(relativePath.ToString(), UriKind.Relative);
        }

        /// <summary>
        /// Gets relationship part(word) uri corresponding to specified part.
        /// </summary>
        /// <param name="sourceUri">Source part uri.</param>
        /// <param name="partName">Name of the target part without extension.</param>
        public static Uri GetRelTarget(Uri sourceUri, string partName)
        {
            // Plain string concatenation: a source "/a/" with partName "b" gives "/a/b", so the
            // source is expected to end with '/'.
            return new Uri(sourceUri.ToString() + partName, UriKind.Relative);
        }

        /// <summary>
        /// Gets filename(ex. sheet1.xml) from uri.
        /// </summary>
        public static Uri GetFileName(Uri partUri)
        {
            // Keeps only the text after the last '/': "/xl/worksheets/sheet1.xml" gives
            // "sheet1.xml", and a string with no '/' is returned whole.
            string[] arr = partUri.ToString().Split(new[] { '/' });
            return new Uri(arr[arr.Length - 1], UriKind.Relative);
        }

        /// <summary>
        /// Returns folder reference for specified uri.
        /// </summary>
        /// <param name="partUri">Uri without filename(ex. /folder/).</param>
        public static Uri GetFolderRef(Uri partUri)
        {
            // Drops the last segment and keeps the trailing slash: "/xl/worksheets/sheet1.xml"
            // splits into "", "xl", "worksheets", "sheet1.xml" and gives "/xl/worksheets/".
            string[] arr = partUri.ToString().Split(new[] { '/' });
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < arr.Length - 1; i++)
            {
                sb.Append(arr[i]);
                sb.Append('/');
            }

            return new Uri(sb.ToString(), UriKind.Relative);
        }
    }

    /// <summary>
    /// Turns enum values and colors into the strings written to the XML.
    /// </summary>
    static class EnumAlgorithms
    {
        /// <summary>
        /// Gets specific string value for enum member.
        /// </summary>
        public static string GetOOXMLValue(Type type, object value)
        {
            // Finds the field declared for the enum value and returns the Name of the first
            // OOXMLValueAttribute on it; a missing field or a field without the attribute gives
            // null.
            string name = Enum.GetName(type, value);
            var member = type.GetField(name);
            if (member == null)
                return null;

            var attr = member.GetCustomAttributes(typeof(OOXMLValueAttribute), false);
            if (attr == null || attr.Length == 0)
                return null;

            return (attr[0] as OOXMLValueAttribute).Name;
        }

        public static string GetHexValue(uint argb)
        {
            // Writes four two-digit lowercase hex bytes: the first is always 00, and the rest are
            // bits 16–23, 8–15 and 0–7, so 0xFF336699 gives "00336699" and the top byte of the
            // input is not used.
            return string.Format("{0:x2}{1:x2}{2:x2}{3:x2}", (byte)0, (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    /// <summary>
    /// Each getter converts its string with the implicit XNamespace conversion, which atomizes it,
    /// so repeated calls return equal namespaces that can be combined with names by +.
    /// </summary>
    static class DrawingNamespaces
    {
        public static XNamespace Main
        {
            get { return "http://schemas.openxmlformats.org/spreadsheetml/2006/main"; }
        }

        public static XNamespace Relationships
        {
            get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships"; }
        }

        public static XNamespace PackageRelationships
        {
            get { return "http://schemas.openxmlformats.org/package/2006/relationships"; }
        }

        public static XNamespace Core
        {
            get { return "http://schemas.openxmlformats.org/package/2006/metadata/core-properties"; }
        }

        public static XNamespace Extended
        {
            get { return "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties"; }
        }

        public static XNamespace Custom
        {
            get { return "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties"; }
        }

        public static XNamespace Dc
        {
            get { return "http://purl.org/dc/elements/1.1/"; }
        }

        public static XNamespace DcTerms
        {
            get { return "http://purl.org/dc/terms/"; }
        }

        public static XNamespace DcmiType
        {
            get { return "http://purl.org/dc/dcmitype/"; }
        }

        public static XNamespace Xsi
        {
            get { return "http://www.w3.org/2001/XMLSchema-instance"; }
        }

        public static XNamespace Vt
        {
            get { return "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes"; }
        }

        public static XNamespace ContentTypes
        {
            get { return "http://schemas.openxmlformats.org/package/2006/content-types"; }
        }

        public static XNamespace Drawing
        {
            get { return "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing"; }
        }

        public static XNamespace DrawingMain
        {
            get { return "http://schemas.openxmlformats.org/drawingml/2006/main"; }
        }
    }

    /// <summary>
    /// Specifies that enumeration value has OOXML specific alias.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class OOXMLValueAttribute : Attribute
    {
        public OOXMLValueAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>
    /// An Open XML package kept in memory until Save; parts and package-level relationships are
    /// added through the Create methods.
    /// </summary>
    class OpenXMLPackage
    {
        /// <summary>
        /// Key is OPC item’s name.
        /// </summary>
        Dictionary<Uri, OpenXMLPart> parts;

        /// <summary>
        /// Key is item’s relationship ID.
        /// </summary>
        Dictionary<string, OpenXMLRelationship> relationships;

        public OpenXMLPackage()
        {
            parts = new Dictionary<Uri, OpenXMLPart>();
            relationships = new Dictionary<string, OpenXMLRelationship>();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file; the using block closes the file stream after
        /// the package is written.
        /// </summary>
        public void Save(string filename)
        {
            using (var fs = new FileStream(filename, FileMode.Create))
                Save(fs);
        }

        /// <summary>
        /// Everything is first collected in a name-to-content map; Dictionary.Add throws if two
        /// entries end up with the same name.
        /// </summary>
        public void Save(Stream stream)
        {
            // create content types file
            XDocument xContentTypes = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
            SerializeContentTypes(xContentTypes);
            Dictionary<string, object> items = new Dictionary<string, object>();
            items.Add(OPCConstants.ContentTypes, xContentTypes);

            // create package relationships 
            if (relationships.Count > 0)
                items.Add(OPCConstants.RelsFolder + OPCConstants.RelsFile, GeneratePackageRels(relationships.Values));

            // add parts and relationships
            foreach (var part in parts.Values)
            {
                // GeneratePart may return an XDocument or a Stream; the zip loop below handles
                // both and skips any other kind of value.
                items.Add(part.Uri.ToString(), part.GeneratePart());

                // if there are relationships save .rels file (ex. /xl/worksheets/_rel/sheet1.xml.rels)
                if (part.GetRelationships().Count() > 0)
                {
                    // The relationship file name is built from the part's folder, the
                    // relationships folder name, the part's file name and the rels suffix.
                    string relArchiveItemName = DrawingAlgorithms.GetRelTarget(DrawingAlgorithms.GetFolderRef(part.Uri), OPCConstants.RelsFolder).ToString() +
                        DrawingAlgorithms.GetFileName(part.Uri) + OPCConstants.RelsFile;

                    XDocument xrel = GeneratePackageRels(part.GetRelationships());
                    items.Add(relArchiveItemName, xrel);
                }
            }

            // open zip
            var archive = IxvoTran.Zip.Archive.Create(stream);

            foreach (var itemName in items.Keys)
            {
                object item = items[itemName];

                // XML entries are saved straight into their own zip entry stream, which is closed
                // before the next entry is opened.
                XDocument xdoc = item as XDocument;
                if (xdoc != null)
                {
                    Stream str = archive.GetZipStream(itemName);
                    XDocumentHelper.Save(xdoc, str);
                    str.Close();
                }

                Stream stm = item as Stream;
                if (stm != null)
                {
                    // The part stream is rewound first so it is copied in full even if it was read
                    // or written before, which requires it to support seeking.
                    stm.Seek(0, SeekOrigin.Begin);

                    // get zip stream
                    Stream zstm = archive.GetZipStream(itemName);
                    byte[] buffer = new byte[32768];
                    int numRead = 0;

                    // Copies in 32 KB chunks until Read returns 0.
                    while ((numRead = stm.Read(buffer, 0, buffer.Length)) > 0)
                        zstm.Write(buffer, 0, numRead);

                    zstm.Close();
                }
            }
            archive.Close();
        }

        /// <summary>
        /// Builds a relationships document with one Relationship element per item, carrying its Id,
        /// Type and Target; the same method serves package-level and part-level relationship files.
        /// </summary>
        XDocument GeneratePackageRels(IEnumerable<OpenXMLRelationship> rels)
        {
            // create xml document
            XDocument xRels = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));

            XElement relationships = new XElement(DrawingNamespaces.PackageRelationships + "Relationships");

            // relationships
            foreach (var rel in rels)
                relationships.Add(new XElement(DrawingNamespaces.PackageRelationships + "Relationship",
                    new XAttribute("Id", rel.Id),
                    new XAttribute("Type", rel.RelationshipType),
                    new XAttribute("Target", rel.TargetUri)));

            xRels.Add(relationships);

            return xRels;
        }

        /// <summary>
        /// Two Default entries cover every .rels and .xml item by extension, and each part then
        /// gets an Override giving its own content type.
        /// </summary>
        void SerializeContentTypes(XDocument xContentTypes)
        {
            // create content types	
            XElement types = new XElement(DrawingNamespaces.ContentTypes + "Types");

            // rels
            types.Add(new XElement(DrawingNamespaces.ContentTypes + "Default",
                new XAttribute("Extension", "rels"), new XAttribute("ContentType", OPCConstants.Rels)));

            // xml
            types.Add(new XElement(DrawingNamespaces.ContentTypes + "Default",
                new XAttribute("Extension", "xml"), new XAttribute("ContentType", OPCConstants.Xml)));

            foreach (var part in parts)
            {
                string uri = part.Key.ToString();

                // Part names in the content-types file must be rooted, so "xl/workbook.xml" is
                // written as "/xl/workbook.xml".
                if (!uri.StartsWith("/"))
                    uri = "/" + uri;

                types.Add(new XElement(DrawingNamespaces.ContentTypes + "Override",
                    new XAttribute("PartName", uri),
                    new XAttribute("ContentType", part.Value.ContentType)));
            }

            xContentTypes.Add(types);
        }

        /// <summary>
        /// Dictionary.Add throws if a part with the same URI already exists, so each URI can be
        /// created only once.
        /// </summary>
        public OpenXMLPart CreatePart(Uri uri, string contentType)
        {
            OpenXMLPart part = new OpenXMLPart(uri, contentType);
            parts.Add(uri, part);
            return part;
        }

        /// <summary>
        /// Returns null for an unknown URI, instead of throwing.
        /// </summary>
        public OpenXMLPart GetPart(Uri uri)
        {
            OpenXMLPart part = null;
            if (parts.TryGetValue(uri, out part))
                return part;

            return null;
        }

        public OpenXMLRelationship CreateRelationship(Uri targetUri, string relationshipType)
        {
            // generate id
            int style = 0;
            string id = "";

            // Tries rId1, rId2 and so on until it reaches an id not in use: with rId1 and rId3
            // taken, the next id is rId2.
            do
            {
                id = string.Format("rId{0}", ++style);
            }
            while (relationships.ContainsKey(id));

            OpenXMLRelationship rel = new OpenXMLRelationship(id, targetUri, relationshipType);
            relationships.Add(id, rel);
            return rel;
        }

        /// <summary>
        /// Looks up a package-level relationship by id and returns null when there is none.
        /// </summary>
        public OpenXMLRelationship GetRelationship(string id)
        {
            OpenXMLRelationship rel = null;
            if (relationships.TryGetValue(id, out rel))
                return rel;

            return null;
        }
    }
}
