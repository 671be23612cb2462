/*
 * Pairs the drawing state handed to DrawTextHint with where and how one rotated text sits: the XML
 * node it came from, its rectangle, its text and shape ids and its angle, all set at construction.
 */
using IxvoTran.Drawing;
using IxvoTran.Text;
using System.Drawing;
using System.Xml;
using System.Drawing.Text;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;

internal class RotatedTextHint : DrawTextHint
{
    private XmlNode textNode;
    private RectangleF rect;
    private long textId;
    private long shapeId;
    private float rotationAngle;

    public RotatedTextHint(IGraphics graphics, Font font, Brush br, StringFormat format, bool useHtml, XmlNode textNode, RectangleF rc, long textId, long shapeID, float angle)
        : base(graphics, font, br, format, useHtml)
    {
        this.textNode = textNode;
        this.rect = rc;
        this.textId = textId;
        this.shapeId = shapeID;
        this.rotationAngle = angle;
    }

    public XmlNode TextNode
    {
        get
        {
            return this.textNode;
        }
    }

    /// <summary>
    /// RectangleF is a struct, so callers get a copy and cannot change the stored rectangle through
    /// it.
    /// </summary>
    public RectangleF Rect
    {
        get
        {
            return this.rect;
        }
    }

    /// <summary>
    /// Unlike the other values here, the text id can be reassigned after construction.
    /// </summary>
    public long TextId
    {
        get
        {
            return this.textId;
        }
        set
        {
            this.textId = value;
        }
    }

    public long ShapeId
    {
        get
        {
            return this.shapeId;
        }
    }

    public float RotationAngle
    {
        get
        {
            return this.rotationAngle;
        }
    }
}
