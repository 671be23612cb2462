using System;
using System.Collections.Generic;
using System.Drawing;

using IxvoTran.Drawing;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiBrush = System.Drawing.Brush;
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Text
{
	/// <summary>
	/// Lays out the words of a <see cref="Text"/> in lines inside a rectangle: words wrap at the
	/// rectangle's width (unless NoWrap), line breaks start new lines, and lines that do not fit in
	/// the height are dropped. The lines are aligned as the options say.
	/// </summary>
	public class Layout
	{
		private class Segment
		{
			public string Value;
			public Word Word;
			public float X;
			public float Width;
		}

		private class Line
		{
			public List<Segment> Segments = new List<Segment>();
			public float Width;
			public float X;
			public float Y;
		}

		private List<Line> lines = new List<Line>();
		private RectangleF rect;
		private float lineHeight;
		private Font font;
		private bool needsClip;

		public Layout()
		{
		}

		/// <summary>
		/// Lays the text out in the rectangle.
		/// </summary>
		public void LayoutInRectangle(Text text, RectangleF rect, LayoutOptions options, IGraphics graphics, Font font)
		{
			this.rect = rect;
			this.font = font;
			this.lines.Clear();
			this.needsClip = false;
#if MAUI
			this.lineHeight = text.Height > 0 ? text.Height : (float)graphics.GetFontHeight(font);
#else
			this.lineHeight = text.Height > 0 ? text.Height : graphics.GetFontHeight(font);
#endif

			Line line = new Line();
			List<Line> all = new List<Line>();
			all.Add(line);

			foreach (Word word in text.Words)
			{
				if (word.IsLineBreak)
				{
					line = new Line();
					all.Add(line);
					continue;
				}

				if (word.IsWhitespace)
				{
					AddSegment(line, word, word.Value, word.Width);
					continue;
				}

				if (!options.NoWrap && line.Segments.Count > 0 && line.Width + word.Width > rect.Width)
				{
					TrimEnd(line);
					line = new Line();
					all.Add(line);
				}

				if (options.SplitWords && !options.NoWrap && word.Width > rect.Width && word.Value.Length > 1)
				{
					int start = 0;
					while (start < word.Value.Length)
					{
						int count = 1;
						while (start + count < word.Value.Length &&
							line.Width + word.GetWidth(start, count + 1) <= rect.Width)
							count++;

						AddSegment(line, word, word.Value.Substring(start, count), word.GetWidth(start, count));
						start += count;
						if (start < word.Value.Length)
						{
							line = new Line();
							all.Add(line);
						}
					}
					continue;
				}

				AddSegment(line, word, word.Value, word.Width);
			}

			// Lines that do not fit in the height are dropped; the first one may be kept.
			float height = 0;
			foreach (Line l in all)
			{
				if (height + lineHeight > rect.Height && !(lines.Count == 0 && options.FirstLineAlwaysFits))
				{
					needsClip = true;
					break;
				}

				lines.Add(l);
				height += lineHeight;
			}

			float top = 0;
			if (options.LineAlignment == StringAlignment.Center)
				top = (rect.Height - height) / 2;
			else if (options.LineAlignment == StringAlignment.Far)
				top = rect.Height - height;

			foreach (Line l in lines)
			{
				if (l.Width > rect.Width || height > rect.Height)
					needsClip = true;

				if (options.Alignment == StringAlignment.Center)
					l.X = (rect.Width - l.Width) / 2;
				else if (options.Alignment == StringAlignment.Far)
					l.X = rect.Width - l.Width;

				l.Y = top;
				top += lineHeight;
			}
		}

		/// <summary>
		/// Lays the text out in the polygon: each line takes the part of its band that lies inside
		/// the polygon at both the band's top and bottom, words wrap at that width, and lines that
		/// run out of the polygon are dropped. The lines are aligned in their parts as the options
		/// say; Draw offsets them by the polygon's bounding box.
		/// </summary>
		public void LayoutInPolygon(Text text, PointF[] polygon, LayoutOptions options, IGraphics graphics, Font font)
		{
			float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
			foreach (PointF p in polygon)
			{
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			this.rect = polygon.Length > 0 ? RectangleF.FromLTRB(left, top, right, bottom) : RectangleF.Empty;
			this.font = font;
#if MAUI
			this.lineHeight = text.Height > 0 ? text.Height : (float)graphics.GetFontHeight(font);
#else
			this.lineHeight = text.Height > 0 ? text.Height : graphics.GetFontHeight(font);
#endif

			float height = FillPolygon(text, polygon, options, 0);
			if (options.LineAlignment == StringAlignment.Near || height >= rect.Height)
				return;

			// Moved down, the bands are of other widths: keep the move only when every line still fits.
			int count = lines.Count;
			bool clipped = needsClip;
			float offset = options.LineAlignment == StringAlignment.Center ?
				(rect.Height - height) / 2 : rect.Height - height;
			FillPolygon(text, polygon, options, offset);
			if (lines.Count < count || needsClip != clipped)
				FillPolygon(text, polygon, options, 0);
		}

		/// <summary>
		/// Fills the lines from the band at y (from the bounding box's top) down and returns the
		/// height they take.
		/// </summary>
		private float FillPolygon(Text text, PointF[] polygon, LayoutOptions options, float y)
		{
			lines.Clear();
			needsClip = false;

			List<float> spans = new List<float>();
			float start = y;
			Line line = NextPolygonLine(polygon, options, ref y, spans);

			foreach (Word word in text.Words)
			{
				if (line == null)
				{
					needsClip = true;
					break;
				}

				if (word.IsLineBreak)
				{
					line = NextPolygonLine(polygon, options, ref y, spans);
					continue;
				}

				if (!word.IsWhitespace && !options.NoWrap && line.Segments.Count > 0 &&
					line.Width + word.Width > spans[spans.Count - 1])
				{
					TrimEnd(line);
					line = NextPolygonLine(polygon, options, ref y, spans);
					if (line == null)
					{
						needsClip = true;
						break;
					}
				}

				AddSegment(line, word, word.Value, word.Width);
			}

			for (int i = 0; i < lines.Count; i++)
			{
				Line l = lines[i];
				if (l.Width > spans[i])
					needsClip = true;
				if (options.Alignment == StringAlignment.Center)
					l.X += (spans[i] - l.Width) / 2;
				else if (options.Alignment == StringAlignment.Far)
					l.X += spans[i] - l.Width;
			}

			return lines.Count > 0 ? lines[lines.Count - 1].Y + lineHeight - start : 0;
		}

		/// <summary>
		/// Starts a line in the first band from y down that has room inside the polygon, or returns
		/// null when no band fits in the bounding box any more.
		/// </summary>
		private Line NextPolygonLine(PointF[] polygon, LayoutOptions options, ref float y, List<float> spans)
		{
			while (y + lineHeight <= rect.Height || (lines.Count == 0 && options.FirstLineAlwaysFits && y < rect.Height))
			{
				float l1, r1, l2, r2;
				float band = Math.Min(lineHeight, rect.Height - y);
				bool inside = GetPolygonSpan(polygon, rect.Y + y + band * 0.01f, out l1, out r1) &
					GetPolygonSpan(polygon, rect.Y + y + band * 0.99f, out l2, out r2);
				float left = Math.Max(l1, l2), right = Math.Min(r1, r2);
				if (inside && right > left)
				{
					Line line = new Line();
					line.X = left - rect.X;
					line.Y = y;
					lines.Add(line);
					spans.Add(right - left);
					y += lineHeight;
					return line;
				}
				y += lineHeight;
			}
			return null;
		}

		/// <summary>
		/// Gets the leftmost and rightmost crossings of the horizontal line at y with the
		/// polygon's edges; returns false when it crosses none.
		/// </summary>
		private static bool GetPolygonSpan(PointF[] polygon, float y, out float left, out float right)
		{
			left = float.MaxValue;
			right = float.MinValue;
			for (int i = 0; i < polygon.Length; i++)
			{
				PointF a = polygon[i];
				PointF b = polygon[(i + 1) % polygon.Length];
				if ((a.Y <= y && b.Y > y) || (b.Y <= y && a.Y > y))
				{
					float x = a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
					left = Math.Min(left, x);
					right = Math.Max(right, x);
				}
			}
			return right >= left;
		}

		private static void AddSegment(Line line, Word word, string value, float width)
		{
			Segment s = new Segment();
			s.Value = value;
			s.Word = word;
			s.X = line.Width;
			s.Width = width;
			line.Segments.Add(s);
			line.Width += width;
		}

		private static void TrimEnd(Line line)
		{
			while (line.Segments.Count > 0 && line.Segments[line.Segments.Count - 1].Word.IsWhitespace)
			{
				line.Width -= line.Segments[line.Segments.Count - 1].Width;
				line.Segments.RemoveAt(line.Segments.Count - 1);
			}
		}

		/// <summary>
		/// Calls the callback for each visible segment with its rectangle, offset by x and y. For a
		/// styled word the hint holds the word's font and brush during the call.
		/// </summary>
		public void Draw(float x, float y, RenderTextCallback callback, DrawTextHint hint)
		{
			Font baseFont = hint.Font;
			GdiBrush baseBrush = hint.Brush;

			foreach (Line line in lines)
			{
				foreach (Segment s in line.Segments)
				{
					if (s.Word.IsWhitespace)
						continue;

					RectangleF dest = new RectangleF(rect.X + x + line.X + s.X, rect.Y + y + line.Y, s.Width, lineHeight);

					StyledText.StyledWord styled = s.Word as StyledText.StyledWord;
					Font wordFont = baseFont;
					GdiBrush wordBrush = null;
					if (styled != null)
					{
						wordFont = styled.CreateFont(baseFont);
						if ((styled.Format & Styles.Superscript) != 0)
							dest.Y -= lineHeight / 6;
						else if ((styled.Format & Styles.Subscript) != 0)
							dest.Y += lineHeight / 3;
						if ((styled.Format & Styles.Color) != 0 && !styled.Color.IsEmpty)
							wordBrush = new GdiSolidBrush(styled.Color);
					}

					hint.Font = wordFont;
					hint.Brush = wordBrush ?? baseBrush;
					try
					{
						callback(s.Value, dest, hint);
					}
					finally
					{
						hint.Font = baseFont;
						hint.Brush = baseBrush;
						if (styled != null && wordFont != baseFont)
							styled.DisposeFont(wordFont);
						if (wordBrush != null)
							wordBrush.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Gets the bounds of the laid-out lines, offset by x and y.
		/// </summary>
		public RectangleF GetBounds(float x, float y, DrawTextHint hint)
		{
			if (lines.Count == 0)
				return new RectangleF(rect.X + x, rect.Y + y, 0, 0);

			float left = float.MaxValue, right = float.MinValue;
			foreach (Line line in lines)
			{
				left = Math.Min(left, line.X);
				right = Math.Max(right, line.X + line.Width);
			}

			return new RectangleF(rect.X + x + left, rect.Y + y + lines[0].Y, right - left, lines.Count * lineHeight);
		}

		/// <summary>
		/// Gets whether the text overflows the rectangle, so drawing it needs a clip.
		/// </summary>
		public bool NeedsClip
		{
			get { return needsClip; }
		}
	}
}
