using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A catalog opened lately (its location and its GUID), kept in the user's configuration
    /// folder, latest first, for the catalog selection to offer.
    /// </summary>
    [SDL("RECENT CATALOG")]
    public class RecentCatalog
    {
        public const int MaxItems = 10;

        public IReadableFileLocation Location { get; set; }
        public string CatalogGuid { get; set; }

        static FileInfo File => new FileInfo(Path.Combine(Config.Directory.FullName, "RecentCatalogs.config"));

        public static List<RecentCatalog> Items() => File.TrySydadexDeserialize<List<RecentCatalog>>() ?? new List<RecentCatalog>();

        /// <summary>
        /// Puts the catalog first in the list (once, by its location) and saves the list.
        /// </summary>
        public static void UpdateRecentCatalog(IReadableFileLocation location, string catalogGuid)
        {
            if (location == null) return;
            var items = Items().Where(r => r.Location == null || !r.Location.IsSameLocation(location)).ToList();
            items.Insert(0, new RecentCatalog { Location = location, CatalogGuid = catalogGuid });
            Config.Directory.Create();
            System.IO.File.WriteAllText(File.FullName, items.Take(MaxItems).ToList().SydadexSerialize());
        }

        public override string ToString() => Location?.Localizator;
    }
}
