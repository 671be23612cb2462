/*
 * Holds the settings of one named cell style and writes them as a cellStyle element in the main
 * namespace. WriteXml fixes the element name, and WriteXmlElement builds the attributes from the
 * properties.
 */
using System.Xml.Linq;

internal class NamedCellStyle
{
    private string name;
    private int formatId;
    private int? builtinStyleId;
    private int? outlineStyle;
    private bool? hidden;
    private bool? customBuiltin;

    internal XElement WriteXml(XElement parent, SerializationContext serializer)
    {
        return WriteXmlElement(parent, XmlNamespaces.Main + "cellStyle", serializer);
    }

    internal XElement WriteXmlElement(XElement parent, XName name, SerializationContext serializer)
    {
        XElement fragment = new XElement(name);

        // A null or empty name leaves the name attribute out entirely.
        if (!string.IsNullOrEmpty(Name))
            fragment.Add(new XAttribute("name", Name));
        // xfId is written unconditionally, so an unassigned FormatId appears as 0. The nullable
        // settings below are written only when they hold a value.
        fragment.Add(new XAttribute("xfId", FormatId));
        if (BuiltinStyleId != null)
            fragment.Add(new XAttribute("builtinId", BuiltinStyleId.Value));
        if (OutlineStyle != null)
            fragment.Add(new XAttribute("iLevel", OutlineStyle.Value));
        if (Hidden != null)
            fragment.Add(new XAttribute("hidden", Hidden.Value));
        if (CustomBuiltin != null)
            fragment.Add(new XAttribute("customBuiltin", CustomBuiltin.Value));

        // The element is appended to parent before it is returned, so the caller must not add it
        // again.
        parent.Add(fragment);
        return fragment;
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public int FormatId
    {
        get { return formatId; }
        set { formatId = value; }
    }

    public int? BuiltinStyleId
    {
        get { return builtinStyleId; }
        set { builtinStyleId = value; }
    }

    public int? OutlineStyle
    {
        get { return outlineStyle; }
        set { outlineStyle = value; }
    }

    public bool? Hidden
    {
        get { return hidden; }
        set { hidden = value; }
    }

    public bool? CustomBuiltin
    {
        get { return customBuiltin; }
        set { customBuiltin = value; }
    }
}
