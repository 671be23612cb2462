/*
 * Fills a text template by replacing regex-matched placeholders with property values read by
 * reflection from a source object. The pattern comes from a string resource and is compiled once
 * for all instances. Matches are computed on the first FormatWith call and reused, since the
 * template is fixed at construction. Text between matches is copied unchanged.
 */
using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

internal class TemplateFormatter
{
    /// <summary>
    /// Creates a new TemplateFormatter instance.
    /// </summary>
    /// <param name="format">The format template.</param>
    public TemplateFormatter(string format)
    {
        _format = format;
    }

    /// <summary>
    /// Parses the expression.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>The formatted text.</returns>
    public string Format(object source)
    {
        return this.FormatWith(source, null);
    }

    /// <summary>
    /// Parses the expression.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <param name="formatProvider">The format provider.</param>
    /// <returns>The formatted text.</returns>
    public string FormatWith(object source, IFormatProvider formatProvider)
    {
        // Checked before the source, so an empty template returns an empty string even when the
        // source is null.
        if (string.IsNullOrEmpty(_format))
            return string.Empty;

        if (source == null)
            throw new System.ArgumentNullException(StringResources.GetString(5620));

        // Get all format parameters.
        if (_cachedMatches == null)
            _cachedMatches = Formatter.Matches(_format);

        // The runtime type is fetched lazily, only when a property placeholder is first met.
        Type sourceType = null;

        // Replace all format parameters.
        int curPos = 0;
        StringBuilder builder = new StringBuilder();
        foreach (Match match in _cachedMatches)
        {
            // Copies the literal text that precedes this match.
            if (match.Index > curPos)
                builder.Append(_format.Substring(curPos, match.Index - curPos));

            // These two resource-defined match values are copied through as they are instead of
            // being treated as property lookups.
            if (match.Value == StringResources.GetString(5508) || match.Value == StringResources.GetString(5505))
                builder.Append(match.Value);
            else
            {
                string propName = match.Value.Trim();
                // Drops the first and last characters, then splits at the first colon. So
                // "Total:N2" gives name Total and format N2, and "Time:hh:mm" gives name Time and
                // format "hh:mm".
                propName = propName.Substring(1, propName.Length - 2);
                string propFormat = string.Empty;
                int suffixChar = propName.IndexOf(':');
                if (suffixChar != -1)
                {
                    propFormat = propName.Substring(suffixChar + 1);
                    propName = propName.Substring(0, suffixChar);
                }

                if (sourceType == null)
                    sourceType = source.GetType();

                // Looks up a public instance property on the runtime type, not the declared type.
                PropertyInfo pi = sourceType.GetProperty(propName);
                if (pi != null)
                {
                    object value = pi.GetValue(source, null);
                    builder.Append(FormatValue(value, propFormat, formatProvider));
                }
                else
                    builder.Append(propName);   // Source doesn't have a prop with such name.
            }

            // Advances past the match so the next literal run starts after it.
            curPos = match.Index + match.Length;
        }

        // Appends any text after the last match, or the whole template when nothing matched.
        if (curPos < _format.Length)
            builder.Append(_format.Substring(curPos));

        return builder.ToString();
    }

    /// <summary>
    /// Null becomes empty text. IFormattable values honour the format and provider, and any other
    /// value ignores the format and uses ToString.
    /// </summary>
    private static string FormatValue(object value, string format, IFormatProvider formatProvider)
    {
        if (value == null)
            return string.Empty;

        IFormattable formattable = value as IFormattable;
        if (formattable != null)
            return formattable.ToString(format, formatProvider);

        return value.ToString();
    }


    private string _format;
    private static Regex Formatter = new Regex(StringResources.GetString(5440), RegexOptions.Compiled);
    private MatchCollection _cachedMatches;
}
