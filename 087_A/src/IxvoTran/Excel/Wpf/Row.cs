using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf;

/// <summary>
/// Represents a row within a spreadsheet.
/// </summary>
public sealed class Row
{
    private int index;
    private double? height;
    private bool? pageBreakAfter;
    private Worksheet worksheet;

    internal Row(Worksheet worksheet, int index)
    {
        this.worksheet = worksheet;
        Index = index;
    }

    internal XElement AppendXml(XElement parent, WriteContext state)
    {
        return AppendXmlNamed(parent, XmlNamespaces.Main + "row", state);
    }

    /// <summary>
    /// The row number is written one-based, so Index 0 becomes r="1". PageBreakAfter is not written
    /// here.
    /// </summary>
    internal XElement AppendXmlNamed(XElement parent, XName rootElement, WriteContext state)
    {
        XElement r = new XElement(rootElement);
        r.Add(new XAttribute("r", Index + 1));

        // customHeight is set only when a height is given. Without it, the row keeps its automatic
        // height.
        if (Height != null)
        {
            double heightValue = (double)Height;
            r.Add(new XAttribute("ht", heightValue));
            r.Add(new XAttribute("customHeight", 1));
        }

        parent.Add(r);
        return r;
    }

    /// <summary>
    /// Gets or sets 'Index' property.
    /// Index of this row within the worksheet.
    /// </summary>
    public int Index
    {
        get { return index; }
        private set { index = value; }
    }

    /// <summary>
    /// Gets or sets 'Height' property.
    /// Actual row height measured in point.
    /// </summary>
    public double? Height
    {
        get { return height; }
        set { height = value; }
    }

    /// <summary>
    /// Gets or sets 'PageBreakAfter' property.
    /// When true, a page break will be placed after this row when printing.
    /// </summary>
    public bool? PageBreakAfter
    {
        get { return pageBreakAfter; }
        set { pageBreakAfter = value; }
    }
}
