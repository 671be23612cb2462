using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

using IxvoTran.Drawing;
#if MAUI && !XAMARIN
using Color = Microsoft.Maui.Graphics.Color;
#endif

namespace IxvoTran.Text
{
	/// <summary>
	/// Represents a piece of text with simple markup: &lt;b&gt;, &lt;i&gt;, &lt;u&gt;, &lt;s&gt;,
	/// &lt;sub&gt;, &lt;sup&gt; and &lt;color=#RRGGBB&gt; (or a color name), each closed by its
	/// end tag. A '&lt;' that starts no known tag is kept as text.
	/// </summary>
	public class StyledText : Text
	{
		public StyledText()
			: base()
		{
		}

		protected override void ProcessText()
		{
			string raw = RawText ?? "";
			Styles styles = Styles.Off;
			Stack<Color> colors = new Stack<Color>();
			StringBuilder run = new StringBuilder();
			plainText = new StringBuilder();

			int i = 0;
			while (i < raw.Length)
			{
				if (raw[i] == '<')
				{
					int end = raw.IndexOf('>', i + 1);
					if (end > i)
					{
						string tag = raw.Substring(i + 1, end - i - 1).Trim();
						bool closing = tag.StartsWith("/");
						string name = (closing ? tag.Substring(1) : tag).Trim().ToLowerInvariant();
						string value = null;
						int eq = name.IndexOf('=');
						if (eq >= 0)
						{
							value = tag.Substring(tag.IndexOf('=') + 1).Trim().Trim('"', '\'');
							name = name.Substring(0, eq).Trim();
						}

						Styles style = StyleOf(name);
						if (style != Styles.Off)
						{
							AddRun(run, styles, colors);
							if (style == Styles.Color)
							{
								if (closing)
								{
									if (colors.Count > 0)
										colors.Pop();
								}
								else
								{
									colors.Push(ParseColor(value));
								}
								styles = colors.Count > 0 ? styles | Styles.Color : styles & ~Styles.Color;
							}
							else
							{
								styles = closing ? styles & ~style : styles | style;
							}

							i = end + 1;
							continue;
						}
					}
				}

				run.Append(raw[i]);
				i++;
			}

			AddRun(run, styles, colors);
		}

		private void AddRun(StringBuilder run, Styles styles, Stack<Color> colors)
		{
			if (run.Length == 0)
				return;

			Color color = colors.Count > 0 ? colors.Peek() : Color.Empty;
			foreach (string s in Split(run.ToString()))
				InnerWords.Add(new StyledWord(s, styles, color));

			plainText.Append(run.ToString());
			run.Length = 0;
		}

		private static Styles StyleOf(string name)
		{
			switch (name)
			{
				case "b": return Styles.Bold;
				case "i": return Styles.Italic;
				case "u": return Styles.Underline;
				case "s": return Styles.Strikethrough;
				case "sub": return Styles.Subscript;
				case "sup": return Styles.Superscript;
				case "color": return Styles.Color;
			}
			return Styles.Off;
		}

		private static Color ParseColor(string value)
		{
			if (string.IsNullOrEmpty(value))
				return Color.Empty;

			if (value.StartsWith("#"))
			{
				int argb;
				if (int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
					return value.Length <= 7 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
				return Color.Empty;
			}

			return Color.FromName(value);
		}

		/// <summary>
		/// Obtains the text without its markup.
		/// </summary>
		public override string PlainText
		{
			get { return plainText != null ? plainText.ToString() : RawText; }
		}

		private StringBuilder plainText;

		/// <summary>
		/// A word of a styled text, with the styles and the color of the markup around it.
		/// </summary>
		public class StyledWord : Word
		{
			public StyledWord(string value, Styles format, Color color)
				: base(value)
			{
				this.format = format;
				this.color = color;
			}

			public override void UpdateMeasures(IGraphics graphics, Font font)
			{
				Font styled = CreateFont(font);
				base.UpdateMeasures(graphics, styled);
				DisposeFont(styled);
			}

			/// <summary>
			/// Creates the font of this word from the text's font; subscript and superscript words
			/// are drawn at two thirds of its size.
			/// </summary>
			public override Font CreateFont(Font font)
			{
				FontStyle style = font.Style;
				if ((format & Styles.Bold) != 0) style |= FontStyle.Bold;
				if ((format & Styles.Italic) != 0) style |= FontStyle.Italic;
				if ((format & Styles.Underline) != 0) style |= FontStyle.Underline;
				if ((format & Styles.Strikethrough) != 0) style |= FontStyle.Strikeout;

#if MAUI
				float size = (float)font.Size;
#else
				float size = font.Size;
#endif
				if ((format & (Styles.Subscript | Styles.Superscript)) != 0)
					size = size * 2 / 3;

				if (style == font.Style && size == font.Size)
					return font;

				return new Font(font.FontFamily, size, style, font.Unit);
			}

			public override void DisposeFont(Font font)
			{
				if (font != null && CreatesFont)
					font.Dispose();
			}

			private bool CreatesFont
			{
				get { return (format & ~Styles.Color) != Styles.Off; }
			}

			public Styles Format
			{
				get { return format; }
			}

			public Color Color
			{
				get { return color; }
			}

			private Styles format;
			private Color color;
		}
	}
}
