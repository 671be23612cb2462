using System;
using A;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf;

/// <summary>
/// Represents an image in Excel document.
/// </summary>
public class Picture
{
    private ImageSource source;
    private int fromColumn;
    private int fromRow;
    private int toColumn;
    private int toRow;
    private double fromColumnOffset;
    private double fromRowOffset;
    private double toColumnOffset;
    private double toRowOffset;
    private EditAnchor editAs;
    private bool? locksWithSheet;
    private bool? printsWithSheet;

    private string description;
    private bool? isHidden;
    private string name;
    private double? rotationAngle;

    private Drawing drawing;

    internal Picture(Drawing drawing)
    {
        this.drawing = drawing;
        this.EditAs = EditAnchor.OneCell;
    }

    /// <summary>
    /// Writes the anchor with the default twoCellAnchor element; AppendXmlNamed lets a caller
    /// choose another root name while keeping the same child layout.
    /// </summary>
    internal XElement AppendXml(XElement drawingsElement, WriteContext state)
    {
        return AppendXmlNamed(drawingsElement, XmlNamespaces.Drawing + "twoCellAnchor", state);
    }

    /// <summary>
    /// Builds one anchored picture and appends it to drawingsElement. Source and the owning drawing
    /// must already have URIs registered in state, and the drawing part must already hold a
    /// relationship to the image, or the lookups below fail.
    /// </summary>
    internal XElement AppendXmlNamed(XElement drawingsElement, XName rootElement, WriteContext state)
    {
        XElement twoCellAnchor = new XElement(rootElement,
            new XAttribute("editAs", EnumConverter.ToXmlValue(typeof(EditAnchor), EditAs)));

        // Both corners are written as zero-based column and row indexes plus offsets. Offsets are
        // kept in points and converted to EMUs only here, so the properties never hold EMU values.
        XElement from = new XElement(XmlNamespaces.Drawing + "from");
        from.Add(
            new XElement(XmlNamespaces.Drawing + "col", FromColumn),
            new XElement(XmlNamespaces.Drawing + "colOff", UriHelper.PointsToEmu(FromColumnOffset)),
            new XElement(XmlNamespaces.Drawing + "row", FromRow),
            new XElement(XmlNamespaces.Drawing + "rowOff", UriHelper.PointsToEmu(FromRowOffset)));
        twoCellAnchor.Add(from);

        XElement to = new XElement(XmlNamespaces.Drawing + "to");
        to.Add(
            new XElement(XmlNamespaces.Drawing + "col", ToColumn),
            new XElement(XmlNamespaces.Drawing + "colOff", UriHelper.PointsToEmu(ToColumnOffset)),
            new XElement(XmlNamespaces.Drawing + "row", ToRow),
            new XElement(XmlNamespaces.Drawing + "rowOff", UriHelper.PointsToEmu(ToRowOffset)));
        twoCellAnchor.Add(to);

        XElement graphicFrame = new XElement(XmlNamespaces.Drawing + "graphicFrame");
        XElement nvGraphicFramePr = new XElement(XmlNamespaces.Drawing + "nvGraphicFramePr");
        XElement cNvPr = new XElement(XmlNamespaces.Drawing + "cNvPr");
        // The id comes from the shared counter in state, so each picture written through the same
        // context gets a different id. The same number also builds the fallback name, e.g. id 7
        // gives "Picture 7".
        int uniqueId = state.NextFontId();
        cNvPr.Add(new XAttribute("id", uniqueId));
        string pictureName = Name;
        if (string.IsNullOrEmpty(pictureName))
            pictureName = $"Picture {uniqueId}";
        cNvPr.Add(new XAttribute("name", pictureName));
        // Empty and null descriptions are both left out, so an empty string can't be told apart
        // from no description in the output.
        if (!string.IsNullOrEmpty(Description))
            cNvPr.Add(new XAttribute("descr", Description));
        // Hidden is written only when set. A null value leaves the attribute out and keeps the
        // reader's default.
        if (Hidden.HasValue)
            cNvPr.Add(new XAttribute("hidden", Hidden.Value));
        nvGraphicFramePr.Add(cNvPr);

        nvGraphicFramePr.Add(new XElement(XmlNamespaces.Drawing + "cNvGraphicFramePr"));
        graphicFrame.Add(nvGraphicFramePr);

        // The image part is referenced by a path relative to the drawing part. The relationship is
        // looked up by that relative URI, so it must match the form in which the relationship was
        // stored.
        Uri imageUri = state.FindUri(Source);
        OpcPart drawingPart = state.Package.GetPart(state.FindUri(drawing));
        Uri relativeUri = UriHelper.GetRelativeUri(imageUri, drawingPart.Uri);
        OpcRelationship imageRelationship = drawingPart.GetRelationship(relativeUri);

        XElement drawingElement = new XElement(XmlNamespaces.Drawing + "drawing");
        XElement graphic = new XElement(XmlNamespaces.DrawingMain + "graphic");
        // Declares the r prefix on the graphic element so the relationship id attribute that
        // follows is written with it.
        graphic.Add(new XAttribute(XNamespace.Xmlns + "r", XmlNamespaces.Relationships));
        graphic.Add(new XAttribute(XmlNamespaces.Relationships + "id", imageRelationship.Id));
        drawingElement.Add(graphic);
        drawingElement.Add(new XElement(XmlNamespaces.DrawingMain + "graphicData"));
        drawingElement.Add(
            new XElement(XmlNamespaces.DrawingMain + "xfrm",
                new XElement(XmlNamespaces.DrawingMain + "off")));
        graphicFrame.Add(drawingElement);

        XElement propertiesElement = new XElement(XmlNamespaces.Drawing + Strings.GetString(23504));
        // Rotation is written only when set. Degrees are converted to the file's angle units,
        // where the remarks on RotationAngle give 360 degrees as 21,600,000.
        if (RotationAngle.HasValue)
            propertiesElement.Add(
                new XElement(XmlNamespaces.DrawingMain + Strings.GetString(23515),
                    new XAttribute(Strings.GetString(23518), UriHelper.DegreesToAngle(RotationAngle.Value))));
        propertiesElement.Add(
            new XElement(XmlNamespaces.DrawingMain + Strings.GetString(23490),
                new XAttribute(Strings.GetString(23497), Strings.GetString(23500))));
        graphicFrame.Add(propertiesElement);
        twoCellAnchor.Add(graphicFrame);

        XElement clientData = new XElement(XmlNamespaces.Drawing + "clientData");
        // These flags go on clientData, and each is written only
        // when it has a value.
        if (LocksWithSheet.HasValue)
            clientData.Add(new XAttribute("fLocksWithSheet", LocksWithSheet.Value));
        if (PrintsWithSheet.HasValue)
            clientData.Add(new XAttribute("fPrintsWithSheet", PrintsWithSheet.Value));
        twoCellAnchor.Add(clientData);

        // The anchor is appended to the parent last, so the parent never receives a partly built
        // element.
        drawingsElement.Add(twoCellAnchor);
        return twoCellAnchor;
    }

