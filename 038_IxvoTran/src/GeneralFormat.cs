using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran;

/// <summary>
/// Provides functionality for simple formatting of the value of an object.
/// </summary>
public class GeneralFormat
{
    private string format;

    /// <summary>
    /// The pattern matches a brace pair with non-brace content, so a literal "{{" or "}}" never
    /// matches it.
    /// </summary>
    private static Regex regex = new(@"{[^{}]+}");

    private MatchCollection patternCache;

    /// <summary>
    /// Initializes a new instance of the <see cref="GeneralFormat"/> class
    /// with the specified format.
    /// </summary>
    /// <param name="format">The format.</param>
    public GeneralFormat(string format)
    {
        this.format = format;
    }

    /// <summary>
    /// Formats the value of an object.
    /// </summary>
    /// <param name="value">The value to format.</param>
    /// <returns>A string representation of the value.</returns>
    public string Process(object value)
    {
        return Process(value, null);
    }

    /// <summary>
    /// Formats the value of an object.
    /// </summary>
    /// <param name="value">The value to format.</param>
    /// <param name="provider">An object that supplies culture-specific formatting information.</param>
    /// <returns>A string representation of the value as specified by the provider parameter.</returns>
    public string Process(object value, IFormatProvider provider)
    {
        if (string.IsNullOrEmpty(this.format))
        {
            return string.Empty;
        }

        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (patternCache == null)
        {
            // The match list is computed once per instance from the format, which the constructor
            // alone sets.
            patternCache = regex.Matches(this.format);
        }

        // The type is read lazily from the first placeholder, so a format without placeholders
        // never reflects on value.
        Type type = null;
        int startIndex = 0;
        StringBuilder result = new();
        foreach (Match match in patternCache)
        {
            if (match.Index > startIndex)
            {
                result.Append(this.format.Substring(startIndex, match.Index - startIndex));
            }

            if (match.Value == "{{" || match.Value == "}}")
            {
                result.Append(match.Value);
            }
            else
            {
                string expression = match.Value.Trim();
                // This strips the surrounding braces. "{Price:C2}" gives "Price:C2", and then
                // Price with the format "C2".
                expression = expression.Substring(1, expression.Length - 2);
                string formatString = string.Empty;
                // Only the first colon splits the name from the format, so later colons stay in
                // the format string.
                int colon = expression.IndexOf(':');
                if (colon != -1)
                {
                    formatString = expression.Substring(colon + 1);
                    expression = expression.Substring(0, colon);
                }

                if (type == null)
                {
                    type = value.GetType();
                }

                PropertyInfo propInfo = PlatformProvider.GetProperty(type, expression);
                if (propInfo != null)
                {
                    object propValue = propInfo.GetValue(value, null);
                    result.Append(Format(propValue, formatString, provider));
                }
                else
                {
                    // An unknown property name is written as the bare name, without braces,
                    // instead of failing.
                    result.Append(expression);
                }
            }

            startIndex = match.Index + match.Length;
        }

        if (startIndex < this.format.Length)
        {
            result.Append(this.format.Substring(startIndex));
        }

        return result.ToString();
    }

    private static string Format(object value, string format, IFormatProvider provider)
    {
        if (value is IFormattable formattableValue)
        {
            return formattableValue.ToString(format, provider);
        }

        // The value of a property that is not IFormattable ignores the format string; a null value
        // gives an empty string.
        return value?.ToString() ?? string.Empty;
    }
}
