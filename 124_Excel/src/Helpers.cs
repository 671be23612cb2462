/*
 * Holds the XML namespaces used when the spreadsheet, package and relationship documents are
 * written, plus an attribute that attaches a name to an enum field. Each namespace property
 * converts its string to an XNamespace on every read. XNamespace atomizes equal names, so repeated
 * reads yield equal namespaces and can be combined with local names through the + operator.
 * FieldNameAttribute is read back by ExcelHelpers.GetFieldAttributeName, which returns the Name
 * stored here.
 */
using System;
using System.Xml.Linq;

static class XmlNamespaces
{
    static public XNamespace Main { get { return "http://schemas.openxmlformats.org/spreadsheetml/2006/main"; } }
    static public XNamespace Relationships { get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships"; } }
    static public XNamespace PackageRelationships { get { return "http://schemas.openxmlformats.org/package/2006/relationships"; } }

    static public XNamespace Core { get { return "http://schemas.openxmlformats.org/package/2006/metadata/core-properties"; } }
    static public XNamespace Extended {  get { return "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties"; } }
    static public XNamespace Custom { get { return "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties"; } }

    static public XNamespace Dc { get { return "http://purl.org/dc/elements/1.1/"; } }
    static public XNamespace DcTerms { get { return "http://purl.org/dc/terms/"; } }
    static public XNamespace DcmiType { get { return "http://purl.org/dc/dcmitype/"; } }
    static public XNamespace Xsi { get { return "http://www.w3.org/2001/XMLSchema-instance";  } }
    static public XNamespace Vt { get { return "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes"; } }

    static public XNamespace ContentTypes { get { return "http://schemas.openxmlformats.org/package/2006/content-types"; } }
    static public XNamespace Drawing { get { return "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing"; } }
    static public XNamespace DrawingMain { get { return "http://schemas.openxmlformats.org/drawingml/2006/main"; } }
}

/// <summary>
/// Only fields can carry this attribute, which matches its use on enum members. The Name passed to
/// the constructor is what GetFieldAttributeName returns for that member.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
class FieldNameAttribute : Attribute
{
    string name;

    public FieldNameAttribute( string name)
    {
        this.Name = name;
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }
}
