using System;
using System.IO;
using System.Net.Http;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A published version of a product: its version text, when it was published and where its
    /// package is.
    /// </summary>
    [SDL("RELEASE ITEM")]
    public class ReleaseItem
    {
        public string Product { get; set; }
        public string Version { get; set; }
        public DateTime PublicationDate { get; set; }
        public Uri PackageUrl { get; set; }

        public Version SystemVersion() => System.Version.TryParse(Version, out var v) ? v : null;

        /// <summary>
        /// Downloads the package into the temporary folder.
        /// </summary>
        public FileInfo Download()
        {
            var file = TempDirectory.GetTempFile(FileExtensions.nupkg);
            using (var client = new HttpClient())
                File.WriteAllBytes(file.FullName, client.GetByteArrayAsync(PackageUrl).SyncResult());
            return file;
        }

        public override string ToString() => Product + " " + Version;
    }
}
