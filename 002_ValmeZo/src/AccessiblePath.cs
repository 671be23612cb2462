using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A folder of a Sydadex server that its users may reach.
    /// </summary>
    public class AccessiblePath
    {
    }
}
