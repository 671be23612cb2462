/*
 * Encodes a shape taken either from an image's bounds or from a GraphicsPath. Its PlaceTag is
 * created at once, so each shape gets a placement under the current transform.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Swf;
using IxvoTran.Swf.Tools;
internal /*not sealed for inheritance*/ class ShapeTag : SwfObject
{
    readonly Brush brush;
    readonly Pen pen;
    readonly bool filled;
    readonly RectangleF bounds = RectangleF.Empty;
    readonly GraphicsPath path;
    readonly PlaceTag placer;
    public PlaceTag Placer
    {
        get
        {
            return placer;
        }
    }
    public ShapeTag(Image image, RectangleF bounds, SwfObject texture, float scaleX, float scaleY) : base(SwfObjectTypeEnum.Shape)
    {

        // An image shape is a rectangle path filled with the texture tag, so filled is always true
        // here.
        this.path = Drawing.toPath(bounds);
        this.bounds = bounds;
        filled = true;
        placer = new PlaceTag(this);
        using (var matrix = new Matrix())
        {
            matrix.Translate(bounds.X, bounds.Y);
            // Translate and Scale both prepend, so a texture pixel is scaled first: with scale 1
            // and a bounds.X of 200, pixel 1 lands at 220.
            matrix.Scale(20 * scaleX, 20 * scaleY);
            data = Bit.toBytes(
                ID,
                Bit.toBytes(this.bounds),
                Bit.toBytes(
                    (byte)0x01, (byte)0x40, texture.ID, Bit.toBytes(matrix, true)),
                (byte)0, 
                Bit.fromBinStr(filled ? "111000001": "100010110"),
                Bit.fromBinStr(Bit.toBinStr(this.path, filled))
            );
        }
    }
    public ShapeTag(GraphicsPath graphicspath, Brush brush, Pen pen) : base(SwfObjectTypeEnum.Shape)
    {
        // A non-null brush wins; when it is null the pen is cloned instead, so at least one of
        // them must be non-null.
        this.filled = brush != null;
        this.brush = filled ? brush.Clone() as Brush : null;
        this.pen = filled ? null : pen.Clone() as Pen;
        this.path = graphicspath.Clone() as GraphicsPath;
        this.bounds = this.path.GetBounds();
        this.placer = new PlaceTag(this);
        // The encoding reads the brush, pen and path as passed in, while the bounds come from the
        // stored clone.
        data = Bit.toBytes(
            ID,
            Bit.toBytes(this.bounds),
            Bit.toBytes(brush),
            Bit.toBytes(pen),
            Bit.fromBinStr(filled ? "111000001" : "100010110"),
            Bit.fromBinStr(Bit.toBinStr(graphicspath, filled))
            );
    }
    public ShapeTag(GraphicsPath graphicspath, Brush brush) : this(graphicspath, brush, null)
    {
    }
    public ShapeTag(GraphicsPath graphicspath, Pen pen) : this(graphicspath, null, pen)
    {
    }
    public override byte[] GetData()
    {
        return this.data;
    }
}
