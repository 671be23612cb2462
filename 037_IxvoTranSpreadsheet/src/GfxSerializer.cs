/*
 * Wraps one pen or brush object so that it can be identified by a numeric class id and its
 * settings written to or read from a binary stream. SaveTo and LoadFrom check the wrapped object's
 * runtime type and handle each kind that matches. They write primitives directly to the
 * BinaryWriter or BinaryReader and hand colors, arrays, brushes and images to a BinaryContext. The
 * two methods must stay in step: each field is read back in the same order and width it was
 * written, and each optional part is preceded by an int flag of 1 or 0. Loading sets the
 * properties of the already wrapped object in place and does not create a new one.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Spreadsheet;

using MFL = IxvoTran.Drawing;

namespace IxvoTran.Spreadsheet
{
    class GfxSerializer
    {
        /// <summary>
        /// The wrapped pen or brush, set only by the constructor, so every type test in the methods
        /// below sees the same object.
        /// </summary>
        private object mf;

        public GfxSerializer(object wrappedItem)
        {
            mf = wrappedItem;
        }

        /// <summary>
        /// Tests kinds in a fixed order and the first match decides the id; for example, a wrapped
        /// SolidBrush gives 34. An object of none of these six kinds yields -1.
        /// </summary>
        public int GetClassId()
        {
            if (mf is MFL.Pen)
            {
                return 31;
            }
            if (mf is MFL.HatchBrush)
            {
                return 32;
            }
            if (mf is MFL.LinearGradientBrush)
            {
                return 33;
            }
            if (mf is MFL.SolidBrush)
            {
                return 34;
            }
            if (mf is MFL.TextureBrush)
            {
                return 35;
            }
            if (mf is MFL.PathGradientBrush)
            {
                return 51;
            }

            return -1;
        }

        /// <summary>
        /// Each kind's block is independent, so an object of no recognised kind writes nothing.
        /// Float properties such as widths, offsets and angles are widened to double, taking 8
        /// bytes each, and LoadFrom narrows them back to float.
        /// </summary>
        public void SaveTo(BinaryWriter writer, BinaryContext context)
        {
            if (mf is MFL.Pen)
            {
                MFL.Pen pen = mf as MFL.Pen;
                // The pen's brush is written first through the context, so LoadFrom must also read
                // it first.
                context.WriteBrush(pen.Brush);
                context.WriteColor(pen.Color);
                context.WriteFloatArray(pen.CompoundArray);
                writer.Write((int)pen.DashStyle);
                context.WriteFloatArray(pen.DashPattern);
                writer.Write((double)pen.DashOffset);
                writer.Write((double)pen.Width);
                writer.Write((int)pen.LineJoin);
                writer.Write((double)pen.MiterLimit);
            }

            if (mf is MFL.HatchBrush)
            {
                MFL.HatchBrush hb = mf as MFL.HatchBrush;
                writer.Write((int)hb.HatchStyle);
                context.WriteColor(hb.ForegroundColor);
                context.WriteColor(hb.BackgroundColor);
            }

            if (mf is MFL.LinearGradientBrush)
            {
                MFL.LinearGradientBrush lgb = mf as MFL.LinearGradientBrush;
                // A flag of 1 means the Blend factors and then positions follow; a flag of 0 means
                // nothing follows and the reader sets Blend to null.
                if (lgb.Blend != null)
                {
                    writer.Write(1);
                    context.WriteFloatArray(lgb.Blend.Factors);
                    context.WriteFloatArray(lgb.Blend.Positions);
                }
                else
                {
                    writer.Write(0);
                }

                // Only the first two entries of LinearColors are stored, as a start and end pair.
                context.WriteColor(lgb.LinearColors[0]);
                context.WriteColor(lgb.LinearColors[1]);

                if (lgb.InterpolationColors != null)
                {
                    writer.Write(1);
                    context.WriteColorArray(lgb.InterpolationColors.Colors);
                    context.WriteFloatArray(lgb.InterpolationColors.Positions);
                }
                else
                {
                    writer.Write(0);
                }

                writer.Write((double)lgb.Angle);
            }

            if (mf is MFL.PathGradientBrush)
            {
                MFL.PathGradientBrush pgb = mf as MFL.PathGradientBrush;
                context.WriteColor(pgb.CenterColor);
                context.WriteColor(pgb.SurroundingColor);
                // X and then Y follow the two colors; LoadFrom reads them back as two singles in
                // the same order.
                writer.Write(pgb.CenterPoint.X);
                writer.Write(pgb.CenterPoint.Y);
                if (pgb.InterpolationColors != null)
                {
                    writer.Write(1);
                    context.WriteColorArray(pgb.InterpolationColors.Colors);
                    context.WriteFloatArray(pgb.InterpolationColors.Positions);
                }
                else
                {
                    writer.Write(0);
                }
            }

            if (mf is MFL.SolidBrush)
            {
                MFL.SolidBrush sb = mf as MFL.SolidBrush;
                context.WriteColor(sb.Color);
            }

            if (mf is MFL.TextureBrush)
            {
                MFL.TextureBrush tb = mf as MFL.TextureBrush;
                // The image is serialized by the context and precedes the wrap mode as an int.
                context.WriteImage(tb.Image);
                writer.Write((int)tb.WrapMode);
            }
        }

        /// <summary>
        /// Reads fields in exactly the sequence SaveTo wrote them and assigns them to the wrapped
        /// object. A stream written for a different kind would misalign every value after the
        /// first.
        /// </summary>
        public void LoadFrom(BinaryReader reader, BinaryContext context)
        {
            if (mf is MFL.Pen)
            {
                MFL.Pen pen = mf as MFL.Pen;
                pen.Brush = context.ReadBrush();
                Color? color = context.ReadColor();
                // A null color from the context becomes black here, while the brush branches take
                // the value directly.
                pen.Color = color == null ? Color.Black : color.Value;
                pen.CompoundArray = context.ReadFloatArray();
                // Enum properties are restored by casting the stored int back, so they receive
                // exactly the number SaveTo wrote.
                pen.DashStyle = (DashStyle)reader.ReadInt32();
                pen.DashPattern = context.ReadFloatArray();
                pen.DashOffset = (float)reader.ReadDouble();
                pen.Width = (float)reader.ReadDouble();
                pen.LineJoin = (LineJoin)reader.ReadInt32();
                pen.MiterLimit = (float)reader.ReadDouble();
            }

            // All brush kinds are handled inside this test, and each one is selected by its own
            // type check.
            if (mf is IxvoTran.Drawing.Brush)
            {
                if (mf is MFL.HatchBrush)
                {
                    MFL.HatchBrush hb = mf as MFL.HatchBrush;
                    hb.HatchStyle = (HatchStyle)reader.ReadInt32();
                    hb.ForegroundColor = context.ReadColor().Value;
                    hb.BackgroundColor = context.ReadColor().Value;
                }
                if (mf is MFL.LinearGradientBrush)
                {
                    MFL.LinearGradientBrush lgb = mf as MFL.LinearGradientBrush;
                    // The flag decides whether a new Blend is built and filled or Blend is
                    // cleared; any value other than 1 counts as absent.
                    if (reader.ReadInt32() == 1)
                    {
                        lgb.Blend = new Blend();
                        lgb.Blend.Factors = context.ReadFloatArray();
                        lgb.Blend.Positions = context.ReadFloatArray();
                    }
                    else
                    {
                        lgb.Blend = null;
                    }

                    // Writes into the first two slots of the brush's existing LinearColors,
                    // matching the pair SaveTo stored.
                    lgb.LinearColors[0] = context.ReadColor().Value;
                    lgb.LinearColors[1] = context.ReadColor().Value;

                    if (reader.ReadInt32() == 1)
                    {
                        lgb.InterpolationColors = new ColorBlend();
                        lgb.InterpolationColors.Colors = context.ReadColorArray();
                        lgb.InterpolationColors.Positions = context.ReadFloatArray();
                    }
                    else
                    {
                        lgb.InterpolationColors = null;
                    }

                    lgb.Angle = (float)reader.ReadDouble();
                }

                if (mf is MFL.PathGradientBrush)
                {
                    MFL.PathGradientBrush pgb = mf as MFL.PathGradientBrush;

                    pgb.CenterColor = context.ReadColor().Value;
                    pgb.SurroundingColor = context.ReadColor().Value;
                    float x = reader.ReadSingle();
                    float y = reader.ReadSingle();
                    pgb.CenterPoint = new PointF(x, y);
                    // Same 1/0 convention as the linear brush, so a new ColorBlend is created only
                    // when colors and positions follow.
                    if (reader.ReadInt32() == 1)
                    {
                        pgb.InterpolationColors = new ColorBlend();
                        pgb.InterpolationColors.Colors = context.ReadColorArray();
                        pgb.InterpolationColors.Positions = context.ReadFloatArray();
                    }
                    else
                    {
                        pgb.InterpolationColors = null;
                    }
                }

                if (mf is MFL.SolidBrush)
                {
                    MFL.SolidBrush sb = mf as MFL.SolidBrush;
                    sb.Color = (Color)(context.ReadColor());
                }

                if (mf is MFL.TextureBrush)
                {
                    MFL.TextureBrush tb = mf as MFL.TextureBrush;
                    // The image is read before the wrap mode, the order SaveTo used.
                    tb.Image = context.ReadImage();
                    tb.WrapMode = (WrapMode)reader.ReadInt32();
                }
            }
        }

        /// <summary>
        /// Returns the same object passed to the constructor, which LoadFrom modifies in place.
        /// </summary>
        internal object WrappedItem
        {
            get { return this.mf; }
        }
    }
}
