/*
 * Provides an attached string property that, when set on a TextBlock, replaces the block's inlines
 * with formatting parsed from the string. The change callback hands the text to ToInline, which
 * applies a replacement and wraps the text in a format string before parsing it as XML. AddInlines
 * then walks the first element recursively. It turns text nodes into runs, b, i and u elements or
 * their long names into Bold, Italic and Underline, and br into line breaks.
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
    /// Registered with an empty-string default and a change callback, so each new value rebuilds
    /// the target's inlines.
    /// </summary>
    public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.RegisterAttached(WSH.I(51756), typeof (string), typeof (FormattedTextBehavior), new PropertyMetadata((object) "", new PropertyChangedCallback(FormattedTextBehavior.OnFormattedTextChanged)));

    public static string GetFormattedText(DependencyObject obj)
    {
      return (string) obj.GetValue(FormattedTextBehavior.FormattedTextProperty);
    }

    public static void SetFormattedText(DependencyObject obj, string value)
    {
      obj.SetValue(FormattedTextBehavior.FormattedTextProperty, value);
    }

    private static void OnFormattedTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      string text = (e.NewValue as string) ?? "";
      TextBlock textBlock = obj as TextBlock;
      // Only TextBlock targets are handled; on other objects the value is stored but has no
      // visible effect.
      if (textBlock == null)
        return;
      textBlock.Inlines.Clear();
      textBlock.Inlines.Add(FormattedTextBehavior.ToInline(text));
    }

    private static Inline ToInline(string text)
    {
      text = text.Replace(WSH.I(1545), WSH.I(39664));
      text = string.Format(WSH.I(51676), (object) text);
      // XDocument.Parse throws on text that is not well-formed after wrapping, and nothing here
      // catches it.
      XDocument xdocument = XDocument.Parse(text);
      Span root = new Span();
      FormattedTextBehavior.AddInlines(root, xdocument.Elements().First<XElement>());
      return root;
    }

    private static void AddInlines(Span span, XElement element)
    {
      foreach (XNode node in element.Nodes())
      {
        if (node is XText)
          span.Inlines.Add(new Run(((XText) node).Value));
        else if (node is XElement)
        {
          XElement child = (XElement) node;
          // Tag names are matched case-insensitively; elements with any other name are skipped
          // along with their content, since the default case adds nothing.
          switch (child.Name.LocalName.ToLower())
          {
            case "b":
            case "bold":
              // Children are gathered into a fresh span first, so nested tags such as b inside i
              // keep both formats.
              Span boldContent = new Span();
              FormattedTextBehavior.AddInlines(boldContent, child);
              Bold bold = new Bold(boldContent);
              span.Inlines.Add(bold);
              continue;
            case "i":
            case "italic":
              Span italicContent = new Span();
              FormattedTextBehavior.AddInlines(italicContent, child);
              Italic italic = new Italic(italicContent);
              span.Inlines.Add(italic);
              continue;
            case "u":
            case "underline":
              Span underlineContent = new Span();
              FormattedTextBehavior.AddInlines(underlineContent, child);
              Underline underline = new Underline(underlineContent);
              span.Inlines.Add(underline);
              continue;
            case "br":
              span.Inlines.Add(new LineBreak());
              continue;
            default:
              continue;
          }
        }
      }
    }
  }
}
