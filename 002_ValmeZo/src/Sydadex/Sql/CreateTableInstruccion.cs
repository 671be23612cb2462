using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    public class CreateTableInstruccion : Instruccion, ICreateTable
    {
        public CreateTableInstruccion(string text, Identifier main, IEnumerable<Identifier> references)
            : base(InstructionType.CreateTable, text, main, references) { }

        public bool IsFactTable => References.Any(r => r.Type == IdentifierType.References);
    }
}
