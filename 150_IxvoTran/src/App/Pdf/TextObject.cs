/*
 * Turns a string into positioned PDF text operations for one page. The constructor looks up the
 * font in the document's cache, sets its style, and adds it to the page. It then measures the
 * whole string and appends one operator block to innerContent for each layout piece that
 * TextSpec.ParseText returns. GetContent later places these bytes after the page's clip region and
 * wraps them in two formatted strings.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using IxvoTran.Pdf.Silverlight;

namespace App.Pdf
{
	class TextObject : PdfObject
	{
		public readonly PdfFont Font;

		public readonly string Text = string.Empty;
		public readonly Rect layoutRect = Rect.Empty;
		public readonly Brush textBrush;
		public readonly Rect[] TextRects;
		public readonly string[] TextLines;

		public readonly List<byte> innerContent = new List<byte>();

		/// <summary>
		/// Gets the dimensions of the text arrangement as a Silverlight size.
		/// </summary>
		/// <value>The Silverlight size.</value>
		public readonly Size sizeFont = Size.Empty;

		internal TextObject(PdfPage _page, string text, string fontName, double fontSize, FontWeight fontWeight, FontStyle fontStyle, Brush foreground, Rect bounds, bool wrap, HorizontalAlignment halign, VerticalAlignment valign)
			: base(PdfObjectTypeEnum.Text, _page)
		{
			Font = Document.Cache[fontName];
			// If the font name is not in the cache, construction stops here, before anything is
			// added to the page.
			if (Font == null) throw new ArgumentNullException(string.Format(StringPool.ReadString(3420), fontName));

			// The bold flag, italic flag and page are written onto the font object that the cache
			// returned.
			Font.Bold = fontWeight == FontWeights.Bold;
			Font.Italic = fontStyle == FontStyles.Italic;
			Font.Page = _page;

			Page.AddObject(Font);

			Text = text;
			layoutRect = bounds;
			textBrush = foreground;

			Extensions.FontInfo fi = new Extensions.FontInfo();
			fi.Family = new FontFamily(fontName);
			fi.Size = fontSize;
			fi.Style = fontStyle;
			fi.Weight = fontWeight;
			// The size of the whole text is measured once, apart from how it is split into lines.
			sizeFont = Extensions.Measure(Text, fi);

			TextSpec.ParseText(text, fontName, fontSize, fontWeight, fontStyle, bounds, halign, valign)
			.ForEach(spec =>
			{
				// Without wrapping, only the first piece is written: once innerContent holds any
				// bytes, the remaining pieces are skipped.
				if (!wrap && innerContent.Count > 0) return;

				TransformGroup group = new TransformGroup();
				// The y axis is flipped first and then the origin is moved to the piece's top-left
				// corner, which gives the matrix that is written with the text.
				group.Children.Add(new ScaleTransform { ScaleX = 1, ScaleY = -1 });
				group.Children.Add(new TranslateTransform { X = spec.textRect.Left, Y = spec.textRect.Top });

				// This combines the document's pushed transforms with the page transform. Its
				// value is read now, at construction, so transforms pushed later do not affect
				// this text.
				TransformGroup groupDrawing = new TransformGroup();
				groupDrawing.Children.Add(Document.transformStack);
				groupDrawing.Children.Add(Page.PageTransform);

				string str = string.Format(PdfDocument.formatter, Const.TextPatternFirst,
					Font.Name, fontSize, spec.textRect.Left, spec.textRect.Top,
					textBrush, Extensions.EscapeString(text), group.Value,
					StringPool.ReadString(1629), StringPool.ReadString(1814), groupDrawing.Value, string.Empty);

				innerContent.AddRange(Extensions.toBytes(str));
				// The piece's own string sits between the opening block and the closing pattern.
				innerContent.AddRange(Extensions.toBytes(spec.textString));
				str = string.Format(PdfDocument.formatter, Const.TextPatternLast, StringPool.ReadString(1814));
				innerContent.AddRange(Extensions.toBytes(str));
			});
		}

		public override byte[] GetContent()
		{
			// The page's clip-region bytes come first, followed by the accumulated text
			// operations.
			byte[] content = Extensions.ComposeBytes(Page.PageClipRegion, innerContent.ToArray());

			// Both wrapper strings are formatted with the combined content array as their
			// argument.
			return Extensions.ComposeBytes(
				string.Format(PdfDocument.formatter, StringPool.ReadString(1396), content),
				content,
				string.Format(PdfDocument.formatter, StringPool.ReadString(1409), content));
		}
	}
}
