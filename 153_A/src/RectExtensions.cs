/*
 * Adds a GetSize extension to WPF Rect that returns its Size.
 */
using System.Windows;

static class RectExtensions
{
    public static Size GetSize(this Rect rect)
    {
        return rect.Size;
    }
}
