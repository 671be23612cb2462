using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql.Lambda
{
    /// <summary>
    /// Parses the text of an expression. With a catalog, alias.column names a column of the
    /// catalog's table of that alias and a single name a business item of the catalog, when it has
    /// one of that name; otherwise names stand for themselves.
    /// </summary>
    public class ExpressionParser
    {
        static readonly string[][] Levels =
        {
            new[] { "OR" },
            new[] { "AND" },
            new[] { "=", "<>", "!=", "<", ">", "<=", ">=", "LIKE" },
            new[] { "+", "-", "||" },
            new[] { "*", "/", "%" }
        };

        readonly List<SqlToken> Tokens;
        readonly ICatalog Catalog;
        int Pos;

        public ExpressionParser(string text, ICatalog catalog)
        {
            Tokens = SqlTokenizer.Tokenize(text);
            Catalog = catalog;
        }

        public IExpression Parse()
        {
            var result = ParseLevel(0);
            if (Pos < Tokens.Count)
                throw new SydadexException($"Unexpected '{Tokens[Pos]}' at {Tokens[Pos].Position}.");
            return result;
        }

        SqlToken Peek => Pos < Tokens.Count ? Tokens[Pos] : null;

        SqlToken Next()
        {
            if (Pos >= Tokens.Count) throw new SydadexException("Unexpected end of the expression.");
            return Tokens[Pos++];
        }

        void Expect(string symbol)
        {
            var t = Next();
            if (!t.Is(symbol)) throw new SydadexException($"'{symbol}' expected at {t.Position}.");
        }

        IExpression ParseLevel(int level)
        {
            if (level == Levels.Length) return ParsePrimary();
            var left = ParseLevel(level + 1);
            while (Peek != null && Levels[level].Any(op => Peek.Is(op)))
            {
                var op = Next().Text;
                left = new BinaryExpression(op, left, ParseLevel(level + 1));
            }
            return left;
        }

        IExpression ParsePrimary()
        {
            var t = Next();
            if (t.Is("("))
            {
                var inner = ParseLevel(0);
                Expect(")");
                return new ParenthesisExpression(inner);
            }
            if (t.Is("-") || t.Is("NOT"))
                return new BinaryExpression(t.Text, new LiteralExpression(""), ParsePrimary());
            if (t.Kind == SqlTokenKind.Number || t.Kind == SqlTokenKind.Quoted || t.Kind == SqlTokenKind.Variable || t.Is("*"))
                return new LiteralExpression(t.Kind == SqlTokenKind.Quoted ? "'" + t.Value.Replace("'", "''") + "'" : t.Text);
            if (!t.IsIdentifier) throw new SydadexException($"Unexpected '{t}' at {t.Position}.");
            if (t.Kind == SqlTokenKind.Word && Peek != null && Peek.Is("("))
            {
                Next();
                var args = new List<IExpression>();
                if (!Peek.Is(")"))
                {
                    do
                    {
                        if (Peek.Is(",")) Next();
                        args.Add(ParseArgument());
                    } while (Peek != null && Peek.Is(","));
                }
                Expect(")");
                return new FunctionExpression(t.Text, args);
            }
            if (Peek != null && Peek.Is("."))
            {
                Next();
                var column = Next();
                return new ColumnExpression(FindTable(t.Value), column.Value);
            }
            var item = Catalog.AllItems().FirstOrDefault(i => i.Name.EsIgualA(t.Value));
            if (item != null) return new BusinessItemExpression(item);
            return t.Kind == SqlTokenKind.Word && !Catalog.AllItems().Any() && IsKeyword(t.Text)
                ? new LiteralExpression(t.Text)
                : new ColumnExpression(null, t.Value);
        }

        /// <summary>
        /// An argument may be followed by words of its own (count(DISTINCT x), rank(ORDER BY x DESC)).
        /// </summary>
        IExpression ParseArgument()
        {
            var words = new List<string>();
            while (Peek != null && Peek.Kind == SqlTokenKind.Word && IsKeyword(Peek.Text)) words.Add(Next().Text);
            IExpression e = ParseLevel(0);
            while (Peek != null && Peek.Kind == SqlTokenKind.Word && IsKeyword(Peek.Text))
            {
                var kw = Next().Text;
                e = new BinaryExpression(kw, e, Peek != null && !Peek.Is(",") && !Peek.Is(")") && !(Peek.Kind == SqlTokenKind.Word && IsKeyword(Peek.Text)) ? ParseLevel(0) : new LiteralExpression(""));
            }
            return words.Count == 0 ? e : new BinaryExpression(string.Join(" ", words), new LiteralExpression(""), e);
        }

        static bool IsKeyword(string w) => new[] { "DISTINCT", "ORDER", "BY", "DESC", "ASC", "NULL", "GETDATE" }.Any(k => k.EsIgualA(w));

        ITable FindTable(string alias) =>
            (Catalog?.Tables).EmptyIfNull().FirstOrDefault(t => t.TableAlias.EsIgualA(alias) || t.Name.EsIgualA(alias))
            ?? new Table(null, alias);
    }
}
