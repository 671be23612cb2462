using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    /// <summary>
    /// Splits a script into its statements (at ';' and at GO) and tells for each its kind, the
    /// object it creates or writes and the objects it reads (after FROM and JOIN) or references.
    /// </summary>
    public static class SqlScript
    {
        public static List<IInstruccion> Parse(string script)
        {
            var result = new List<IInstruccion>();
            var tokens = SqlTokenizer.Tokenize(script);
            int start = 0;
            for (int i = 0; i <= tokens.Count; i++)
            {
                if (i < tokens.Count && !tokens[i].Is(";") && !tokens[i].Is("GO")) continue;
                if (i > start)
                {
                    var from = tokens[start].Position;
                    var to = i < tokens.Count ? tokens[i].Position : script.Length;
                    result.Add(Statement(tokens.GetRange(start, i - start), script.Substring(from, to - from).Trim()));
                }
                start = i + 1;
            }
            return result;
        }

        static IInstruccion Statement(List<SqlToken> t, string text)
        {
            var refs = new List<Identifier>();
            for (int i = 0; i < t.Count - 1; i++)
            {
                var type = t[i].Is("FROM") ? IdentifierType.From : t[i].Is("JOIN") ? IdentifierType.Join
                    : t[i].Is("REFERENCES") ? IdentifierType.References : (IdentifierType?)null;
                if (type != null && t[i + 1].IsIdentifier) refs.Add(Name(t, i + 1, type.Value));
            }
            Identifier main = null;
            InstructionType kind;
            if (t[0].Is("SELECT") || t[0].Is("WITH")) kind = InstructionType.Select;
            else if (t[0].Is("CREATE") && t.Count > 2 && t[1].Is("TABLE")) { kind = InstructionType.CreateTable; main = Name(t, 2, IdentifierType.Main); }
            else if (t[0].Is("CREATE") && t.Count > 2 && t[1].Is("VIEW")) { kind = InstructionType.CreateView; main = Name(t, 2, IdentifierType.Main); }
            else if (t[0].Is("CREATE") && t.Count > 2 && (t[1].Is("PROCEDURE") || t[1].Is("PROC"))) { kind = InstructionType.CreateProcedure; main = Name(t, 2, IdentifierType.Main); }
            else if (t[0].Is("INSERT")) { kind = InstructionType.Insert; main = Name(t, t.Count > 1 && t[1].Is("INTO") ? 2 : 1, IdentifierType.Main); }
            else if (t[0].Is("UPDATE")) { kind = InstructionType.Update; main = Name(t, 1, IdentifierType.Main); }
            else if (t[0].Is("DELETE")) { kind = InstructionType.Delete; main = Name(t, t.Count > 1 && t[1].Is("FROM") ? 2 : 1, IdentifierType.Main); refs.RemoveAll(r => r.Type == IdentifierType.From && r.EsIgualA(main?.FullName)); }
            else if (t[0].Is("TRUNCATE")) { kind = InstructionType.Truncate; main = Name(t, 2, IdentifierType.Main); }
            else if (t[0].Is("DROP")) { kind = InstructionType.Drop; main = Name(t, 2, IdentifierType.Main); }
            else if (t[0].Is("EXEC") || t[0].Is("EXECUTE")) { kind = InstructionType.Execute; main = Name(t, 1, IdentifierType.Main); }
            else kind = InstructionType.Other;
            return kind == InstructionType.CreateTable ? new CreateTableInstruccion(text, main, refs) : new Instruccion(kind, text, main, refs);
        }

        /// <summary>
        /// The dotted name that starts at token i: its last part is the name, the one before it the
        /// schema.
        /// </summary>
        static Identifier Name(List<SqlToken> t, int i, IdentifierType type)
        {
            if (i >= t.Count || !t[i].IsIdentifier) return null;
            var parts = new List<string> { t[i].Value };
            while (i + 2 < t.Count && t[i + 1].Is(".") && t[i + 2].IsIdentifier)
            {
                parts.Add(t[i + 2].Value);
                i += 2;
            }
            return new Identifier(parts.Count > 1 ? parts[parts.Count - 2] : null, parts.Last(), type);
        }
    }
}
