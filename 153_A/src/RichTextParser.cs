/*
 * Turns a string with inline formatting tags into styled runs and WPF inlines. Parse walks the tag
 * matches in order and keeps one stack per property (family, size, style, weight, color); opening
 * tags push a value and closing tags pop one, so the top of each stack gives the format for the
 * text between tags. Each stretch of text becomes a StyledRun that carries those top values, with
 * escape sequences replaced. ToInlines then splits each run at line-break matches into Run and
 * LineBreak elements, and Text and PlainText return the runs' joined text. Parse runs once, from
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

internal class RichTextParser {

    /// <summary>
    /// Both patterns are compiled once and shared by every instance; IgnoreCase lets tags match in
    /// any letter case.
    /// </summary>
    private static Regex tagRegex = new Regex(StringLookup.rx(25945), RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private static Regex lineBreakRegex = new Regex(StringLookup.rx(25101), RegexOptions.Compiled | RegexOptions.IgnoreCase);
    /// <summary>
    /// Joined text of all runs with the tags removed, built at the end of Parse.
    /// </summary>
    private string plainText;
    private List<StyledRun> runs;

    public RichTextParser(string text) {
        Parse(text);
    }

    /// <summary>
    /// Applied to each text stretch after the tags are cut out, so these replacements never affect
    /// tag matching. The three pairs are replaced in order, so text produced by one pair can be
    /// changed again by a later pair.
    /// </summary>
    private static string ReplaceEscapes(string text) {
        
        text = text.Replace(StringLookup.rx(27009), StringLookup.rx(26318));
        text = text.Replace(StringLookup.rx(25824), StringLookup.rx(25821));
        text = text.Replace(StringLookup.rx(25823), StringLookup.rx(25813));

        return text;
    }

    private void Parse(string text) {
        
        string fontWeightName = null;
        
        // runs is reset first, so null or empty input leaves an empty run list.
        runs = [];

        if (string.IsNullOrEmpty(text)) {
        
            return;
        }

        MatchCollection mc = tagRegex.Matches(text);
        
        // An empty stack means the property is unset, and runs made while it is empty leave that
        // property null or zero.
        Stack<string> fontFamily = new Stack<string>();
        Stack<double> fontSize = new Stack<double>();
        Stack<FontStyle> fontStyle = new Stack<FontStyle>();
        Stack<FontWeight> fontWeight = new Stack<FontWeight>();
        Stack<Color?> color = new Stack<Color?>();
        
        // Position just past the last text or tag already consumed.
        int index = 0;
        foreach (Match m in mc) {

            StyledRun segment;
            
            // Text before this match becomes a run. Example: with a 5-character match at index 3,
            // text[0..3] is the run and index moves to 3; after the tag, index is 8, and for a
            // text of length 11, text[8..] becomes the final run.
            if (m.Index > index) {

                segment = new StyledRun(ReplaceEscapes(text[index..(m.Index)]));

                if (fontFamily.Count > 0) {
                    segment.FontFamily = fontFamily.Peek();
                }

                if (fontSize.Count > 0) {
                    segment.FontSize = fontSize.Peek();
                }

                if (fontStyle.Count > 0) {
                    segment.FontStyle = fontStyle.Peek();
                }

                if (fontWeight.Count > 0) {
                    segment.FontWeight = fontWeight.Peek();
                }

                if (color.Count > 0) {
                    segment.Color = color.Peek();
                }

                runs.Add(segment);

                index = m.Index;
            }

            // Once any text before it has been emitted, index equals m.Index, so this branch
            // handles the tag itself.
            if (m.Index == index) {
                
                // Checked on the raw match before lowercasing; when set, the property branches
                // below pop instead of reading a value.
                bool clearStyle = m.Value.IndexOf(StringLookup.rx(25815)) != -1;
                
                // Lowercasing makes the exact comparisons case-insensitive, and it also makes
                // every parameter read from item, such as a family name, lowercase.
                string item = m.Value.ToLower();

                // The exact-match tags take no parameter; each pushes bold or italic, and its
                // counterpart pops the same stack.
                if (item == StringLookup.rx(25809)) {
                    
                    fontWeight.Push(FontWeights.Bold);
                }
                else if (item == StringLookup.rx(25805)) {
                    
                    fontWeight.Pop();
                }
                else if (item == StringLookup.rx(25802)) {
                    
                    fontStyle.Push(FontStyles.Italic);
                }
                else if (item == StringLookup.rx(25798)) {
                    
                    fontStyle.Pop();
                }
                else if (item.IndexOf(StringLookup.rx(25795)) != -1) {

                    if (clearStyle) {
                        color.Pop();
                    }
                    else {
                        // The parameter is the trimmed text strictly between the first occurrences
                        // of the two delimiters; with first at 6 and last at 14, Substring(7, 7)
                        // takes characters 7 through 13.
                        int first = item.IndexOf(StringLookup.rx(25785));
                        int last = item.IndexOf(StringLookup.rx(25787));
                        string param = item.Substring(first + 1, last - first - 1).Trim();
                        try {
                            // Skips the parameter's first character and reads three two-digit hex
                            // pairs as red, green and blue, with alpha fixed at 255; characters 1
                            // to 6 reading ff8000 give red 255, green 128 and blue 0.
                            Color c = Color.FromArgb(255,
                                byte.Parse(param.Substring(1, 2), System.Globalization.NumberStyles.HexNumber),
                                byte.Parse(param.Substring(3, 2), System.Globalization.NumberStyles.HexNumber),
                                byte.Parse(param.Substring(5, 2), System.Globalization.NumberStyles.HexNumber)
                            );
                            // A bad color pushes the current color again, so its close tag pops
                            // only that entry.
                            color.Push(c);
                        } catch { color.Push(color.Count > 0 ? color.Peek() : null); }
                    }
                }
                else if (item.IndexOf(StringLookup.rx(25781)) != -1) {

                    if (clearStyle) {
                        fontFamily.Pop();
                    }
                    else {
                        int first = item.IndexOf(StringLookup.rx(25785));
                        int last = item.IndexOf(StringLookup.rx(25787));
                        string param = item.Substring(first + 1, last - first - 1).Trim();
                        // The name is stored lowercased and unchecked; it is resolved only when
                        // ToInlines builds a FontFamily from it.
                        fontFamily.Push(param);
                    }
                }
                else if (item.IndexOf(StringLookup.rx(25768)) != -1) {
                    
                    if (clearStyle) {
                        fontSize.Pop();
                    }
                    else {
                        int first = item.IndexOf(StringLookup.rx(25785));
                        int last = item.IndexOf(StringLookup.rx(25787));
                        string param = item.Substring(first + 1, last - first - 1).Trim();
                        // On a bad number the current size, or 0 when the stack is empty, is
                        // pushed, so the tag still adds exactly one entry for its close to pop;
                        // ToInlines treats 0 as unset.
                        try {
                            // double.Parse uses the invariant culture, so the decimal separator
                            // is a dot.
                            fontSize.Push(double.Parse(param, System.Globalization.CultureInfo.InvariantCulture));
                        } catch { fontSize.Push(fontSize.Count > 0 ? fontSize.Peek() : 0d); }
                    }
                }
                else if (item.IndexOf(StringLookup.rx(25761)) != -1) {
                    
                    if (clearStyle) {
                        fontStyle.Pop();
                    }
                    else {
                        int first = item.IndexOf(StringLookup.rx(25785));
                        int last = item.IndexOf(StringLookup.rx(25787));
                        string param = item.Substring(first + 1, last - first - 1).Trim();
                        try {
                            // Style and weight names are found as static FontStyles or FontWeights
                            // properties, ignoring case; an unknown style name pushes nothing.
                            PropertyInfo pi = typeof(FontStyles).GetProperty(param,
                                BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                            if (pi != null) {
                                fontStyle.Push((FontStyle)pi.GetValue(null, null));
                            }
                        } catch {}
                    }
                }
                else if (item.IndexOf(StringLookup.rx(25755)) != -1) {

                    if (clearStyle) {
                        // This close checks for an empty stack before popping.
                        if (fontWeight.Count > 0) fontWeight.Pop();
                    }
                    else {
                        int first = item.IndexOf(StringLookup.rx(25785));
                        int last = item.IndexOf(StringLookup.rx(25787));
                        fontWeightName = item.Substring(first + 1, last - first - 1).Trim();
                        
                        try {
                            PropertyInfo pi = typeof(FontWeights).GetProperty(fontWeightName,
                                BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                            if (pi != null) {
                                fontWeight.Push((FontWeight)pi.GetValue(null, null));
                            }
                            else if (fontWeight.Count > 0) {
                                // An unknown weight keeps the current one, so its close tag
                                // restores it.
                                fontWeight.Push(fontWeight.Peek());
                            }
                        } catch {}
                    }
                }

                // Moves past the tag, so the next match or the trailing text starts right after
                // it.
                index += m.Length;
            }
            else {
                throw new Exception(StringLookup.rx(25742));
            }
        }

        // Text after the last tag becomes the final run, styled from the same stack tops.
        if (index < text.Length) {
            
            StyledRun segment = new StyledRun(ReplaceEscapes(text[index..]));

            if (fontFamily.Count > 0) {
                segment.FontFamily = fontFamily.Peek();
            }

            if (fontSize.Count > 0) {
                segment.FontSize = fontSize.Peek();
            }

            if (fontStyle.Count > 0) {
                segment.FontStyle = fontStyle.Peek();
            }

            if (fontWeight.Count > 0) {
                segment.FontWeight = fontWeight.Peek();
            }

            if (color.Count > 0) {
                segment.Color = color.Peek();
            }

            runs.Add(segment);
        }

        // Built from run values, so it holds the text with escapes replaced and tags removed.
        plainText = "";
        foreach (StyledRun segment in runs) {
            plainText += segment.Value;
        }
    }

    /// <summary>
    /// Builds a new array on each call. Each run is split at line-break matches; a run value of
    /// length 10 with a one-character break at index 4 yields a Run for 0..4, a LineBreak, and a
    /// Run for 5..10.
    /// </summary>
    public System.Windows.Documents.Inline[] ToInlines() {
        
        List<System.Windows.Documents.Inline> result = [];

        foreach (StyledRun segment in runs) {

            MatchCollection mc = lineBreakRegex.Matches(segment.Value);
            int index = 0;

            foreach (Match m in mc) {
                if (m.Index > index) {
                    
                    // ReplaceEscapes is not applied here; run values already had escapes replaced.
                    string text = segment.Value.Substring(index, m.Index - index);

                    System.Windows.Documents.Run run = new System.Windows.Documents.Run {
                        Text = text,
                    };

                    // Only properties the parser set are applied; the others are left for the run
                    // to inherit from its parent element.
                    if (segment.Color.HasValue) {
                        run.Foreground = new SolidColorBrush(segment.Color.Value);
                    }

                    // A size of 0 means none was set.
                    if (segment.FontSize != 0d) {
                        run.FontSize = segment.FontSize;
                    }

                    if (!string.IsNullOrEmpty(segment.FontFamily)) {
                        run.FontFamily = new FontFamily(segment.FontFamily);
                    }

                    if (segment.FontStyle.HasValue) {
                        run.FontStyle = segment.FontStyle.Value;
                    }

                    if (segment.FontWeight.HasValue) {
                        run.FontWeight = segment.FontWeight.Value;
                    }
                    
                    result.Add(run);

                    index = m.Index;
                }

                // Adjacent breaks give adjacent LineBreak elements with no empty Run between them.
                if (m.Index == index) {
                    result.Add(new System.Windows.Documents.LineBreak());
                    index += m.Length;
                }
            }

            // Text after the last break, or the whole value when there is no break, becomes the
            // closing Run with the same styling.
            if (index < segment.Value.Length) {

                string text = segment.Value.Substring(index);
                
                System.Windows.Documents.Run run = new System.Windows.Documents.Run {
                    Text = text,
                };

                if (segment.Color.HasValue) {
                    run.Foreground = new SolidColorBrush(segment.Color.Value);
                }

                if (segment.FontSize != 0d) {
                    run.FontSize = segment.FontSize;
                }

                if (!string.IsNullOrEmpty(segment.FontFamily)) {
                    run.FontFamily = new FontFamily(segment.FontFamily);
                }

                if (segment.FontStyle.HasValue) {
                    run.FontStyle = segment.FontStyle.Value;
                }

                if (segment.FontWeight.HasValue) {
                    run.FontWeight = segment.FontWeight.Value;
                }

                result.Add(run);
            }
        }

        return [.. result];
    }

    /// <summary>
    /// Returns the same string as PlainText.
    /// </summary>
    public string Text {
        get {
            return plainText;
        }
    }

    public string PlainText {
        get {
            return plainText;
        }
    }
}
