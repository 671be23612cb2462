using System.IO;
using System.IO.Compression;
using System.Linq;

namespace ValmeZo
{
    public static class ExtensionesDeSydadexProducts
    {
        /// <summary>
        /// The name a product's releases are published under ("SydadexServer").
        /// </summary>
        public static string ProductReleaseName(this SydadexProducts product) => product.ToString();

        /// <summary>
        /// Extracts a NuGet package's content (its lib/content files, without the package's own
        /// metadata) into a folder.
        /// </summary>
        public static void UnzipNugetTo(this FileInfo package, DirectoryInfo folder)
        {
            using (var zip = ZipFile.OpenRead(package.FullName))
                foreach (var e in zip.Entries.Where(e => e.Name.Length > 0 && !e.FullName.StartsWith("_rels/") && !e.FullName.StartsWith("package/") && !e.FullName.EndsWith(".nuspec") && e.FullName != "[Content_Types].xml"))
                {
                    var target = new FileInfo(Path.Combine(folder.FullName, e.FullName.Replace('/', Path.DirectorySeparatorChar)));
                    target.Directory.Create();
                    e.ExtractToFile(target.FullName, true);
                }
        }
    }
}
