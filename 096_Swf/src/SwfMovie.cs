/*
 * Collects tags into a buffer and writes them, sorted, to a SwfWriter. Tags enter the buffer
 * through AllocateId, and AddObject takes a tag out again together with its companion tag. Save,
 * Close and SaveAs write the buffer and set the saved flag, which Dispose checks before its final
 * save. The Add methods build text, bitmap and shape tags from GDI+ inputs. Text under a rotated
 * or scaled transform is rasterised into a bitmap instead.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Swf;
using IxvoTran.Swf.Properties;
using IxvoTran.Swf.Tools;
internal /*not sealed for inheritance*/ class SwfMovie : SwfContainer, IDisposable
{
    SwfWriter writer = null;
    public SwfWriter Writer
    {
        get
        {
            return writer;
        }
    }
    /// <summary>
    /// Holds each tag appended by AllocateId; it is sorted in place before each write.
    /// </summary>
    readonly SwfObjectList buffer = new SwfObjectList();
    readonly string filename = "";
    /// <summary>
    /// This is set only after a write completes, so Dispose skips its own save; a write that throws
    /// leaves it false.
    /// </summary>
    bool saved = false;
    public SwfMovie()
    {
    }
    /// <summary>
    /// The filename is kept only to derive the HTML file name in Save.
    /// </summary>
    public SwfMovie(string filename) : this(new SwfWriter(filename))
    {
        this.filename = filename;
    }
    public SwfMovie(SwfWriter writer) : this()
    {
        this.writer = writer;
    }
    public void Save()
    {
        WriteTo(writer);
        saved = true;


        // Writing output as HTML.
        if (Settings.writeHtml && filename.Length > 0)
        {
            string Htmlname = Path.ChangeExtension(filename, ".html");
            // Only the SWF file name, without its directory, goes into the template, so movie.swf
            // yields a movie.html that refers to it by bare name.
            string _htmlcontents_ = String.Format(Resources.HtmlTemplate, Path.GetFileName(filename));

            // Delete other HTML file if Exist.
            File.Delete(Htmlname);

            using (TextWriter Writer = new StreamWriter(Htmlname))
            {
                Writer.WriteLine(_htmlcontents_);
                Writer.Close();
            }
        }
    }

    public void WriteTo(SwfWriter preWriter)
    {
        if (writer == null)
        {
            throw new ArgumentException("The refrence writter os null");
        }

        buffer.SortItems();
        foreach (SwfObject obj in buffer)
        {
            // Each object writes itself through the writer passed in, in the order the sort
            // leaves.
            obj.WriteTo(preWriter);
        }
    }

    public void SaveAs(string filename)
    {
        // The previous writer is disposed before it is replaced; the stored filename is not
        // changed, and no HTML is written here.
        if (writer != null)
        {
            writer.Dispose();
        }
        writer = new SwfWriter(filename);
        WriteTo(writer);
        saved = true;
    }
    /// <summary>
    /// Saving happens only when a writer exists and the movie has not been saved yet (Save,
    /// Close or SaveAs); the writer is always disposed, even when saving throws.
    /// </summary>
    public void Dispose()
    {
        if (writer != null)
        {
            try
            {
                if (!saved)
                {
                    Save();
                }
            }
            finally
            {
                writer.Dispose();
            }
        }
    }
    /* Creation */
    public SwfObject AddText(String text, Font font, Brush brush, RectangleF rectangle, StringFormat format)
    {
        // Under a rotated or scaled transform, the text is rendered to an image and added as a
        // bitmap over the same rectangle; otherwise a text object keeps it as text.
        return (Settings.IsRotatedOrScaled) ?
            AddImage(Drawing.TextToImage(text, font, brush, rectangle, format), rectangle) :
            (SwfObject)new TextObject(text, font, brush, rectangle, format);
    }

    public SwfObject AddText(String text, Font font, Brush brush, RectangleF rectangle)
    {
        return (Settings.IsRotatedOrScaled) ?
            AddImage(Drawing.TextToImage(text, font, brush, rectangle), rectangle) :
            (SwfObject)new TextObject(text, font, brush, rectangle);
    }

    public SwfObject AddText(String text, Font font, Brush brush, PointF location, StringFormat format)
    {
        return (Settings.IsRotatedOrScaled) ?
            AddImage(Drawing.TextToImage(text, font, brush, location, format), Drawing.toRect(text, font, location, format)) :
            (SwfObject)new TextObject(text, font, brush, location, format);
    }

    public SwfObject AddText(String text, Font font, Brush brush, Single x, Single y, StringFormat format)
    {
        return (Settings.IsRotatedOrScaled) ?
            AddImage(Drawing.TextToImage(text, font, brush, x, y, format), Drawing.toRect(text, font, x, y, format)) :
            (SwfObject)new TextObject(text, font, brush, x, y, format);
    }

    public SwfObject AddText(String text, Font font, Brush brush, PointF location)
    {
        return (Settings.IsRotatedOrScaled) ?
            AddImage(Drawing.TextToImage(text, font, brush, location), Drawing.toRect(text, font, location)) :
            (SwfObject)new TextObject(text, font, brush, location);
    }

    public SwfObject AddText(String text, Font font, Brush brush, Single x, Single y)
    {
        return (Settings.IsRotatedOrScaled) ?
            AddImage(Drawing.TextToImage(text, font, brush, x, y), Drawing.toRect(text, font, x, y)) :
            (SwfObject)new TextObject(text, font, brush, x, y);
    }

    public SwfObject AddImage(Image image, PointF location)
    {
        return new BitmapTag(image, location);
    }

    public SwfObject AddImage(Image image, Single x, Single y)
    {
        return new BitmapTag(image, x, y);
    }

    public SwfObject AddImage(Image image, Single x, Single y, Single width, Single height)
    {
        return new BitmapTag(image, x, y, width, height);
    }

    public SwfObject AddImage(Image image, RectangleF rectangle)
    {
        return new BitmapTag(image, rectangle);
    }

    public SwfObject AddPath(GraphicsPath graphicspath, Pen pen)
    {
        // The shape encodes the path returned by Units.Convert rather than the caller's path.
        return new ShapeTag(Units.Convert(graphicspath), pen);
    }

    public SwfObject AddPath(GraphicsPath graphicspath, Brush brush)
    {
        return new ShapeTag(Units.Convert(graphicspath), brush);
    }

    /* Adding */

    public void AddObject(SwfObject obj)
    {
        // A shape is removed together with its PlaceTag, and a bitmap together with its holder
        // shape, so the companion tag is not written without them.
        if (obj is ShapeTag)
        {
            buffer.RemoveItem(((ShapeTag)obj).Placer);
            buffer.RemoveItem(obj);
        }
        else if (obj is BitmapTag)
        {
            buffer.RemoveItem(((BitmapTag)obj).Holder);
            buffer.RemoveItem(obj);
        }
        else
        {
            buffer.RemoveItem(obj);
        }
    }

    public void Close()
    {
        Save();
    }

    internal ushort AllocateId(SwfObject obj)
    {
        // Appends the object to the buffer and returns the next ID from the shared counter.
        ushort id = IxvoTran.Swf.Tools.ID.Next;
        buffer.Append(obj);
        return id;
    }

    public class Encoders
    {
        /* bits transformation encoding */
        public static byte[] EncodeColor(Color color)
        {
            return Bit.toBytes(color);
        }

        public static byte[] EncodeMatrix(Matrix matrix)
        {
            // This always encodes with the flag set to true, as ShapeTag does for texture
            // matrices.
            return Bit.toBytes(matrix, true);
        }

        public static byte[] EncodeRect(RectangleF rectangle)
        {
            return Bit.toBytes(rectangle);
        }

        public static byte[] EncodeImage(Image image)
        {
            return Bit.toBytes(image);
        }

        public static byte[] EncodeString(String str)
        {
            return Bit.toBytes(str);
        }
    }
}
