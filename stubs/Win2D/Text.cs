// Stand-in for Win2D's text (Microsoft.Graphics.Canvas.Text): a text layout breaks text at
// newlines and, when the format wraps and a width is given, at spaces; a glyph is 0.6 of the
// font size wide and a line 1.2 of it high; lines are aligned in the layout box by the format.
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Text;

namespace Microsoft.Graphics.Canvas.Text
{
	public enum CanvasHorizontalAlignment { Left, Right, Center, Justified }
	public enum CanvasVerticalAlignment { Top, Bottom, Center }
	public enum CanvasWordWrapping { Wrap, NoWrap, EmergencyBreak, WholeWord, Character }

	[Flags]
	public enum CanvasDrawTextOptions { Default = 0, NoPixelSnap = 1, Clip = 2, EnableColorFont = 4 }

	public class CanvasTextFormat : IDisposable
	{
		public string FontFamily { get; set; } = "Segoe UI";
		public float FontSize { get; set; } = 20;
		public FontWeight FontWeight { get; set; }
		public FontStyle FontStyle { get; set; }
		public CanvasHorizontalAlignment HorizontalAlignment { get; set; }
		public CanvasVerticalAlignment VerticalAlignment { get; set; }
		public CanvasWordWrapping WordWrapping { get; set; }
		public CanvasDrawTextOptions Options { get; set; }
		public void Dispose() { }
	}

	public class CanvasTextLayout : IDisposable
	{
		public CanvasTextLayout(ICanvasResourceCreator resourceCreator, string textString, CanvasTextFormat textFormat, float requestedWidth, float requestedHeight)
		{
			float size = textFormat.FontSize, glyph = 0.6f * size, lineHeight = 1.2f * size;
			bool wrap = textFormat.WordWrapping != CanvasWordWrapping.NoWrap && requestedWidth > 0;
			var lines = new List<string>();
			foreach (var paragraph in (textString ?? "").Split('\n'))
			{
				var line = "";
				foreach (var word in paragraph.Split(' '))
				{
					var candidate = line.Length == 0 ? word : line + " " + word;
					if (wrap && line.Length > 0 && candidate.Length * glyph > requestedWidth)
					{
						lines.Add(line);
						line = word;
					}
					else
						line = candidate;
				}
				lines.Add(line);
			}
			float height = lines.Count * lineHeight;
			float top = textFormat.VerticalAlignment == CanvasVerticalAlignment.Center ? (requestedHeight - height) / 2
				: textFormat.VerticalAlignment == CanvasVerticalAlignment.Bottom ? requestedHeight - height : 0;
			for (int i = 0; i < lines.Count; i++)
			{
				float width = lines[i].Length * glyph;
				float left = textFormat.HorizontalAlignment == CanvasHorizontalAlignment.Center ? (requestedWidth - width) / 2
					: textFormat.HorizontalAlignment == CanvasHorizontalAlignment.Right ? requestedWidth - width : 0;
				LineBoxes.Add((lines[i], new Rect(left, top + i * lineHeight, width, lineHeight)));
			}
			var all = LineBoxes.Select(l => l.Box).ToList();
			double l0 = all.Min(b => b.X);
			LayoutBounds = new Rect(l0, top, all.Max(b => b.X + b.Width) - l0, height);
		}

		/// <summary>Each line with its box in the layout.</summary>
		public List<(string Line, Rect Box)> LineBoxes { get; } = new List<(string, Rect)>();

		public Rect LayoutBounds { get; }

		public void Dispose() { }
	}
}
