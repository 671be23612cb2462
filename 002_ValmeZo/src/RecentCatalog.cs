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

        /// <summary>
        /// The language the user last chose for the catalog; none when never chosen.
        /// </summary>
        public Languages? Language { get; set; }

        static FileInfo File => new FileInfo(Path.Combine(Config.Directory.FullName, "RecentCatalogs.config"));

        public static List<RecentCatalog> Items() => File.TrySydadexDeserialize<List<RecentCatalog>>() ?? new List<RecentCatalog>();

        /// <summary>
        /// Puts the catalog first in the list (once, by its location) and saves the list.
        /// </summary>
        public static void UpdateRecentCatalog(IReadableFileLocation location, string catalogGuid)
        {
            if (location == null) return;
            var all = Items();
            var items = all.Where(r => r.Location == null || !r.Location.IsSameLocation(location)).ToList();
            items.Insert(0, new RecentCatalog { Location = location, CatalogGuid = catalogGuid, Language = all.FirstOrDefault(r => catalogGuid != null && r.CatalogGuid == catalogGuid)?.Language });
            Config.Directory.Create();
            System.IO.File.WriteAllText(File.FullName, items.Take(MaxItems).ToList().SydadexSerialize());
        }

        /// <summary>
        /// Opens each recent catalog in the language last chosen for it, and from now on keeps
        /// each choice of a recent catalog's language.
        /// </summary>
        public static void LoadPreferedCatalogLanguages()
        {
            foreach (var r in Items().Where(r => r.CatalogGuid != null && r.Language != null))
                ExtensionesDeCatalogos.PreferedLanguages[r.CatalogGuid] = r.Language.Value;
            ExtensionesDeCatalogos.CatalogSelectedLanguageChanged += (catalog, language) =>
            {
                var items = Items();
                var item = items.FirstOrDefault(r => catalog?.Guid != null && r.CatalogGuid == catalog.Guid);
                if (item == null) return;
                item.Language = language;
                ExtensionesDeCatalogos.PreferedLanguages[item.CatalogGuid] = language;
                System.IO.File.WriteAllText(File.FullName, items.SydadexSerialize());
            };
        }

        public override string ToString() => Location?.Localizator;
    }
}
