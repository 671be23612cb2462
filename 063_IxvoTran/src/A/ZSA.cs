/*
 * Turns a string drawn with a font, brush and format into PDF text-showing bytes. Each line is
 * positioned, clipped and encoded when the object is built, and CG only wraps the collected bytes.
 * The font is registered with the page through Page.MO. Lines come from PdfGraphics.ParseText. A
 * hyperlink object is added to the page when the current state has one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using IxvoTran.Pdf;

namespace A
{
	internal class ZSA : ZIA
	{
		private readonly StringFormat stringFormat = StringFormat.GenericDefault;
		private readonly XIA pdfFont;
		private readonly Brush textBrush;
		private readonly RectangleF[] lineBounds;
		private readonly string[] lines;
		private readonly string sourceText = "";
		internal readonly RectangleF DG = RectangleF.Empty;
		/// <summary>
		/// Byte content for every line, built in the constructor and turned into an array each time
		/// CG runs.
		/// </summary>
		private ArrayList content = new ArrayList();
		/// <summary>
		/// False by default, so CG puts the page clip region in front of the text unless a caller
		/// sets it.
		/// </summary>
		private bool noClip;
		private readonly TIA hyperlink;

		/// <summary>
		/// Point-based overloads get their layout rectangle from GetTextRect and pass a NoWrap copy
		/// of the format, so text is not wrapped inside a measured box.
		/// </summary>
		public ZSA(PIA page, System.Drawing.Font font, System.Drawing.Brush brush, string text, System.Drawing.StringFormat format, System.Drawing.PointF point)
			: this(page, font, brush, text, XF(format), QIA.QX.GetTextRect(point.X, point.Y, text, font, format))
		{ }

		public ZSA(PIA page, System.Drawing.Font font, System.Drawing.Brush brush, string text, System.Drawing.StringFormat format, float x, float y)
			: this(page, font, brush, text, XF(format), QIA.QX.GetTextRect(x, y, text, font, format))
		{ }

		public ZSA(PIA page, System.Drawing.Font font, System.Drawing.Brush brush, string text, System.Drawing.StringFormat format, System.Drawing.RectangleF layoutRect) :
			base(IxvoTran.Pdf.PdfObjectTypeEnum.Text, page)
		{
			PointF origin = PointF.Empty;
			string command = "";

			pdfFont = Page.MO(font, text);
			sourceText = text;
			stringFormat = format;
			DG = layoutRect;
			textBrush = brush;

			((QA.Graphics as IxvoTran.Pdf.PdfGraphics).ParseText(font, brush, text, format, DG, out lineBounds, out lines));

			for (int i = 0; i < lines.Length; i++)
			{
				Matrix textMatrix = new Matrix();
				textMatrix.Translate(lineBounds[i].Left, lineBounds[i].Top);
				// Moves the origin to the line's top-left corner and flips Y with a negative
				// scale, for example a line at (10, 20) draws from (10, 20) in page units, divided
				// back by UnitScale.
				textMatrix.Scale(1f / QIA.UnitScale, -1f / QIA.UnitScale);

				Matrix pageMatrix = Page.PageTransform.Clone();
				// The page transform is combined with the current graphics transform, so text
				// follows any transform set on the graphics.
				pageMatrix.Multiply(QIA.QX.Transform);

				bool noWrap = (format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap;

				string clipPath = QIA.QX.GetClipPathString(true);
				// A clip is made from the layout rectangle only when the state has no clip path
				// and the format does not wrap.
				if (string.IsNullOrEmpty(clipPath))
				{
					if (noWrap)
					{
						clipPath = String.Format(QIA.LZ.NumberFi, QHA.U(15861),
							DG.X, DG.Y, DG.Width, DG.Height);
					}
				}

				// origin stays at (0, 0), so the line's position comes from textMatrix and
				// pageMatrix.
				command = String.Format(QIA.LZ, QIA.DA, pdfFont.Name, pdfFont.Size, origin.X, origin.Y, textBrush,
				WSA.RG(lines[i]), textMatrix, QHA.U(16152), QHA.U(16357), pageMatrix, clipPath,
				XIA.NO(pdfFont.Enc) ? QHA.U(16792) : QHA.U(16789));

				content.AddRange(ASCIIEncoding.ASCII.GetBytes(command));

				if (XIA.YO(pdfFont.Enc))
				{
					// Fonts that take glyph indices get one formatted entry per index; other fonts
					// in this branch get their text as big-endian UTF-16 bytes.
					if (XIA.NO(pdfFont.Enc))
					{
						System.Text.StringBuilder glyphs = new System.Text.StringBuilder();
						ushort[] indices = XIA.FO(lines[i], font);

						Array.ForEach(indices, index => {
							glyphs.AppendFormat(String.Format(QHA.U(19357), index));
						});

						content.AddRange(ASCIIEncoding.ASCII.GetBytes(glyphs.ToString()));
					}
					else
					{
						byte[] unicodeBytes = Encoding.Convert(pdfFont.Enc, Encoding.BigEndianUnicode,
							pdfFont.Enc.GetBytes(lines[i]));
						content.AddRange(QIA.IX(unicodeBytes));
					}
				}
				else
				{
					// Code page 1250 text is encoded through PSA instead of the font's own
					// encoding.
					Encoding encoding = pdfFont.Enc.CodePage == 1250 ? new PSA() : pdfFont.Enc;
					content.AddRange(QIA.IX(encoding.GetBytes(lines[i])));
				}
				
				// Closes the text block opened by the first command of the line, choosing the
				// closing form that matches the opening.
				command = String.Format(QIA.LZ, QIA.VA, QHA.U(16357), XIA.NO(pdfFont.Enc) ?
				QHA.U(16798) : QHA.U(16795));

				content.AddRange(ASCIIEncoding.ASCII.GetBytes(command));
			}

			if (QIA.QX.HasHyperlink)
			{
				hyperlink = new TIA(this, QIA.QX.Url);
				page.PO(hyperlink);
			}
		}

		public bool NoClip
		{
			get { return noClip; }
			set { noClip = value; }
		}

		public override byte[] CG()
		{
			byte[] buffer = null; 
			string text;

			// PostScript compatibility returns the content as formatted text, without the page
			// clip region or the wrapping used below.
			if (QIA.QX.KeepPostScriptCompatibility)
			{
				buffer = WSA.AZ(content.ToArray(typeof(byte)) as byte[]);

				text = String.Format(QIA.LZ, QHA.U(16774), buffer);

				return WSA.AZ(text);
			}

			if (NoClip)
			{
				buffer = WSA.AZ(content.ToArray(typeof(byte)) as byte[]);
			}
			else
			{
				// The page clip region comes before the text so that it limits where the text is
				// drawn.
				buffer = WSA.AZ(Page.PageClipRegion, content.ToArray(typeof(byte)) as byte[]);
			}
			
			return WSA.AZ(String.Format(QIA.LZ, QHA.U(12943), buffer), buffer,
				String.Format(QIA.LZ, QHA.U(12956), buffer));
		}

		/// <summary>
		/// Returns a copy of the given format that does not wrap text.
		/// </summary>
		/// <param name="format">The source format</param>
		/// <returns>The new format</returns>
		private static StringFormat XF(StringFormat format)
		{
			// A copy is taken so the caller's format keeps its flags.
			StringFormat result = new StringFormat(format);
			result.FormatFlags |= StringFormatFlags.NoWrap;

			return result;
		}
	}
}
