using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Provides a dependency property for TextBlock that shows
	/// simple HTML formatted text. Supported tags are: B, U, I, Br
	/// </summary>
	internal static class TextBlockHelper
	{
		public static readonly DependencyProperty FormattedTextProperty =
			DependencyProperty.RegisterAttached(
				"FormattedText", typeof(string), typeof(TextBlockHelper),
				new PropertyMetadata(
					string.Empty,
					new PropertyChangedCallback(FormattedTextChanged)));

		/// <summary>
		/// Retrieves formatted text dependency property value.
		/// </summary>
		/// <param name="obj">
		/// Dependency object from which to retrieve the value of the
		/// FormattedText property.
		/// </param>
		public static string GetFormattedText(DependencyObject obj)
		{
			return (string)obj.GetValue(FormattedTextProperty);
		}

		/// <summary>
		/// Sets the value of the FormattedText dependency property.
		/// </summary>
		/// <param name="obj">Dependency object for which to set the value.</param>
		/// <param name="value">Value of the property to set.</param>
		public static void SetFormattedText(DependencyObject obj, string value)
		{
			obj.SetValue(FormattedTextProperty, value);
		}

		private static void FormattedTextChanged(
			DependencyObject sender,
			DependencyPropertyChangedEventArgs e)
		{
			// Non-string values become an empty text here.
			string newText = e.NewValue as string ?? "";

			if (sender is TextBlock textBlock)
			{
				textBlock.Inlines.Clear();
				textBlock.Inlines.Add(ParseFormattedText(newText));
			}
		}

		static Inline ParseFormattedText(string text)
		{
			// Newlines become <br/> elements before wrapping in a root element, so the markup
			// parses as one XML document; malformed markup is shown as it is.
			string source = text;
			text = text.Replace("\n", "<br/>");
			text = $"<root>{text}</root>";
			XDocument doc;
			try
			{
				doc = XDocument.Parse(text);
			}
			catch (XmlException)
			{
				return new Run(source);
			}
			Span container = new Span();
			ParseText(container, doc.Elements().First());

			return container;
		}

		static void ParseText(Span container, XElement element)
		{
			foreach (XNode node in element.Nodes())
			{
				// Text nodes keep the entity-decoded value that XDocument produces.
				if (node is XText)
				{
					container.Inlines.Add(new Run(((XText)node).Value));
				}
				else if (node is XElement)
				{
					XElement element2 = (XElement)node;
					// Tag names match without regard to case, and unknown elements are dropped
					// together with their content.
					switch (element2.Name.LocalName.ToLower())
					{
						case "b":
						case "bold":
							{
								// Each formatting tag wraps a recursively built Span, so tags can
								// nest, for example bold inside italic.
								Span child = new Span();
								ParseText(child, element2);
								Bold bold = new Bold(child);
								container.Inlines.Add(bold);
								break;
							}
						case "i":
						case "italic":
							{
								Span child = new Span();
								ParseText(child, element2);
								Italic italic = new Italic(child);
								container.Inlines.Add(italic);
								break;
							}
						case "u":
						case "underline":
							{
								Span child = new Span();
								ParseText(child, element2);
								Underline underline = new Underline(child);
								container.Inlines.Add(underline);
								break;
							}
						case "br":
							container.Inlines.Add(new LineBreak());
							break;
					}
				}
			}
		}
	}
}
