using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Represents text that is split into styled runs.
	/// </summary>
	/// <remarks>
	/// <para>Style is specified using tags - substrings surrounded by square brackets. For example,
	/// "Invoice #[b]12/2009[/b]" renders the string "12/2009" in a bold font.</para>
	/// </remarks>
	[Serializable]
	public class FormattedText
	{
		/// <remarks>
		/// Initializes a new empty instance of the FormattedText class.
		/// </remarks>
		public FormattedText()
		{
			runs = new List<Run>();
		}

		/// <overloads>
		/// Initializes a new instance of the FormattedText class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the FormattedText class with a given text.
		/// </summary>
		/// <param name="text">Specifies the text to parse. The text may include markup tags.</param>
		/// <remarks>
		/// <para>The parameter's value may contain markup tags that specify its formatting. Tags may be nested.
		/// A closing tag ends the formatting started by the corresponding opening tag.</para>
		/// </remarks>
		public FormattedText(string text)
		{
			runs = new List<Run>();

			parse(text);
		}

		/// <summary>
		/// Joins the run texts only, so the result is the plain text with every tag dropped.
		/// </summary>
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var r in runs)
				sb.Append(r.Text);
			return sb.ToString();
		}

		/// <summary>
		/// Opening tags set an entry in values and closing tags remove it. The text between two
		/// tags becomes a run built from the styles active at that point. A null Text throws from
		/// Regex.Matches; an empty one yields no runs.
		/// </summary>
		private void parse(string Text)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			Run string_chunk = null;
			MatchCollection ms = regex.Matches(Text);
			int last_index = 0;

			foreach (Match m in ms)
			{
				if (m.Index > last_index)
				{
					if (string_chunk == null)
					{
						string_chunk = new Run();
						string_chunk.Initialize(values);
					}

					string_chunk.Text = unescape(Text.Substring(last_index, m.Index - last_index));
					runs.Add(string_chunk);
					string_chunk = null;
				}

				string value = m.Value;

				bool closing = value.StartsWith("[/");
				int eq_pos = -1;
				string val = null;
				if (!closing)
				{
					eq_pos = value.IndexOf('=');
					if (eq_pos != -1)
					{
						// Takes the part between '=' and the final ']'. For example,
						// "[color='red']" gives "'red'", and the quotes are then trimmed to "red".
						val = value.Substring(eq_pos + 1, value.Length - (eq_pos + 1) - 1);
						val = val.Trim('\'', '\"');
					}
				}

				string variable;
				if (closing)
					variable = value.Substring(2, value.Length - 3).Trim();
				else if (eq_pos != -1)
					variable = value.Substring(1, eq_pos - 1).Trim();
				else
					variable = value.Substring(1, value.Length - 2).Trim();

				// Lowercasing lets "[B]" match the "b" case.
				variable = variable.ToLowerInvariant();

				if (closing)
					values.Remove(variable);
				else
				{
					object new_value = null;
					switch (variable)
					{
						case "b":
						case "i":
						case "u":
						case "s":
						case "sup":
						case "sub":
							new_value = true;
							break;
						case "fontname":
							new_value = val;
							break;
						case "fontsize":
							double font_size;
							if (double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out font_size))
								new_value = font_size;
							break;
						case "color":
							try
							{
								new_value = new SolidColorBrush(ColorTranslator.FromHtml(val));
							}
							catch
							{
								new_value = null;
							}
							break;
					}

					// An unknown tag, an unparsable size or a bad color leaves the earlier value
					// for that style in place.
					if (new_value != null)
						values[variable] = new_value;
				}

				last_index = m.Index + m.Length;
			}

			// Text after the last tag still becomes a run.
			if (last_index < Text.Length)
			{
				if (string_chunk == null)
				{
					string_chunk = new Run();
					string_chunk.Initialize(values);
				}

				string_chunk.Text = unescape(Text.Substring(last_index));
				runs.Add(string_chunk);
			}
		}

		/// <summary>
		/// A doubled bracket stands for a literal one.
		/// </summary>
		private static string unescape(string text)
		{
			text = text.Replace("[[/", "[/");
			text = text.Replace("[[", "[");
			text = text.Replace("]]", "]");
			return text;
		}

		/// <summary>
		/// Retrieves the text with markup. This property is read-only.
		/// </summary>
		internal string Content
		{
			get
			{
				// Invariant culture keeps the font size written with '.' as the decimal separator.
				CultureInfo invariant = CultureInfo.InvariantCulture;
				StringBuilder sb = new StringBuilder();

				foreach (Run r in runs)
				{
					if (r.FontName != null)
						sb.AppendFormat(invariant, "[fontname='{0}']", r.FontName);
					if (r.FontSize != null)
						sb.AppendFormat(invariant, "[fontsize='{0}']", r.FontSize);
					if (r.FontBold == true)
						sb.Append("[b]");
					if (r.FontItalic == true)
						sb.Append("[i]");
					if (r.FontUnderlined == true)
						sb.Append("[u]");
					if (r.FontStrikeout == true)
						sb.Append("[s]");
					if (r.Superscript == true)
						sb.Append("[sup]");
					if (r.Subscript == true)
						sb.Append("[sub]");
					if (r.Brush != null)
					{
						Color? c = Utilities.ColorFromBrush(r.Brush);
						if (c != null)
							sb.AppendFormat(invariant, "[color='{0}']", ColorTranslator.ToHtml(c.Value));
					}
					sb.Append(r.Text == null ? null : r.Text.Replace("[", "[[").Replace("]", "]]"));
					// Closing tags are written in reverse order of the opening ones so they nest
					// around each run.
					if (r.Brush != null)
						sb.Append("[/color]");
					if (r.Subscript == true)
						sb.Append("[/sub]");
					if (r.Superscript == true)
						sb.Append("[/sup]");
					if (r.FontStrikeout == true)
						sb.Append("[/s]");
					if (r.FontUnderlined == true)
						sb.Append("[/u]");
					if (r.FontItalic == true)
						sb.Append("[/i]");
					if (r.FontBold == true)
						sb.Append("[/b]");
					if (r.FontSize != null)
						sb.Append("[/fontsize]");
					if (r.FontName != null)
						sb.Append("[/fontname]");
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Retrieves the runs that make up the text. This property is read-only.
		/// </summary>
		public List<Run> Runs
		{
			get { return runs; }
		}

		private List<Run> runs;

		static Regex regex = new Regex(@"(\[(\[|/|]|[^ =[\]'""]+)((( ?=?'?""?[^ ='\[\]""]*'?""?)|(\[ ?=\[? ?'?""?[^'[\]""]*'?""?\]? ?)|(\[ ?=\[? ?'?""?""""?\]? ?)|(\[ ?=\[? ?'?'""?'? ?\]? ?)|(\[ ?=\[? ?'?'.*'? ?\]? ?))*)\])",
			RegexOptions.Compiled |	RegexOptions.IgnoreCase);
	}
}
