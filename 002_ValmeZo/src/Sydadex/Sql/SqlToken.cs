namespace Sydadex.Sql
{
    public enum SqlTokenKind
    {
        Word,
        Bracketed,
        Quoted,
        Number,
        Symbol,
        Variable
    }

    /// <summary>
    /// A token of a SQL text. Text is the token as written; Value drops the brackets or quotes.
    /// </summary>
    public class SqlToken
    {
        public SqlTokenKind Kind { get; }
        public string Text { get; }
        public int Position { get; }

        public SqlToken(SqlTokenKind kind, string text, int position)
        {
            Kind = kind;
            Text = text;
            Position = position;
        }

        public string Value => Kind == SqlTokenKind.Bracketed ? Text.Substring(1, Text.Length - 2).Replace("]]", "]")
            : Kind == SqlTokenKind.Quoted ? Text.Substring(1, Text.Length - 2).Replace("''", "'") : Text;

        public bool IsIdentifier => Kind == SqlTokenKind.Word || Kind == SqlTokenKind.Bracketed;

        public bool Is(string word) => Kind == SqlTokenKind.Word && Text.EsIgualA(word) || Kind == SqlTokenKind.Symbol && Text == word;

        public override string ToString() => Text;
    }
}
