/*
 * Turns a string with simple inline markup into TextBlock content through an attached property.
 * Setting FormattedText runs the change callback, which wraps the string in a root element, parses
 * it as XML and walks it recursively into nested Span, Bold, Italic, Underline and LineBreak
 * inlines. Text that does not parse is shown as one Run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal static class TextBlockHelper
	{
		public static readonly DependencyProperty FormattedTextProperty =
			DependencyProperty.RegisterAttached(
				"FormattedText",
				typeof(string),
				typeof(TextBlockHelper),
				new PropertyMetadata("", OnFormattedTextChanged));

		public static string GetFormattedText(DependencyObject obj)
		{
			return (string)obj.GetValue(FormattedTextProperty);
		}

		public static void SetFormattedText(DependencyObject obj, string value)
		{
			obj.SetValue(FormattedTextProperty, value);
		}

		private static void OnFormattedTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null value is treated as empty text, and a target that is not a TextBlock is
			// ignored.
			string htmlInput = e.NewValue as string ?? "";
			var text = d as TextBlock;

			if (text != null)
			{
				// The old inlines are cleared so each new value replaces the content instead of
				// adding to it.
				text.Inlines.Clear();
				text.Inlines.Add(ConvertTextWithHtmlToFlowDocument(htmlInput));
			}
		}

		private static Inline ConvertTextWithHtmlToFlowDocument(string htmlInput)
		{
			// Windows line endings become single newlines before parsing.
			htmlInput = htmlInput.Replace("\r\n", "\n");
			// A single root element lets markup with several top-level nodes, or plain text, be
			// parsed as XML. Text that is not well-formed XML, such as a bare '<' or '&', is
			// shown as it is.
			string source = htmlInput;
			htmlInput = $"<node>{htmlInput}</node>";

			XDocument xDocument;
			try
			{
				xDocument = XDocument.Parse(htmlInput);
			}
			catch (XmlException)
			{
				return new System.Windows.Documents.Run(source);
			}
			var node = new Span();
			// The document's only element is the wrapper added above, and its children become the
			// content.
			ProcessNode(node, xDocument.Elements().First());

			return node;
		}

		private static void ProcessNode(Span node, XElement xNode)
		{
			// Only text, including CDATA, and elements are handled; other node kinds, such as
			// comments, are dropped.
			foreach (var childXNode in xNode.Nodes())
			{
				switch (childXNode)
				{
					case XText value:

						node.Inlines.Add(new System.Windows.Documents.Run(value.Value));

						break;
					case XElement element:

						var childElement = element;

						// Tag names match without regard to case. An element with any other name
						// is skipped with all its content, so "<b>a<x>b</x></b>" shows only a bold
						// "a".
						switch (childElement.Name.LocalName.ToLower())
						{
							case "b":
							case "bold":

								var bold = new Span();
								ProcessNode(bold, childElement);
								var boldInline = new Bold(bold);
								node.Inlines.Add(boldInline);

								break;
							case "i":
							case "italic":

								var italic = new Span();
								ProcessNode(italic, childElement);
								var italicInline = new Italic(italic);
								node.Inlines.Add(italicInline);

								break;
							case "u":
							case "underline":

								var underline = new Span();
								ProcessNode(underline, childElement);
								var underlineInline = new Underline(underline);
								node.Inlines.Add(underlineInline);

								break;
							case "br":

								node.Inlines.Add(new LineBreak());

								break;
						}

						break;
				}
			}
		}
	}
}
