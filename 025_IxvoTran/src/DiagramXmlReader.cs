/*
 * Reads a saved diagram from XML and copies its values onto a Diagram object and the items inside
 * it. LoadFromString, LoadFromFile and LoadFromStream all pass their input through one
 * XmlTextReader into ReadDocument. The reader skips whitespace, so each helper can step through a
 * fixed start-tag, text, end-tag pattern with counted Read calls. ReadItem matches element names
 * to properties by reflection, using hashNames through ResolveTypeName and choosing a parser by
 * property type. The file also holds a serialization binder that falls back through several ways
 * of finding a type, a comparer that orders items by RuntimeIndex, and an action that completes an
 * item's modification.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Media.Effects;
using System.Windows;
using System.Windows.Media;
using System.Text;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Xml.Serialization;
using IxvoTran.Diagramming.Wpf;

/// <summary>
/// Finds the Type for an assembly and type name in three steps: first an assembly that is already
/// loaded, then Assembly.Load, then a lookup by the assembly's short name. If an assembly is found
/// but GetType(typeName, false) gives null, that null is returned and the later steps are not
/// tried.
/// </summary>
internal sealed class AssemblyTypeBinder : SerializationBinder
{

    public override Type BindToType(string assemblyName, string typeName)
    {
        System.Reflection.Assembly assm =
            IxvoTran.Common.Wpf.Utilities.GetLoadedAssembly(assemblyName);
        if (assm != null)
            return assm.GetType(typeName, false);

        // Any exception from Assembly.Load, such as a missing file or a bad name, is swallowed so
        // the short-name lookup below still runs.
        try
        {
            assm = Assembly.Load(assemblyName);
            if ((assm != null))
                return assm.GetType(typeName, false);
        }
        catch (Exception)
        {
        }

        string newName = assemblyName.Split(',')[0];
        // A short name equal to one resource string is swapped for another resource string before
        // the lookup.
        if (newName == ResourceStrings.GetString(2579))
            newName = ResourceStrings.GetString(2566);

        return IxvoTran.Common.Wpf.Utilities.GetLoadedType(typeName, newName);
    }
}


/// <summary>
/// Orders DiagramItems by RuntimeIndex, smallest first. Both arguments must be DiagramItem
/// instances, because the as-casts give null otherwise and the subtraction then throws.
/// </summary>
internal class RuntimeIndexComparer : IComparer
{

    public int Compare(object a, object b)
    {
        IxvoTran.Diagramming.Wpf.DiagramItem item = a as IxvoTran.Diagramming.Wpf.DiagramItem;
        IxvoTran.Diagramming.Wpf.DiagramItem ss = b as IxvoTran.Diagramming.Wpf.DiagramItem;

        // The sign of the difference sets the order: indexes 3 and 7 give -4, so the item with 3
        // sorts first.
        return item.RuntimeIndex - ss.RuntimeIndex;
    }
}

[System.Runtime.InteropServices.ComVisible(true)]
internal class DiagramXmlReader
{

    /// <summary>
    /// The diagram being filled. ReadFont also passes it to GraphicsUnit.FromId.
    /// </summary>
    Diagram dir;

    /// <summary>
    /// Maps an element name to the property it sets. A value is either a property name string, or a
    /// nested Hashtable keyed by Type, so that one element name can set different properties on a
    /// Diagram and on a DiagramLink.
    /// </summary>
    Hashtable hashNames;

    /// <summary>
    /// Integer-keyed list that ReadItem searches for an anchor pattern when version is 11 or
    /// higher.
    /// </summary>
    SortedList sl;

    /// <summary>
    /// Format level of the input, starting at 1. ReadItem checks it to pick the image decoder (4 to
    /// 10 use ToImageV4) and the anchor pattern layout (below 11 it is inline or registered, from
    /// 11 on it is an index into sl).
    /// </summary>
    int version = 1;

    /// <summary>
    /// Fills hashNames with the element-name to property-name table. Hashtable.Add throws
    /// ArgumentException on a repeated key, so every key string must be distinct. Values may
    /// repeat: id 12945 is the value for two different keys.
    /// </summary>
    public DiagramXmlReader(Diagram dir)
    {
        this.dir = dir;
        hashNames = new Hashtable();
        // Holds each per-type sub-table in turn. A new Hashtable is created before each use so the
        // entries do not end up in one shared table.
        Hashtable temp = null;

        hashNames.Add(ResourceStrings.GetString(2696), ResourceStrings.GetString(2720));
        hashNames.Add(ResourceStrings.GetString(2752), ResourceStrings.GetString(2808));
        hashNames.Add(ResourceStrings.GetString(2833), ResourceStrings.GetString(2831));
        hashNames.Add(ResourceStrings.GetString(2889), ResourceStrings.GetString(2918));
        hashNames.Add(ResourceStrings.GetString(2945), ResourceStrings.GetString(2994));
        hashNames.Add(ResourceStrings.GetString(2979), ResourceStrings.GetString(2991));
        hashNames.Add(ResourceStrings.GetString(3032), ResourceStrings.GetString(3018));
        hashNames.Add(ResourceStrings.GetString(3065), ResourceStrings.GetString(3050));
        hashNames.Add(ResourceStrings.GetString(2068), ResourceStrings.GetString(2530));
        hashNames.Add(ResourceStrings.GetString(3590), ResourceStrings.GetString(3671));
        hashNames.Add(ResourceStrings.GetString(3654), ResourceStrings.GetString(3688));
        hashNames.Add(ResourceStrings.GetString(3741), ResourceStrings.GetString(3763));
        hashNames.Add(ResourceStrings.GetString(3748), ResourceStrings.GetString(3799));
        hashNames.Add(ResourceStrings.GetString(3824), ResourceStrings.GetString(3815));
        hashNames.Add(ResourceStrings.GetString(3863), ResourceStrings.GetString(3871));
        hashNames.Add(ResourceStrings.GetString(3841), ResourceStrings.GetString(3854));
        hashNames.Add(ResourceStrings.GetString(3882), ResourceStrings.GetString(3931));
        hashNames.Add(ResourceStrings.GetString(3911), ResourceStrings.GetString(3952));
        hashNames.Add(ResourceStrings.GetString(3945), ResourceStrings.GetString(3994));
        hashNames.Add(ResourceStrings.GetString(3972), ResourceStrings.GetString(4027));
        hashNames.Add(ResourceStrings.GetString(4014), ResourceStrings.GetString(4057));
        hashNames.Add(ResourceStrings.GetString(4044), ResourceStrings.GetString(4064));
        hashNames.Add(ResourceStrings.GetString(4508), ResourceStrings.GetString(4538));
        hashNames.Add(ResourceStrings.GetString(4568), ResourceStrings.GetString(4593));
        hashNames.Add(ResourceStrings.GetString(5650), ResourceStrings.GetString(5660));
        hashNames.Add(ResourceStrings.GetString(5686), ResourceStrings.GetString(5664));
        hashNames.Add(ResourceStrings.GetString(5717), ResourceStrings.GetString(5751));
        hashNames.Add(ResourceStrings.GetString(5738), ResourceStrings.GetString(5785));
        hashNames.Add(ResourceStrings.GetString(5769), ResourceStrings.GetString(5813));
        hashNames.Add(ResourceStrings.GetString(5794), ResourceStrings.GetString(5843));
        hashNames.Add(ResourceStrings.GetString(5829), ResourceStrings.GetString(5877));
        hashNames.Add(ResourceStrings.GetString(5862), ResourceStrings.GetString(5910));
        hashNames.Add(ResourceStrings.GetString(5993), ResourceStrings.GetString(6718));
        hashNames.Add(ResourceStrings.GetString(6793), ResourceStrings.GetString(6845));
        hashNames.Add(ResourceStrings.GetString(6866), ResourceStrings.GetString(7744));
        hashNames.Add(ResourceStrings.GetString(7797), ResourceStrings.GetString(7814));
        hashNames.Add(ResourceStrings.GetString(7820), ResourceStrings.GetString(8658));
        hashNames.Add(ResourceStrings.GetString(11184), ResourceStrings.GetString(11169));
        hashNames.Add(ResourceStrings.GetString(11224), ResourceStrings.GetString(11248));
        hashNames.Add(ResourceStrings.GetString(10329), ResourceStrings.GetString(11854));
        hashNames.Add(ResourceStrings.GetString(11602), ResourceStrings.GetString(11587));
        hashNames.Add(ResourceStrings.GetString(11660), ResourceStrings.GetString(11710));
        hashNames.Add(ResourceStrings.GetString(11689), ResourceStrings.GetString(11738));
        hashNames.Add(ResourceStrings.GetString(11726), ResourceStrings.GetString(11770));
        hashNames.Add(ResourceStrings.GetString(11751), ResourceStrings.GetString(12917));
        hashNames.Add(ResourceStrings.GetString(12900), ResourceStrings.GetString(12945));
        hashNames.Add(ResourceStrings.GetString(12933), ResourceStrings.GetString(13008));
        hashNames.Add(ResourceStrings.GetString(13157), ResourceStrings.GetString(13187));
        // The keys are exact Types. ResolveTypeName looks them up with Contains(currType), so a
        // subclass of Diagram or DiagramLink gets no match and keeps the raw element name.
        temp = new Hashtable();
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.Diagram), ResourceStrings.GetString(13232));
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.DiagramLink), ResourceStrings.GetString(13218));
        hashNames.Add(ResourceStrings.GetString(13253), temp);
        temp = new Hashtable();
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.Diagram), ResourceStrings.GetString(13299));
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.DiagramLink), ResourceStrings.GetString(13281));
        hashNames.Add(ResourceStrings.GetString(12295), temp);
        temp = new Hashtable();
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.Diagram), ResourceStrings.GetString(12337));
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.DiagramLink), ResourceStrings.GetString(12368));
        hashNames.Add(ResourceStrings.GetString(12409), temp);
        temp = new Hashtable();
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.Diagram), ResourceStrings.GetString(12391));
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.DiagramLink), ResourceStrings.GetString(12425));
        hashNames.Add(ResourceStrings.GetString(12475), temp);
        hashNames.Add(ResourceStrings.GetString(12486), ResourceStrings.GetString(12945));
        hashNames.Add(ResourceStrings.GetString(12580), ResourceStrings.GetString(12639));
        temp = new Hashtable();
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.Diagram), ResourceStrings.GetString(12659));
        temp.Add(typeof(IxvoTran.Diagramming.Wpf.DiagramLink), ResourceStrings.GetString(12645));
        hashNames.Add(ResourceStrings.GetString(13924), temp);
        hashNames.Add(ResourceStrings.GetString(13957), ResourceStrings.GetString(14006));
        hashNames.Add(ResourceStrings.GetString(14041), ResourceStrings.GetString(14109));
        hashNames.Add(ResourceStrings.GetString(14115), ResourceStrings.GetString(14150));
    }

    /// <summary>
    /// Accepts plain XML, or base64 text of gzip-compressed XML when the first character is not
    /// '&lt;'. An empty string throws IndexOutOfRangeException at the index check. Invalid base64
    /// throws FormatException from Convert.FromBase64String.
    /// </summary>
    public void LoadFromString(string pacté)
    {
        if (pacté[0] != '<')
        {
            MemoryStream memoire = new MemoryStream(Convert.FromBase64String(pacté));
            // The StreamReader decodes the decompressed bytes as UTF-8 unless a byte order mark
            // says otherwise, and it reads the whole document into one string.
            pacté = new StreamReader(new System.IO.Compression.GZipStream(memoire,
                System.IO.Compression.CompressionMode.Decompress)).ReadToEnd();
            memoire.Close();
        }
        MemoryStream lac = new MemoryStream();

        // StreamWriter(Stream) writes UTF-8 without a byte order mark. The writer is only flushed,
        // not closed, because closing it would also close lac before it is read.
        StreamWriter b = new StreamWriter(lac);
        b.Write(pacté);
        // Flush pushes the buffered characters into lac. Without it the stream could be empty or
        // cut short.
        b.Flush();

        // Rewinds to the start. Without this the reader would begin at the end of the written data
        // and find no nodes.
        lac.Seek(0, SeekOrigin.Begin);
        LoadFromStream(lac);
    }

    /// <summary>
    /// Builds the XmlTextReader that every Load method uses and hands it to ReadDocument.
    /// </summary>
    public void LoadFromStream(Stream s)
    {
        XmlTextReader takHibok = new XmlTextReader(s);
        // With whitespace nodes dropped, each Read lands only on elements, text and end tags. The
        // fixed Read counts in the helpers depend on this.
        takHibok.WhitespaceHandling = WhitespaceHandling.None;
        ReadDocument(takHibok);
        takHibok.Close();
    }

    /// <summary>
    /// Opens the file read-only. The finally block closes the file stream even when reading throws.
    /// </summary>
    public void LoadFromFile(string filename)
    {
        Stream fs = File.OpenRead(filename);
        try
        {
            LoadFromStream(fs);
        }
        finally
        {
            fs.Close();
        }
    }
    /// <summary>
    /// LoadFromString, LoadFromStream and LoadFromFile all end here. As written, it throws an
    /// InvalidOperationException whose message comes from the resource table.
    /// </summary>
    public void ReadDocument(XmlReader reader)
    {
        throw new InvalidOperationException(ResourceStrings.GetString(14210));
    }
    /// <summary>
    /// Advances one node and throws an Exception carrying msg if the input has ended or the new
    /// node is not of the expected type.
    /// </summary>
    private void ReadTag(XmlReader reader, XmlNodeType type, string msg)
    {
        if (!reader.Read())
            throw new Exception(msg);

        if (reader.NodeType != type)
            throw new Exception(msg);
    }

    /// <summary>
    /// Advances one node and checks only its name. An end tag has the same Name as its start tag,
    /// so either one passes.
    /// </summary>
    private void ReadTagWithName(XmlReader reader, string name, string msg)
    {
        if (!reader.Read())
            throw new Exception(msg);

        if (reader.Name != name)
            throw new Exception(msg);
    }

    /// <summary>
    /// Walks the children of a font element until the reader comes back to the font's own depth,
    /// which is its end tag. Each child is read as a start tag, one text node and an end tag, so
    /// each loop pass calls Read three times. Only the unit branch keeps its parsed value in a
    /// local. When the loop ends, the method throws an InvalidOperationException with a resource
    /// message.
    /// </summary>
    private Font ReadFont(XmlReader reader)
    {
        GraphicsUnit unit = GraphicsUnit.Pixel;
        int initialDepth = reader.Depth;

        while (true)
        {
            reader.Read();
            // Only the font's end tag sits at initialDepth. Every child node is deeper.
            if (reader.Depth == initialDepth)
                break;
            string name = reader.Name;

            reader.Read();
            if (name == ResourceStrings.GetString(14247))
            {
                string s = reader.Value;
            }
            else if (name == ResourceStrings.GetString(14250))
            {
                string s = reader.Value;
                Converter.ToSingle(s);
            }
            else if (name == ResourceStrings.GetString(14253))
            {
                string u = reader.Value;
                // The integer from the text is turned into a GraphicsUnit through FromId, which
                // also receives the target diagram.
                unit = GraphicsUnit.FromId(Converter.ToInt32(u), dir);
            }
            else if (name == ResourceStrings.GetString(14288))
            {
                string s = reader.Value;
                Converter.ToBoolean(s.ToLower());
            }
            else if (name == ResourceStrings.GetString(14299))
            {
                string s = reader.Value;
                Converter.ToBoolean(s.ToLower());
            }
            else if (name == ResourceStrings.GetString(14300))
            {
                string s = reader.Value;
                Converter.ToBoolean(s.ToLower());
            }
            else if (name == ResourceStrings.GetString(14282))
            {
                string s = reader.Value;
                Converter.ToBoolean(s.ToLower());
            }
            else if (name == ResourceStrings.GetString(14320))
            {
                string s = reader.Value;
                Converter.ToInt32(s);
            }
            // Moves past the child's end tag so the next pass starts on the following child.
            reader.Read();
        }
        throw new InvalidOperationException(ResourceStrings.GetString(14928));
    }

    /// <summary>
    /// The count attribute gives the number of value children. For count 2, with children holding 4
    /// and 2, the nine Reads are: start, 4, end, start, 2, end, then the closing tag, which yields
    /// {4, 2}. Each value is parsed as a float and widened to double. If the input ends early, the
    /// loop stops with the values read so far.
    /// </summary>
    private double[] ReadDashPattern(XmlReader reader)
    {
        double[] pattern = null;

        int count = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(14974)));
        List<double> values = new List<double>();

        int initialDepth = reader.Depth;
        for (int i = 0; i < count; i++)
        {
            if (!reader.Read()) // start element
                break;
            reader.Read(); // text
            values.Add(Converter.ToSingle(reader.Value));

            reader.Read(); // end element
        }
        reader.Read(); // end dash pattern

        pattern = values.ToArray();
        return pattern;
    }

    /// <summary>
    /// Same layout as ReadDashPattern: a count attribute, then count children each holding one
    /// colour text parsed by Converter.ToColor, then one Read for the closing tag.
    /// </summary>
    private Color[] ReadColors(XmlReader reader)
    {
        Color[] colors = null;

        int count = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(14944)));
        List<Color> values = new List<Color>();
        int initialDepth = reader.Depth;

        for (int i = 0; i < count; i++)
        {
            if (!reader.Read()) // start element
                break;
            reader.Read(); // text
            values.Add(Converter.ToColor(reader.Value));

            reader.Read(); // end element
        }
        reader.Read();  // end element

        colors = values.ToArray();
        return colors;
    }

    /// <summary>
    /// Starts from a black pen of thickness 1 and changes only the parts named by child elements.
    /// An empty outline element returns those defaults. The loop ends when the reader is back at
    /// the outline's depth, on its end tag. Children with other names are passed over node by node,
    /// because only matching names trigger extra Reads.
    /// </summary>
    private System.Windows.Media.Pen ReadOutline(XmlReader reader, System.Collections.SortedList brushes)
    {
        System.Windows.Media.Pen pen = new System.Windows.Media.Pen(
            System.Windows.Media.Brushes.Black, 1);
        if (reader.IsEmptyElement)
            return pen;
        int initialDepth = reader.Depth;
        while (true)
        {
            reader.Read();
            if (reader.Depth == initialDepth)
                break;
            string name = reader.Name;
            if (name == ResourceStrings.GetString(14954))
            {
                // The brush is looked up in the shared brush table by the integer in an attribute.
                // SortedList returns null for a key it lacks, and the pen's brush then becomes
                // null.
                pen.Brush = (System.Windows.Media.Brush)brushes[Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(15040)))];
            }
            else if (name == ResourceStrings.GetString(14956))
            {
                reader.Read();
                // The brush is given inline as text and converted with Converter.ToBrush. The Read
                // before and after step onto the text and then the end tag.
                pen.Brush = Converter.ToBrush(reader.Value);
                reader.Read();
            }
            else if (name == ResourceStrings.GetString(14986))
            {
                // Steps over this child's text and end tag without changing the pen.
                reader.Read();
                reader.Read();
            }
            else if (name == ResourceStrings.GetString(15036))
            {
                // Replaces the pen's DashStyle with one of these dashes. A dash style read later
                // replaces that whole object.
                pen.DashStyle = new System.Windows.Media.DashStyle(ReadDashPattern(reader), pen.DashStyle.Offset);
            }
            else if (name == ResourceStrings.GetString(15020))
            {
                reader.Read();
                // The text names a public static property of DashStyles, such as "Dash" or
                // "DashDot". The lookup is case-sensitive, and an unknown name leaves the current
                // dash style as it is.
                PropertyInfo dashInfo = typeof(System.Windows.Media.DashStyles).GetProperty(reader.Value, BindingFlags.Public | BindingFlags.Static);
                if (dashInfo != null)
                    pen.DashStyle = (System.Windows.Media.DashStyle)dashInfo.GetValue(null, null);

                reader.Read();
            }
            else if (name == ResourceStrings.GetString(15066))
            {
                // Steps over this child's text and end tag without changing the pen.
                reader.Read();
                reader.Read();
            }
            else if (name == ResourceStrings.GetString(15031))
            {
                reader.Read();
                // The miter limit comes from the text node, parsed as a float.
                pen.MiterLimit = Converter.ToSingle(reader.Value);
                reader.Read();
            }
            else if (name == ResourceStrings.GetString(14998))
            {
                reader.Read();
                // The thickness comes from the text node, parsed as a float.
                pen.Thickness = Converter.ToSingle(reader.Value);
                reader.Read();
            }
        }
        return pen;
    }

    /// <summary>
    /// Reads an inline list of anchor points. The first child carries the count, and each point is
    /// a position element whose properties ReadItem fills. Points start at (0, 0), so a coordinate
    /// missing from the XML stays 0.
    /// </summary>
    private AnchorPattern ReadAnchorList(XmlReader reader)
    {
        AnchorPointCollection aps = new AnchorPointCollection();

        reader.Read();		// AnchorPoint
        int count = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(15045)));

        for (int i = 0; i < count; i++)
        {
            AnchorPoint ap = new AnchorPoint(0, 0);

            reader.Read();  // position tag
            // ReadItem returns while sitting on the node that left its depth, which here is the
            // position's end tag. The next pass can therefore step straight onto the following
            // position tag.
            ReadItem(reader, ap, reader.Depth + 1);

            aps.Add(ap);
        }
        // After at least one point, the cursor is on the last position's end tag, and this Read
        // moves onto the end tag of the element that holds the list.
        if (count > 0)
            reader.Read();
        // Consumes the end tag of the anchor pattern element itself.
        reader.Read(); // end tag
        return new AnchorPattern(aps);
    }

    /// <summary>
    /// An id of -1 means the points are stored inline and are read by ReadAnchorList. Any other id
    /// fetches a pattern registered under that number, so id 3 gives GetRegisteredPattern(3).
    /// </summary>
    private AnchorPattern ReadAnchorPattern(XmlReader reader)
    {
        int patternId = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(15097)));
        AnchorPattern pattern = null;
        if (patternId == Constants.NoAnchorPattern)
        {
            pattern = null;
        }
        if (patternId != -1)
            pattern = AnchorPattern.GetRegisteredPattern(patternId);

        if (patternId == -1)
            pattern = ReadAnchorList(reader);

        return pattern;
    }

    /// <summary>
    /// Each constraint child names its target property by a position in constraintNames. The value
    /// is converted according to that property's type: DirectionConstraint as an enum, then float,
    /// then bool. Other property types are left unchanged. d must be a DiagramNode; a null d throws
    /// at d.Constraints.
    /// </summary>
    private void ReadConstraints(XmlReader reader, DiagramNode d)
    {
        int count = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(15082)));
        NodeConstraints constraints = d.Constraints;

        for (int i = 0; i < count; i++)
        {
            reader.Read(); // start constraint element
            int index = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(15124)));

            // An index outside the seven entries of constraintNames throws
            // IndexOutOfRangeException. A name that matches no property leaves p null.
            string propName = constraintNames[index];
            PropertyInfo p = constraints.GetType().GetProperty(propName);

            // Two Reads step through the nested value tag and land on its text.
            reader.Read();
            reader.Read();
            if (p.PropertyType.Equals(typeof(DirectionConstraint)))
            {
                p.SetValue(constraints, Converter.ToEnum(p.PropertyType, reader.Value), null);
            }
            else if (p.PropertyType.Equals(typeof(float)))
            {
                p.SetValue(constraints, Converter.ToSingle(reader.Value), null);
            }
            else if (p.PropertyType.Equals(typeof(bool)))
            {
                p.SetValue(constraints, Converter.ToBoolean(reader.Value), null);
            }

            // Two Reads leave the value tag's end and then the constraint's end tag.
            reader.Read();
            reader.Read();
        }
        // Consumes the end tag of the element that holds the constraints.
        reader.Read(); // end element
    }
    /// <summary>
    /// Turns an element name into a property name. A plain string mapping is returned as it is. A
    /// per-type table answers only for the exact type of the object being filled. Any other name
    /// comes back unchanged, so an unmapped element must already carry the property's own name.
    /// </summary>
    private string ResolveTypeName(string name, Type currType)
    {
        if (hashNames.Contains(name))
        {
            object val = hashNames[name];
            if (val is string)
                return val as string;
            if (val is Hashtable)
            {
                Hashtable ht = val as Hashtable;
                if (ht.Contains(currType))
                    return ht[currType] as string;
            }
        }
        return name;
    }

    /// <summary>
    /// Fills obj from consecutive elements at the given depth. Each element name is resolved to a
    /// writable property of obj's runtime type, public or not, and its value is parsed by that
    /// property's type. Each branch must leave the reader on the element's last node, either its
    /// end tag or the element itself when empty, so that the next Read reaches the next sibling.
    /// Returns true when a node at another depth appears, leaving the reader on it, and false when
    /// the input ends.
    /// </summary>
    private bool ReadItem(XmlReader reader, object obj, int depth)
    {
        Type type = obj.GetType();
        while (reader.Read())
        {
            // A node at another depth is normally the parent's end tag, one level up, which ends
            // this item.
            if (reader.Depth != depth)
                return true;

            string name = ResolveTypeName(reader.Name, type);

            // GetProperty throws AmbiguousMatchException if more than one property on the type has
            // this name, for example when a derived class hides a base property.
            PropertyInfo pi = type.GetProperty(name, BindingFlags.Public |
                BindingFlags.Instance | BindingFlags.NonPublic |
                BindingFlags.SetProperty);

            // A missing or read-only property falls to the final branch, which skips the element's
            // whole subtree.
            if ((pi != null) && pi.CanWrite)
            {
                Type t = pi.PropertyType;
                if (t.Equals(typeof(System.Windows.Media.Color)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        pi.SetValue(obj, Converter.ToColor(reader.Value), null);
                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(IxvoTran.Diagramming.Wpf.Font)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        IxvoTran.Diagramming.Wpf.Font f = ReadFont(reader);
                        pi.SetValue(obj, f, null);
                    }
                }
                else if (t.Equals(typeof(IxvoTran.Diagramming.Wpf.StringFormat)))
                {
                    // A StringFormat is built only from the element's two alignment attributes. No
                    // child nodes are read, so the element is expected to be empty.
                    string alignmentStr = reader.GetAttribute(ResourceStrings.GetString(15113));
                    string lineAlignmentStr = reader.GetAttribute(ResourceStrings.GetString(15194));

                    IxvoTran.Diagramming.Wpf.StringAlignment alignment = (IxvoTran.Diagramming.Wpf.StringAlignment)Converter.ToEnum(typeof(IxvoTran.Diagramming.Wpf.StringAlignment), alignmentStr);
                    IxvoTran.Diagramming.Wpf.StringAlignment lineAlignment = (IxvoTran.Diagramming.Wpf.StringAlignment)Converter.ToEnum(typeof(IxvoTran.Diagramming.Wpf.StringAlignment), lineAlignmentStr);

                    IxvoTran.Diagramming.Wpf.StringFormat format = new IxvoTran.Diagramming.Wpf.StringFormat();
                    format.Alignment = alignment;
                    format.LineAlignment = lineAlignment;

                    pi.SetValue(obj, format, null);
                }
                else if (t.IsEnum)
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        // When Converter.ToEnum gives null, the property keeps its current value.
                        object enumValue = Converter.ToEnum(t, reader.Value);
                        if (enumValue != null)
                            pi.SetValue(obj, enumValue, null);

                        reader.Read();
                    }
                }

                else if (t.Equals(typeof(System.Windows.Controls.Image)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();

                        // Format levels 4 to 10 use the older decoder. Level 7 goes through
                        // ToImageV4, while level 3 or 11 goes through ToImage.
                        var value = version >= 4 && version < 11 ?
                            Converter.ToImageV4(reader.Value) : Converter.ToImage(reader.Value);
                        pi.SetValue(obj, new System.Windows.Controls.Image { Source = value }, null);

                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(bool)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        // Lower-casing first means "True" and "TRUE" parse the same as "true".
                        bool b = Converter.ToBoolean(reader.Value.ToLower());
                        pi.SetValue(obj, b, null);

                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(float)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        float f = Converter.ToSingle(reader.Value);
                        pi.SetValue(obj, f, null);
                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(string)))
                {
                    // An empty element sets the string to "". If a non-empty element has no text,
                    // the first Read already lands on the end tag, whose Value is "", so no second
                    // Read is made.
                    if (reader.IsEmptyElement)
                        pi.SetValue(obj, "", null);
                    else
                    {
                        reader.Read();
                        pi.SetValue(obj, reader.Value, null);
                        if (reader.NodeType != XmlNodeType.EndElement)
                            reader.Read();
                    }
                }
                else if (t.Equals(typeof(short)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        short s = Converter.ToInt16(reader.Value);
                        pi.SetValue(obj, s, null);
                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(int)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        int i = Converter.ToInt32(reader.Value);
                        pi.SetValue(obj, i, null);
                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(long)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        long l = Converter.ToInt64(reader.Value);
                        pi.SetValue(obj, l, null);
                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(IxvoTran.Diagramming.Wpf.Shape)))
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        IxvoTran.Diagramming.Wpf.Shape shape = IxvoTran.Diagramming.Wpf.Shape.FromId(reader.Value);
                        pi.SetValue(obj, shape, null);
                        reader.Read();
                    }
                }
                else if (t.Equals(typeof(System.Windows.Rect)))
                {
                    // Stores edges, not size. Left 10, top 5, right 50 and bottom 25 give a
                    // rectangle 40 wide and 20 high. If right is less than left, the Rect
                    // constructor throws ArgumentException for the negative width.
                    double left = Converter.ToSingle(reader.GetAttribute(ResourceStrings.GetString(15172)));
                    double top = Converter.ToSingle(reader.GetAttribute(ResourceStrings.GetString(15221)));
                    double right = Converter.ToSingle(reader.GetAttribute(ResourceStrings.GetString(15256)));
                    double bottom = Converter.ToSingle(reader.GetAttribute(ResourceStrings.GetString(15247)));

                    pi.SetValue(obj, new System.Windows.Rect(left, top, right - left,
                        bottom - top), null);
                }

                else if (t.Equals(typeof(IxvoTran.Diagramming.Wpf.AnchorPattern)))
                {
                    // Below level 11 the pattern is inline or registered, and a null result leaves
                    // the property unchanged. From level 11 on, an integer attribute selects an
                    // entry in sl, and a missing entry also leaves the property unchanged.
                    if (version < 11)
                    {
                        AnchorPattern pattern = ReadAnchorPattern(reader);
                        if (pattern != null)
                            pi.SetValue(obj, pattern, null);
                    }
                    else
                    {
                        int i = Converter.ToInt32(reader.GetAttribute(ResourceStrings.GetString(15280)));
                        if (sl.Contains(i))
                            pi.SetValue(obj, sl[i], null);
                    }
                }
                else if (t.Equals(typeof(IxvoTran.Diagramming.Wpf.NodeConstraints)))
                {
                    // The constraints are applied to obj as a DiagramNode. For any other object
                    // the cast gives null.
                    ReadConstraints(reader, obj as DiagramNode);
                }
                else if (!reader.IsEmptyElement)
                {
                    // For other property types no value is set. The reader moves into the element
                    // and, for text content or one named property, steps once more so that it ends
                    // on the end tag.
                    reader.Read();
                    if (pi.Name == ResourceStrings.GetString(15285) || reader.NodeType == XmlNodeType.Text)
                    {
                        bool hasLines = obj is DiagramItem || obj is AnchorPoint
                            || obj is Diagram || obj is TableNode.Cell;
                        if (reader.NodeType != XmlNodeType.EndElement)
                            reader.Read();
                    }
                }
            }
            else if (!reader.IsEmptyElement)
            {
                // Skips an element that matches no writable property by reading until the reader
                // is back at its depth. For example, an unknown element with one child holding 1
                // is read as child start, 1, child end and then its own end tag.
                int initialDepth = reader.Depth;
                do
                {
                    reader.Read();
                } while (initialDepth != reader.Depth);
            }
        }
        // Reached only when the reader runs out of input before leaving the item's depth.
        return false;
    }

    /// <summary>
    /// The position in this array is the index stored in each constraint element. Reordering it
    /// changes which property every saved index sets. Being static, the array is built once and
    /// shared by all readers.
    /// </summary>
    static string[] constraintNames = new string[] {ResourceStrings.GetString(15274),
                                                    ResourceStrings.GetString(15356),
                                                    ResourceStrings.GetString(15339),
                                                    ResourceStrings.GetString(14366),
                                                    ResourceStrings.GetString(14341),
                                                    ResourceStrings.GetString(14387),
                                                    ResourceStrings.GetString(14370)
                                                };
}

/// <summary>
/// A step that callers apply to one DiagramItem at a time.
/// </summary>
internal abstract class ItemAction
{
    public abstract void Apply(IxvoTran.Diagramming.Wpf.DiagramItem d);
}

internal class CompleteItemAction : ItemAction
{

    /// <summary>
    /// The interaction state passed to every CompleteModify call made by this action.
    /// </summary>
    private IxvoTran.Diagramming.Wpf.InteractionState m_interactionState;

    public CompleteItemAction(IxvoTran.Diagramming.Wpf.InteractionState state)
    {
        m_interactionState = state;
    }

    /// <summary>
    /// Finishes the item's pending modification, passing false and the same stored state for every
    /// item it is applied to.
    /// </summary>
    public override void Apply(IxvoTran.Diagramming.Wpf.DiagramItem d)
    {
        d.CompleteModify(false, m_interactionState);
    }
}
