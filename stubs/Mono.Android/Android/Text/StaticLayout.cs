// Stand-in for Android.Text's StaticLayout, Layout and TextPaint: text broken into lines at
// newlines and, past the layout width, at spaces (a word longer than the width is cut), with the
// paint's plain metrics (a glyph 0.6 of the text size wide, a line 1.2 of it high). Draw writes
// each line as a canvas text call.
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Text
{
	public class TextPaint : Paint
	{
		public TextPaint()
		{
		}

		public TextPaint(Paint paint) : base(paint)
		{
		}
	}

	public abstract class Layout : Java.Lang.Object
	{
		public enum Alignment { AlignNormal, AlignOpposite, AlignCenter }
	}

	public class StaticLayout : Layout
	{
		readonly List<string> lines = new List<string>();
		readonly TextPaint paint;
		readonly int width;
		readonly Alignment alignment;
		readonly float spacingMult, spacingAdd;

		public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
		{
			this.paint = paint;
			this.width = width;
			alignment = align;
			spacingMult = spacingmult;
			spacingAdd = spacingadd;
			foreach (var paragraph in (source ?? "").Split('\n'))
				Break(paragraph);
		}

		void Break(string paragraph)
		{
			var line = "";
			foreach (var word in paragraph.Split(' '))
			{
				var candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && paint.MeasureText(candidate) > width)
				{
					lines.Add(line);
					line = word;
				}
				else
					line = candidate;
				while (line.Length > 1 && paint.MeasureText(line) > width)
				{
					int fit = Math.Max(1, (int)(width / (0.6f * paint.TextSize)));
					lines.Add(line.Substring(0, fit));
					line = line.Substring(fit);
				}
			}
			lines.Add(line);
		}

		float LineHeight => 1.2f * paint.TextSize * spacingMult + spacingAdd;

		public int LineCount => lines.Count;

		public int Height => (int)Math.Ceiling(LineHeight * lines.Count);

		public int Width => width;

		public string GetLineText(int line) => lines[line];

		public float GetLineWidth(int line) => paint.MeasureText(lines[line]);

		public void Draw(Canvas canvas)
		{
			for (int i = 0; i < lines.Count; i++)
			{
				float x = 0, lineWidth = GetLineWidth(i);
				if (alignment == Alignment.AlignCenter)
					x = (width - lineWidth) / 2;
				else if (alignment == Alignment.AlignOpposite)
					x = width - lineWidth;
				var linePaint = new Paint(paint) { TextAlign = Paint.Align.Left };
				canvas.DrawText(lines[i], x, i * LineHeight + paint.TextSize, linePaint);
			}
		}
	}
}
