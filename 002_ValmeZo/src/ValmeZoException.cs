/*
 * The static constructor registers the Literals resources with the exception base before the type
 * is first used.
 */
using ValmeZo.SydadexApi.Language;
using ValmeZo.Language;
using Sydadex.Sql;

namespace ValmeZo
{
    public abstract partial class ValmeZoException : SydadexException
    {
        static ValmeZoException()
        {
            IncludeAssembly(typeof(Literals), typeof(ValmeZoException));
        }
    }

}
