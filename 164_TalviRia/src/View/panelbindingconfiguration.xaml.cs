/*
 * Edits a binding configuration (name, location, catalogs location, host, authentication mode,
 * anonymous access, enabled flag, site type and users) in a dialog built from a
 * BindingConfiguration. The object is either passed in directly or read from a directory's config
 * file. Setting Location loads the users and site type from that location's binding properties and
 * keeps a serialized snapshot of the users. Switching to the Authorizations view once the panel is
 * loaded writes the authentication mode and users straight to the location. GuardarCambios
 * validates, takes the users from the tree view, runs the base save, then stores the properties
 * object for the current site type and the IsWebDirectory header.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using System;
using System.IO;
using System.Windows;

namespace TalviRia.View
{
    public partial class PanelBindingConfiguration
    {
        #region Properties

        private PanelBindingConfigurationViews _SelectedView = PanelBindingConfigurationViews.General;
        /// <summary>
        /// Before the panel is loaded, assignments only set the field, so the initial binding never
        /// writes. Later, moving to Authorizations first writes the authentication mode and then
        /// the users.
        /// </summary>
        public PanelBindingConfigurationViews SelectedView
        {
            get { return _SelectedView; }
            set {
                if (IsLoaded && value == PanelBindingConfigurationViews.Authorizations)
                {
                    SaveAutenticationMode();
                    SaveUsers();
                }
                _SelectedView = value; }
        }

        private string _Name = null;
        [ModelProperty()]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Serialized form of Users as last loaded or written; SaveUsers compares against it so
        /// unchanged users are not written again.
        /// </summary>
        private string SavedUsers;
        private IDirectoryLocation _Location = null;
        [ModelProperty()]
        public IDirectoryLocation Location
        {
            get { return _Location; }
            set {
                _Location = value;
                // A null location clears the users and their snapshot but leaves SiteType
                // unchanged.
                if (value == null)
                {
                    Users = null;
                    SavedUsers = null;
                }
                else
                {
                    // Users and SiteType come from the location's stored binding properties. The
                    // snapshot is taken from the same value, so a freshly loaded group counts as
                    // unchanged.
                    var props = value.BindingProperties();
                    Users = props.Users;
                    SiteType = props.Type;
                    SavedUsers = Users?.SydadexSerialize();
                }
            }
        }

        private IDirectoryLocation _CatalogsLocation = null;
        [ModelProperty()]
        public IDirectoryLocation CatalogsLocation
        {
            get { return _CatalogsLocation; }
            set { _CatalogsLocation = value; }
        }

        private string _StringHost;
        public string StringHost
        {
            get { return _StringHost; }
            set { _StringHost = value; }
        }

        [ModelProperty()]
        public HostString Host
        {
            get
            {
                // StringHost is converted with an explicit cast on every read; nothing is cached.
                return (HostString)StringHost;
            }
            set
            {
                // An empty host is stored as "*" rather than as an empty string.
                if (value.Host.IsNullOrEmpty())
                {
                    StringHost = "*";
                }
                else
                {
                    StringHost = (string)value;
                }
            }
        }

        private SydadexAuthenticationMode _AuthenticationMode = SydadexAuthenticationMode.Windows;
        [ModelProperty()]
        public SydadexAuthenticationMode AuthenticationMode
        {
            get { return _AuthenticationMode; }
            set { _AuthenticationMode = value; }
        }

        private bool _AllowAnonymousAccess = false;
        [ModelProperty()]
        public bool AllowAnonymousAccess
        {
            get { return _AllowAnonymousAccess; }
            set { _AllowAnonymousAccess = value; }
        }

        private bool _IsEnabled = true;
        [ModelProperty()]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { _IsEnabled = value; }
        }

        private SiteTypes _SiteType = SiteTypes.Site;
        public SiteTypes SiteType
        {
            get { return _SiteType; }
            set { _SiteType = value; }
        }

        private IUserGroup _Users = null;
        public IUserGroup Users
        {
            get { return _Users; }
            set { _Users = value; }
        }

        /// <summary>
        /// Picks one of the four pre-created property objects by SiteType. Any type other than
        /// Site, SydadexWeb or JsonApi falls through to BellaLinServerProperties.
        /// </summary>
        public IBindingProperties CurrentProperties
        {
            get{
                if (SiteType == SiteTypes.Site)
                {
                    return SiteProperties;
                }
                else if (SiteType == SiteTypes.SydadexWeb)
                {
                    return SydadexWebSiteProperties;
                }
                else if (SiteType == SiteTypes.JsonApi)
                {
                    return JsonApiSiteProperties;
                }
                else
                {
                    return BellaLinServerProperties;
                }

            }
        }

        private SiteBindingProperties _SiteProperties = new SiteBindingProperties();
        public SiteBindingProperties SiteProperties
        {
            get { return _SiteProperties; }
        }

        private BellaLinServerProperties _BellaLinServerProperties = new BellaLinServerProperties();
        public BellaLinServerProperties BellaLinServerProperties
        {
            get { return _BellaLinServerProperties; }
        }

        private SydadexWebSiteProperties _SydadexWebSiteProperties = new SydadexWebSiteProperties();
        public SydadexWebSiteProperties SydadexWebSiteProperties
        {
            get { return _SydadexWebSiteProperties; }
        }

        private JsonApiSiteProperties _JsonApiSiteProperties = new JsonApiSiteProperties();
        public JsonApiSiteProperties JsonApiSiteProperties
        {
            get { return _JsonApiSiteProperties; }
        }

        /// <summary>
        /// Every read copies the current Location, CatalogsLocation and AuthenticationMode into the
        /// same instance, so a holder of an earlier reference sees the values from the latest read.
        /// </summary>
        private BindingConfiguration _CurrentBinding = new BindingConfiguration();
        public BindingConfiguration CurrentBinding
        {
            get
            {
                _CurrentBinding.Location = Location;
                _CurrentBinding.CatalogsLocation = CatalogsLocation;
                _CurrentBinding.AuthenticationMode = AuthenticationMode;
                return _CurrentBinding;
            }
        }

        /// <summary>
        /// The configuration given to the constructor; SaveAutenticationMode compares against it
        /// and updates it.
        /// </summary>
        private readonly BindingConfiguration _Binding;
        public BindingConfiguration Binding
        {
            get { return _Binding; }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Uses the config file in the directory when it exists, otherwise a new configuration.
        /// Location is assigned after the chained constructor has run, so the users and site type
        /// are loaded after the view model is set.
        /// </summary>
        private PanelBindingConfiguration(DirectoryInfo dir, bool isNewSite) : this(dir.ConfigFile().ExistsNow() ? dir.ConfigFile().ReadObject<BindingConfiguration>() : new BindingConfiguration(), isNewSite)
        {
            Location = dir.ToLocation();
        }

        private PanelBindingConfiguration(BindingConfiguration binding, bool isNewSite)
            : base(ValmeZo.Language.Literals.SiteProperties)
        {
            // The command can run only while a Location is set; it opens the properties dialog.
            _EditPropertiesCommand = new Comando(new Action<object>((a) => EditProperties()), new Predicate<object>((a) => Location != null));

            // This call is required by the designer.
            InitializeComponent();

            this._Binding = binding;
            StartSize = new Size(500, 550);

            EstablecerViewModel(binding, false);
        }
        #endregion
        #region EditProperties
        private Comando _EditPropertiesCommand;
        public Comando EditPropertiesCommand
        {
            get { return _EditPropertiesCommand; }
        }
        private void EditProperties()
        {
            // Opens the editor on the object CurrentProperties picks for the current SiteType.
            PanelBindingProperties.Show(CurrentProperties);
        }
        #endregion
        #region SaveAutenticationMode

        /// <summary>
        /// Writes only when the mode differs from the stored binding and a Location is set.
        /// </summary>
        private void SaveAutenticationMode()
        {
            // Writes nothing without a location or when the mode equals the stored one. Binding is
            // updated first, so a later call with the same mode is skipped.
            if (Location != null && AuthenticationMode != Binding.AuthenticationMode)
            {
                Binding.AuthenticationMode = AuthenticationMode;
                Location.ConfigFile().WriteHeaderProperty("AuthenticationMode", AuthenticationMode);
            }
        }
        #endregion
        #region SaveGroup

        private void SaveUsers()
        {

            // Compares serialized forms rather than references, so a group with the same content
            // is not rewritten. Unlike the authentication mode, the users go to the location
            // itself, not to its config file.
            var userString = Users?.SydadexSerialize();
            if (!SavedUsers.EsEquivalente(userString))
            {
                Location.WriteHeaderProperty("Users", Users);
                // Refreshes the snapshot so another switch to Authorizations without changes
                // writes nothing.
                SavedUsers = userString;
            };

        }
        #endregion
        #region GuardarCambios

        /// <summary>
        /// Checks run in order: name, then location, then host format, and the first failure shows
        /// a message and returns false. For example, a host of "myhost:8080" is rejected because of
        /// the colon, while an empty host skips the format check.
        /// </summary>
        public override bool GuardarCambios()
        {
            if (Name.IsNullOrEmpty())
            {
                UserInteraction.Box(ValmeZo.Language.Literals.TheNameMustBeSpecified);
                return false;
            }
            else if (Location == null)
            {
                UserInteraction.Box(ValmeZo.Language.Literals.TheLocationToWhichTheLinkPointsMustBeSpecified);
                return false;
            }
            else if (Host.Host.IsNotNullOrEmpty() && Host.Host.ContainsAny(new string[] { " ", ":", "/" }))
            {
                UserInteraction.Box(ValmeZo.Language.Literals.TheHostHasNoAValidFormatTheSpacesAndCharactersColonBarAreNotAllowed);
                return false;
            }
            // Guardar usuarios
            Users = treeViewUsers.NodoPadre?.Cast<NodeRootGroup>()?.RootGroup;

            // Type-specific properties are written only after the base save succeeds.
            if (base.GuardarCambios())
            {
                var properties = CurrentProperties;
                // The chosen properties object takes the users before it is stored, so the stored
                // copy matches the tree.
                properties.Users = Users;

                // Each branch casts to the class that CurrentProperties returns for the same
                // SiteType.
                if (SiteType == SiteTypes.Site)
                {
                    Location.SaveObject((SiteBindingProperties)properties);
                }
                else if (SiteType == SiteTypes.SydadexWeb)
                {
                    Location.SaveObject((SydadexWebSiteProperties)properties);
                }
                else if (SiteType == SiteTypes.JsonApi)
                {
                    Location.SaveObject((JsonApiSiteProperties)properties);
                }
                else
                {
                    Location.SaveObject((BellaLinServerProperties)properties);
                }

                // IsWebDirectory is true only for SiteTypes.Site; every other type writes false.
                Location.ConfigFile().WriteHeaderProperty("IsWebDirectory", SiteType == SiteTypes.Site);

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region Mostrar
        /// <summary>
        /// Returns whatever MostrarVentana reports for the dialog.
        /// </summary>
        public static bool Show(BindingConfiguration binding, bool isNewSite)
        {
            return VentanaBase.MostrarVentana(new PanelBindingConfiguration(binding, isNewSite));
        }
        #endregion
    }
}
