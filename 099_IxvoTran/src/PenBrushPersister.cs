using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
#if !MAUI
using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using TextureBrush = IxvoTran.Drawing.TextureBrush;
#endif

/// <summary>
/// Wraps a pen or brush so the persistence layer can save and load it; the wrapped object's runtime
/// type picks both the class id and the field layout.
/// </summary>
internal class PenBrushPersister : IPersists
{
    object item;

    public PenBrushPersister(object wrappedItem)
    {
        item = wrappedItem;
    }

    /// <summary>
    /// Provides information about object version.
    /// </summary>
    public int GetClassId()
    {
        // Class ids tag each record in the file, so these numbers must stay stable for existing
        // files to load. Any other type yields -1.
        if (item is Pen)
            return 31;

        if (item is HatchBrush)
            return 32;

        if (item is LinearGradientBrush)
            return 33;

        if (item is SolidBrush)
            return 34;

        if (item is TextureBrush)
            return 35;

        if (item is PathGradientBrush)
            return 51;

        return -1;
    }

    /// <summary>
    /// Serializes object data.
    /// </summary>
    public void SaveTo(BinaryWriter writer, PersistContext context)
    {
        // The field order written here must match LoadFrom exactly; reading is positional and has
        // no per-field markers.
        if (item is Pen)
        {
            Pen pen = item as Pen;

            // Persist brushes as references since
            // they can be shared accross many pens

            context.SaveReference(this, new PenBrushPersister(pen.Brush), 1);
            // The brush is written first, as reference id 1, and is attached later through
            // SetReference rather than read inline.
            context.SaveColor(pen.Color);
            context.SaveFloatArray(pen.CompoundArray);
            // Enums and floats are widened to int and double on disk; LoadFrom narrows the doubles
            // back to float.
            writer.Write((int)pen.DashStyle);
#if MAUI
            context.SaveFloatArray(System.Array.ConvertAll(pen.DashPattern, v => (float)v));
#else
            context.SaveFloatArray(pen.DashPattern);
#endif
            writer.Write((double)pen.DashOffset);
            writer.Write((double)pen.Width);
            writer.Write((int)pen.LineJoin);
            writer.Write((double)pen.MiterLimit);
        }

        if (item is HatchBrush)
        {
            HatchBrush brush = item as HatchBrush;

            writer.Write((int)brush.HatchStyle);
            context.SaveColor(brush.ForegroundColor);
            context.SaveColor(brush.BackgroundColor);
        }

        if (item is LinearGradientBrush)
        {
            LinearGradientBrush brush = item as LinearGradientBrush;

            if (brush.Blend != null)
            {
                // A 1 or 0 flag precedes each optional blend, so the reader knows whether the two
                // arrays follow.
                writer.Write(1); // specify blend is available
                context.SaveFloatArray(brush.Blend.Factors);
                context.SaveFloatArray(brush.Blend.Positions);
            }
            else writer.Write(0); // blend not available

            // Only the two end colors are stored; LoadFrom writes back to indexes 0 and 1 of the
            // existing array.
            context.SaveColor(brush.LinearColors[0]);
            context.SaveColor(brush.LinearColors[1]);

            if (brush.InterpolationColors != null)
            {
                writer.Write(1); // specify color blend is available
                context.SaveColorArray(brush.InterpolationColors.Colors);
                context.SaveFloatArray(brush.InterpolationColors.Positions);
            }
            else writer.Write(0); // color blend not available

            writer.Write((double)brush.Angle);
        }

        if (item is PathGradientBrush)
        {
            PathGradientBrush brush = item as PathGradientBrush;

            context.SaveColor(brush.CenterColor);
            context.SaveColor(brush.SurroundingColor);
            // Center point coordinates are written as raw floats, unlike the other float fields,
            // and are read back with ReadSingle.
            writer.Write(brush.CenterPoint.X);
            writer.Write(brush.CenterPoint.Y);

            // When the flag is 0 the loader leaves InterpolationColors as it was instead of
            // clearing it.
            if (brush.InterpolationColors != null)
            {
                writer.Write(1); // specify color blend is available
                context.SaveColorArray(brush.InterpolationColors.Colors);
                context.SaveFloatArray(brush.InterpolationColors.Positions);
            }
            else writer.Write(0); // color blend not available
        }

        if (item is SolidBrush)
        {
            SolidBrush brush = item as SolidBrush;
            context.SaveColor(brush.Color);
        }

        if (item is TextureBrush)
        {
            TextureBrush brush = item as TextureBrush;
            
            context.SaveImage(brush.Image);
            writer.Write((int)brush.WrapMode);
        }
    }

