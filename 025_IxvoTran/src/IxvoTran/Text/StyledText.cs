using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Text
{
	/// <summary>
	/// Text with formatting tags: &lt;b&gt;, &lt;i&gt;, &lt;u&gt;, &lt;sub&gt;, &lt;sup&gt; and
	/// &lt;color=#RRGGBB&gt; (each closed by its &lt;/...&gt; tag). The tags are taken out and each
	/// word keeps the styles in force where it stands. Written from its callers
	/// (Diagram.DrawStyledText and PolygonTextLayout, which draws the words with their styles).
	/// </summary>
	public class StyledText : Text
	{
		/// <summary>
		/// Initializes a new instance of the StyledText class.
		/// </summary>
		public StyledText()
			: base()
		{
		}

		/// <summary>
		/// Gets the text without its tags.
		/// </summary>
		public override string PlainText
		{
			get
			{
				System.Text.StringBuilder result = new System.Text.StringBuilder();
				foreach (Word word in InnerWords)
					result.Append(word.Value);
				return result.ToString();
			}
		}

		/// <summary>
		/// Splits the raw text into words, taking the tags out and giving each word the styles
		/// and color in force.
		/// </summary>
		protected override void ProcessText()
		{
			Styles styles = Styles.Regular;
			Stack<Color> colors = new Stack<Color>();
			string text = RawText ?? "";
			int pos = 0;
			System.Text.StringBuilder run = new System.Text.StringBuilder();
			while (pos < text.Length)
			{
				if (text[pos] == '<')
				{
					int end = text.IndexOf('>', pos);
					if (end > pos)
					{
						string tag = text.Substring(pos + 1, end - pos - 1).Trim().ToLowerInvariant();
						Styles before = styles;
						if (ApplyTag(tag, ref styles, colors))
						{
							AddRun(run.ToString(), before, colors);
							run.Length = 0;
							pos = end + 1;
							continue;
						}
					}
				}
				run.Append(text[pos]);
				pos++;
			}
			AddRun(run.ToString(), styles, colors);
		}

		private void AddRun(string run, Styles styles, Stack<Color> colors)
		{
			if (run.Length == 0)
				return;
			Color color = colors.Count > 0 ? colors.Peek() : new Color();
			Styles wordStyles = colors.Count > 0 ? styles | Styles.Color : styles & ~Styles.Color;
			foreach (string word in Split(run))
				InnerWords.Add(new StyledWord(word, wordStyles, color));
		}

		/// <summary>
		/// Applies a tag to the styles in force; returns false for text that is not a known tag.
		/// </summary>
		private static bool ApplyTag(string tag, ref Styles styles, Stack<Color> colors)
		{
			bool closing = tag.StartsWith("/");
			string name = closing ? tag.Substring(1) : tag;
			switch (name)
			{
				case "b": styles = closing ? styles & ~Styles.Bold : styles | Styles.Bold; return true;
				case "i": styles = closing ? styles & ~Styles.Italic : styles | Styles.Italic; return true;
				case "u": styles = closing ? styles & ~Styles.Underline : styles | Styles.Underline; return true;
				case "sub": styles = closing ? styles & ~Styles.Sub : styles | Styles.Sub; return true;
				case "sup": styles = closing ? styles & ~Styles.Sup : styles | Styles.Sup; return true;
				case "color":
					if (closing)
					{
						if (colors.Count > 0)
							colors.Pop();
						return true;
					}
					return false;
			}
			if (!closing && name.StartsWith("color="))
			{
				Color color;
				if (TryParseColor(name.Substring(6).Trim('"', '\'', ' '), out color))
				{
					colors.Push(color);
					return true;
				}
			}
			return false;
		}

		private static bool TryParseColor(string value, out Color color)
		{
			color = new Color();
			if (!value.StartsWith("#"))
				return false;
			uint argb;
			string hex = value.Substring(1);
			if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
				return false;
			if (hex.Length == 6)
				argb |= 0xFF000000;
			else if (hex.Length != 8)
				return false;
			color = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
			return true;
		}

		/// <summary>
		/// A word of styled text with the styles and color in force where it stands.
		/// </summary>
		public class StyledWord : Word
		{
			/// <summary>Creates a word with its styles and color.</summary>
			public StyledWord(string value, Styles format, Color color)
				: base(value)
			{
				Format = format;
				Color = color;
			}

			/// <summary>Gets the styles of the word.</summary>
			public Styles Format { get; private set; }

			/// <summary>Gets the color of the word (read when Format has Styles.Color).</summary>
			public Color Color { get; private set; }

			/// <summary>
			/// Gets how far the word is moved down (subscript) or up (superscript) from the line.
			/// </summary>
			public double YOffset { get; private set; }

			/// <summary>Measures the word in its font.</summary>
			public override void UpdateMeasures(ITextAttributes textAttributes)
			{
				ITextAttributes font = CreateFont(textAttributes);
				base.UpdateMeasures(font);
				if ((Format & Styles.Sub) != 0)
					YOffset = textAttributes.FontSize * 0.3;
				else if ((Format & Styles.Sup) != 0)
					YOffset = -textAttributes.FontSize * 0.3;
				else
					YOffset = 0;
			}

			/// <summary>Returns the text attributes with the word's styles applied.</summary>
			public override ITextAttributes CreateFont(ITextAttributes attributes)
			{
				if ((Format & ~Styles.Color) == Styles.Regular)
					return attributes;
				return new StyledAttributes(attributes, Format);
			}

			/// <summary>Returns the brush the word is drawn with.</summary>
			public Brush CreateBrush(Brush brush)
			{
				if ((Format & Styles.Color) == 0)
					return brush;
				return new SolidColorBrush(Color);
			}

			/// <summary>Releases a brush CreateBrush made; WPF brushes need no release.</summary>
			public void DisposeBrush(Brush brush)
			{
			}
		}

		/// <summary>
		/// Text attributes with the bold, italic, underline and sub/superscript size of a word.
		/// </summary>
		private class StyledAttributes : ITextAttributes
		{
			public StyledAttributes(ITextAttributes inner, Styles styles)
			{
				this.inner = inner;
				this.styles = styles;
			}

			public FontFamily FontFamily { get { return inner.FontFamily; } }

			public double FontSize
			{
				get { return (styles & (Styles.Sub | Styles.Sup)) != 0 ? inner.FontSize * 0.7 : inner.FontSize; }
			}

			public FontStyle FontStyle
			{
				get { return (styles & Styles.Italic) != 0 ? FontStyles.Italic : inner.FontStyle; }
			}

			public FontWeight FontWeight
			{
				get { return (styles & Styles.Bold) != 0 ? FontWeights.Bold : inner.FontWeight; }
			}

			public FontStretch FontStretch { get { return inner.FontStretch; } }

			public TextDecorationCollection TextDecorations
			{
				get
				{
					if ((styles & Styles.Underline) == 0)
						return inner.TextDecorations;
					TextDecorationCollection result = new TextDecorationCollection();
					if (inner.TextDecorations != null)
						foreach (TextDecoration d in inner.TextDecorations)
							result.Add(d);
					foreach (TextDecoration d in System.Windows.TextDecorations.Underline)
						result.Add(d);
					return result;
				}
			}

			public TextAlignment TextAlignment { get { return inner.TextAlignment; } }

			public AlignmentY TextVerticalAlignment { get { return inner.TextVerticalAlignment; } }

			public TextWrapping TextWrapping { get { return inner.TextWrapping; } }

			public TextTrimming TextTrimming { get { return inner.TextTrimming; } }

			public Brush TextBrush { get { return inner.TextBrush; } }

			public bool ConstrainedHeight { get { return inner.ConstrainedHeight; } }

			private readonly ITextAttributes inner;
			private readonly Styles styles;
		}
	}
}
