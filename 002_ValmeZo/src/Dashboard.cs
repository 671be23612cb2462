using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A dashboard document: its reports (and folders of reports), the items its user adds to the
    /// catalog's, its parameters and custom actions. The file holds the document's definition and
    /// names its catalog (CatalogDefinition, CatalogGuid); the catalog is read from there when the
    /// document is created or opened, and read again when its file changes (ReloadCatalogIfNeeded).
    /// </summary>
    [SDL("DASHBOARD")]
    public class Dashboard : IDashboard, ICatalogLoader, IContainer<IReportBase>, ISaveable, IParameterDependent, IDocumentableTreeItemContainer
    {
        /// <summary>
        /// Raised when a dashboard being opened can't read its catalog (see the arguments).
        /// </summary>
        public static event Action<DashboardCatalogErrorEventArgs> ImposibleAccederCatalogo;

        public event EventHandler CatalogUpdated;
        public event EventHandler UserBusinessItemsChanged;

        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
        public CatalogDefinition CatalogDefinition { get; set; }
        public string CatalogGuid { get; set; }
        public List<IReportBase> Reports { get; set; } = new List<IReportBase>();
        public List<UserBusinessItem> UserBusinessItems { get; set; } = new List<UserBusinessItem>();
        public List<CustomDashboardAction> CustomActions { get; set; }
        public IEnumerable<Parameter> Parameters { get; set; } = new List<Parameter>();
        public bool ExecuteQueriesAutomatically { get; set; } = true;
        public bool ShowSheetsInReportExplorer { get; set; }
        public bool MostrarFiltrosGlobales { get; set; }
        public bool ShowCatalog { get; set; } = true;
        public bool AdmiteDataInput { get; set; }
        public ChartPalette DefaultChartPalete { get; set; }
        public FontProperties FontProperties { get; set; }
        public ConnectionMode ConnectionMode { get; set; }
        /// <summary>
        /// The data source the user chose for this document (used in the Custom connection mode).
        /// </summary>
        public IDataSource CustomConnection { get; set; }

        [JsonIgnore]
        public ICommonCatalog Catalogo { get; set; }
        /// <summary>
        /// Where the document was opened from or last saved (null while it is new).
        /// </summary>
        [JsonIgnore]
        public ReportDefinition ReportDefinition
        {
            get => _ReportDefinition;
            set
            {
                if (_ReportDefinition == value) return;
                _ReportDefinition = value;
                LocationChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        ReportDefinition _ReportDefinition;

        /// <summary>
        /// Raised when the document's place changes (it is saved somewhere else).
        /// </summary>
        public event EventHandler LocationChanged;
        [JsonIgnore]
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// The user's password for the document (null: not protected). It is not stored: the file
        /// is written encrypted with it.
        /// </summary>
        [JsonIgnore]
        public string EncryptionPassword { get; set; }

        string CatalogString;
        string UserCatalog;

        public Dashboard() { }

        /// <summary>
        /// A new document on the catalog of that file.
        /// </summary>
        public Dashboard(IFileLocation catalogLocation) : this(new CatalogDefinition { Location = catalogLocation, Name = catalogLocation.FileNameWithoutExtension() }) { }

        public Dashboard(CatalogDefinition catalogDefinition)
        {
            CatalogDefinition = catalogDefinition;
            ReloadCatalog();
        }

        /// <summary>
        /// A new document on a cube: its catalog is the cube's.
        /// </summary>
        public Dashboard(Cube cube)
        {
            Cube = cube;
            ReloadCatalog();
        }

        /// <summary>
        /// The cube the document was made on (saved with it); null for one made on a catalog file.
        /// </summary>
        public Cube Cube { get; set; }

        /// <summary>
        /// Where the document is (null while it is new).
        /// </summary>
        public IFileLocation ActualLocation() => ReportDefinition?.Location;

        public string Nombre => ReportDefinition == null ? Language.Literals.NewReport
            : ReportDefinition.Name.IsNullOrEmpty() ? ReportDefinition.Location.FileNameWithoutExtension() : ReportDefinition.NameWithoutOrderString;

        /// <summary>
        /// The reports, those in folders included, in the explorer's order.
        /// </summary>
        public IEnumerable<Report> ActualReports => AllReports(Reports);

        static IEnumerable<Report> AllReports(IEnumerable<IReportBase> items) =>
            items.SelectMany(i => i is IReportContainer folder ? AllReports(folder.Items) : new[] { i }.OfType<Report>());

        #region reports

        /// <summary>
        /// A report of this dashboard with one sheet, not yet in its list.
        /// </summary>
        public Report CreateReport()
        {
            var report = new Report { Name = Language.Literals.Report + " " + (ActualReports.Count() + 1) };
            report.Link(this);
            report.NewSheet(Language.Literals.NewSheet).EsVisible = true;
            return report;
        }

        public Report NewReport()
        {
            var report = CreateReport();
            AddItem(report);
            return report;
        }

        public void AddItem(IReportBase item) => InsertItem(item, null);

        public void InsertItem(IReportBase item, IReportBase indexItem)
        {
            InsertInto(Reports, item, indexItem);
            LinkItems(new[] { item }, this);
        }

        public void RemoveItem(IReportBase item) => Reports.Remove(item);

        internal static void InsertInto<T>(List<T> list, T item, T indexItem)
        {
            var index = indexItem == null ? -1 : list.IndexOf(indexItem);
            if (index < 0) list.Add(item);
            else list.Insert(index, item);
        }

        internal static void LinkItems(IEnumerable<IReportBase> items, Dashboard dashboard)
        {
            foreach (var i in items)
            {
                if (i is Report r) r.Link(dashboard);
                else if (i is ReportContainer c) c.Link(dashboard);
            }
        }

        #endregion

        #region user business items

        public void AddUserBusinessItem(UserBusinessItem item) => InsertUserBusinessItem(item, null);

        public void InsertUserBusinessItem(UserBusinessItem item, UserBusinessItem indexItem)
        {
            InsertInto(UserBusinessItems, item, indexItem);
            OnUserBusinessItemsChanges();
        }

        public void RemoveIfExistsUserBusinessItem(UserBusinessItem item)
        {
            if (UserBusinessItems.Remove(item)) OnUserBusinessItemsChanges();
        }

        public void OnUserBusinessItemsChanges() => UserBusinessItemsChanged?.Invoke(this, EventArgs.Empty);

        #endregion

        #region catalog

        ICommonCatalog ICatalogLoader.Catalog { get => Catalogo; set => Catalogo = value; }
        string ICatalogLoader.CatalogString { get => CatalogString; set => CatalogString = value; }
        string ICatalogLoader.UserCatalog { get => UserCatalog; set => UserCatalog = value; }

        void ICatalogLoader.ReadCatalogString()
        {
            var location = CatalogDefinition?.Location ?? throw new SydadexException(Language.Literals.YouMustSelectACatalog);
            CatalogString = location is IReadableFileLocation readable ? readable.ReadAllText() : File.ReadAllText(location.Localizator);
        }

        void ICatalogLoader.PerformLoadTask()
        {
            Catalogo = CatalogString.SydadexDeserialize<ICommonCatalog>();
            CatalogGuid = Catalogo.Guid ?? CatalogGuid;
        }

        /// <summary>
        /// The data source the document's queries run on: the user's own in the Custom connection
        /// mode, else its catalog's (null for a catalog served by a Sydadex server).
        /// </summary>
        public IDataSource DataSourceActivo() => ConnectionMode == ConnectionMode.Custom ? CustomConnection : Catalogo?.DataSource;

        public void OnCatalogUpdated() => CatalogUpdated?.Invoke(this, EventArgs.Empty);

        public void OnReloadIfNeededError() { }

        /// <summary>
        /// Reads the catalog from its file again and loads it.
        /// </summary>
        public void ReloadCatalog()
        {
            if (Cube != null)
            {
                Catalogo = new CubeCatalog(Cube);
                CatalogGuid = Catalogo.Guid ?? CatalogGuid;
                OnCatalogUpdated();
                return;
            }
            ICatalogLoader loader = this;
            loader.ReadCatalogString();
            loader.PerformLoadTask();
            loader.OnCatalogUpdated();
        }

        #endregion

        #region open and save

        /// <summary>
        /// Reads the document of that definition, with its catalog.
        /// </summary>
        public static Dashboard Abrir(ReportDefinition definition)
        {
            var location = definition.Location;
            var text = location is IReadableFileLocation readable ? readable.ReadAllText() : File.ReadAllText(location.Localizator);
            string password = null;
            if (text.StartsWith(EncryptedHeader, StringComparison.Ordinal))
            {
                password = definition.AskReportPassword() ?? throw new BadPasswordException();
                text = Decrypt(text.Substring(EncryptedHeader.Length), password);
            }
            var dashboard = text.SydadexDeserialize<Dashboard>();
            dashboard.ReportDefinition = definition;
            dashboard.IsReadOnly = definition.IsReadOnly;
            dashboard.EncryptionPassword = password;
            LinkItems(dashboard.Reports, dashboard);
            try
            {
                dashboard.ReloadCatalog();
            }
            catch (Exception ex)
            {
                var e = new DashboardCatalogErrorEventArgs(dashboard, ex);
                ImposibleAccederCatalogo?.Invoke(e);
                if (!e.Handled) throw;
            }
            dashboard._SavedText = dashboard.SydadexSerialize();
            return dashboard;
        }

        /// <summary>
        /// The document as it was last read or written; null while it is new.
        /// </summary>
        string _SavedText;

        /// <summary>
        /// Whether the document may close: a read-only or unchanged one may; for a changed one the
        /// user is asked to save it (yes: it closes once saved; no: it closes; cancel: it stays).
        /// </summary>
        public bool PermisoParaCerrar()
        {
            if (IsReadOnly || this.SydadexSerialize() == _SavedText) return true;
            switch (UserInteraction.PreguntaCancelable(string.Format(Language.Literals.AskWantSaveTheChangesOfParameterBetweenQuotes, Nombre)))
            {
                case QuestionResult.Yes: return Save();
                case QuestionResult.No: return true;
                default: return false;
            }
        }

        public static Task<Dashboard> AbrirAsync(ReportDefinition definition, CancellationToken cancellationToken) =>
            Task.Run(() => Abrir(definition), cancellationToken);

        /// <summary>
        /// Writes the document where it was opened from or last saved; false while it is new.
        /// </summary>
        public bool Save() => ReportDefinition?.Location != null && SaveAs(ReportDefinition.Location);

        /// <summary>
        /// The registered server whose reports hold the document (null: none).
        /// </summary>
        [JsonIgnore]
        public RegisteredServer Server => Config.Common.Servers?.FirstOrDefault(s => s.ContainsReport(ReportDefinition));

        /// <summary>
        /// The document is moved, not copied, by the next save elsewhere: the file it was read
        /// from is deleted once that save is written.
        /// </summary>
        public void OnBeforeSaveAs() => _MovedFrom = ReportDefinition?.Location;
        IFileLocation _MovedFrom;

        /// <summary>
        /// Writes the document to that file, which it keeps as its place.
        /// </summary>
        public bool SaveAs(IFileLocation location)
        {
            var text = _SavedText = this.SydadexSerialize();
            File.WriteAllText(location.Localizator, EncryptionPassword == null ? text : EncryptedHeader + Encrypt(text, EncryptionPassword));
            if (_MovedFrom != null && !_MovedFrom.Localizator.EsIgualA(location.Localizator)) File.Delete(_MovedFrom.Localizator);
            _MovedFrom = null;
            if (!location.Localizator.EsIgualA(ReportDefinition?.Localizator()))
                ReportDefinition = location.ToReportDefinition();
            return true;
        }

        /// <summary>
        /// A protected document's file: this line, then the document encrypted (AES, its key
        /// derived from the password and a random salt: salt, IV and cipher text in Base64).
        /// </summary>
        const string EncryptedHeader = "SYDADEX ENCRYPTED DASHBOARD\n";

        static string Encrypt(string text, string password)
        {
            using (var aes = Aes.Create())
            {
                var salt = new byte[16];
                using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
                aes.Key = new Rfc2898DeriveBytes(password, salt, 10000).GetBytes(32);
                aes.GenerateIV();
                var plain = Encoding.UTF8.GetBytes(text);
                var cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(salt.Concat(aes.IV).Concat(cipher).ToArray());
            }
        }

        static string Decrypt(string text, string password)
        {
            var bytes = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = new Rfc2898DeriveBytes(password, bytes.Take(16).ToArray(), 10000).GetBytes(32);
                aes.IV = bytes.Skip(16).Take(16).ToArray();
                try
                {
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 32, bytes.Length - 32));
                }
                catch (CryptographicException)
                {
                    throw new BadPasswordException();
                }
            }
        }

        #endregion

        public override string ToString() => Nombre;
    }
}
