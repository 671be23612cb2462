/*
 * Extension methods that write and read points, colors and dash styles on binary streams. Each
 * Read method expects the bytes in the same order and size as its Write counterpart, so both sides
 * must change together.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;

using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
    internal static class IoExtender
    {
        public static Point ReadPoint(this BinaryReader reader)
        {
            double x = reader.ReadDouble();
            double y = reader.ReadDouble();
            return new Point(x, y);
        }

        public static void WritePoint(this BinaryWriter writer, Point point)
        {
            writer.Write(point.X);
            writer.Write(point.Y);
        }

        public static System.Windows.Media.Color ReadColor(this BinaryReader reader)
        {
            // Reads the four bytes in the same A, R, G, B order that WriteColor writes.
            byte a = reader.ReadByte();
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            return System.Windows.Media.Color.FromArgb(a, r, g, b);
        }

        public static void WriteColor(this BinaryWriter writer, System.Windows.Media.Color color)
        {
            writer.Write(color.A);
            writer.Write(color.R);
            writer.Write(color.G);
            writer.Write(color.B);
        }

        public static DashStyle ReadDashStyle(this BinaryReader reader)
        {
            // Codes 1 through 5 map to the DashStyles presets. Any other byte, including the 0
            // that WriteDashStyle writes for styles it does not know, is read back as Solid.
            int ds = reader.ReadByte();
            switch (ds)
            {
                case 1: return DashStyles.Solid;
                case 2: return DashStyles.Dot;
                case 3: return DashStyles.Dash;
                case 4: return DashStyles.DashDot;
                case 5: return DashStyles.DashDotDot;
                default:
                    return DashStyles.Solid;
            }
        }

        public static void WriteDashStyle(this BinaryWriter writer, DashStyle style)
        {
            // DashStyle is compared by reference against the DashStyles instances, so a custom
            // style with the same dashes is still written as 0.
            if (style == DashStyles.Solid)
                writer.Write((byte)1);
            else if (style == DashStyles.Dot)
                writer.Write((byte)2);
            else if (style == DashStyles.Dash)
                writer.Write((byte)3);
            else if (style == DashStyles.DashDot)
                writer.Write((byte)4);
            else if (style == DashStyles.DashDotDot)
                writer.Write((byte)5);
            else
                writer.Write((byte)0);
        }

    }
}
