/*
 * Extension helpers for XML attributes, Xamarin.Forms rectangles, colors and points, weekday
 * conversion and per-platform value choice. Color checks use DoubleUtils.IsZero, so a channel
 * below its tolerance counts as zero.
 */
using System;
using System.Xml.Linq;
using Xamarin.Forms;

namespace IxvoTran;

/// <summary>
/// Provides extension methods for the platform specific classes.
/// </summary>
public static class Extensions
{
    public static string GetAttribute(this XElement element, string name)
    {
        if (element.Attribute(name) is XAttribute attribute)
        {
            return attribute.Value;
        }        

        // A missing attribute yields an empty string, so callers cannot tell it from an attribute
        // set to an empty value.
        return string.Empty;
    }

    public static void SetAttribute(this XElement element, string name, string value)
    {
        element.SetAttributeValue(name, value);
    }

    public static bool HasAttribute(this XElement element, string name)
    {
        return element.Attribute(name) != null;
    }

    public static Rectangle Normalize(this Rectangle rect)
    {
        // A rectangle with negative width or height is flipped so that its origin is the smaller
        // corner and its size is non-negative.
        return new Rectangle(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom),
            Math.Abs(rect.Width), Math.Abs(rect.Height));
    }

    public static int ToArgb(this Color color)
    {
        // Channels in 0..1 are scaled to 0..255 and truncated into bytes, so opaque white packs as
        // 0xFFFFFFFF, which is -1 as an int.
        return (int)(color.A * 255.0) << 24 | (int)(color.R * 255.0) << 16 | (int)(color.G * 255.0) << 8 | (int)(color.B * 255.0);
    }

    public static Color WithOpacity(this Color color, int alpha)
    {
        return Color.FromRgba((int)(color.R * 255.0), (int)(color.G * 255.0), (int)(color.B * 255.0), alpha);
    }

    public static bool IsEmpty(this Color color)
    {
        if (DoubleUtils.IsZero(color.A) && DoubleUtils.IsZero(color.R) && DoubleUtils.IsZero(color.G))
        {
            return DoubleUtils.IsZero(color.B);
        }

        return false;
    }

    public static bool IsTransparent(this Color color)
    {
        return DoubleUtils.IsZero(color.A);
    }

    public static Point SymmetricPoint(this Point point, Point pivot)
    {
        // This reflects the point through the pivot: point (1,2) with pivot (3,3) gives offset
        // (2,1) and result (5,4).
        Point a = new(pivot.X - point.X, pivot.Y - point.Y);
        return new Point(a.X + pivot.X, a.Y + pivot.Y);
    }

    public static int ToInt(this DayOfWeek value)
    {
        return (int)value;
    }

    public static DayOfWeek ToDayOfWeek(this int value)
    {
        return (DayOfWeek)value;
    }

    public static T OnPlatform<T>(T iOS, T android, T winPhone)
    {
        // Any platform other than these three yields default(T).
        return Device.RuntimePlatform switch
        {
            Device.iOS => iOS,
            Device.Android => android,
            Device.UWP => winPhone,
            _ => default,
        };
    }
}
