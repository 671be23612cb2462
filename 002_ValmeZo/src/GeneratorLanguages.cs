/*
 * Two target languages; VisualBasic is 0, so it is the default.
 */
using Sydadex.Sql;

namespace ValmeZo
{
    public enum GeneratorLanguages
    {
        VisualBasic,
        TypeScript
    }
}
