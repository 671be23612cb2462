using System.Collections.Generic;

namespace Sydadex.Sql
{
    /// <summary>
    /// Splits SQL text into tokens, skipping blanks and -- and /* */ comments.
    /// </summary>
    public static class SqlTokenizer
    {
        static readonly string[] TwoCharSymbols = { "<=", ">=", "<>", "!=", "||" };

        public static List<SqlToken> Tokenize(string text)
        {
            var result = new List<SqlToken>();
            int i = 0, n = text.Length;
            while (i < n)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && text[i + 1] == '-')
                {
                    while (i < n && text[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < n && text[i + 1] == '*')
                {
                    int end = text.IndexOf("*/", i + 2);
                    i = end < 0 ? n : end + 2;
                    continue;
                }
                int start = i;
                if (c == '[')
                {
                    i++;
                    while (i < n && !(text[i] == ']' && (i + 1 >= n || text[i + 1] != ']'))) i += text[i] == ']' ? 2 : 1;
                    i++;
                    result.Add(new SqlToken(SqlTokenKind.Bracketed, text.Substring(start, i - start), start));
                }
                else if (c == '\'' || (c == 'N' && i + 1 < n && text[i + 1] == '\''))
                {
                    if (c == 'N') i++;
                    i++;
                    while (i < n && !(text[i] == '\'' && (i + 1 >= n || text[i + 1] != '\''))) i += text[i] == '\'' ? 2 : 1;
                    i++;
                    result.Add(new SqlToken(SqlTokenKind.Quoted, text.Substring(start + (c == 'N' ? 1 : 0), i - start - (c == 'N' ? 1 : 0)), start));
                }
                else if (char.IsDigit(c))
                {
                    while (i < n && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    result.Add(new SqlToken(SqlTokenKind.Number, text.Substring(start, i - start), start));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '@' || text[i] == '#' || text[i] == '$')) i++;
                    result.Add(new SqlToken(c == '@' ? SqlTokenKind.Variable : SqlTokenKind.Word, text.Substring(start, i - start), start));
                }
                else
                {
                    var two = i + 1 < n ? text.Substring(i, 2) : null;
                    var len = two != null && System.Array.IndexOf(TwoCharSymbols, two) >= 0 ? 2 : 1;
                    result.Add(new SqlToken(SqlTokenKind.Symbol, text.Substring(i, len), i));
                    i += len;
                }
            }
            return result;
        }
    }
}
