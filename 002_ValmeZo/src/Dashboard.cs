using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    public class Dashboard : IDashboard, ICatalogLoader, IContainer<IReportBase>
    {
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

        [JsonIgnore]
        public ICommonCatalog Catalogo { get; set; }
        /// <summary>
        /// Where the document was opened from or last saved (null while it is new).
        /// </summary>
        [JsonIgnore]
        public ReportDefinition ReportDefinition { get; set; }
        [JsonIgnore]
        public bool IsReadOnly { get; set; }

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

        public void OnCatalogUpdated() => CatalogUpdated?.Invoke(this, EventArgs.Empty);

        public void OnReloadIfNeededError() { }

        /// <summary>
        /// Reads the catalog from its file again and loads it.
        /// </summary>
        public void ReloadCatalog()
        {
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
            var dashboard = text.SydadexDeserialize<Dashboard>();
            dashboard.ReportDefinition = definition;
            dashboard.IsReadOnly = definition.IsReadOnly;
            LinkItems(dashboard.Reports, dashboard);
            dashboard.ReloadCatalog();
            return dashboard;
        }

        public static Task<Dashboard> AbrirAsync(ReportDefinition definition, CancellationToken cancellationToken) =>
            Task.Run(() => Abrir(definition), cancellationToken);

        /// <summary>
        /// Writes the document where it was opened from or last saved; false while it is new.
        /// </summary>
        public bool Save() => ReportDefinition?.Location != null && SaveAs(ReportDefinition.Location);

        /// <summary>
        /// Writes the document to that file, which it keeps as its place.
        /// </summary>
        public bool SaveAs(IFileLocation location)
        {
            File.WriteAllText(location.Localizator, this.SydadexSerialize());
            if (!location.Localizator.EsIgualA(ReportDefinition?.Localizator()))
                ReportDefinition = location.ToReportDefinition();
            return true;
        }

        #endregion

        public override string ToString() => Nombre;
    }
}
