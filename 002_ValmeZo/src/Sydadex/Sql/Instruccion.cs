using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    public class Instruccion : IInstruccion
    {
        public InstructionType Type { get; }
        public string Text { get; }
        public Identifier MainIdentifier { get; }
        public IReadOnlyList<Identifier> References { get; }

        public Instruccion(InstructionType type, string text, Identifier main, IEnumerable<Identifier> references)
        {
            Type = type;
            Text = text;
            MainIdentifier = main;
            References = references.ToList();
        }

        public override string ToString() => Text;
    }
}
