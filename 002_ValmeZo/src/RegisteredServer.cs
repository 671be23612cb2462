using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A Sydadex server (or server location) the applications know.
    /// </summary>
    [SDL("REGISTERED SERVER")]
    public class RegisteredServer
    {
    }
}
