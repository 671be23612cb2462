using System.Collections.Generic;
using System.Linq;

namespace ValmeZo
{
    /// <summary>
    /// Stand-in for the maker's update service (its list of published versions), which can't be
    /// reached: it lists no release.
    /// </summary>
    public static class UpdatesWeb
    {
        public static IEnumerable<ReleaseItem> GetHistory(string productReleaseName) => Enumerable.Empty<ReleaseItem>();

        public static ReleaseItem GetLastReleaseItem(string productReleaseName) => GetHistory(productReleaseName).OrderByDescending(r => r.SystemVersion()).FirstOrDefault();
    }
}
