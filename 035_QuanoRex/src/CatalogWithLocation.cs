/*
 * Wraps a catalog together with the file location it came from, and runs queries against it. The
 * catalog is either passed in directly or deserialized from the location's text, and the loader
 * interface lets a caller set or read that text and start a load as separate steps. A failed load
 * raises a static event whose handlers may move Location. Loading then retries from the new place;
 * if the location is unchanged, the error is rethrown.
 */
using System;
using System.Data;
using ValmeZo;
using Sydadex.Sql;

namespace QuanoRex
{
    public class CatalogWithLocation :ICatalogLoader
    {
        public delegate void ImposibleAccederCatalogoEventHandler(CatalogWithLocation cl, string eventMessage);
        private IReadableFileLocation _Location;
        private string _CatalogString;
        private string _UserCatalog;

        /// <summary>
        /// Because the event is static, a handler receives failures from every instance; the
        /// instance is passed so the handler can reassign its Location.
        /// </summary>
        public static event ImposibleAccederCatalogoEventHandler ImposibleAccederCatalogo;

        public ICommonCatalog Catalog { get; set; }
        public IReadableFileLocation Location
        {
            get { return _Location; }
            set { this._Location = value; }
        }
        public string CatalogGuid
        {
            get
            {
                // Null when no catalog is set.
                return Catalog?.Guid;
            }
        }
        public IDataSource CurrentDataSource
        {
            get
            {
                return Catalog.ActiveDataSource();
            }
        }
        public bool IsDataSourceSydadexServer
        {
            get
            {
                return Catalog.UsesServerEndPoints();
            }
        }
        /// <summary>
        /// _CatalogString stays unset here, so a later PerformLoadTask has no text to deserialize
        /// unless the loader interface set or read it first.
        /// </summary>
        public CatalogWithLocation(ICommonCatalog catalog, IReadableFileLocation catLocation)
        {
            Catalog = catalog;
            _UserCatalog = Catalog.User?.Username;
            Location = catLocation;
        }
        public CatalogWithLocation(IReadableFileLocation location)
        {
            Location = location;
            LoadCatalogHandlingErrors(true);
        }

        string ICatalogLoader.CatalogString
        {
            get { return _CatalogString; }
            set { _CatalogString = value; }
        }
        string ICatalogLoader.UserCatalog
        {
            get { return _UserCatalog; }
            set { _UserCatalog = value; }
        }
        void ICatalogLoader.ReadCatalogString()
        {
            this._CatalogString = Location.ReadAllText();
        }
        /// <summary>
        /// With read false, this deserializes whatever text _CatalogString already holds.
        /// </summary>
        private void LoadCatalogHandlingErrors(bool read)
        {
            try
            {
                if (read)
                    ((ICatalogLoader)this).ReadCatalogString();

                Catalog = _CatalogString.SydadexDeserialize<ICommonCatalog>();
                _UserCatalog = Catalog.User?.Username;
                Catalog.RemoveUnauthorizedBusinessItems();
            }
            catch (Exception ex)
            {
                // Captured before the event so that a handler that reassigns Location can be
                // detected. An unchanged location rethrows, while a new one retries with a fresh
                // read, and this repeats as long as handlers keep supplying different locations.
                var lastLocation = Location;

                ImposibleAccederCatalogo?.Invoke(this, ex.Message);
                if (lastLocation.IsSameLocation(Location)) throw ex;

                LoadCatalogHandlingErrors(true);
            }
        }
        void ICatalogLoader.PerformLoadTask()
        {
            LoadCatalogHandlingErrors(false);
        }
        public void OnCatalogUpdated()
        {
        }
        public void OnReloadIfNeededError()
        {
        }
        public DataTable ExecuteSelect(string sydadexSql)
        {
            return Catalog.ExecuteQuery(sydadexSql);
        }
    }
}
