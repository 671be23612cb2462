using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ValmeZo
{
    public static class ExtensionesDeObjectData
    {
        /// <summary>
        /// Rows as a markdown table: a header of the first row's columns, a rule, a line a row.
        /// </summary>
        public static string MarkdownTable(this List<Dictionary<string, object>> rows)
        {
            if (rows == null || rows.Count == 0) return string.Empty;
            var cols = rows[0].Keys.ToList();
            var sb = new StringBuilder();
            sb.AppendLine("| " + string.Join(" | ", cols) + " |");
            sb.AppendLine("|" + string.Join("|", cols.Select(c => "---")) + "|");
            foreach (var r in rows)
                sb.AppendLine("| " + string.Join(" | ", cols.Select(c => r.TryGetValue(c, out var v) ? v?.ToString()?.Replace("|", "\\|") : "")) + " |");
            return sb.ToString();
        }

        /// <summary>
        /// The id a code block gives its object (its "id" group), or "object" when it names none.
        /// </summary>
        public static string ObjectId(this Match match) =>
            match.Groups["id"].Success && match.Groups["id"].Value.Length > 0 ? match.Groups["id"].Value : "object";
    }
}
