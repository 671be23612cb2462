using System.Collections.Generic;

namespace Sydadex.Sql
{
    /// <summary>
    /// A statement of a script: its kind, text, the object it creates or writes and the objects it
    /// reads.
    /// </summary>
    public interface IInstruccion
    {
        InstructionType Type { get; }
        string Text { get; }
        Identifier MainIdentifier { get; }
        IReadOnlyList<Identifier> References { get; }
    }
}
