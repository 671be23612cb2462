/*
 * Provides a FormattedText attached property that renders a small markup language into a
 * TextBlock. Each change replaces the block's inlines with one Span built from the markup, or with
 * one plain Run when the text is not well-formed XML; other target types are ignored. Supported
 * tags are b/bold, i/italic, u/underline and br, matched in any letter case.
 */
using System;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Documents;

namespace IxvoTran.Spreadsheet.Wpf
{
internal static class TextProperty
{
	public static readonly DependencyProperty FormattedTextProperty =
	  DependencyProperty.RegisterAttached(
		"FormattedText",
		typeof(string),
		typeof(TextProperty),
		new PropertyMetadata(string.Empty, OnFormattedTextChanged)
	);

	public static string GetFormattedText(DependencyObject obj)
	{
		return (string)obj.GetValue(FormattedTextProperty);
	}

	public static void SetFormattedText(DependencyObject obj, string value)
	{
		obj.SetValue(FormattedTextProperty, value);
	}

	private static void OnFormattedTextChanged(
	   DependencyObject target,
	   DependencyPropertyChangedEventArgs e)
	{
		// A null value is shown as empty text.
		string newText = (e.NewValue as string) ?? "";

		var text = target as TextBlock;
		if (text != null)
		{
			text.Inlines.Clear();
			text.Inlines.Add(ConvertTextToInline(newText));
		}
	}

	private static Inline ConvertTextToInline(string text)
	{
		// A literal "<>" would make the XML invalid, so its "<" is escaped first. Any other stray
		// "<" or "&" makes XDocument.Parse throw, and the text is then shown as it is.
		string source = text;
		text = text.Replace("<>", "&lt;>");
		// The wrapper element lets plain text and several sibling tags parse as one document;
		// entities such as &amp; are decoded by the parser.
		text = string.Format("<root>{0}</root>", text);

		XDocument xml;
		try
		{
			xml = XDocument.Parse(text);
		}
		catch (XmlException)
		{
			// Falls back to the untouched original string, not the escaped one.
			return new System.Windows.Documents.Run(source);
		}
		Span span = new Span();
		ParseElement(span, xml.Elements().First());

		return span;
	}

	private static void ParseElement(Span span, XElement element)
	{
		foreach (var xNode in element.Nodes())
		{
			if (xNode is XText)
			{
				span.Inlines.Add(new System.Windows.Documents.Run(((XText)xNode).Value));
			}
			else if (xNode is XElement)
			{
				var childElement = (XElement)xNode;

				var name = childElement.Name.LocalName.ToLower();
				// Unknown elements fall through the switch, so they are dropped together with
				// everything inside them.
				switch (name)
				{
					case "b":
					case "bold":
						{
							// Example: "a<b>x</b>" becomes Span(Run "a", Bold(Span(Run "x")));
							// formatting tags nest through the recursive call.
							var childSpan = new Span();
							ParseElement(childSpan, childElement);

							var run = new Bold(childSpan);
							span.Inlines.Add(run);
						} break;
					case "i":
					case "italic":
						{
							var childSpan = new Span();
							ParseElement(childSpan, childElement);

							var run = new Italic(childSpan);
							span.Inlines.Add(run);
						} break;
					case "u":
					case "underline":
						{
							var childSpan = new Span();
							ParseElement(childSpan, childElement);

							var run = new Underline(childSpan);
							span.Inlines.Add(run);
						} break;
					case "br":
						{
							span.Inlines.Add(new LineBreak());
						} break;
				}
			}
		}
	}
}
}
