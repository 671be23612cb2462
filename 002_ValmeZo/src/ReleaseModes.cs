using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// How the running application was built and installed.
    /// </summary>
    public enum ReleaseModes
    {
        [NonTranslatableDescription("Development")] Development,
        [NonTranslatableDescription("Release")] Release
    }
}
