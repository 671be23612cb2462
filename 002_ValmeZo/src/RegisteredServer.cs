using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A Sydadex server (or server location) the applications know: the folder where it publishes
    /// its catalogs and reports. The lists of both are read from that folder (its subfolders are
    /// the lists' folders) and kept with the configuration until they are refreshed.
    /// </summary>
    [SDL("REGISTERED SERVER")]
    public class RegisteredServer
    {
        public string Name { get; set; }
        public IDirectoryLocation Location { get; set; }
        public CatalogDefinition Catalogs { get; set; }
        public ReportDefinition Reports { get; set; }
        public ServerFilesDisplayMode DisplayModeCatalogs { get; set; }
        public ServerFilesDisplayMode DisplayModeReports { get; set; }

        /// <summary>
        /// Whether the server is a Sydadex server that takes reports at its address (ServerUri):
        /// none stands, so a registered server is its folder alone, and its address is none.
        /// </summary>
        public bool IsSydadexServer => false;
        public Uri ServerUri => null;

        /// <summary>
        /// Whether reports can be saved as files in the server's folder: whenever it has one.
        /// </summary>
        public bool AllowFilePublication => Location != null;

        public bool NeedCatalogsToBeUpdated => Catalogs == null;
        public bool NeedReportsToBeUpdated => Reports == null;

        public event EventHandler Updated;

        public bool ContainsReport(ReportDefinition definition) =>
            definition != null && (Reports?.AllReports().Any(r => r.Guid == definition.Guid || r.Localizator().EsIgualA(definition.Localizator())) ?? false);

        public bool ContainsCatalog(CatalogDefinition definition) =>
            definition != null && (Catalogs?.AllCatalogs().Any(c => c.Guid == definition.Guid || c.Localizator().EsIgualA(definition.Localizator())) ?? false);

        T Read<T>(FileExtensions kind) where T : ServerFileDefinition, new()
        {
            var root = new T { Name = Name, IsFolder = true };
            var dir = new DirectoryInfo(Location.Localizator);
            if (!dir.Exists) throw new DirectoryNotFoundException(Location.Localizator);
            Fill(root, dir, dir, kind);
            return root;
        }

        static void Fill<T>(T folder, DirectoryInfo dir, DirectoryInfo root, FileExtensions kind) where T : ServerFileDefinition, new()
        {
            foreach (var sub in dir.GetDirectories().OrderBy(d => d.Name))
            {
                var child = new T { Name = sub.Name, IsFolder = true };
                folder.Add(child);
                Fill(child, sub, root, kind);
            }
            foreach (var file in dir.GetFilesTopDirectory(kind.Patterns()).OrderBy(f => f.Name))
                folder.Add(new T
                {
                    Name = Path.GetFileNameWithoutExtension(file.Name),
                    Guid = file.FullName.Substring(root.FullName.Length).Replace('\\', '/').ToLowerInvariant().MD5(),
                    Location = new FileLocation(file),
                    IsReadOnly = file.IsReadOnly,
                    AllowDelete = !file.IsReadOnly
                });
        }

        void Apply(RegisteredServerItemKind kind, ServerFileDefinition items)
        {
            if (kind == RegisteredServerItemKind.Catalog) Catalogs = (CatalogDefinition)items;
            else Reports = (ReportDefinition)items;
            Config.Common.Save();
            Updated?.Invoke(this, EventArgs.Empty);
        }

        ServerFileDefinition ReadItems(RegisteredServerItemKind kind) =>
            kind == RegisteredServerItemKind.Catalog ? Read<CatalogDefinition>(FileExtensions.metadata) : (ServerFileDefinition)Read<ReportDefinition>(FileExtensions.rep);

        /// <summary>
        /// Reads the server's catalogs or reports again and stores them with the configuration.
        /// </summary>
        public void RefreshServerItemsAndSave(RegisteredServerItemKind kind) => Apply(kind, ReadItems(kind));

        public async Task RefreshServerItemsAndSaveAsync(RegisteredServerItemKind kind) => Apply(kind, await Task.Run(() => ReadItems(kind)));

        public override string ToString() => Name;
    }
}
