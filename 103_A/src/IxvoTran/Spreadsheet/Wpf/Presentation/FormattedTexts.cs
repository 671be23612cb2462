/*
 * Renders a markup string attached to a TextBlock as formatted inline text. When the attached
 * FormattedText value changes, the change handler clears the TextBlock's inlines and adds one
 * Span. That Span comes from wrapping the string in a root element, parsing it as XML and walking
 * the nodes recursively. Text nodes become Runs, and b/bold, i/italic and u/underline wrap a
 * recursively built Span. br becomes a LineBreak. Element names are matched case-insensitively on
 * their local name.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using IxvoTran.Spreadsheet.Wpf;
using System.Windows.Controls;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Presentation
{
	internal static class FormattedTexts
	{
		public static readonly DependencyProperty FormattedTextProperty =
			DependencyProperty.RegisterAttached("FormattedText", typeof(string), typeof(FormattedTexts),
				new PropertyMetadata("", FormattedTextPropertyChanged));

		public static string GetFormattedText(DependencyObject obj)
		{
			return (string)obj.GetValue(FormattedTextProperty);
		}

		public static void SetFormattedText(DependencyObject obj, string value)
		{
			obj.SetValue(FormattedTextProperty, value);
		}

		private static void FormattedTextPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			string xml = e.NewValue as string;

			System.Windows.Controls.TextBlock txt = o as System.Windows.Controls.TextBlock;
			// Targets that are not TextBlocks keep the value but get no rendering.
			if (txt != null)
			{
				txt.Inlines.Clear();
				txt.Inlines.Add(RenderFormattedText(xml));
			}
		}	

		private static Inline RenderFormattedText(string xml)
		{
			// Every '&' is escaped before parsing, so a bare ampersand in text parses as a literal
			// character. As a result an entity such as "&lt;" in the input shows as the text
			// "&lt;" and not as '<'.
			xml = (xml ?? "").Replace("&", "&amp;");

			// The single root element lets input with several top-level nodes, or plain text
			// alone, parse as one document. The declared map prefix lets elements written as map:b
			// parse, and since matching uses LocalName, the prefix does not affect which case is
			// taken.
			xml = string.Format("<root xmlns:map='urn:ixvotran.com/spreadsheet/formattedtext'>{0}</root>", xml);

			// Malformed markup, such as an unclosed <b>, makes XDocument.Parse throw, and nothing
			// here catches it.
			XDocument doc = XDocument.Parse(xml);

			Span root = new Span();

			RenderFormattedText(root, doc.Elements().First());

			return root;
		}

		private static void RenderFormattedText(Span inline, XElement element)
		{
			// Comments and processing instructions are neither XText nor XElement, so they produce
			// nothing; CDATA sections derive from XText and are shown as text.
			foreach (XNode node in element.Nodes())
			{
				if (node is XText)
				{
					inline.Inlines.Add(new System.Windows.Documents.Run(((XText)node).Value));
					continue;
				}
				else if (node is XElement)
				{
					XElement elem = (XElement)node;
					// An element with no matching case adds nothing, and its children are skipped
					// too, so "<x>hi</x>" renders as empty.
					switch (elem.Name.LocalName.ToLower())
					{
						case "b":
						case "bold": {
								Span span = new Span();
								RenderFormattedText(span, elem);
								Bold bold = new Bold(span);
								inline.Inlines.Add(bold);
							}
							break;
						case "i":
						case "italic": {
								Span span = new Span();
								RenderFormattedText(span, elem);
								Italic italic = new Italic(span);
								inline.Inlines.Add(italic);
							}
							break;
						case "u":
						case "underline": {
								Span span = new Span();
								RenderFormattedText(span, elem);
								Underline underline = new Underline(span);
								inline.Inlines.Add(underline);
							}
							break;
						case "br": {
								inline.Inlines.Add(new LineBreak());
							}
							break;
					}
				}
			}
		}
	}
}
