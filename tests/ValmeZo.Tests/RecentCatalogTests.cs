using System;
using System.IO;
using System.Linq;
using ValmeZo;
using Xunit;

public class RecentCatalogTests
{
    // The catalog selection's list: the catalog chosen last comes first, each location once, at
    // most ten, kept as an SDL file whose locations read back as readable files.
    [Fact]
    public void RecentCatalogsKeepTheLatestFirstOnceEachAndAtMostTen()
    {
        var file = Path.Combine(Config.Directory.FullName, "RecentCatalogs.config");
        var saved = File.Exists(file) ? File.ReadAllText(file) : null;
        var dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            if (saved != null) File.Delete(file);
            for (int i = 0; i < 12; i++)
                RecentCatalog.UpdateRecentCatalog(new ReadableFileLocation(Path.Combine(dir, "c" + i + ".metadata")), "g" + i);
            File.WriteAllText(Path.Combine(dir, "c5.metadata"), "{}");
            RecentCatalog.UpdateRecentCatalog(new ReadableFileLocation(Path.Combine(dir, ".", "c5.metadata")), "g5");

            var items = RecentCatalog.Items();
            Assert.Equal(RecentCatalog.MaxItems, items.Count);
            Assert.Equal(new[] { "g5", "g11", "g10" }, items.Take(3).Select(r => r.CatalogGuid));
            Assert.Single(items, r => r.CatalogGuid == "g5");
            Assert.Equal("{}", items[0].Location.ReadAllText());
        }
        finally
        {
            if (saved != null) File.WriteAllText(file, saved);
            else File.Delete(file);
        }
    }

    // The language chosen for a recent catalog is the one it opens in at the next start.
    [Fact]
    public void RecentCatalogOpensInTheLanguageLastChosenForIt()
    {
        var file = Path.Combine(Config.Directory.FullName, "RecentCatalogs.config");
        var saved = File.Exists(file) ? File.ReadAllText(file) : null;
        try
        {
            if (saved != null) File.Delete(file);
            RecentCatalog.UpdateRecentCatalog(new ReadableFileLocation(Path.Combine(Path.GetTempPath(), "sales.metadata")), "cat-lang");
            RecentCatalog.LoadPreferedCatalogLanguages();
            new CommonCatalog { Guid = "cat-lang", DefaultLanguage = Languages.English }.SetSelectedLanguage(Languages.Spanish);
            RecentCatalog.UpdateRecentCatalog(new ReadableFileLocation(Path.Combine(Path.GetTempPath(), "sales.metadata")), "cat-lang");

            Assert.Equal(Languages.Spanish, RecentCatalog.Items().Single().Language);
            Assert.Equal(Languages.Spanish, new CommonCatalog { Guid = "cat-lang", DefaultLanguage = Languages.English }.SelectedLanguage());
            Assert.Equal(Languages.English, new CommonCatalog { Guid = "other", DefaultLanguage = Languages.English }.SelectedLanguage());
        }
        finally
        {
            if (saved != null) File.WriteAllText(file, saved);
            else File.Delete(file);
        }
    }
}
