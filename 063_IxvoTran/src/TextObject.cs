/*
 * Builds the PDF text-drawing stream for one DrawString call. The constructor resolves a page font
 * for the text and lets PdfGraphics split the text into lines with their rectangles. For each line
 * it appends to TextBuffer a begin block with font, color, position and transforms, the encoded
 * glyph bytes, and an end block. GetContent then wraps the buffer in a save/restore pair, adding
 * the page clip unless NoClip is set.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using IxvoTran.Pdf;
using IxvoTran.Common;

class TextObject : PdfObject
{
	private ArrayList TextBuffer = new ArrayList();
	private bool noClip;
	private readonly StringFormat StrFormat = StringFormat.GenericDefault;
	private readonly PdfFont pFont;
	internal readonly RectangleF layoutRect = RectangleF.Empty;
	private readonly string originalText = "";
	private readonly Brush txtBrush;
	private readonly RectangleF[] linesRect;
	private readonly HyperlinkObject PageLink;
	private readonly string[] textLines;

	/// <summary>
	/// No Clip
	/// </summary>
	public bool NoClip
	{
		get { return this.noClip; }
		set { this.noClip = value; }
	}


	/// <summary>
	/// Point and coordinate overloads add NoWrap to a copy of the format, so their text is clipped
	/// to the layout rectangle when no other clip is active.
	/// </summary>
	public TextObject(PdfPage page, Font font, Brush brush, 
		string text, StringFormat sFormat, PointF origin)
		:this(page,font,brush, text, SetStringFormatNoClip(sFormat),
		PdfGlobals.State.GetTextRect(origin.X, origin.Y, text, font,sFormat))
	{}

	public TextObject(PdfPage page, Font font, Brush brush,
		string text, StringFormat sFormat, float x, float y)
		: this(page, font, brush, text, SetStringFormatNoClip(sFormat),
		PdfGlobals.State.GetTextRect(x, y, text, font, sFormat))
	{}

	public TextObject(PdfPage page, Font font, Brush brush,
		string text, StringFormat sFormat, RectangleF rect)
		: base(PdfObjectTypeEnum.Text, page)
	{
		var txt = PointF.Empty;
		
		pFont = Page.GetFontForText(font, text);
		
		originalText = text;
		StrFormat = sFormat;
		layoutRect = rect;

		txtBrush = brush;

		(document.Graphics as PdfGraphics).ParseText(font, brush, text, sFormat, layoutRect, ref linesRect, ref textLines);

		for (int i = 0; i < textLines.Length; i++)
		{
			Matrix m = new Matrix();
			m.Translate(linesRect[i].Left, linesRect[i].Top);
			// Moves to the line's top-left and flips Y for PDF's upward axis; with UnitScale 2 the
			// scale factors are 0.5 and -0.5.
			m.Scale(1f / PdfGlobals.UnitScale, -1f / PdfGlobals.UnitScale);

			// The page transform combined with the current state transform, passed as a separate
			// matrix into the text block.
			Matrix c = Page.PageTransform.Clone();
			c.Multiply(PdfGlobals.State.Transform);

			bool clip = (sFormat.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap;
			string area = PdfGlobals.State.GetClipPathString(true);
			// An active clip path wins; otherwise NoWrap text is clipped to its layout rectangle.
			if (string.IsNullOrEmpty(area) & clip)
				area = string.Format(PdfGlobals.Graphics.NumberFi, "{0} {1} {2} {3} re W n",
					layoutRect.X, layoutRect.Y, layoutRect.Width, layoutRect.Height);
			
			string postString = string.Format((IFormatProvider)PdfGlobals.Graphics, PdfGlobals.TextFormat,
				pFont.Name,
				pFont.Size,
				txt.X,
				txt.Y,
				txtBrush,
				PdfHelper.QuoteString(textLines[i]), 
				m, "BT", "Tf",
				c, area, 
				PdfFont.IsCjkEncoding(pFont.Encoding) ? "Tj" : "TJ");
			m.Dispose(); c.Dispose();

			TextBuffer.AddRange(ASCIIEncoding.ASCII.GetBytes(postString));

			if (PdfFont.IsWideEncoding(pFont.Encoding))
			{
				// CJK text is written as glyph indices of four hex digits each (index 26 gives
				// 001A) and shown with Tj. Other wide encodings become escaped big-endian UTF-16
				// bytes.
				if (PdfFont.IsCjkEncoding(pFont.Encoding))
				{
					var builder = new StringBuilder();
					Array.ForEach<ushort>(PdfFont.ResolveGlyphIndices(textLines[i],font), delegate(ushort item)
					{
						builder.AppendFormat(string.Format("{0:X4}", item), new object[0]);
					});

					TextBuffer.AddRange(ASCIIEncoding.ASCII.GetBytes(builder.ToString()));
				}
				else
				{
					byte[] bytes = Encoding.Convert(pFont.Encoding, Encoding.BigEndianUnicode,
							pFont.Encoding.GetBytes(textLines[i]));
					TextBuffer.AddRange(PdfGlobals.EscapeBytes(bytes));
				}
			}
			else
			{
				// Code page 1250 goes through Windows1250Encoding; other single-byte encodings use
				// the font's own encoding.
				Encoding encoding = pFont.Encoding.CodePage == 1250 ? new Windows1250Encoding() : pFont.Encoding;
				TextBuffer.AddRange(PdfGlobals.EscapeBytes(encoding.GetBytes(textLines[i])));
			}

			postString = string.Format((IFormatProvider)PdfGlobals.Graphics, PdfGlobals.TextEndFormat, "Tf", 
				PdfFont.IsCjkEncoding(pFont.Encoding) ? "Tj" : "TJ");

			TextBuffer.AddRange(ASCIIEncoding.ASCII.GetBytes(postString));
		} 

		if ( PdfGlobals.State.HasHyperlink )
		{
			PageLink = new HyperlinkObject(this, PdfGlobals.State.Url);
			page.AddObject(PageLink);
		}
	}

	public override byte[] GetContent()
	{
		byte[] buff = null;

		// This branch returns early, so neither NoClip nor the page clip region applies to it.
		if (PdfGlobals.State.KeepPostScriptCompatibility)
		{
			buff = PdfHelper.ToBytes(new object[] { TextBuffer.ToArray(typeof(byte)) as byte[] });
			string query = string.Format((IFormatProvider)PdfGlobals.Graphics, "q {0} Q", buff);

			return PdfHelper.ToBytes(new object[] { query });
		}

		if (this.NoClip)
			buff = PdfHelper.ToBytes(new object[] { TextBuffer.ToArray(typeof(byte)) as byte[] });
		else
			buff = PdfHelper.ToBytes(new object[] { Page.PageClipRegion, TextBuffer.ToArray(typeof(byte)) as byte[] });
		
		// q and Q save and restore the graphics state, so the clip and transforms stay local to
		// this text.
		return PdfHelper.ToBytes(new object[]
			{
				string.Format((IFormatProvider)PdfGlobals.Graphics, "q ", buff),
				buff,
				string.Format((IFormatProvider)PdfGlobals.Graphics, "Q", buff)
			});
	}

	/// <summary>
	/// Works on a copy, so the caller's StringFormat keeps its flags.
	/// </summary>
	private static StringFormat SetStringFormatNoClip(StringFormat baseFormat)
	{
		StringFormat retVal = new StringFormat(baseFormat);
		retVal.FormatFlags = retVal.FormatFlags | StringFormatFlags.NoWrap;
		return retVal;
	}
}
