/*
 * Returns a shifted copy of the Rect; the caller's value is untouched.
 */
using System.Windows;

internal static class RectHelper
{
    public static Rect OffsetRect(Rect rect, double dx, double dy)
    {
        rect.Offset(dx, dy);
        return rect;
    }
}
