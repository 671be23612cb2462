/*
 * Turns a marked-up string into formatted WPF text. The constructor splits the input at matches of
 * tagsRegex. Text between matches becomes HtmlSpan objects. Each match opens or closes a setting
 * kept on one of five stacks (family, size, style, weight, colour), and every span takes the
 * innermost active value of each setting. The span values are joined into the string returned by
 * Text and PlainText. ToInline then turns the spans into Run elements, splitting each span at
 * matches of lineBreaksRegex and emitting a LineBreak for each of those matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.Reporting.Wpf
{
    internal class HtmlText
    {
        /// <summary>
        /// Concatenation of all span values; stays null for null or empty input, because LoadHtml
        /// returns before assigning it.
        /// </summary>
        private string plainText;
        /// <summary>
        /// Spans are kept in input order. Formatting is fixed when each span is cut, so later
        /// tokens never change earlier spans.
        /// </summary>
        private System.Collections.Generic.List<IxvoTran.Reporting.Wpf.HtmlSpan> spans;

        public HtmlText(string html)
        {
            LoadHtml(html);
        }

        /// <summary>
        /// Both patterns are static, compiled once and shared by every instance; matching ignores
        /// letter case, and each token is lowercased again before it is compared.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex tagsRegex = new System.Text.RegularExpressions.Regex(IxvoTran.Reporting.Wpf.StringTable.Get(4019), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
        static readonly System.Text.RegularExpressions.Regex lineBreaksRegex = new System.Text.RegularExpressions.Regex(IxvoTran.Reporting.Wpf.StringTable.Get(4681), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Applies three fixed replacements in order, each to the result of the previous one; it
        /// runs only on the text between tokens, never on the tokens themselves.
        /// </summary>
        private static string Unescape(string str)
        {
            str = str.Replace(IxvoTran.Reporting.Wpf.StringTable.Get(3799), IxvoTran.Reporting.Wpf.StringTable.Get(3808));
            str = str.Replace(IxvoTran.Reporting.Wpf.StringTable.Get(3811), IxvoTran.Reporting.Wpf.StringTable.Get(3820));
            str = str.Replace(IxvoTran.Reporting.Wpf.StringTable.Get(3823), IxvoTran.Reporting.Wpf.StringTable.Get(3834));
            return str;
        }

        private void LoadHtml(string html)
        {
            // spans is assigned before the empty check, so ToInline on an instance built from null
            // or empty input returns an empty array.
            spans = new System.Collections.Generic.List<IxvoTran.Reporting.Wpf.HtmlSpan>();
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            System.Text.RegularExpressions.MatchCollection matches = tagsRegex.Matches(html);

            // Opening a setting pushes onto its stack, closing pops, and a span reads only the
            // tops, so inner markup wins. Bold shares fontWeights with font-weight tokens, and
            // italic shares fontStyles with font-style tokens.
            System.Collections.Generic.Stack<string> fontFamilies = new System.Collections.Generic.Stack<string>();
            System.Collections.Generic.Stack<double> fontSizes = new System.Collections.Generic.Stack<double>();
            System.Collections.Generic.Stack<System.Windows.FontStyle> fontStyles = new System.Collections.Generic.Stack<System.Windows.FontStyle>();
            System.Collections.Generic.Stack<System.Windows.FontWeight> fontWeights = new System.Collections.Generic.Stack<System.Windows.FontWeight>();
            System.Collections.Generic.Stack<System.Windows.Media.Color> colors = new System.Collections.Generic.Stack<System.Windows.Media.Color>();

            // previousIndex marks the end of the last consumed token. Example: for a 20-character
            // input with one match at index 5 of length 3, characters 0 to 4 become a span, the
            // token moves previousIndex to 8, and characters 8 to 19 become the trailing span.
            int previousIndex = 0;
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Text before this token is emitted with the formatting in force before the token
                // is applied.
                if (match.Index > previousIndex)
                {
                    HtmlSpan span = new IxvoTran.Reporting.Wpf.HtmlSpan(Unescape(html.Substring(previousIndex, match.Index - previousIndex)));

                    if (fontFamilies.Count > 0)
                    {
                        span.FontFamily = fontFamilies.Peek();
                    }

                    if (fontSizes.Count > 0)
                    {
                        span.FontSize = fontSizes.Peek();
                    }

                    if (fontStyles.Count > 0)
                    {
                        span.FontStyle = fontStyles.Peek();
                    }

                    if (fontWeights.Count > 0)
                    {
                        span.FontWeight = fontWeights.Peek();
                    }

                    if (colors.Count > 0)
                    {
                        span.Color = colors.Peek();
                    }

                    spans.Add(span);

                    // Moving previousIndex to the token start makes the next test true, so the
                    // token is always processed right after its preceding text.
                    previousIndex = match.Index;
                }

                if (match.Index == previousIndex)
                {
                    // The closing test looks at the original match text, while the keyword tests
                    // below use the lowercased copy.
                    bool isClosedTag = match.Value.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3837)) != -1;

                    string tag = match.Value.ToLower();
                    // Bold and italic tokens must equal a fixed string exactly. The other kinds
                    // only need to contain a keyword and are tested in the order colour, family,
                    // size, style, weight, so a token that contains several keywords is handled by
                    // the first of them only.
                    if (tag == IxvoTran.Reporting.Wpf.StringTable.Get(3840))
                    {
                        // open bold tag
                        fontWeights.Push(FontWeights.Bold);
                    }
                    else if (tag == IxvoTran.Reporting.Wpf.StringTable.Get(3847))
                    {
                        // close bold tag
                        System.Windows.FontWeight fw = fontWeights.Pop();
                    }
                    else if (tag == IxvoTran.Reporting.Wpf.StringTable.Get(3856))
                    {
                        // open italic tag
                        fontStyles.Push(FontStyles.Italic);
                    }
                    else if (tag == IxvoTran.Reporting.Wpf.StringTable.Get(3863))
                    {
                        // close italic tag
                        System.Windows.FontStyle fw = fontStyles.Pop();
                    }
                    else if (tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3872)) != -1)
                    {
                        // open span with color tag
                        if (isClosedTag)
                        {
                            // close span color tag
                            if (colors.Count > 0)
                            {
                                // A colour close checks the stack first, so an extra close leaves
                                // the colours unchanged.
                                System.Windows.Media.Color c = colors.Pop();
                            }
                        }
                        else
                        {
                            // The value is the trimmed text strictly between the first occurrence
                            // of one delimiter and the first occurrence of another. This
                            // extraction sits outside the try block, so a token that lacks either
                            // delimiter, or has them in reverse order, makes Substring throw out
                            // of the constructor.
                            int colStartIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3883));
                            int colEndIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3820));
                            string prop = tag.Substring(colStartIndex + 1, colEndIndex - colStartIndex - 1).Trim();
                            try
                            {
                                // Expects a hex colour of one prefix character followed by six hex
                                // digits; alpha is forced to 255, and a malformed value keeps the
                                // current colour so its closing tag restores it.
                                System.Windows.Media.Color c = Color.FromArgb(255, byte.Parse(prop.Substring(1, 2), System.Globalization.NumberStyles.HexNumber), byte.Parse(prop.Substring(3, 2), System.Globalization.NumberStyles.HexNumber), byte.Parse(prop.Substring(5, 2), System.Globalization.NumberStyles.HexNumber));
                                colors.Push(c);
                            }
                            catch
                            {
                                if (colors.Count > 0)
                                {
                                    // With no colour active, nothing is pushed, so an outermost
                                    // malformed colour leaves its spans uncoloured.
                                    colors.Push(colors.Peek());
                                }
                            }
                        }
                    }
                    else if (tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3886)) != -1)
                    {
                        // open span with font-family tag
                        if (isClosedTag)
                        {
                            // close span with font-family tag
                            string f = fontFamilies.Pop();
                        }
                        else
                        {
                            // Uses the same extraction as colour; the lowercased, trimmed name is
                            // pushed as it stands, with no lookup.
                            int ffStartIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3883));
                            int ffEndIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3820));
                            string prop = tag.Substring(ffStartIndex + 1, ffEndIndex - ffStartIndex - 1).Trim();
                            fontFamilies.Push(prop);
                        }
                    }
                    else if (tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3907)) != -1)
                    {
                        // span with font-size property
                        if (isClosedTag)
                        {
                            // close span with font-size tag
                            double d = fontSizes.Pop();
                        }
                        else
                        {
                            // Follows the same delimiter rules as colour; only the numeric parse
                            // below is guarded.
                            int ffStartIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3883));
                            int ffEndIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3820));
                            string prop = tag.Substring(ffStartIndex + 1, ffEndIndex - ffStartIndex - 1).Trim();
                            try
                            {
                                // Parsed with the invariant culture; an unparsable size pushes the
                                // current size again, or 0 (no size) when there is none.
                                double fsize = double.Parse(prop, System.Globalization.CultureInfo.InvariantCulture);
                                fontSizes.Push(fsize);
                            }
                            catch
                            {
                                fontSizes.Push(fontSizes.Count > 0 ? fontSizes.Peek() : 0);
                            }
                        }
                    }
                    else if (tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3924)) != -1)
                    {
                        // span with font-style property
                        if (isClosedTag)
                        {
                            // close span with font-style tag
                            fontStyles.Pop();
                        }
                        else
                        {
                            // The style name is looked up as a public static property of
                            // FontStyles. IgnoreCase is needed because the token was lowercased,
                            // so italic finds FontStyles.Italic.
                            int ffStartIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3883));
                            int ffEndIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3820));
                            string prop = tag.Substring(ffStartIndex + 1, ffEndIndex - ffStartIndex - 1).Trim();
                            try
                            {
                                System.Reflection.PropertyInfo pi = typeof(FontStyles).GetProperty(prop, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                                // An unknown name pushes nothing, so the matching close removes
                                // the entry that was active before this token.
                                if (pi != null)
                                {
                                    fontStyles.Push((System.Windows.FontStyle) pi.GetValue(null, null));
                                }
                            }
                            catch { }
                        }
                    }
                    else if (tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3943)) != -1)
                    {
                        // span with font-weight property
                        if (isClosedTag)
                        {
                            // close span with font-weight tag
                            if (fontWeights.Count > 0)
                            {
                                // Guarded like the colour close, so an extra weight close is
                                // ignored.
                                fontWeights.Pop();
                            }
                        }
                        else
                        {
                            int ffStartIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3883));
                            int ffEndIndex = tag.IndexOf(IxvoTran.Reporting.Wpf.StringTable.Get(3820));
                            string prop = tag.Substring(ffStartIndex + 1, ffEndIndex - ffStartIndex - 1).Trim();
                            try
                            {
                                // Maps the weight name to a FontWeights property; an unknown name
                                // keeps the current weight so its closing tag restores it.
                                System.Reflection.PropertyInfo pi = typeof(FontWeights).GetProperty(prop, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                                if (pi != null)
                                {
                                    // For the value bold, this pushes FontWeights.Bold.
                                    fontWeights.Push((System.Windows.FontWeight) pi.GetValue(null, null));
                                }
                                else if (fontWeights.Count > 0)
                                {
                                    fontWeights.Push(fontWeights.Peek());
                                }
                            }
                            catch { }
                        }
                    }

                    // Skipping the token's length moves past it, so the next text segment begins
                    // right after the token.
                    previousIndex += match.Length;
                }
                else
                {
                    // Reached only when a match starts before previousIndex, that is, inside an
                    // already consumed token; parsing stops with this exception.
                    throw new System.Exception(IxvoTran.Reporting.Wpf.StringTable.Get(3964));
                }
            }

            // Text after the last token, or the whole input when nothing matched, becomes the
            // final span with whatever settings are still open; unclosed settings are simply left
            // on the stacks.
            if (previousIndex < html.Length)
            {
                HtmlSpan span = new IxvoTran.Reporting.Wpf.HtmlSpan(Unescape(html.Substring(previousIndex)));
                if (fontFamilies.Count > 0)
                {
                    span.FontFamily = fontFamilies.Peek();
                }

                if (fontSizes.Count > 0)
                {
                    span.FontSize = fontSizes.Peek();
                }

                if (fontStyles.Count > 0)
                {
                    span.FontStyle = fontStyles.Peek();
                }

                if (fontWeights.Count > 0)
                {
                    span.FontWeight = fontWeights.Peek();
                }

                if (colors.Count > 0)
                {
                    span.Color = colors.Peek();
                }

                spans.Add(span);
            }

            // Built after all spans exist, so the plain text is exactly the span values joined
            // together, with no tokens.
            plainText = string.Empty;

            foreach (IxvoTran.Reporting.Wpf.HtmlSpan span in spans)
            {
                plainText += span.Value;
            }
        }

        /// <summary>
        /// Emits, across all spans in order, one Run per text piece and one LineBreak per
        /// lineBreaksRegex match. Breaks are searched for within each span only, never across a
        /// token.
        /// </summary>
        public System.Windows.Documents.Inline[] ToInline()
        {
            System.Collections.Generic.List<System.Windows.Documents.Inline> result = new System.Collections.Generic.List<System.Windows.Documents.Inline>();

            foreach (IxvoTran.Reporting.Wpf.HtmlSpan span in spans)
            {
                System.Text.RegularExpressions.MatchCollection matches = lineBreaksRegex.Matches(span.Value);
                // This previousIndex is local to each span and advances the same way as the one in
                // LoadHtml.
                int previousIndex = 0;
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    if (match.Index > previousIndex)
                    {
                        string str = span.Value.Substring(previousIndex, match.Index - previousIndex);

                        Run run = new System.Windows.Documents.Run { Text = str };

                        // Each formatting value is applied only when it is set, so unset values
                        // leave the Run to inherit from its container; a size of 0 counts as
                        // unset, so a parsed size of 0 is not applied.
                        if (span.Color != null)
                        {
                            run.Foreground = new System.Windows.Media.SolidColorBrush(span.Color.Value);
                        }

                        if (span.FontSize != 0)
                        {
                            run.FontSize = span.FontSize;
                        }

                        if (!string.IsNullOrEmpty(span.FontFamily))
                        {
                            run.FontFamily = new System.Windows.Media.FontFamily(span.FontFamily);
                        }

                        if (span.FontStyle != null)
                        {
                            run.FontStyle = span.FontStyle.Value;
                        }

                        if (span.FontWeight != null)
                        {
                            run.FontWeight = span.FontWeight.Value;
                        }

                        result.Add(run);
                        previousIndex = match.Index;
                    }

                    if (match.Index == previousIndex)
                    {
                        // Consecutive break matches give consecutive LineBreak elements, with no
                        // empty Run between them.
                        result.Add(new System.Windows.Documents.LineBreak());

                        previousIndex += match.Length;
                    }
                }

                if (previousIndex < span.Value.Length)
                {
                    // Span values were already unescaped in LoadHtml.
                    string str = span.Value.Substring(previousIndex);

                    Run run = new System.Windows.Documents.Run { Text = str };

                    if (span.Color != null)
                    {
                        run.Foreground = new System.Windows.Media.SolidColorBrush(span.Color.Value);
                    }

                    if (span.FontSize != 0)
                    {
                        run.FontSize = span.FontSize;
                    }

                    if (!string.IsNullOrEmpty(span.FontFamily))
                    {
                        run.FontFamily = new System.Windows.Media.FontFamily(span.FontFamily);
                    }

                    if (span.FontStyle != null)
                    {
                        run.FontStyle = span.FontStyle.Value;
                    }

                    if (span.FontWeight != null)
                    {
                        run.FontWeight = span.FontWeight.Value;
                    }

                    result.Add(run);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Text and PlainText return the same field.
        /// </summary>
        public string Text
        {
            get
            {
                return plainText;
            }
        }

        public string PlainText
        {
            get
            {
                return plainText;
            }
        }
    }
}