    /// <summary>
    /// Gets or sets 'Source' property.
    /// Image source of this picture.
    /// </summary>
    public ImageSource Source
    {
        get
        {
            return source;
        }
        set
        {
            source = value;
        }
    }

    /// <summary>
    /// Gets or sets 'FromColumn' property.
    /// First column spanning the picture.
    /// </summary>
    public int FromColumn
    {
        get
        {
            return fromColumn;
        }
        set
        {
            fromColumn = value;
        }
    }

    /// <summary>
    /// Gets or sets 'FromRow' property.
    /// First row spanning the picture.
    /// </summary>
    public int FromRow
    {
        get
        {
            return fromRow;
        }
        set
        {
            fromRow = value;
        }
    }

    /// <summary>
    /// Gets or sets 'ToColumn' property.
    /// Last column spanning the picture.
    /// </summary>
    public int ToColumn
    {
        get
        {
            return toColumn;
        }
        set
        {
            toColumn = value;
        }
    }

    /// <summary>
    /// Gets or sets 'ToRow' property.
    /// Last row spanning the picture.
    /// </summary>
    public int ToRow
    {
        get
        {
            return toRow;
        }
        set
        {
            toRow = value;
        }
    }

    /// <summary>
    /// Gets or sets 'FromColumnOffset' property.
    /// Offset from the left side of the starting column boundary.
    /// </summary>
    public double FromColumnOffset
    {
        get
        {
            return fromColumnOffset;
        }
        set
        {
            fromColumnOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets 'FromRowOffset' property.
    /// Offset from the top of the starting row boundary.
    /// </summary>
    public double FromRowOffset
    {
        get
        {
            return fromRowOffset;
        }
        set
        {
            fromRowOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets 'ToColumnOffset' property.
    /// Offset from the left side of the ending column boundary.
    /// </summary>
    public double ToColumnOffset
    {
        get
        {
            return toColumnOffset;
        }
        set
        {
            toColumnOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets 'ToRowOffset' property.
    /// Offset from the top of the ending row boundary.
    /// </summary>
    public double ToRowOffset
    {
        get
        {
            return toRowOffset;
        }
        set
        {
            toRowOffset = value;
        }
    }

    /// <summary>
    /// Set to OneCell in the constructor, so every new picture starts with that edit mode.
    /// </summary>
    internal EditAnchor EditAs
    {
        get
        {
            return editAs;
        }
        set
        {
            editAs = value;
        }
    }

    internal bool? LocksWithSheet
    {
        get
        {
            return locksWithSheet;
        }
        set
        {
            locksWithSheet = value;
        }
    }

    internal bool? PrintsWithSheet
    {
        get
        {
            return printsWithSheet;
        }
        set
        {
            printsWithSheet = value;
        }
    }

    /// <summary>
    /// Gets or sets 'Description' property.
    /// Alternative text to use for this picture.
    /// </summary>
    /// <remarks>
    /// The value is a Unicode string, up to 255 chars in length.
    /// </remarks>
    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    /// <summary>
    /// Gets or sets 'Hidden' property.
    /// Determines the visibility of this picture.
    /// </summary>
    /// <remarks>
    /// When true, this picture is hidden from user. Default is false.
    /// </remarks>
    public bool? Hidden
    {
        get
        {
            return isHidden;
        }
        set
        {
            isHidden = value;
        }
    }

    /// <summary>
    /// Gets or sets 'Name' property.
    /// Name of this picture.
    /// </summary>
    /// <remarks>
    /// The value is a Unicode string, up to 255 chars in length.
    /// </remarks>
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    /// <summary>
    /// Gets or sets 'RotationAngle' property.
    /// Angle in degrees by which an image will be rotated clockwise around
    /// its center point.
    /// </summary>
    /// <remarks>
    /// Default angle is 0.0. An image can be rotated a maximum
    /// of 360 degrees. The value of this attribute is stored as an integer in increments
    /// of 60,000 to enable deg rotations to be save to the file. A value of 360 degrees
    /// would be expressed as an angle value attribute of 21,600,000.
    /// </remarks>
    public double? RotationAngle
    {
        get
        {
            return rotationAngle;
        }
        set
        {
            rotationAngle = value;
        }
    }
}
