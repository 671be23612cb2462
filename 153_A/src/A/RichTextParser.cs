using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Xps;
using System.Windows.Resources;

namespace A
{
    /// <summary>
    /// Parses a string of rich text and provides a collection of TextParts,
    /// which we can then convert in to Runs.
    /// </summary>
    internal class RichTextParser
    {
        /// <summary>
        /// Concatenation of every part's Value in order, tags removed; both Text and PlainText
        /// return it. It stays null when the source is null or empty, because Parse returns before
        /// assigning it.
        /// </summary>
        private string plainText;

        /// <summary>
        /// Parts in source order. Each holds the formatting that was on top of the stacks when its
        /// text was reached.
        /// </summary>
        private List<MEY> parts;

        /// <summary>
        /// Initialise a new instance of the <see cref="RichTextParser"/> class.
        /// </summary>
        /// <param name="text">The text to parse.</param>
        public RichTextParser(string text)
        {
            // All parsing is done here, so an instance is fully built once the constructor
            // returns.
            Parse(text);
        }

        #region Static Fields

        /// <summary>
        /// Tag to match.
        /// </summary>
        private static Regex tagRegex = new Regex(HZY.I(4200),
                            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// New line to match.
        /// </summary>
        private static Regex newLineRegex = new Regex(HZY.I(4862),
                            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion

        #region Private Static Members

        /// <summary>
        /// Replace XML escaped characters.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string Unescape(string text)
        {
            // & must be replaced first.
            text = text.Replace(HZY.I(3980), HZY.I(3989));
            // These two replacements run after the first one, so text produced by the first
            // replacement is scanned again by them.
            text = text.Replace(HZY.I(3992), HZY.I(4001));
            text = text.Replace(HZY.I(4004), HZY.I(4015));

            // Each Replace returns a new string; the caller's string is never changed.
            return text;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Tag matches are walked in order. Each open tag pushes a value onto its own stack and
        /// each close tag pops it, so nested tags restore the outer formatting. Text between tags
        /// takes the top of every non-empty stack.
        /// </summary>
        private void Parse(string source)
        {
            parts = new List<MEY>();

            // A null or empty source leaves parts empty and plainText null.
            if (string.IsNullOrEmpty(source)) return;

            MatchCollection matches = tagRegex.Matches(source);

            // There is one stack per attribute, so closing one kind of tag never affects another.
            // A close tag with no matching open tag makes Pop throw InvalidOperationException,
            // which is not caught here, except for colour and named weight, where it is ignored.
            Stack<string> fontFamilies = new Stack<string>();
            Stack<double> fontSizes = new Stack<double>();
            Stack<FontStyle> fontStyles = new Stack<FontStyle>();
            Stack<FontWeight> fontWeights = new Stack<FontWeight>();
            Stack<Color> colors = new Stack<Color>();

            // Index into source of the first character not yet consumed as text or as a tag.
            int current = 0;

            foreach (Match match in matches)
            {
                // Get text between [current] and [match.Index].

                if (match.Index > current)
                {
                    // Only the text before the tag is taken; the tag itself is processed below.
                    string text = source.Substring(current, match.Index - current);
                    text = Unescape(text);

                    MEY part = new MEY(text);

                    // Apply formating uppon creation.

                    if (fontFamilies.Count > 0) part.FontFamily = fontFamilies.Peek();
                    if (fontSizes.Count > 0) part.FontSize = fontSizes.Peek();
                    if (fontStyles.Count > 0) part.FontStyle = fontStyles.Peek();
                    if (fontWeights.Count > 0) part.FontWeight = fontWeights.Peek();
                    if (colors.Count > 0) part.Color = colors.Peek();

                    parts.Add(part);
                    // Sets current to the tag's start, so the check below always treats this match
                    // as the next tag.
                    current = match.Index;
                }

                // Then process the tag at [current == match.Index].

                if (match.Index == current)
                {
                    // This flag marks a close tag. It is read from the raw match before
                    // lowercasing.
                    bool flag = match.Value.IndexOf(HZY.I(4018)) != -1;
                    // Lowercasing makes the exact-match and IndexOf tag checks case-insensitive.
                    // It also lowercases any attribute values taken from val below.
                    string val = match.Value.ToLower();

                    if (val == HZY.I(4021))
                    {
                        fontWeights.Push(FontWeights.Bold);
                    }
                    else if (val == HZY.I(4028))
                    {
                        // The popped value is discarded; only the pop matters.
                        FontWeight weight = fontWeights.Pop();
                    }
                    else if (val == HZY.I(4037))
                    {
                        fontStyles.Push(FontStyles.Italic);
                    }
                    else if (val == HZY.I(4044))
                    {
                        FontStyle style = fontStyles.Pop();
                    }
                    else if (val.IndexOf(HZY.I(4053)) != -1)
                    {
                        if (flag)
                        {
                            if (colors.Count > 0) colors.Pop();
                        }
                        else
                        {
                            int start = val.IndexOf(HZY.I(4064));
                            int end = val.IndexOf(HZY.I(4001));
                            // The value lies between the first occurrence of each delimiter. If
                            // either one is missing, Substring throws, and the exception leaves
                            // Parse.
                            string color = val.Substring(start + 1, end - start - 1).Trim();

                            try
                            {
                                // Expects one leading character, then six hex digits read as RR,
                                // GG, BB, always fully opaque. Example: "#ff8000" gives (255, 255,
                                // 128, 0).
                                Color colored = Color.FromArgb(255,
                                    (byte)int.Parse(
                                        color.Substring(1, 2), NumberStyles.HexNumber),
                                    (byte)int.Parse(
                                        color.Substring(3, 2), NumberStyles.HexNumber),
                                    (byte)int.Parse(
                                        color.Substring(5, 2), NumberStyles.HexNumber));
                                // A colour that cannot be parsed pushes the enclosing colour
                                // again, so its close tag leaves the enclosing colour in place.
                                colors.Push(colored);
                            }
                            catch
                            {
                                if (colors.Count > 0) colors.Push(colors.Peek());
                            }
                        }
                    }
                    else if (val.IndexOf(HZY.I(4067)) != -1)
                    {
                        if (flag)
                        {
                            fontFamilies.Pop();
                        }
                        else
                        {
                            int start = val.IndexOf(HZY.I(4064));
                            int end = val.IndexOf(HZY.I(4001));
                            // The face name has been lowercased through val.
                            string face = val.Substring(start + 1, end - start - 1).Trim();

                            fontFamilies.Push(face);
                        }
                    }
                    else if (val.IndexOf(HZY.I(4088)) != -1)
                    {
                        if (flag)
                        {
                            double sized = fontSizes.Pop();
                        }
                        else
                        {
                            int start = val.IndexOf(HZY.I(4064));
                            int end = val.IndexOf(HZY.I(4001));
                            string size = val.Substring(start + 1, end - start - 1).Trim();

                            try
                            {
                                // Parses with the invariant culture. A value that fails to parse
                                // pushes the enclosing size again, or zero when there is none.
                                fontSizes.Push(double.Parse(size, CultureInfo.InvariantCulture));
                            }
                            catch
                            {
                                fontSizes.Push(fontSizes.Count > 0 ? fontSizes.Peek() : 0);
                            }
                        }
                    }
                    else if (val.IndexOf(HZY.I(4105)) != -1)
                    {
                        if (flag)
                        {
                            FontStyle style = fontStyles.Pop();
                        }
                        else
                        {
                            int start = val.IndexOf(HZY.I(4064));
                            int end = val.IndexOf(HZY.I(4001));
                            string style = val.Substring(start + 1, end - start - 1).Trim();

                            try
                            {
                                // The value is matched by name against the public static members
                                // of FontStyles, ignoring case. An unknown name pushes nothing.
                                PropertyInfo pi = typeof(FontStyles).GetProperty(style,
                                    BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                                if (pi != null)
                                {
                                    fontStyles.Push((FontStyle)pi.GetValue(null, null));
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (val.IndexOf(HZY.I(4124)) != -1)
                    {
                        if (flag)
                        {
                            if (fontWeights.Count > 0) fontWeights.Pop();
                        }
                        else
                        {
                            int start = val.IndexOf(HZY.I(4064));
                            int end = val.IndexOf(HZY.I(4001));
                            string weight = val.Substring(start + 1, end - start - 1).Trim();

                            try
                            {
                                PropertyInfo pi = typeof(FontWeights).GetProperty(weight,
                                    BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                                if (pi != null)
                                {
                                    fontWeights.Push((FontWeight)pi.GetValue(null, null));
                                }
                                else if (fontWeights.Count > 0)
                                {
                                    // An unknown weight keeps the current one, so its close tag
                                    // restores it.
                                    fontWeights.Push(fontWeights.Peek());
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Skips past the tag so the next text segment starts right after it.
                    current += match.Length;
                }
                else
                {
                    // Only reachable if a match begins before current, meaning matches overlapped.
                    throw new Exception(HZY.I(4145));
                }
            }

            // If we still have part of the string to parse, add it as a TextPart.

            if (current < source.Length)
            {
                // Takes the trailing text after the last tag, or the whole string when there were
                // no tags.
                string text = source.Substring(current);
                text = Unescape(text);

                MEY part = new MEY(text);

                // Apply formating uppon creation.

                if (fontFamilies.Count > 0) part.FontFamily = fontFamilies.Peek();
                if (fontSizes.Count > 0) part.FontSize = fontSizes.Peek();
                if (fontStyles.Count > 0) part.FontStyle = fontStyles.Peek();
                if (fontWeights.Count > 0) part.FontWeight = fontWeights.Peek();
                if (colors.Count > 0) part.Color = colors.Peek();

                parts.Add(part);
            }

            // We better generate some plain text now, for measuring
            // and word wraping purposes.

            plainText = "";
            // Holds the text only, for measuring and wrapping. It still contains any newline
            // sequences.
            foreach (MEY part in parts)
            {
                plainText += part.Value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the parsed text as a collection of inline objects.
        /// </summary>
        /// <returns></returns>
        public Inline[] GetInlines()
        {
            // Each part is split at newline matches into Runs separated by LineBreaks. Example:
            // "a", newline, "b" gives Run("a"), LineBreak, Run("b").
            List<Inline> inlines = new List<Inline>();

            foreach (MEY part in parts)
            {
                MatchCollection newLines = newLineRegex.Matches(part.Value);

                // Position within part.Value up to which output has already been produced.
                int x = 0;
                foreach (Match newLine in newLines)
                {
                    // If there is a line to process first then
                    // make a run and a line break and potentialy
                    // move on by x chars.

                    if (newLine.Index > x)
                    {
                        string t = part.Value.Substring(x, newLine.Index - x);

                        Run run = new Run(t);

                        // We have a color, and also a possibility that
                        // we are printing Null which will result in
                        // and Argument Exception being thrown.
                        if (part.Color.HasValue)
                        {
                            run.Foreground = new SolidColorBrush(part.Color.Value);
                        }

                        // Zero means no size was set, so the Run inherits its size from its
                        // parent.
                        if (part.FontSize != 0) run.FontSize = part.FontSize;
                        if (!string.IsNullOrEmpty(part.FontFamily))
                        {
                            run.FontFamily = new FontFamily(part.FontFamily);
                        }
                        // These values are only assigned when the part carries them; otherwise the
                        // Run keeps its inherited values.
                        if (part.FontStyle != null) run.FontStyle = (FontStyle)part.FontStyle;
                        if (part.FontWeight != null) run.FontWeight = (FontWeight)part.FontWeight;

                        inlines.Add(run);

                        x = newLine.Index;
                    }

                    // If we are on a new line then add a linebreak
                    // and move on by the length of the match.

                    if (newLine.Index == x)
                    {
                        inlines.Add(new LineBreak());
                        // Consecutive newlines each add a LineBreak with no empty Run between
                        // them.
                        x += newLine.Length;
                    }
                }

                // If we are still not at the end of the string
                // then show me the rest of it.

                if (x < part.Value.Length)
                {


                    string text = part.Value.Substring(x);
                    // This tail was already unescaped in Parse, like the segments before a newline.

                    Run run = new Run(text);

                    // We have a color, and also a possibility that
                    // we are printing Null which will result in
                    // and Argument Exception being thrown.

                    if (part.Color.HasValue)
                    {
                        run.Foreground = new SolidColorBrush(part.Color.Value);
                    }

                    if (part.FontSize != 0) run.FontSize = part.FontSize;
                    if (!string.IsNullOrEmpty(part.FontFamily))
                    {
                        run.FontFamily = new FontFamily(part.FontFamily);
                    }
                    if (part.FontStyle != null) run.FontStyle = (FontStyle)part.FontStyle;
                    if (part.FontWeight != null) run.FontWeight = (FontWeight)part.FontWeight;

                    inlines.Add(run);
                }
            }

            // Parts with empty values add nothing here.
            return inlines.ToArray();
        }

        /// <summary>
        /// Gets the text, after the tags have been
        /// processed.
        /// </summary>
        public string Text
        {
            get { return plainText; }
        }

        /// <summary>
        /// Gets the plain text of the parsed text.
        /// </summary>
        public string PlainText
        {
            get { return plainText; }
        }

        #endregion
    }
}
