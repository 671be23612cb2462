/*
 * Provides WPF user controls that edit the settings of four kinds of data source: a generic
 * connection string, a named saved connection, a SQL Server database and a SQL Server file. Each
 * constructor assigns DataSource before InitializeComponent, so DataContext is set to a
 * ViewModelClon built from that data source and the control before the XAML content loads. The
 * values being edited live in the [ModelProperty] properties of each control. TestConnection asks
 * the derived control's CopiaDataSource for a new data source built from those values and shows
 * the test result. NamedDatasourceControl also keeps the list of saved connections and writes it
 * back to ValmeZo.Config.Common after every add, edit or delete.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;
using DevExpress.Xpf.NavBar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DorsaVel.Controls
{
    #region BaseDataSourceControl

    public abstract class DataSourceBaseControl : UserControl
    {
        /// <summary>
        /// Defaults to false. In this code only the SQL Server control reads it, to disable its
        /// database selection command.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(DataSourceBaseControl), new PropertyMetadata(false));
        static DataSourceBaseControl()
        {
            FocusableProperty.OverrideMetadata(typeof(DataSourceBaseControl), new FrameworkPropertyMetadata(false)); // Evitar bucle cuando Command.IsEnable == true
        }

        public DataSourceBaseControl()
        {
        }

        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }

        private IDataSource _Datasource;
        public IDataSource DataSource
        {
            get { return _Datasource; }
            // Every assignment replaces DataContext with a new ViewModelClon, so bindings follow
            // the newest data source.
            set { _Datasource = value; DataContext = new ViewModelClon<IDataSource>(value, this); }
        }

        /// <summary>
        /// Returns null here; a derived control can override it to supply extra bar items.
        /// </summary>
        public virtual DevExpress.Xpf.Bars.BarLinkContainerItem Options => null;

        /// <summary>
        /// Must return a new data source built from the control's current field values, not the
        /// DataSource assigned in the constructor.
        /// </summary>
        protected abstract IDataSource CopiaDataSource();

        public void TestConnection()
        {
            // The test runs on a freshly built data source, so the assigned DataSource is not
            // touched by testing.
            UserInteraction.Box(CopiaDataSource().TestConnection());
        }
    }

    #endregion BaseDataSourceControl

    #region GenericSourceDatasourceControl

    public partial class GenericDatasourceControl : DataSourceBaseControl
    {
        public GenericDatasourceControl()
        {
            // Both ODBC administrator locations are read once, when the control is created.
            _Odbc32File = Files.OdbcAdministrator32;
            _Odbc64File = Files.OdbcAdministrator64;
            // The command parameter is the FileInfo to start, and the command can execute only
            // when that file is non-null and exists on disk.
            OpenOdbcAdministratorCommand = new Comando(new Action<object>(f => ((FileInfo)f).Start()), new Predicate<object>(f => (FileInfo)f != null && ((FileInfo)f).Exists));
            DataSource = new DatasourceGeneric();
            this.InitializeComponent();
        }

        private string _ConnectionString;

        [ModelProperty]
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                // A bare name gets a prefix, so "Sales" is stored as "dsn=Sales". Text that
                // already contains '=', such as "Driver=x;Server=y", is kept as it is, and null or
                // empty values are stored unchanged.
                if (value.IsNotNullOrEmpty() && !value.Contains("="))
                    value = "dsn=" + value;
                _ConnectionString = value;
            }
        }

        private FileInfo _Odbc32File;
        private FileInfo _Odbc64File;
        /// <summary>
        /// TrimStart removes only leading 'x' characters, so an architecture whose text is "x64" is
        /// shown as "64".
        /// </summary>
        public string CurrentArchitectureString => string.Format(DorsaVel.Language.Literals.CurrentlyRunningAParameterBitArchitecture, Device.RunningProcessorArchitecture.ToString().TrimStart('x'));
        public FileInfo Odbc32File { get => _Odbc32File; }
        public FileInfo Odbc64File { get => _Odbc64File; }
        private Comando _OpenOdbcAdministratorCommand;
        public Comando OpenOdbcAdministratorCommand { get => _OpenOdbcAdministratorCommand; set => _OpenOdbcAdministratorCommand = value; }

        protected override IDataSource CopiaDataSource()
        {
            // Only the connection string is carried into the new data source.
            return new DatasourceGeneric() { ConnectionString = ConnectionString };
        }
    }

    #endregion GenericSourceDatasourceControl

    #region NamedDatasourceControl

    public partial class NamedDatasourceControl : DataSourceBaseControl
    {
        public NamedDatasourceControl()
        {
            // Both commands take the data source to act on as their parameter and are disabled
            // when it is null.
            ModificarDataSourceCommand = new Comando(ds => ModificarDataSource((IDataSource)ds), ds => ds != null);
            EliminarDataSourceCommand = new Comando(ds => EliminarDataSource((IDataSource)ds), ds => ds != null);
            NuevoDataSourceCommand = new Comando(_ => NuevoDataSource());
            DataSource = new DatasourceNamed();
            // The list starts from the saved connections, or empty when none are stored.
            // SaveConnections writes it back later.
            _DataSources = new ObservableCollection<IDataSource>(ValmeZo.Config.Common.Connections.EmptyIfNull());
            this.InitializeComponent();
        }

        /// <summary>
        /// Has no default value, so it stays null until set. It is passed to PanelDataSource as the
        /// types the user may choose from.
        /// </summary>
        public static readonly DependencyProperty AvailableDatasourceTypesProperty = DependencyProperty.Register(nameof(AvailableDatasourceTypes), typeof(IEnumerable<Type>), typeof(NamedDatasourceControl));
        public IEnumerable<Type> AvailableDatasourceTypes
        {
            get { return (IEnumerable<Type>)GetValue(AvailableDatasourceTypesProperty); }
            set { SetValue(AvailableDatasourceTypesProperty, value); }
        }

        private string _DatasourceName;

        [ModelProperty]
        public string DatasourceName
        {
            get { return _DatasourceName; }
            set { _DatasourceName = value; }
        }

        private IDataSource _DataSourceSeleccionado;

        public IDataSource DataSourceSeleccionado
        {
            get { return _DataSourceSeleccionado; }
            set { _DataSourceSeleccionado = value; }
        }

        private ObservableCollection<IDataSource> _DataSources;
        public ObservableCollection<IDataSource> DataSources => _DataSources;
        private Comando _ModificarDataSourceCommand;

        public Comando ModificarDataSourceCommand
        {
            get { return _ModificarDataSourceCommand; }
            set { _ModificarDataSourceCommand = value; }
        }

        private Comando _EliminarDataSourceCommand;

        public Comando EliminarDataSourceCommand
        {
            get { return _EliminarDataSourceCommand; }
            set { _EliminarDataSourceCommand = value; }
        }

        public void ModificarDataSource(IDataSource ds)
        {
            // The panel opens in named mode with ds preselected. When it returns the same
            // instance, nothing is replaced or saved.
            IDataSource newDataSource = PanelDataSource.Select(new PanelDataSourceOptions() { DefaultValue = ds, AvailableDataSourceTypes = AvailableDatasourceTypes, IsNamedDataSource = true });
            if (newDataSource != ds)
            {
                // The index is read before Remove so that Insert puts the replacement back in the
                // same slot; an item at position 2 of 5 stays at position 2.
                int index = this.DataSources.IndexOf(ds);
                this.DataSources.Remove(ds);
                this.DataSources.Insert(index, newDataSource);
                SaveConnections();
            }
        }

        public void EliminarDataSource(IDataSource ds)
        {
            // The user must confirm a prompt that shows the connection's name; a refusal leaves
            // the list and the configuration unchanged.
            if (UserInteraction.Question(string.Format(DorsaVel.Language.Literals.AskWantDeleteConnectionParameterBetweenQuotes, ds.Name)))
            {
                DataSources.Remove(ds);
                SaveConnections();
            }
        }

        protected override IDataSource CopiaDataSource()
        {
            // Only the name is copied; the connection details themselves are looked up under that
            // name.
            return new DatasourceNamed() { DatasourceName = DatasourceName };
        }

        private Comando _NuevoDataSourceCommand;

        public Comando NuevoDataSourceCommand
        {
            get { return _NuevoDataSourceCommand; }
            set { _NuevoDataSourceCommand = value; }
        }

        public void NuevoDataSource()
        {
            IDataSource nuevoDataSource = PanelDataSource.Select(new PanelDataSourceOptions() { AvailableDataSourceTypes = AvailableDatasourceTypes, IsNamedDataSource = true });
            // A null result leaves both the list and the saved configuration unchanged.
            if (nuevoDataSource.IsNotNull())
            {
                DataSources.Add(nuevoDataSource);
                SaveConnections();
            }
        }

        /// <summary>
        /// Double-clicking a list item edits the data source bound to that item.
        /// </summary>
        private void OnItemDoubleClick(object sender, MouseButtonEventArgs e) => ModificarDataSource((IDataSource)((ListViewItem)sender).DataContext);

        private void SaveConnections()
        {
            // The observable collection itself is assigned to the configuration, and then the
            // configuration is persisted.
            ValmeZo.Config.Common.Connections = DataSources;
            ValmeZo.Config.Common.Save();
        }
    }

    #endregion NamedDatasourceControl

    #region SqlServerDataSourceControl

    public partial class SqlServerDatasourceControl : DataSourceBaseControl
    {
        public SqlServerDatasourceControl()
        {
            // Enabled only when the control is editable and a server name has been entered.
            _SelectDatabaseCommand = new Comando(_ => SelectDatabase(), _ => !IsReadOnly && Server.IsNotNullOrEmpty());
            DataSource = new DatasourceSqlServer();
            this.InitializeComponent();
        }

        private string _Server;

        [ModelProperty]
        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }

        private string _DatabaseName;

        [ModelProperty]
        public string DatabaseName
        {
            get { return _DatabaseName; }
            set { _DatabaseName = value; }
        }

        private bool _IntegratedSecurity;

        [ModelProperty]
        public bool IntegratedSecurity
        {
            get { return _IntegratedSecurity; }
            set
            {
                // Turning integrated security on clears the stored credentials. Turning it off
                // does not restore them, so they stay null until they are typed again.
                if (value)
                {
                    Username = null;
                    Password = null;
                }
                _IntegratedSecurity = value;
            }
        }

        private string _Username;

        [ModelProperty]
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        private string _Password;

        [ModelProperty]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        private Comando _SelectDatabaseCommand;
        public Comando SelectDatabaseCommand => _SelectDatabaseCommand;

        private void SelectDatabase()
        {
            try
            {
                // The temporary source carries only the server and the credentials. It is used to
                // list databases, and the current DatabaseName is passed in as the preselected
                // entry.
                DatasourceSqlServer sqls = new DatasourceSqlServer() { Server = Server, Username = Username, Password = Password };
                DatabaseName = PanelSelectDatabase.Show(sqls, DatabaseName);
            }
            catch (Exception exc)
            {
                // Any failure, such as an unreachable server, is shown to the user instead of
                // being rethrown.
                UserInteraction.Box(exc);
            }
        }

        protected override IDataSource CopiaDataSource()
        {
            // IntegratedSecurity itself is not copied. When it is on, the setter has already set
            // the credentials to null, and those null values go into the copy.
            return new DatasourceSqlServer() { Server = Server, DatabaseName = DatabaseName, Username = Username, Password = Password };
        }
    }

    #endregion SqlServerDataSourceControl

    #region SqlServerFileDatasourceControl

    public partial class SqlServerFileDatasourceControl : DataSourceBaseControl
    {
        public SqlServerFileDatasourceControl()
        {
            // Assigned before InitializeComponent, as in the other controls.
            DataSource = new DatasourceSqlServerFile();
            this.InitializeComponent();
        }

        private string _Attach;

        [ModelProperty]
        public string Attach
        {
            get { return _Attach; }
            set { _Attach = value; }
        }

        private string _DatabaseName;

        [ModelProperty]
        public string DatabaseName
        {
            get { return _DatabaseName; }
            set { _DatabaseName = value; }
        }

        private string _Server;

        [ModelProperty]
        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }

        private string _Download;

        [ModelProperty]
        public string Download
        {
            get { return _Download; }
            set { _Download = value; }
        }

        private string _DownloadDirectory;

        [ModelProperty]
        public string DownloadDirectory
        {
            get { return _DownloadDirectory; }
            set { _DownloadDirectory = value; }
        }

        protected override IDataSource CopiaDataSource()
        {
            // All five edited fields are copied into the new data source.
            return new DatasourceSqlServerFile() { Attach = Attach, DatabaseName = DatabaseName, Server = Server, Download = Download, DownloadDirectory = DownloadDirectory };
        }
    }

    #endregion SqlServerFileDatasourceControl
}
