/*
 * Turns a Cube into an ICommonCatalog. The constructor copies the cube's join query, source name
 * and connection, wraps each atomic query as a CubeTable and each cube item as a CubeBusinessItem,
 * then initializes the catalog. Construction order matters because building the items reads the
 * join query and tables already stored here. The other members are plain get/set properties over
 * backing fields.
 */
using ValmeZo.Language;
using Sydadex.Sql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValmeZo
{
    [SerializationPriority(SerializationPriorities.Lowest)]
    public partial class CubeCatalog : ICommonCatalog
    {



        /// <summary>
        /// FullJoinQuery and Tables must be assigned before Items, because each CubeBusinessItem
        /// looks up its column in FullJoinQuery and checks Tables.Count when it qualifies names.
        /// </summary>
        public CubeCatalog(Cube cube)
            : base()
        {
            // New catalogs filter columns by fixed value and use the default connection mode
            // unless a caller changes them afterwards.
            this.DefaultFilterTypeForColumns = FilterType.FixedValue;
            this.ConnectionMode = ConnectionMode.Default;
            this.FullJoinQuery = cube.FullJoinQuery();
            this.Name = cube.SourceCatalog.Name;
            this.DataSource = cube.Connection;
            // Each CubeTable gets a back-reference to this catalog through its Catalog property.
            this.Tables = cube.AtomicQueries().Select(aq => new CubeTable(cube, aq) { Catalog = this }).Cast<ITable>().ToList();
            // Each cube item is cast to CubeItem, so an item of another type throws
            // InvalidCastException here. An item with an expression but no matching join-query
            // column throws SydadexException.
            this.Items = cube.CubeItems.Select(cubeItem => new CubeBusinessItem(this, (CubeItem)cubeItem)).ToList();
            // InitializeCatalog runs last, so it sees the tables and items already in place.
            this.InitializeCatalog();
        }

        /// <summary>
        /// Members the constructor does not assign, such as Joins, Authorizations, Parameters,
        /// Routines, Guid and Dialect, stay null, false or their default value until a caller sets
        /// them.
        /// </summary>
        IEnumerable<IBusinessItem> _Items;
        public IEnumerable<IBusinessItem> Items { get => _Items; set => _Items = value; }
        IDataSource _DataSource;
        public IDataSource DataSource { get => _DataSource; set => _DataSource = value; }
        SqlDialect _Dialect;
        public SqlDialect Dialect { get => _Dialect; set => _Dialect = value; }
        string _Guid;
        public string Guid { get => _Guid; set => _Guid = value; }
        string _Name;
        public string Name { get => _Name; set => _Name = value; }
        List<ITable> _Tables;
        /// <summary>
        /// Tables is a mutable List, but the items built in the constructor keep the aliases they
        /// worked out then; later changes to the list do not update them.
        /// </summary>
        public List<ITable> Tables { get => _Tables; set => _Tables = value; }
        IEnumerable<IAuthorization> _Authorizations;
        public IEnumerable<IAuthorization> Authorizations { get => _Authorizations; set => _Authorizations = value; }
        List<IJoin> _Joins;
        public List<IJoin> Joins { get => _Joins; set => _Joins = value; }
        FilterType _DefaultFilterTypeForColumns;
        public FilterType DefaultFilterTypeForColumns { get => _DefaultFilterTypeForColumns; set => _DefaultFilterTypeForColumns = value; }
        string _TableFilter;
        public string TableFilter { get => _TableFilter; set => _TableFilter = value; }
        Languages _DefaultLanguage;
        public Languages DefaultLanguage { get => _DefaultLanguage; set => _DefaultLanguage = value; }
        IEnumerable<Languages> _SecondaryLanguages;
        public IEnumerable<Languages> SecondaryLanguages { get => _SecondaryLanguages; set => _SecondaryLanguages = value; }
        IEnumerable<Parameter> _Parameters;
        public IEnumerable<Parameter> Parameters { get => _Parameters; set => _Parameters = value; }
        Uri _DocumentationUrl;
        public Uri DocumentationUrl { get => _DocumentationUrl; set => _DocumentationUrl = value; }
        IDirectoryLocation _DocumentationLocation;
        public IDirectoryLocation DocumentationLocation { get => _DocumentationLocation; set => _DocumentationLocation = value; }
        ServerEndpoints _ServerEndpoints;

        public ServerEndpoints ServerEndpoints { get => _ServerEndpoints; set => _ServerEndpoints = value; }
        ConnectionMode _ConnectionMode;

        public ConnectionMode ConnectionMode { get => _ConnectionMode; set => _ConnectionMode = value; }
        IDataSource _CustomConnection;

        public IDataSource CustomConnection { get => _CustomConnection; set => _CustomConnection = value; }
        bool _MakeDirectConnection;

        public bool MakeDirectConnection { get => _MakeDirectConnection; set => _MakeDirectConnection = value; }
        bool _ApiEnabled;

        public bool ApiEnabled { get => _ApiEnabled; set => _ApiEnabled = value; }
        IApiResource _ApiResourceRoot;

        public IApiResource ApiResourceRoot { get => _ApiResourceRoot; set => _ApiResourceRoot = value; }
        IEnumerable<Routine> _Routines;
        public IEnumerable<Routine> Routines { get => _Routines; set => _Routines = value; }

        public void OnParametersUpdated(IEnumerable<Parameter> updatedParameters)
        {
        }
    }
}
