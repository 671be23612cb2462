using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sydadex.Sql
{
    public static class ExtensionesDeString
    {
        public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

        public static bool IsNotNullOrEmpty(this string s) => !string.IsNullOrEmpty(s);

        public static bool IsNullOrEmptyOrSpaces(this string s) => string.IsNullOrWhiteSpace(s);

        /// <summary>
        /// Whether the text can be a file's name (not empty, without the characters a name can't hold).
        /// </summary>
        public static bool IsValidFilenamePattern(this string s) => s.IsNotNullOrEmpty() && s.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;

        /// <summary>
        /// Equal ignoring case (and culture); two nulls are equal.
        /// </summary>
        /// <summary>
        /// The culture of that name ("es-ES"); the invariant one for an empty name.
        /// </summary>
        public static System.Globalization.CultureInfo ToCultureInfo(this string name) => System.Globalization.CultureInfo.GetCultureInfo(name ?? string.Empty);

        /// <summary>
        /// The date (its local day) as the user's culture writes it.
        /// </summary>
        public static string ToLocalDateString(this DateTime date) => date.ToLocalTime().ToShortDateString();

        /// <summary>
        /// The absolute address the text is; null when it is none.
        /// </summary>
        public static Uri TryToAbsoluteUri(this string s) => Uri.TryCreate(s, UriKind.Absolute, out var uri) ? uri : null;

        public static bool ContainsAny(this string s, IEnumerable<string> parts) => s != null && parts.Any(s.Contains);

        /// <summary>
        /// The lines joined with a blank line between them.
        /// </summary>
        public static string JoinSpacedLines(this IEnumerable<string> lines) => string.Join(Environment.NewLine + Environment.NewLine, lines);

        public static string NullIfEmpty(this string s) => string.IsNullOrEmpty(s) ? null : s;

        /// <summary>
        /// Ordinal equality, null and empty counting as the same text.
        /// </summary>
        public static bool IsEqual(this string a, string b) => string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.Ordinal);

        /// <summary>
        /// Equal but for case and surrounding blanks, null and empty counting as the same text.
        /// </summary>
        public static bool EsEquivalente(this string a, string b) => string.Equals((a ?? string.Empty).Trim(), (b ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);

        public static bool EsIgualA(this string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Puts a name between brackets when it needs them (it isn't a plain identifier) and isn't
        /// already bracketed.
        /// </summary>
        public static string EncorchetaSiToca(this string name)
        {
            if (name == null || name.StartsWith("[") && name.EndsWith("]")) return name;
            return Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$") ? name : "[" + name.Replace("]", "]]") + "]";
        }

        public static IExpression ToExpression(this string text, ICatalog catalog = null) =>
            text == null ? null : new Lambda.ExpressionParser(text, catalog).Parse();

        /// <summary>
        /// The expression of the text; null when it doesn't parse.
        /// </summary>
        public static IExpression TryToExpression(this string text, ICatalog catalog = null)
        {
            try { return text.ToExpression(catalog); }
            catch (SydadexException) { return null; }
        }

        /// <summary>
        /// Trims blanks, tabs and line breaks at both ends.
        /// </summary>
        public static string TrimAllWhitespace(this string s) => s?.Trim(' ', '\t', '\r', '\n');

        public static string[] Lineas(this string s) => (s ?? "").Replace("\r\n", "\n").Split('\n');

        public static string JoinLines(this IEnumerable<string> lines) => string.Join(Environment.NewLine, lines);

        public static string IfIsNull(this string s, string value) => s ?? value;

        public static double ToDouble(this string s) => double.Parse(s, CultureInfo.InvariantCulture);

        public static string GetFormat(this string format, params object[] args) => string.Format(format, args);

        /// <summary>
        /// Marks a text that is not to be translated; it is returned as it is.
        /// </summary>
        public static string NoTranslate(this string s) => s;

        public static string Left(this string s, int length) => s == null || s.Length <= length ? s : s.Substring(0, length);

        public static string MD5(this string s)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        public static string AddFinalPointIfMissing(this string s) =>
            s.IsNullOrEmpty() || s.TrimEnd().EndsWith(".") || s.TrimEnd().EndsWith("?") || s.TrimEnd().EndsWith("!") ? s : s.TrimEnd() + ".";

        /// <summary>
        /// The text with a line of dashes of its length below it.
        /// </summary>
        public static string Underlined(this string s) => s + Environment.NewLine + new string('-', s.Length);

        public static string AddCrLf(this string s) => s + Environment.NewLine;

        /// <summary>
        /// The text followed by that many empty lines.
        /// </summary>
        public static string EmptyLine(this string s, int lines) => s + string.Concat(Enumerable.Repeat(Environment.NewLine, lines));

        /// <summary>
        /// The text as a paragraph: its line and an empty one after it.
        /// </summary>
        public static StringBuilder AppendParagraph(this StringBuilder text, string paragraph) => text.AppendLine(paragraph).AppendLine();

        /// <summary>
        /// The path with the web's slashes ("a\\b" gives "a/b").
        /// </summary>
        public static string ReplaceWindowsSlashesForWebSlashes(this IEnumerable<char> path) => new string(path.EmptyIfNull().ToArray()).Replace('\\', '/');

        /// <summary>
        /// The composite format of a display format ("N2" gives "{0:N2}"; none gives "{0}").
        /// </summary>
        public static string DisplayFormatToFormatPattern(this string displayFormat) => displayFormat.IsNullOrEmpty() ? "{0}" : "{0:" + displayFormat + "}";

        /// <summary>
        /// Whether the date holds a time of day (not midnight).
        /// </summary>
        public static bool IsDateWithTime(this DateTime date) => date.TimeOfDay != TimeSpan.Zero;

        public static string TrimStartingSlash(this string s) => s?.TrimStart('/');

        /// <summary>
        /// Splits at each occurrence of a separator text.
        /// </summary>
        public static string[] Split(this string s, string separator) => s.Split(new[] { separator }, StringSplitOptions.None);

        public static Uri ToUri(this string s) => s.IsNullOrEmpty() ? null : new Uri(s, UriKind.RelativeOrAbsolute);

        /// <summary>
        /// A base64 text of gzip data, unzipped; any other text as it is.
        /// </summary>
        public static string TryUnzip(this string s)
        {
            if (s.IsNullOrEmpty()) return s;
            try
            {
                var bytes = Convert.FromBase64String(s);
                using (var gz = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                using (var r = new StreamReader(gz, Encoding.UTF8))
                    return r.ReadToEnd();
            }
            catch (FormatException) { return s; }
            catch (InvalidDataException) { return s; }
        }
    }
}
