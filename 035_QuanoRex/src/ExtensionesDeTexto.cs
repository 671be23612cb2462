using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace QuanoRex
{
    /// <summary>
    /// The text forms the add-in keeps in a workbook: compressed queries, one-line values, ISO
    /// dates and names as XML maps write them.
    /// </summary>
    internal static class ExtensionesDeTexto
    {
        /// <summary>
        /// The text without its line breaks and the indentation after them.
        /// </summary>
        public static string EnUnaLinea(this string text)
        {
            return text == null ? null : Regex.Replace(text, @"\r?\n\s*", "");
        }

        /// <summary>
        /// The text's UTF-8 bytes gzipped, in base 64.
        /// </summary>
        public static string Zip(this string text)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// A text written by Zip, unzipped (Sydadex.Sql's TryUnzip: other text as it is).
        /// </summary>
        public static string UnZip(this string zipped)
        {
            return Sydadex.Sql.ExtensionesDeString.TryUnzip(zipped);
        }

        /// <summary>
        /// A column name as the element name a data table's XML gives it.
        /// </summary>
        public static string ReplaceSpecialCharsOnXmlMap(this string name)
        {
            return XmlConvert.EncodeLocalName(name);
        }

        /// <summary>
        /// The date as ISO 8601 text, which sorts as the dates do.
        /// </summary>
        public static string Iso8601(this DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TValue> valueFactory)
        {
            TValue value;
            if (!dictionary.TryGetValue(key, out value))
                dictionary[key] = value = valueFactory();
            return value;
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }

        /// <summary>
        /// The statements of a load's SQL code (none for empty code).
        /// </summary>
        public static List<Sydadex.Sql.IInstruccion> ToInstructions(this string code)
        {
            return string.IsNullOrWhiteSpace(code) ? new List<Sydadex.Sql.IInstruccion>() : Sydadex.Sql.SqlScript.Parse(code);
        }

        /// <summary>
        /// An error the add-in carries on past: traced, not shown.
        /// </summary>
        public static void ExcepcionSilenciosa(this Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(ex);
        }
    }
}
