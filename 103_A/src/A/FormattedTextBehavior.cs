/*
 * Renders a markup string set on a TextBlock as WPF inline formatting. Setting the attached
 * property fires the change callback, which replaces the TextBlock's inlines with a single Span
 * built by GetInlines. GetInlines prepares the text, parses it as XML and hands the first
 * top-level element to ParseNodes. ParseNodes recurses through that tree, turning text into Runs
 * and recognised elements into Bold, Italic, Underline or LineBreak.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;

namespace A
{
    internal static class FormattedTextBehavior
    {
        /// <summary>
        /// Defaults to an empty string. WPF runs the callback only when the value actually changes,
        /// so setting the same string twice does not rebuild the inlines.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.RegisterAttached(LKR.U(36355), typeof(string), typeof(FormattedTextBehavior), new PropertyMetadata("", FormattedTextChanged));

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string)obj.GetValue(FormattedTextProperty);
        }

        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        private static void FormattedTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A null value is treated as empty text, and objects that are not TextBlocks are
            // ignored.
            string text = (e.NewValue as string) ?? "";
            TextBlock textBlock = obj as TextBlock;
            if (textBlock != null)
            {
                textBlock.Inlines.Clear();
                textBlock.Inlines.Add(GetInlines(text));
            }
        }

        static Inline GetInlines(string xml)
        {
            xml = xml.Replace(LKR.U(16423), LKR.U(32441));
            xml = string.Format(LKR.U(36256), xml);
            // XDocument.Parse throws XmlException for malformed markup, such as an unclosed tag,
            // and that exception is not caught here.
            var doc = XDocument.Parse(xml);

            var result = new Span();
            ParseNodes(result, doc.Elements().First());
            return result;
        }

        static void ParseNodes(Span span, XElement element)
        {
            foreach (XNode node in element.Nodes())
            {
                if (node is XText)
                    span.Inlines.Add(new Run(((XText)node).Value));
                else if (node is XElement)
                {
                    var childElement = (XElement)node;

                    // Names are lowercased before the comparison, so the one-letter tags match in
                    // either case. An element with any other name is dropped together with all of
                    // its content.
                    var name = childElement.Name.LocalName.ToLower();
                    if (name == "b" || name == LKR.U(6422))
                    {
                        var bold = new Span();
                        ParseNodes(bold, childElement);
                        var b = new Bold(bold);
                        span.Inlines.Add(b);
                    }
                    else if (name == "i" || name == LKR.U(6452))
                    {
                        var italic = new Span();
                        ParseNodes(italic, childElement);
                        var i = new Italic(italic);
                        span.Inlines.Add(i);
                    }
                    else if (name == "u" || name == LKR.U(36331))
                    {
                        var underline = new Span();
                        ParseNodes(underline, childElement);
                        var u = new Underline(underline);
                        span.Inlines.Add(u);
                    }
                    else if (name == LKR.U(36350))
                    {
                        span.Inlines.Add(new LineBreak());
                    }

                }
            }

        }
    }
}
