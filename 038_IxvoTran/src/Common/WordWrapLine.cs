using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace IxvoTran.Common
{
	/// <summary>
	/// Lays out a text in a rectangle line by line: breaks it at line breaks and, when
	/// <see cref="CanWrap"/> is set, wraps it at spaces to the rectangle width. Each line is handed
	/// to a <see cref="LayoutLineEx"/> callback with its baseline origin, aligned as the text
	/// attributes say; the font metrics come from the given Skia paint.
	/// </summary>
	internal sealed class WordWrapLine : IDisposable
	{
		private readonly string text;
		private readonly RectF rect;
		private readonly ITextAttributes attributes;
		private readonly LayoutLineEx callback;
		private readonly TextFlow textFlow;
		private readonly SKPaint paint;

		public WordWrapLine(string text, RectF rect, ITextAttributes attributes, LayoutLineEx callback, TextFlow textFlow, SKPaint paint)
		{
			this.text = text ?? "";
			this.rect = rect;
			this.attributes = attributes;
			this.callback = callback;
			this.textFlow = textFlow;
			this.paint = paint;
		}

		public bool CanWrap { get; set; } = true;

		/// <summary>
		/// Lays out the text and calls the callback once for every line that is placed.
		/// </summary>
		public void Initialize()
		{
			List<string> lines = new List<string>();
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
				Wrap(paragraph, lines);

			SKFontMetrics metrics = paint.FontMetrics;
			float ascent = -metrics.Ascent;
			float lineHeight = paint.FontSpacing;
			float top = rect.Y;
			if (attributes.VerticalAlignment == VerticalAlignment.Center)
				top += (rect.Height - lineHeight * lines.Count) / 2;
			else if (attributes.VerticalAlignment == VerticalAlignment.Bottom)
				top += rect.Height - lineHeight * lines.Count;

			for (int i = 0; i < lines.Count; i++)
			{
				float y = top + i * lineHeight;
				if (textFlow == TextFlow.ClipBounds && y + lineHeight > rect.Bottom + 0.5f)
					break;

				float width = paint.MeasureText(lines[i]);
				float x = rect.X;
				if (attributes.HorizontalAlignment == HorizontalAlignment.Center)
					x += (rect.Width - width) / 2;
				else if (attributes.HorizontalAlignment == HorizontalAlignment.Right)
					x += rect.Width - width;

				callback(new PointF(x, y + ascent), attributes, lines[i], ascent, metrics.Descent, metrics.Leading, width);
			}
		}

		private void Wrap(string paragraph, List<string> lines)
		{
			if (!CanWrap || paint.MeasureText(paragraph) <= rect.Width)
			{
				lines.Add(paragraph);
				return;
			}

			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && paint.MeasureText(candidate) > rect.Width)
				{
					lines.Add(line);
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			lines.Add(line);
		}

		public void Dispose()
		{
		}
	}
}
