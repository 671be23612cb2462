/*
 * Turns an image into an encoded bitmap tag. The image is cut to the current clip and stored as
 * raw bytes plus a compressed mask. It is paired with a ShapeTag that fills the converted bounds
 * with this bitmap. The first three constructors only build a rectangle and chain to the last one.
 */
using System;
using System.Drawing;
using IxvoTran.Swf;
using IxvoTran.Swf.Tools;
internal /*not sealed for inheritance*/ class BitmapTag : SwfObject
{
    readonly Image image;
    readonly ShapeTag holder;
    readonly byte[] mask;
    readonly byte[] imageBytes;
    /// <summary>
    /// These scales are never changed after initialisation, so the holder shape always gets a scale
    /// of 1.
    /// </summary>
    readonly float scaleX = 1.0f;
    readonly float scaleY = 1.0f;
    readonly RectangleF clippedBounds = RectangleF.Empty;
    readonly RectangleF originalBounds = RectangleF.Empty;
    readonly RectangleF convertedBounds = RectangleF.Empty;
    public ShapeTag Holder
    {
        get
        {
            return holder;
        }
    }
    public BitmapTag(Image image, PointF location) : this(image, location.X, location.Y)
    {
    }
    public BitmapTag(Image image, float x, float y) : this(image, x, y, image.Width, image.Height)
    {
    }
    public BitmapTag(Image image, float x, float y, float width, float height) : this(image, new RectangleF(x, y, width, height))
    {
    }
    public BitmapTag(Image image, RectangleF bounds) : base(SwfObjectTypeEnum.Bitmap)
    {
        clippedBounds = originalBounds = bounds;
        // Bounds of (10,10,100,50) against clip bounds of (0,0,50,50) become (10,10,40,40); with
        // an infinite clip the bounds stay as given.
        if (!Settings.Graphics.Clip.IsInfinite(Settings.Graphics.Graphics)) clippedBounds.Intersect(Settings.Graphics.ClipBounds);
        this.image = Drawing.ClipImage(image, clippedBounds, Settings.Graphics.Graphics, Settings.GraphicsFactor);
        mask = ZLib.CompressBytes(Drawing.toMask(this.image));
        convertedBounds = Units.Convert(clippedBounds);
        holder = new ShapeTag(this.image, convertedBounds, this, scaleX, scaleY);
        imageBytes = Bit.toBytes(this.image);
        // The length prefix marks where the image bytes end and the mask begins.
        data = Bit.toBytes(ID, (uint)imageBytes.Length, imageBytes, mask);
    }
    public override byte[] GetData()
    {
        return this.data;
    }
}
