/*
 * Converts a small tag markup into formatted text runs for Silverlight or WPF text controls. The
 * MarkupParser constructor parses at once: a regex finds tags, and the text between tags becomes
 * StyledRun objects. Each run copies the top of one stack per attribute; opening tags push onto a
 * stack and closing tags pop from it. ToInlines later splits each run at line ends into Run and
 * LineBreak elements, setting only the attributes a run carries. Text returns the concatenated run
 * text with entities converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Globalization;

namespace ReportLayout2
{
	/// <summary>
	/// One span of parsed text with its formatting; a null attribute or a FontSize of 0 means
	/// unset, so ToInlines leaves that property alone and the element keeps its inherited value.
	/// </summary>
	internal class StyledRun
	{
		private string m_Value;

		public StyledRun(string value)
		{
			m_Value = value;
		}

		public string Value
		{
			get
			{
				return m_Value;
			}
		}

		public System.Windows.Media.Color? Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}

		public string FontFamily
		{
			get
			{
				return m_FontFamily;
			}
			set
			{
				m_FontFamily = value;
			}
		}

		public double FontSize
		{
			get
			{
				return m_FontSize;
			}
			set
			{
				m_FontSize = value;
			}
		}

		public FontWeight? FontWeight
		{
			get
			{
				return m_FontWeight;
			}
			set
			{
				m_FontWeight = value;
			}
		}

		public FontStyle? FontStyle
		{
			get
			{
				return m_FontStyle;
			}
			set
			{
				m_FontStyle = value;
			}
		}

		private System.Windows.Media.Color? m_Color;
		private string m_FontFamily;
		private double m_FontSize;
		private FontWeight? m_FontWeight;
		private FontStyle? m_FontStyle;
	}

	internal class MarkupParser
	{
		/// <summary>
		/// Concatenation of every run's text, built at the end of Parse.
		/// </summary>
		private string m_Text;
		private List<StyledRun> m_Parts;

		public MarkupParser(string text)
		{
			Parse(text);
		}

		#region Parsing
		/// <summary>
		/// Only tags whose first character after "&lt;" or "&lt;/" is b, i, u, @, # or ~ are
		/// matched; any other angle-bracket text stays in the run text.
		/// </summary>
		private static Regex openTagExpression = new Regex("</?[biu@#~][^<>]*>", RegexOptions.IgnoreCase);
		/// <summary>
		/// Matches CRLF or LF; a lone CR is not treated as a line end.
		/// </summary>
		private static Regex lineEndExpression = new Regex(@"\r\n|\n", RegexOptions.IgnoreCase);

		/// <summary>
		/// "&amp;amp;" is replaced last so that "&amp;amp;lt;" becomes the literal "&amp;lt;"
		/// rather than "&lt;".
		/// </summary>
		private static string ConvertEntities(string s)
		{
            s = s.Replace("&lt;", "<");
            s = s.Replace("&gt;", ">");
            s = s.Replace("&amp;", "&");

            return s;
		}

		private void Parse(string text)
		{
			m_Parts = new List<StyledRun>();

			if (String.IsNullOrEmpty(text))
				return;

			// Each stack holds the values of currently open tags; the top is the value in force
			// for the next text span.
			MatchCollection matches = openTagExpression.Matches(text);
			Stack<string> fontFamilyStack = new Stack<string>();
			Stack<double> fontSizeStack = new Stack<double>();
			Stack<FontStyle> fontStyleStack = new Stack<FontStyle>();
			Stack<FontWeight> fontWeightStack = new Stack<FontWeight>();
			Stack<System.Windows.Media.Color?> colorStack = new Stack<Color?>();

			// Position just past the last consumed tag; text between it and the next match is
			// unformatted by tags and becomes a run.
			int index = 0;
			foreach (Match match in matches)
			{
				if (match.Index > index)
				{
					string matchText = ConvertEntities(
						text.Substring(index, match.Index - index));

					StyledRun part = new StyledRun(matchText);
					if (fontFamilyStack.Count > 0)
						part.FontFamily = fontFamilyStack.Peek();
					if (fontSizeStack.Count > 0)
						part.FontSize = fontSizeStack.Peek();
					if (fontStyleStack.Count > 0)
						part.FontStyle = fontStyleStack.Peek();
					if (fontWeightStack.Count > 0)
						part.FontWeight = fontWeightStack.Peek();
					if (colorStack.Count > 0)
						part.Color = colorStack.Peek();

					m_Parts.Add(part);

					index = match.Index;
				}

				//Process the formatting element
				if (match.Index == index)
				{
					// Any '/' in the tag counts as a close, including one inside an attribute
					// value.
					bool isClose = match.Value.IndexOf('/') != -1;
					// Lowercasing also lowercases attribute values, so font family names reach
					// FontFamily in lower case; the hex colour parse ignores case.
					string tag = match.Value.ToLower();
					if (tag == "<b>")
					{
						fontWeightStack.Push(System.Windows.FontWeights.Bold);
					}
					else if (tag == "</b>")
					{
						// Stack.Pop throws InvalidOperationException when no matching opening tag
						// was pushed.
						FontWeight v = fontWeightStack.Pop();
					}
					else if (tag == "<i>")
					{
						fontStyleStack.Push(System.Windows.FontStyles.Italic);
					}
					else if (tag == "</i>")
					{
						FontStyle v = fontStyleStack.Pop();
					}
					else if (tag.IndexOf("color") != -1)
					{
						if (isClose)
							colorStack.Pop();
						else
						{
							// The value lies between the first two single quotes; for '#1a2b3c'
							// the pairs 1a, 2b, 3c give Color(255, 26, 43, 60).
							int quote1 = tag.IndexOf('\'');
							int quote2 = tag.IndexOf('\'', quote1 + 1);
							string name = tag.Substring(
								quote1 + 1, quote2 - quote1 - 1).Trim();
							try
							{
								System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(
									255,
									byte.Parse(name.Substring(1, 2), NumberStyles.HexNumber),
									byte.Parse(name.Substring(3, 2), NumberStyles.HexNumber),
									byte.Parse(name.Substring(5, 2), NumberStyles.HexNumber));
								colorStack.Push(color);
							}
							catch
							{
								// A value that fails to parse still pushes an entry, a copy of the
								// current colour or null, so the matching close tag pops this
								// entry and not the outer colour.
								colorStack.Push(colorStack.Count > 0 ? colorStack.Peek() : (Color?)null);
							}
						}
					}
					else if (tag.IndexOf("font") != -1)
					{
						if (isClose)
							fontFamilyStack.Pop();
						else
						{
							int quote1 = tag.IndexOf('\'');
							int quote2 = tag.IndexOf('\'', quote1 + 1);
							string name = tag.Substring(
								quote1 + 1, quote2 - quote1 - 1).Trim();
                            fontFamilyStack.Push(name);
						}
					}
					else if (tag.IndexOf("size") != -1)
					{
						if (isClose)
							fontSizeStack.Pop();
						else
						{
							int quote1 = tag.IndexOf('\'');
							int quote2 = tag.IndexOf('\'', quote1 + 1);
							string name = tag.Substring(
								quote1 + 1, quote2 - quote1 - 1).Trim();
							try
							{
								// InvariantCulture makes "10.5" parse the same under every locale.
								fontSizeStack.Push(double.Parse(name, CultureInfo.InvariantCulture));
							}
							catch
							{
								// The fallback 0 is read by ToInlines as "no size set".
								fontSizeStack.Push(fontSizeStack.Count > 0 ? fontSizeStack.Peek() : default(double));
							}
						}
					}
					else if (tag.IndexOf("style") != -1)
					{
						if (isClose)
							fontStyleStack.Pop();
						else
						{
							int quote1 = tag.IndexOf('\'');
							int quote2 = tag.IndexOf('\'', quote1 + 1);
							string name = tag.Substring(
								quote1 + 1, quote2 - quote1 - 1).Trim();
							try
							{
								// Looks up a public static property of FontStyles by name,
								// ignoring case, so 'italic' yields FontStyles.Italic; an unknown
								// name pushes nothing.
								object obj = typeof(FontStyles).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
								if (obj != null)
									fontStyleStack.Push((FontStyle)(obj as PropertyInfo).GetValue(null, null));
							}
							catch{}
						}
					}
					else if (tag.IndexOf("weight") != -1)
					{
						if (isClose)
						{
							// Unlike the other close tags, this one checks the stack first, so a
							// stray weight close tag is ignored.
							if (fontWeightStack.Count > 0)
								fontWeightStack.Pop();
						}
						else
						{
							int quote1 = tag.IndexOf('\'');
							int quote2 = tag.IndexOf('\'', quote1 + 1);
							string name = tag.Substring(
								quote1 + 1, quote2 - quote1 - 1).Trim();
							try
							{
								object obj = typeof(FontWeights).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
								if (obj != null)
									fontWeightStack.Push((FontWeight)(obj as PropertyInfo).GetValue(null, null));
								// An unknown name keeps the current weight, so its close tag restores it.
								else if (fontWeightStack.Count > 0)
									fontWeightStack.Push(fontWeightStack.Peek());
							}
							catch{}
						}
					}

					// Skips the tag itself so the next span starts right after it.
					index += match.Length;
				}
				else
					throw new Exception("Unexpected element: ");
			}

			// Text after the last tag, or the whole input when it has no tags, gets the formatting
			// still open at the end.
			if (index < text.Length)
			{
				string matchText = ConvertEntities(
					text.Substring(index));

				StyledRun part = new StyledRun(matchText);
				if (fontFamilyStack.Count > 0)
					part.FontFamily = fontFamilyStack.Peek();
				if (fontSizeStack.Count > 0)
					part.FontSize = fontSizeStack.Peek();
				if (fontStyleStack.Count > 0)
					part.FontStyle = fontStyleStack.Peek();
				if (fontWeightStack.Count > 0)
					part.FontWeight = fontWeightStack.Peek();
				if (colorStack.Count > 0)
					part.Color = colorStack.Peek();

				m_Parts.Add(part);
			}

			m_Text = "";
			foreach (StyledRun part in m_Parts)
				m_Text += part.Value;
		}
		#endregion

		#region Inlines
		/// <summary>
		/// Each run is split at line ends: "a\r\nb" yields Run "a", LineBreak, Run "b", and two
		/// line ends in a row yield two LineBreaks with no empty Run between them.
		/// </summary>
		public System.Windows.Documents.Inline[] ToInlines()
		{
			List<System.Windows.Documents.Inline> inlines = new List<Inline>();

			foreach(StyledRun part in m_Parts)
			{
				MatchCollection matches = lineEndExpression.Matches(part.Value);

				int index = 0;
				foreach (Match match in matches)
				{
					if (match.Index > index)
					{
						string matchText = part.Value.Substring(
							index, match.Index - index);

						Run run = new Run() { Text = matchText };
						Run run2 = run;

						TextElement e = run2 as TextElement;
						if (part.Color != null)
							e.Foreground = new SolidColorBrush((Color)part.Color);
						// A size of 0 counts as unset, so a markup size of 0 has no effect.
						if (part.FontSize != default(double))
							e.FontSize = part.FontSize;
						if (!String.IsNullOrEmpty(part.FontFamily))
							e.FontFamily = new FontFamily(part.FontFamily);
						if (part.FontStyle != null)
							e.FontStyle = (FontStyle)part.FontStyle;
						if (part.FontWeight != null)
							e.FontWeight = (FontWeight)part.FontWeight;

						inlines.Add(e as Inline);

						index = match.Index;
					}

					if (match.Index == index)
					{
						inlines.Add(new LineBreak());

						index += match.Length;
					}
				}

				// The part after the last line end, or the whole run if it has none.
				if (index < part.Value.Length)
				{
					string matchText =
						part.Value.Substring(index);

					Run run = new Run() { Text = matchText };
					Run run2 = run;

					TextElement e = run2 as TextElement;
					if (part.Color != null)
						e.Foreground = new SolidColorBrush((Color)part.Color);
					if (part.FontSize != default(double))
						e.FontSize = part.FontSize;
					if (!String.IsNullOrEmpty(part.FontFamily))
						e.FontFamily = new FontFamily(part.FontFamily);
					if (part.FontStyle != null)
						e.FontStyle = (FontStyle)part.FontStyle;
					if (part.FontWeight != null)
						e.FontWeight = (FontWeight)part.FontWeight;

					inlines.Add(e as Inline);
				}
			}

			return inlines.ToArray();
		}
		#endregion

		#region Properties
		public string Text
		{
			get
			{
				return m_Text;
			}
		}

		/// <summary>
		/// Returns the same string as Text, since tags are already removed during parsing.
		/// </summary>
		public string PlainText
		{
			get
			{
				return m_Text;
			}
		}
		#endregion
	}
}
