/*
 * Measures plain or formatted text in a given font, size and style, within a maximum width and
 * with optional wrapping; implementations must be disposable.
 */
using System;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	interface ITextMeasurer : IDisposable
	{
		Size MeasureString(string s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText);
		Size MeasureFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText);
	}
}
