using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    /// <summary>
    /// The Sydadex SQL of a select: its columns (business items or expressions over them, each with
    /// its alias) and an optional WHERE condition, with no FROM: the tables come from the items.
    /// </summary>
    public static class ExtensionesDeSelectStm
    {
        public static string SydadexSql(this SelectStm select) => select.ToString();

        public static bool IsValidSelect(this string sydadexSql) => sydadexSql.ParseSingleSelect() != null;

        /// <summary>
        /// The select of a Sydadex SQL text, or null when the text is not one select of that form.
        /// With a catalog, names of its business items are read as those items.
        /// </summary>
        public static SelectStm ParseSingleSelect(this string sydadexSql, ICatalog catalog = null)
        {
            var tokens = SqlTokenizer.Tokenize(sydadexSql ?? "");
            if (tokens.Count < 2 || !tokens[0].Is("SELECT")) return null;
            int depth = 0, end = tokens.Count, start = 1;
            var select = new SelectStm();
            for (int i = 1; i <= tokens.Count; i++)
            {
                var t = i < tokens.Count ? tokens[i] : null;
                if (t != null && t.Is("(")) depth++;
                else if (t != null && t.Is(")")) depth--;
                else if (t != null && t.Is(";")) return null;
                if (t != null && depth == 0 && (t.Is("FROM") || t.Is("SELECT"))) return null;
                bool whereStarts = t != null && depth == 0 && t.Is("WHERE");
                if (t == null || whereStarts || depth == 0 && t.Is(","))
                {
                    if (i == start) return null;
                    select.Columns.Add(Column(sydadexSql, tokens.GetRange(start, i - start), catalog));
                    start = i + 1;
                }
                if (whereStarts) { end = i; break; }
            }
            if (end < tokens.Count)
            {
                if (end + 1 >= tokens.Count) return null;
                select.Where = sydadexSql.Substring(tokens[end + 1].Position).Trim().ToExpression(catalog);
            }
            return select;
        }

        static ISydadexColumn Column(string text, List<SqlToken> t, ICatalog catalog)
        {
            string alias = null;
            int count = t.Count;
            if (count > 2 && t[count - 2].Is("AS") && t[count - 1].IsIdentifier)
            {
                alias = t[count - 1].Value;
                count -= 2;
            }
            var last = t[count - 1];
            var expression = text.Substring(t[0].Position, last.Position + last.Text.Length - t[0].Position);
            return new SydadexColumn(expression.ToExpression(catalog), alias);
        }
    }
}
