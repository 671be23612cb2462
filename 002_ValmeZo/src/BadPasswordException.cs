using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A protected document opened without its password, or with a wrong one.
    /// </summary>
    public class BadPasswordException : SydadexException
    {
        public BadPasswordException() : base(Language.Literals.ThisDocumentIsProtectedWithPassword) { }
    }
}
