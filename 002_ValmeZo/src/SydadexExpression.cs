using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The text of an expression being edited, with what it names.
    /// </summary>
    public class SydadexExpression
    {
    }
}
