/*
 * Defines a callback that draws text into a destination rectangle using a hint.
 */
using System.Windows;
using System.Windows.Media.TextFormatting;
using IxvoTran.Barcodes;

namespace IxvoTran.Text
{
    internal delegate void RenderTextCallback(
        string text, Rect dest, DrawTextHint hint);
}