    /// <summary>
    /// Restores object data.
    /// </summary>
    public void LoadFrom(BinaryReader reader, PersistContext context)
    {
        if (item is Pen)
        {
            Pen pen = item as Pen;

            // Registers this persister to receive the brush reference; the brush itself arrives
            // later through SetReference.
            context.LoadReference(this);
            pen.Color = context.LoadColor();
            pen.CompoundArray = context.LoadFloatArray();
            pen.DashStyle = (DashStyle)reader.ReadInt32();
#if MAUI
            pen.DashPattern = System.Array.ConvertAll(context.LoadFloatArray(), v => (double)v);
#else
            pen.DashPattern = context.LoadFloatArray();
#endif
            pen.DashOffset = (float)reader.ReadDouble();
            pen.Width = (float)reader.ReadDouble();
            pen.LineJoin = (LineJoin)reader.ReadInt32();
            pen.MiterLimit = (float)reader.ReadDouble();
        }

        // Shared prefix for all brush kinds, handled before the type-specific fields.
        if (item is Brush)
        {
            // older version have the brush serialized in same stream
            if (context.FileVersion < 33)
                reader.ReadInt32();

            if (item is HatchBrush)
            {
                HatchBrush brush = item as HatchBrush;

                brush.HatchStyle = (HatchStyle)reader.ReadInt32();
                brush.ForegroundColor = context.LoadColor();
                brush.BackgroundColor = context.LoadColor();
            }

            if (item is LinearGradientBrush)
            {
                LinearGradientBrush brush = item as LinearGradientBrush;

                // Reads the flag written by SaveTo. Any value other than 1 is treated as absent.
                if (reader.ReadInt32() == 1)
                {
                    brush.Blend = new Blend();
                    brush.Blend.Factors = context.LoadFloatArray();
                    brush.Blend.Positions = context.LoadFloatArray();
                }
                else brush.Blend = null;

                brush.LinearColors[0] = context.LoadColor();
                brush.LinearColors[1] = context.LoadColor();

                if (reader.ReadInt32() == 1)
                {
                    brush.InterpolationColors = new ColorBlend();
                    brush.InterpolationColors.Colors = context.LoadColorArray();
                    brush.InterpolationColors.Positions = context.LoadFloatArray();
                }
                else brush.InterpolationColors = null;

                brush.Angle = (float)reader.ReadDouble();
            }

            if (item is PathGradientBrush)
            {
                PathGradientBrush brush = item as PathGradientBrush;

                brush.CenterColor = context.LoadColor();
                brush.SurroundingColor = context.LoadColor();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
#if XAMARIN
                brush.CenterPoint = new Xamarin.Forms.Point(x, y);
#else
                brush.CenterPoint = new PointF(x, y);
#endif

                if (reader.ReadInt32() == 1)
                {
                    brush.InterpolationColors = new ColorBlend();
                    brush.InterpolationColors.Colors = context.LoadColorArray();
                    brush.InterpolationColors.Positions = context.LoadFloatArray();
                }
            }

            if (item is SolidBrush)
                (item as SolidBrush).Color = context.LoadColor();

            if (item is TextureBrush)
            {
                TextureBrush brush = item as TextureBrush;

                brush.Image = context.LoadImage();
                brush.WrapMode = (WrapMode)reader.ReadInt32();
            }
        }
    }

    /// <summary>
    /// Sets a reference to another object.
    /// </summary>
    public void SetReference(int refId, object item, PersistContext context)
    {
        // Only pens hold references. For brushes the call does nothing, whatever the id.
        Pen pen = this.item as Pen;

        if (pen != null)
        {
            // Id 1 is the brush reference saved in SaveTo; any other id on a pen throws.
            if (refId == 1)
                pen.Brush = item as Brush;
            else
                throw new Exception("Invalid reference");
        }
    }

    internal object WrappedItem
    {
        get { return item; }
    }
}
