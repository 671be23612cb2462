using System;
using System.Collections.Generic;
using System.Drawing;

using IxvoTran.Drawing;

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
			this.lineHeight = text.Height > 0 ? text.Height : graphics.GetFontHeight(font);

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
			System.Drawing.Brush baseBrush = hint.Brush;

			foreach (Line line in lines)
			{
				foreach (Segment s in line.Segments)
				{
					if (s.Word.IsWhitespace)
						continue;

					RectangleF dest = new RectangleF(rect.X + x + line.X + s.X, rect.Y + y + line.Y, s.Width, lineHeight);

					StyledText.StyledWord styled = s.Word as StyledText.StyledWord;
					Font wordFont = baseFont;
					System.Drawing.Brush wordBrush = null;
					if (styled != null)
					{
						wordFont = styled.CreateFont(baseFont);
						if ((styled.Format & Styles.Superscript) != 0)
							dest.Y -= lineHeight / 6;
						else if ((styled.Format & Styles.Subscript) != 0)
							dest.Y += lineHeight / 3;
						if ((styled.Format & Styles.Color) != 0 && !styled.Color.IsEmpty)
							wordBrush = new System.Drawing.SolidBrush(styled.Color);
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
