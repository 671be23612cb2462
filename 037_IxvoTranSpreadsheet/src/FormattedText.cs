/*
 * Holds cell text as a list of runs, each a piece of text with its own formatting, and converts
 * between that list and an HTML-like markup string. The string constructor parses markup into
 * runs. A regex finds the tags, a dictionary tracks the formatting open at each point, and each
 * stretch of text between tags becomes a run initialized from that dictionary. Content rebuilds
 * markup from the runs, and ToString joins only their text.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a formatted cell content.
	/// </summary>
	[Serializable]
	public class FormattedText
	{
		/// <summary>
		/// Shared compiled pattern that ParseContent uses to find tags, matching without regard to
		/// case.
		/// </summary>
		static Regex regex = new Regex(global::ig.fkn(17488), RegexOptions.IgnoreCase | RegexOptions.Compiled);
		List<Run> runs;

		internal string Content
		{
			get
			{
				CultureInfo invariant = CultureInfo.InvariantCulture;
				StringBuilder str = new StringBuilder();
				foreach (Run run in runs)
				{
					// Each run is written on its own: opening markers for every set property, then
					// the text, then closing markers in reverse order, so the markup nests and no
					// formatting carries over into the next run.
					if (run.FontName != null)
						str.AppendFormat(invariant, global::ig.fkn(16603), run.FontName);
					if (run.FontSize != null)
						str.AppendFormat(invariant, global::ig.fkn(16584), run.FontSize.Value);
					// Comparing with true means a null or false flag leaves the marker out.
					if (run.FontBold == true)
						str.Append(global::ig.fkn(16631));
					if (run.FontItalic == true)
						str.Append(global::ig.fkn(16627));
					if (run.FontUnderlined == true)
						str.Append(global::ig.fkn(16475));
					if (run.FontStrikeout == true)
						str.Append(global::ig.fkn(16460));
					if (run.Superscript == true)
						str.Append(global::ig.fkn(16450));
					if (run.Subscript == true)
						str.Append(global::ig.fkn(16508));
					if (run.Color != null)
						str.AppendFormat(invariant, global::ig.fkn(16502),
							ColorTranslator.ToHtml(run.Color.Value));
					str.Append(run.Text);
					if (run.Color != null)
						str.Append(global::ig.fkn(18311));
					if (run.Subscript == true)
						str.Append(global::ig.fkn(18249));
					if (run.Superscript == true)
						str.Append(global::ig.fkn(18242));
					if (run.FontStrikeout == true)
						str.Append(global::ig.fkn(18299));
					if (run.FontUnderlined == true)
						str.Append(global::ig.fkn(18212));
					if (run.FontItalic == true)
						str.Append(global::ig.fkn(18131));
					if (run.FontBold == true)
						str.Append(global::ig.fkn(18115));
					if (run.FontSize != null)
						str.Append(global::ig.fkn(18152));
					if (run.FontName != null)
						str.Append(global::ig.fkn(17500));
				}
				return str.ToString();
			}
		}

		/// <summary>
		/// Gets a list of text parts with formatting properties.
		/// </summary>
		public List<Run> Runs
		{
			get { return runs; }
		}

		/// <summary>
		/// Initializes a new instance of the FormattedText class.
		/// </summary>
		public FormattedText()
		{
			runs = new List<Run>();
		}

		/// <summary>
		/// Initializes a new instance of the FormattedText class.
		/// </summary>
		/// <param name="text">Text that supports HTML-like markup.</param>
		public FormattedText(string text)
		{
			runs = new List<Run>();
			ParseContent(text);
		}

		/// <summary>
		/// Provides String representation of the FormattedText.
		/// </summary>
		public override string ToString()
		{
			// Only the run texts are joined; all formatting is dropped.
			var str = new StringBuilder();
			foreach (var run in runs)
				str.Append(run.Text);
			return str.ToString();
		}

		void ParseContent(string content)
		{
			// A null content makes Matches throw ArgumentNullException. fmt maps lowercased tag
			// names to values and is the formatting in effect at the current position. A repeated
			// tag overwrites the same entry, and one closing tag removes it.
			MatchCollection tags = regex.Matches(content);
			Dictionary<string, object> fmt = new Dictionary<string, object>();
			Run run = null;

			int textIndex = 0;
			foreach (Match tag in tags)
			{
				// Text between the previous tag and this one becomes a run initialized from fmt as
				// it stands before this tag takes effect.
				if (tag.Index > textIndex)
				{
					if (run == null)
					{
						run = new Run();
						run.Initialize(fmt);
					}
					run.Text = FormattedText.HtmlDecode(content.Substring(textIndex, tag.Index - textIndex));
					runs.Add(run);
					run = null;
				}

				string tagName, value = tag.Value;
				string tagParam = null;
				bool closeTag = value.StartsWith(global::ig.fkn(19467));

				int paramIndex = -1;
				if (!closeTag)
				{
					paramIndex = value.IndexOf('=');
					if (paramIndex != -1)
					{
						// The value runs from after '=' to just before the last character; for
						// <x=12> that is 12.
						tagParam = value.Substring(paramIndex + 1, value.Length - (paramIndex + 1) - 1);
						tagParam = tagParam.Trim('\'', '"'); // Excel im- and exports use single quotes, remove them.
					}
				}

				// The name drops the first two characters of a closing tag or the first one of an
				// opening tag, plus the last character and anything from '=' on.
				if (closeTag)
					tagName = value.Substring(2, value.Length - 3).Trim();
				else if (paramIndex != -1)
					tagName = value.Substring(1, paramIndex - 1).Trim();
				else
					tagName = value.Substring(1, value.Length - 2).Trim();
				// Excel uses case sensitive tags like <FONT> or <Color>
				tagName = tagName.ToLowerInvariant();

				if (closeTag)
					fmt.Remove(tagName);
				else
				{
					object val = null;
					if (tagName == "b" || tagName == "i" || tagName == "s" || tagName == "u" ||
						tagName == global::ig.fkn(17357) || tagName == global::ig.fkn(17353))
					{
						val = true;
					}
					else if (tagName == global::ig.fkn(17349))
					{
						// An unparsable color leaves val null, so the tag is ignored.
						try
						{
							val = ColorTranslator.FromHtml(tagParam);
						}
						catch
						{
							val = null;
						}
					}
					else if (tagName == global::ig.fkn(19510))
					{
						val = tagParam;
					}
					else if (tagName == global::ig.fkn(17369))
					{
						double number;
						if (double.TryParse(tagParam, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
							val = number;
					}

					// Unknown tags and tags without a usable value leave fmt unchanged.
					if (val != null)
						fmt[tagName] = val;
				}

				// The next text slice starts right after this tag.
				textIndex = tag.Index + tag.Length;
			}

			// Text after the last tag, or the whole string if there are no tags, forms the final
			// run; an empty string yields no runs.
			if (textIndex < content.Length)
			{
				if (run == null)
				{
					run = new Run();
					run.Initialize(fmt);
				}

				run.Text = FormattedText.HtmlDecode(content.Substring(textIndex));
				runs.Add(run);
			}
		}

		/// <summary>
		/// The three replacements run in a fixed order, each working on the previous one's output.
		/// </summary>
		static string HtmlDecode(string content)
		{
			content = content.Replace(global::ig.fkn(17280), global::ig.fkn(17316));
			content = content.Replace(global::ig.fkn(16688), global::ig.fkn(16677));
			content = content.Replace(global::ig.fkn(16675), global::ig.fkn(16605));
			return content;
		}
	}
}
