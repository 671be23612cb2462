/*
 * Offsets a copy of a Rect, leaving the caller's rectangle unchanged.
 */
using System.Windows.Controls;
using System.Windows;

namespace IxvoTran.Layout
{
	internal static class Interop
	{
    public static Rect OffsetRect(Rect source, double x, double y)
    {
      source.Offset(x, y);
      return source;
    }
	}
}
