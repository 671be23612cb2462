/*
 * A view model for the main window that exposes server and machine configuration to bindings and
 * runs the window's commands. Most properties read and write straight through to Config.Server or
 * Config.Machine and raise change notifications so the view refreshes. A few local fields hold the
 * outcome of the last server check. The constructor builds the commands, copies the configured
 * bindings into an observable collection and turns on machine configuration. Save later writes
 * that collection back and saves both configurations. Install and log-database actions work
 * through dialogs and report failures as message boxes.
 */
using ValmeZo;
using ValmeZo.Language;

using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TalviRia.View
{
    /// <summary>
    /// Config.Server and Config.Machine are reached statically rather than through this instance,
    /// so the values behind most properties outlive the view model.
    /// </summary>
    public class MainWindowViewModel : Common.Model.NotifyPropertyChanged
    {
        #region SelectedView

        /// <summary>
        /// The setter raises a notification on every assignment, even when the value is unchanged.
        /// </summary>
        private MainWindowViews _SelectedView;
        public MainWindowViews SelectedView
        {
            get => _SelectedView;
            set
            {
                _SelectedView = value;
                RaisePropertyChanged();
            }
        }

        #endregion SelectedView

        #region Bindings

        /// <summary>
        /// This is a working copy assigned once in the constructor; it reaches
        /// Config.Server.Bindings only when Save runs. The setter raises no change notification.
        /// </summary>
        private ObservableCollection<BindingConfiguration> _Bindings;
        public ObservableCollection<BindingConfiguration> Bindings { get => _Bindings; set => _Bindings = value; }

        #endregion Bindings

        #region LogDataBase

        public IDataSource LogDataBase
        {
            get => Config.Server.LogDataBase;
            set
            {
                Config.Server.LogDataBase = value;
                // A data source chosen after the window has loaded also turns logging on. Values
                // pushed in while the window is still loading leave the stored IsLogEnabled flag
                // as it was.
                if (MainWindow.IsLoaded) { IsLogEnabled = true; }
                RaisePropertyChanged();
            }
        }

        #endregion LogDataBase

        #region IsLogEnabled

        public bool IsLogEnabled
        {
            get => Config.Server.IsLogEnabled;
            set
            {
                Config.Server.IsLogEnabled = value;
                RaisePropertyChanged();
            }
        }

        #endregion IsLogEnabled

        #region ServerName

        public string ServerName
        {
            get => Config.Server.ServerName;
            set
            {
                Config.Server.ServerName = value;
                RaisePropertyChanged();
            }
        }

        #endregion ServerName

        #region ServerAddress

        public Uri ServerAddress
        {
            get => Config.Server.ServerAddress;
            set
            {
                Config.Server.ServerAddress = value;
                RaisePropertyChanged();
                // ServerAddressString is notified too, because its getter formats this Uri
                // whenever it is not null.
                RaisePropertyChanged(nameof(ServerAddressString));
            }
        }

        #endregion ServerAddress

        #region ServerAddressString

        /// <summary>
        /// Used only to read IsLoaded, so setters can tell user edits after load from values
        /// applied during start-up.
        /// </summary>
        private readonly MainWindow MainWindow;

        /// <summary>
        /// Keeps the raw text the user typed; the getter returns it only while ServerAddress is
        /// null.
        /// </summary>
        private string _ServerAddressString;

        public string ServerAddressString
        {
            // While ServerAddress is null the typed text is echoed back, so the input stays in the
            // box. Once a Uri is held, its ToString form is shown instead, which may differ from
            // what was typed.
            get => ServerAddress is null
                ? _ServerAddressString
                : ServerAddress.ToString();
            set
            {
                // An edit clears the previous verified server, verification address and error
                // message before the new address is stored. This keeps a result from an old
                // address from appearing next to a new one.
                _ServerAddressString = value;
                VerifiedServer = null;
                VerificationAddress = null;
                ConnectionErrorMessage = null;
                // The parsed value goes through the ServerAddress setter, which writes
                // Config.Server and notifies both address properties.
                ServerAddress = value.TryToAbsoluteUri();
                RaisePropertyChanged();
            }
        }

        #endregion ServerAddressString

        #region ConfigurationDirectory

        public DirectoryInfo ConfigurationDirectory
        {
            get => Config.Machine.ConfigurationDirectory;
            set
            {
                Config.Machine.ConfigurationDirectory = value;
                RaisePropertyChanged();
            }
        }

        #endregion ConfigurationDirectory

        #region GoogleAuthKeys

        public GoogleAuthKeys GoogleAuthKeys
        {
            get => Config.Server.GoogleAuthKeys;
            set
            {
                Config.Server.GoogleAuthKeys = value;
                RaisePropertyChanged();
            }
        }

        #endregion GoogleAuthKeys

        #region InstallDirectory

        public DirectoryInfo InstallDirectory
        {
            get => Config.Server.InstallDirectory;
            set
            {
                Config.Server.InstallDirectory = value;
                // Choosing an empty directory after the window has loaded immediately installs the
                // latest server release into it. Null or non-empty folders, and values set during
                // load, are only stored. The install runs before the notifications below.
                if (MainWindow.IsLoaded && value != null && value.IsEmptyDirectory()) { InstallSydadexServer(UpdatesWeb.GetLastReleaseItem(SydadexProducts.SydadexServer.ProductReleaseName())); }
                RaisePropertyChanged();
                // InstalledVersion comes from Config.Server and raises nothing on its own, so it
                // is re-notified after the directory changes.
                RaisePropertyChanged(nameof(InstalledVersion));
                // The version-selection command is enabled only while InstallDirectory is not
                // null, so its CanExecute must be re-evaluated here.
                SelectSydadexServerVersionCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion InstallDirectory

        #region UseHttpsRedirection

        public bool UseHttpsRedirection
        {
            get => Config.Server.UseHttpsRedirection;
            set
            {
                Config.Server.UseHttpsRedirection = value;
                RaisePropertyChanged();
            }
        }

        #endregion UseHttpsRedirection

        #region InstalledVersion

        public string InstalledVersion => Config.Server.InstalledVersion;

        #endregion InstalledVersion

        #region UpdateFile

        /// <summary>
        /// Used as the success marker for an install: it is deleted before downloading and must
        /// exist afterwards.
        /// </summary>
        public FileInfo UpdateFile => Config.Server.UpdateFile;

        #endregion UpdateFile

        #region VerificationSucceeded

        private bool _VerificationSucceeded;

        public bool VerificationSucceeded
        {
            get => _VerificationSucceeded;
            set
            {
                _VerificationSucceeded = value;
                RaisePropertyChanged();
            }
        }

        #endregion VerificationSucceeded

        #region AccessError

        /// <summary>
        /// Holds the exception message from the last failed server check. It is cleared when a new
        /// check starts or the address text changes.
        /// </summary>
        private string _ConnectionErrorMessage;

        public string ConnectionErrorMessage
        {
            get => _ConnectionErrorMessage;
            set
            {
                _ConnectionErrorMessage = value;
                RaisePropertyChanged();
            }
        }

        #endregion AccessError

        #region VerificationAddress

        /// <summary>
        /// The config endpoint address built during the last check, exposed for binding.
        /// </summary>
        private Uri _VerificationAddress;

        public Uri VerificationAddress
        {
            get => _VerificationAddress;
            set
            {
                _VerificationAddress = value;
                RaisePropertyChanged();
            }
        }

        #endregion VerificationAddress

        #region VerifiedServer

        /// <summary>
        /// Null before any check, after an address edit, or when reading the endpoint failed or
        /// returned nothing.
        /// </summary>
        private ServerConfig _VerifiedServer;

        public ServerConfig VerifiedServer
        {
            get => _VerifiedServer;
            set
            {
                _VerifiedServer = value;
                RaisePropertyChanged();
            }
        }

        #endregion VerifiedServer

        #region Constructor

        /// <summary>
        /// The command lambdas run only on user action, so creating them before MainWindow is
        /// stored is harmless. Bindings is built from Config.Server.Bindings, or from an empty
        /// sequence when that is null.
        /// </summary>
        public MainWindowViewModel(MainWindow mw)
        {
            CheckServerStatusCommand = new(o => CheckServerStatus());
            // Selecting a version is allowed only once there is an install directory to unzip
            // into.
            _SelectSydadexServerVersionCommand = new(o => SelectSydadexServerVersion(), o => InstallDirectory is not null);
            CreateOrUpdateLogDatabaseCommand = new(o => CreateOrUpdateLogDatabase(LogDataBase));
            _EditGoogleAuthPropertiesCommand = new(o => EditGoogleAuthProperties());
            SaveCommand = new(o => Save());
            MainWindow = mw;
            Bindings = new ObservableCollection<BindingConfiguration>(Config.Server.Bindings.EmptyIfNull());
            Config.Machine.UseMachineConfiguration = true;
            ConfigurationDirectory = SydadexDirectories.ConfigurationDirectory;
        }

        #endregion Constructor

        #region CheckServerStatusCommand

        private Comando _CheckServerStatusCommand;

        public Comando CheckServerStatusCommand
        {
            get => _CheckServerStatusCommand;
            set => _CheckServerStatusCommand = value;
        }

        #endregion CheckServerStatusCommand

        #region SelectSydadexServerVersionCommand

        private Comando _SelectSydadexServerVersionCommand;

        public Comando SelectSydadexServerVersionCommand => _SelectSydadexServerVersionCommand;

        #endregion SelectSydadexServerVersionCommand

        #region OpenUrlCommand

        /// <summary>
        /// Casts its parameter to Uri, so the view must pass a Uri; any other non-null type throws
        /// InvalidCastException.
        /// </summary>
        private Comando _OpenUrlCommand = new(o => ((Uri)o).Start());

        public Comando OpenUrlCommand
        {
            get => _OpenUrlCommand;
            set => _OpenUrlCommand = value;
        }

        #endregion OpenUrlCommand

        #region CreateOrUpdateLogDatabaseCommand

        private Comando _CreateOrUpdateLogDatabaseCommand;

        public Comando CreateOrUpdateLogDatabaseCommand
        {
            get => _CreateOrUpdateLogDatabaseCommand;
            set => _CreateOrUpdateLogDatabaseCommand = value;
        }

        #endregion CreateOrUpdateLogDatabaseCommand

        #region EditGoogleAuthPropertiesCommand

        private Comando _EditGoogleAuthPropertiesCommand;

        public Comando EditGoogleAuthPropertiesCommand => _EditGoogleAuthPropertiesCommand;

        private void EditGoogleAuthProperties()
        {
            // FirstNotNull picks the current keys or, when none are set, a new empty instance, and
            // the panel edits the SydadexClone result. GoogleAuthKeys is reassigned only when the
            // panel returns true.
            GoogleAuthKeys KeysToEdit = new[] { GoogleAuthKeys, new GoogleAuthKeys() }.FirstNotNull().SydadexClone();
            if (PanelGoogleAuthKeys.Show(KeysToEdit))
            {
                GoogleAuthKeys = KeysToEdit;
            }
        }

        #endregion EditGoogleAuthPropertiesCommand

        #region SaveCommand

        private Comando _SaveCommand;

        public Comando SaveCommand
        {
            get => _SaveCommand;
            set => _SaveCommand = value;
        }

        #endregion SaveCommand

        #region CheckServerStatus

        /// <summary>
        /// Every result property is reset first, so the view never shows a previous outcome during
        /// or after the check.
        /// </summary>
        private void CheckServerStatus()
        {
            VerificationAddress = null;
            VerifiedServer = null;
            ConnectionErrorMessage = null;
            VerificationSucceeded = false;
            // A null ServerAddress shows a message and leaves all results in their reset state.
            if (CheckServerAddress())
            {
                VerificationAddress = ServerAddress.CombineUrl("config");
                try
                {
                    VerifiedServer = VerificationAddress.SydadexDeserialize<ServerConfig>();
                }
                catch (Exception ex)
                {
                    VerifiedServer = null;
                    ConnectionErrorMessage = ex.Message;
                }
                // Success means only that a ServerConfig was deserialized. A null result with no
                // exception also counts as failure, with no message.
                VerificationSucceeded = VerifiedServer is not null;
            }
        }

        #endregion CheckServerStatus

        #region SelectSydadexServerVersion

        private void SelectSydadexServerVersion()
        {
            // Lists the release history of the server product, lets the user pick one and installs
            // it. If the selection panel returns null, InstallSydadexServer does nothing.
            var History = UpdatesWeb.GetHistory(SydadexProducts.SydadexServer.ProductReleaseName());
            // The template is looked up in the theme dictionary under the ReleaseItem type key and
            // cast to DataTemplate below.
            object DataTemplateVersionesDeRelease = new ResourceDictionary { Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/UpdateReleaseItemTemplate.xaml") }[typeof(ReleaseItem)];
            var ReleaseSeleccionado = PanelSeleccionObjeto.SelectSingleResultOrDefaultSelected(new PanelSeleccionObjetoOptions<ReleaseItem>(History)
            {
                Title = Literals.SelectTheVersionToInstall,
                ShowFilter = false,
                StartSize = new Size(400, 250),
                ItemTemplate = (DataTemplate)DataTemplateVersionesDeRelease
            });
            InstallSydadexServer(ReleaseSeleccionado);
        }

        #endregion SelectSydadexServerVersion

        #region InstallSydadexServer

        /// <summary>
        /// A null release does nothing. After the user confirms, the release is downloaded and
        /// unzipped into InstallDirectory inside a wait window set to rethrow failures. The update
        /// file must exist afterwards for the install to count as successful.
        /// </summary>
        private void InstallSydadexServer(ReleaseItem release)
        {
            if (release is not null)
            {
                try
                {
                    if (UserInteraction.Question(new[] { string.Format(Literals.AskEnsureWantUpdateSydadexServerToVersionParameter, release.Version)
                        , Literals.EnsureTheIisServerIsStoppedAtThisTime }))
                    {
                        // Deleting the old file first means the existence check after unzipping
                        // can only pass if this install produced the file.
                        UpdateFile?.DeleteIfExists();
                        if (VentanaEspera.MostrarDialogo(new WaitWindowOptions()
                        {
                            Header = Literals.InstallingSydadexServer,
                            Action = () => release.Download().UnzipNugetTo(InstallDirectory),
                            ThrowExecutionExceptions = true
                        }))
                        {
                            // A missing file is thrown so it goes through the same cleanup and
                            // error box as a failed download.
                            if (!UpdateFile.IsNotNullAndExists()) { throw new SydadexException(string.Format(Literals.FileNotFoundParameter, UpdateFile)); }
                            RaisePropertyChanged(nameof(InstalledVersion));
                            UserInteraction.Box(string.Format(Literals.SydadexServerParameterHasBeenInstalledSuccessfully, release.SystemVersion()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure removes a partial update file and refreshes the version display
                    // before reporting the error.
                    UpdateFile?.DeleteIfExists();
                    RaisePropertyChanged(nameof(InstalledVersion));
                    UserInteraction.Box(Literals.ErrorInstallingSydadexServer, ex);
                }
            }
        }

        #endregion InstallSydadexServer

        #region CheckServerAddress

        private bool CheckServerAddress()
        {
            bool Result;
            if (ServerAddress is null)
            {
                UserInteraction.Box(Literals.TheSpecifiedServerUrlIsNotValid);
                Result = false;
            }
            else { Result = true; }
            return Result;
        }

        #endregion CheckServerAddress

        #region CreateOrUpdateLogDatabase

        /// <summary>
        /// Static and internal, it takes the data source as a parameter instead of reading
        /// LogDataBase. The connection is tested first, and an error is shown without touching the
        /// database. An outdated data model is reported and then deployed through an execution
        /// panel; an up-to-date one only shows its status.
        /// </summary>
        internal static void CreateOrUpdateLogDatabase(IDataSource logDataSource)
        {
            LogDatabase logbd = new(logDataSource);
            var connectionError = logDataSource.ConnectionError();
            if (connectionError.IsNotNullOrEmpty())
            {
                UserInteraction.Box(connectionError);
                return;
            }
            if (!logbd.IsDataModelUpdated)
            {
                UserInteraction.Box(new[] { logbd.Status, Literals.TheDatabaseWillThenBeUpdated }.JoinSpacedLines());
                EngineContext ctx = logDataSource.NewEngineContext();
                PanelEjecucion.ShowDialog(new DeployDatabaseAction(logbd), ctx);
            }
            else { UserInteraction.Box(logbd.Status); }
        }

        #endregion CreateOrUpdateLogDatabase

        #region Save

        private void Save()
        {
            // Edits to the Bindings collection reach the server configuration only here. The
            // machine configuration is saved before the server configuration.
            Config.Server.Bindings = Bindings;
            Config.Machine.Save();
            Config.Server.Save();
        }

        #endregion Save
    }
}
