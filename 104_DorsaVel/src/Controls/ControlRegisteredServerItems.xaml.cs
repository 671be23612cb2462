/*
 * A WPF user control that shows the catalogs or reports of a registered server, picked by
 * ItemKind, and keeps its lists in step with that server. Setting Server moves the Updated
 * subscription from the old server to the new one, may start a refresh, rebuilds CatalogsList and
 * ReportsList, and loads DisplayMode from the server's saved setting. Changing DisplayMode by the
 * user writes it back to the server and saves the common configuration, while
 * IsUpdatingServerProperties stops that write-back when the value comes from the server.
 * SelectedItem and the tree's node selection are mirrored in both directions, and refreshes and
 * deletes go through the commands built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;

namespace DorsaVel.Controls;


public partial class ControlRegisteredServerItems: UserControl, IUpdateRegisteredServerControl
{

    /// <summary>
    /// True only while DisplayModeFromRegisteredServer copies the server's mode into DisplayMode,
    /// so OnDisplayModePropertyChanged does not save that same value back.
    /// </summary>
    bool IsUpdatingServerProperties;

    public ControlRegisteredServerItems()
    {
        // Becoming visible may start a pending refresh, because NeedToBeUpdated is false while the
        // control is hidden.
        IsVisibleChanged += (a, e) => OnIsVisibleChanged();
        Loaded += (a, e) =>
        {
            if (Server is not null)
            {
                // Unloaded removes the handler, so Loaded must add it again; removing it first
                // keeps a single subscription when OnRegisteredServerChanged already added it.
                Server.Updated -= UpdateFiles;
                Server.Updated += UpdateFiles;
                UpdateFiles();
            }
        };
        Unloaded += (a, e) =>
        {
            if (Server is not null)
                Server.Updated -= UpdateFiles;
        };
        // The commands exist before InitializeComponent runs, so they are already set when the
        // markup is loaded.
        _OpenCommand = new Comando(a => RaiseOpen((IFileDefinition)a));
        _DeleteItemCommand = new Comando(a => DeleteItem((ServerFileDefinition)a), a => IsDeleteEnabled((ServerFileDefinition)a));
        UpdateCommand = new Comando(a => UpdateServerFiles(), a => IsUpdateEnabled());
        InitializeComponent();
    }

    public static readonly DependencyProperty ServidorRegistradoProperty = DependencyProperty.Register(
        "RegisteredServer",
        typeof(RegisteredServer),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata((a, e) => OnRegisteredServerPropertyChanged((ControlRegisteredServerItems)a, e)));

    public RegisteredServer Server
    {
        get => (RegisteredServer)GetValue(ServidorRegistradoProperty);
        set => SetValue(ServidorRegistradoProperty, value);
    }

    /// <summary>
    /// The servers the user picks from; the first one is shown until another is picked.
    /// </summary>
    public IEnumerable<RegisteredServer> ServerItems
    {
        get => (IEnumerable<RegisteredServer>)GetValue(ServerItemsProperty);
        set => SetValue(ServerItemsProperty, value);
    }
    public static readonly DependencyProperty ServerItemsProperty = DependencyProperty.Register(
        nameof(ServerItems),
        typeof(IEnumerable<RegisteredServer>),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata((a, e) => ((ControlRegisteredServerItems)a).OnServerItemsChanged()));

    /// <summary>
    /// Keeps Server inside ServerItems: if Server is null or not in the new items, the first item
    /// is picked; with null or empty items Server becomes null. Example: Server A with new items
    /// [B, C] gives B, while [C, A] keeps A.
    /// </summary>
    private void OnServerItemsChanged()
    {
        if (Server is null || ServerItems?.Contains(Server) != true)
            Server = ServerItems?.FirstOrDefault();
    }

    /// <summary>
    /// Run by the control's button that manages the registered servers.
    /// </summary>
    public ICommand CommandAdministrar
    {
        get => (ICommand)GetValue(CommandAdministrarProperty);
        set => SetValue(CommandAdministrarProperty, value);
    }
    public static readonly DependencyProperty CommandAdministrarProperty = DependencyProperty.Register(
        nameof(CommandAdministrar),
        typeof(ICommand),
        typeof(ControlRegisteredServerItems));

    /// <summary>
    /// Run by the control's open button on the selected item (a double click raises Open).
    /// </summary>
    public ICommand CommandOpen
    {
        get => (ICommand)GetValue(CommandOpenProperty);
        set => SetValue(CommandOpenProperty, value);
    }
    public static readonly DependencyProperty CommandOpenProperty = DependencyProperty.Register(
        nameof(CommandOpen),
        typeof(ICommand),
        typeof(ControlRegisteredServerItems));

    private static void OnRegisteredServerPropertyChanged(ControlRegisteredServerItems csdi, DependencyPropertyChangedEventArgs e)
    {
        csdi.OnRegisteredServerChanged(e);
    }
    /// <summary>
    /// The order matters: the old server is unhooked first, and a refresh may be started before the
    /// new server is hooked, then the lists, display mode and update command state follow for the
    /// new value, null included.
    /// </summary>
    private void OnRegisteredServerChanged(DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is not null)
            ((RegisteredServer)e.OldValue).Updated -= UpdateFiles;
        if (e.NewValue is not null)
        {
            UpdateCurrenServerIfNeeded();
            ((RegisteredServer)e.NewValue).Updated += UpdateFiles;
        }
        UpdateFiles();
        DisplayModeFromRegisteredServer();
        UpdateCommand.RaiseCanExecuteChanged();
    }


    private void UpdateFiles(object sender, EventArgs e) => UpdateFiles();

    /// <summary>
    /// An empty or null GuidFilter shows every definition; otherwise only the one whose Guid equals
    /// the filter is shown.
    /// </summary>
    public bool ShowFileDefinition(IFileDefinition def) =>
        GuidFilter.IsNullOrEmpty() || def.Guid == GuidFilter;

    /// <summary>
    /// The lists are deferred LINQ queries, so filtering and RegisteredServerListItem creation
    /// happen each time a list is enumerated, and a new item object is built on each pass. With no
    /// server, all four properties are cleared.
    /// </summary>
    private void UpdateFiles()
    {
        if (Server is not null)
        {
            ServerCatalogs = Server.Catalogs;
            ServerReports = Server.Reports;
            CatalogsList = Server.Catalogs?.AllCatalogs().EmptyIfNull().Where(cat => ShowFileDefinition(cat)).Select(cat => new RegisteredServerListItem((ServerFileDefinition)cat));
            ReportsList = Server.Reports?.AllReports().EmptyIfNull().Where(rep => ShowFileDefinition(rep)).Select(rep => new RegisteredServerListItem((ServerFileDefinition)rep));
        }
        else
        {
            ServerCatalogs = null;
            ServerReports = null;
            CatalogsList = null;
            ReportsList = null;
        }
    }

    /// <summary>
    /// Reads the server's saved mode for the current ItemKind; a Catalog kind uses the catalogs
    /// setting, and any other kind uses the reports setting.
    /// </summary>
    private void DisplayModeFromRegisteredServer()
    {
        if (Server is not null && AllowChangeDisplayMode)
        {
            IsUpdatingServerProperties = true;
            if (ItemKind == RegisteredServerItemKind.Catalog)
                DisplayMode = Server.DisplayModeCatalogs;
            else
                DisplayMode = Server.DisplayModeReports;
            IsUpdatingServerProperties = false;
        }
    }

    public RegisteredServerItemKind ItemKind
    {
        get => (RegisteredServerItemKind)GetValue(ItemKindProperty);
        set => SetValue(ItemKindProperty, value);
    }
    public static readonly DependencyProperty ItemKindProperty = DependencyProperty.Register(
        "ItemKind",
        typeof(RegisteredServerItemKind),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata((a, e) => OnItemKindPropertyChanged((ControlRegisteredServerItems)a, e)));

    private static void OnItemKindPropertyChanged(ControlRegisteredServerItems csdi, DependencyPropertyChangedEventArgs e)
    {
        csdi.DisplayModeFromRegisteredServer();
    }

    /// <summary>
    /// Defaults to true; when false, DisplayMode is neither loaded from nor saved to the server.
    /// </summary>
    public static DependencyProperty AllowChangeDisplayModeProperty = DependencyProperty.Register(
        "AllowChangeDisplayMode",
        typeof(bool),
        typeof(ControlRegisteredServerItems),
         new FrameworkPropertyMetadata(true));
    public bool AllowChangeDisplayMode
    {
        get => (bool)GetValue(AllowChangeDisplayModeProperty);
        set => SetValue(AllowChangeDisplayModeProperty, value);
    }

    public ServerFilesDisplayMode DisplayMode
    {
        get => (ServerFilesDisplayMode)GetValue(DisplayModeProperty);
        set => SetValue(DisplayModeProperty, value);
    }
    public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
        "DisplayMode",
        typeof(ServerFilesDisplayMode),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(default(ServerFilesDisplayMode), (a,e) => OnDisplayModePropertyChanged((ControlRegisteredServerItems)a, e)));

    /// <summary>
    /// A WPF change callback only fires when the value really changes, so a save happens only for a
    /// different mode set outside DisplayModeFromRegisteredServer. The mode goes to the catalogs or
    /// reports setting by ItemKind, and then the whole common configuration is saved.
    /// </summary>
    private static void OnDisplayModePropertyChanged(ControlRegisteredServerItems csdi, DependencyPropertyChangedEventArgs e)
    {
        if (!csdi.IsUpdatingServerProperties && csdi.Server is not null && csdi.AllowChangeDisplayMode)
        {
            if (csdi.ItemKind == RegisteredServerItemKind.Catalog)
                csdi.Server.DisplayModeCatalogs = csdi.DisplayMode;
            else
                csdi.Server.DisplayModeReports = csdi.DisplayMode;
            Config.Common.Save();
        }
    }

    public bool ShowReadOnlyMark
    {
        get => (bool)GetValue(ShowReadOnlyMarkProperty);
        set => SetValue(ShowReadOnlyMarkProperty, value);
    }
    public static readonly DependencyProperty ShowReadOnlyMarkProperty = DependencyProperty.Register(
        "ShowReadOnlyMark",
        typeof(bool),
        typeof(ControlRegisteredServerItems));
    /// <summary>
    /// Changing this rebuilds the lists through UpdateFiles, so the filter applies at once.
    /// </summary>
    public string GuidFilter
    {
        get => (string)GetValue(GuidFilterProperty);
        set => SetValue(GuidFilterProperty, value);
    }

    public static readonly DependencyProperty GuidFilterProperty = DependencyProperty.Register(
        "GuidFilter",
        typeof(string),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata((a, e) => OnGuidFilterPropertyChanged((ControlRegisteredServerItems)a, e)));

    private static void OnGuidFilterPropertyChanged(ControlRegisteredServerItems crsi, DependencyPropertyChangedEventArgs e)
    {
        crsi.UpdateFiles();
    }

    private static readonly DependencyPropertyKey ServerCatalogsPropertyKey = DependencyProperty.RegisterReadOnly(
        "ServerCatalogs",
        typeof(CatalogDefinition),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty ServerCatalogsProperty = ServerCatalogsPropertyKey.DependencyProperty;

    public CatalogDefinition ServerCatalogs
    {
        get => (CatalogDefinition)GetValue(ServerCatalogsProperty);
        protected set => SetValue(ServerCatalogsPropertyKey, value);
    }

    private static readonly DependencyPropertyKey ServerReportsPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(ServerReports),
        typeof(ReportDefinition),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty ServerReportsProperty = ServerReportsPropertyKey.DependencyProperty;

    public ReportDefinition ServerReports
    {
        get => (ReportDefinition)GetValue(ServerReportsProperty);
        protected set => SetValue(ServerReportsPropertyKey, value);
    }

    private static readonly DependencyPropertyKey CatalogsListPropertyKey = DependencyProperty.RegisterReadOnly(
        "CatalogsList",
        typeof(IEnumerable<RegisteredServerListItem>),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty CatalogsListProperty = CatalogsListPropertyKey.DependencyProperty;

    public IEnumerable<RegisteredServerListItem> CatalogsList
    {
        get => (IEnumerable<RegisteredServerListItem>)GetValue(CatalogsListProperty);
        protected set => SetValue(CatalogsListPropertyKey, value);
    }

    private static readonly DependencyPropertyKey ReportsListPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(ReportsList),
        typeof(IEnumerable<RegisteredServerListItem>),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty ReportsListProperty = ReportsListPropertyKey.DependencyProperty;

    public IEnumerable<RegisteredServerListItem> ReportsList
    {
        get => (IEnumerable<RegisteredServerListItem>)GetValue(ReportsListProperty);
        protected set => SetValue(ReportsListPropertyKey, value);
    }


    public class RegisteredServerListItem
    {
        public string Name { get => _Name; }
        public string NameWithoutOrderString { get => _NameWithoutOrderString; }
        public string RelativePath { get => _RelativePath; }
        public ServerFileDefinition FileDefinition { get => _FileDefinition; }
        private string _Name;
        private string _NameWithoutOrderString;
        private string _RelativePath;
        private ServerFileDefinition _FileDefinition;

        /// <summary>
        /// When the file has no name, the location's file name without extension is used for both
        /// names. RelativePath joins the parent's FullPath segments with NameWithoutOrderString:
        /// parent "Sales/Monthly" and name "Summary" give "Sales/Monthly/Summary", while a missing
        /// or empty parent path gives just "Summary".
        /// </summary>
        public RegisteredServerListItem(ServerFileDefinition file)
        {
            _FileDefinition = file;
            if (file.Name.IsNullOrEmpty())
            {
                _Name = file.Location.FileNameWithoutExtension();
                _NameWithoutOrderString = Name;
            }
            else
            {
                _Name = file.Name;
                _NameWithoutOrderString = file.NameWithoutOrderString;
            }
            string[] path = (file.Parent is null || file.Parent.FullPath.IsNullOrEmpty()) ? [] : file.Parent.FullPath.Split('/');
            _RelativePath = string.Join("/", path.Concat([NameWithoutOrderString]));
        }
    }

    private static readonly DependencyPropertyKey IsUpdatingPropertyKey = DependencyProperty.RegisterReadOnly(
        "IsUpdating",
        typeof(bool),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty IsUpdatingProperty = IsUpdatingPropertyKey.DependencyProperty;

    /// <summary>
    /// Set only by UpdateServerFiles for the time a refresh is awaited; it also disables
    /// UpdateCommand through IsUpdateEnabled.
    /// </summary>
    public bool IsUpdating
    {
        get => (bool)GetValue(IsUpdatingProperty);
        protected set => SetValue(IsUpdatingPropertyKey, value);
    }

    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
        "SelectedItem",
        typeof(IFileDefinition),
        typeof(ControlRegisteredServerItems),
        new FrameworkPropertyMetadata(null, OnSelectedItemPropertyChanged));

    public IFileDefinition SelectedItem
    {
        get => (IFileDefinition)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>
    /// When the value was set from outside and differs from the tree's selected value, every node
    /// is marked selected or not by reference equality with its ServerItem. When the tree itself
    /// caused the change, the nodes are left alone. SelectionChanged is raised in both cases.
    /// </summary>
    private static void OnSelectedItemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        ControlRegisteredServerItems crsi = (ControlRegisteredServerItems)obj;
        if (crsi.TreeView != null && crsi.TreeView.SelectedValue != e.NewValue)
            foreach (NodoServerItemBase nodo in crsi.TreeView.TodosLosSubNodos<NodoServerItemBase>(true))
                nodo.IsSelected = e.NewValue == nodo.ServerItem;
        crsi.RaiseSelectionChanged();
    }

    /// <summary>
    /// Searches the visual tree on each access and takes the first TreeViewExtendido found, or null
    /// before the template is built.
    /// </summary>
    private TreeViewExtendido TreeView => this.VisualTreeDescendants<TreeViewExtendido>().FirstOrDefault();


    /// <summary>
    /// True only for a loaded, visible control with a server whose flag for the current kind is
    /// set; a kind other than Catalog or Report gives false.
    /// </summary>
    public bool NeedToBeUpdated =>
        IsLoaded && IsVisible && Server is not null &&
        ((ItemKind == RegisteredServerItemKind.Catalog && Server.NeedCatalogsToBeUpdated) || (ItemKind == RegisteredServerItemKind.Report && Server.NeedReportsToBeUpdated));

    private Comando _OpenCommand;
    public Comando OpenCommand => _OpenCommand;

    private Comando _DeleteItemCommand;
    public Comando DeleteItemCommand => _DeleteItemCommand;

    public delegate void SelectionChangedEventHandler(ControlRegisteredServerItems sender, EventArgs e);
    public event SelectionChangedEventHandler SelectionChanged;
    public delegate void OpenEventHandler(IFileDefinition serverItem);
    public event OpenEventHandler Open;

    private void RaiseSelectionChanged()
    {
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
    }

    /// <summary>
    /// The IsUpdating check stops a second refresh from starting while one is awaited. An exception
    /// is shown to the user and swallowed, so IsUpdating is always reset after the await.
    /// CanExecuteChanged is raised at both ends so bound buttons disable and then enable again.
    /// </summary>
    private async void UpdateServerFiles()
    {
        if (!IsUpdating)
        {
            IsUpdating = true;
            UpdateCommand.RaiseCanExecuteChanged();
            try
            {
                await Server.RefreshServerItemsAndSaveAsync(ItemKind);
            }
            catch (Exception exc)
            {
                UserInteraction.Box(Literals.CouldNotUpdateServerInformation, exc);
            }
            IsUpdating = false;
            UpdateCommand.RaiseCanExecuteChanged();
        }
    }

    private Comando _ActualizarServidorSeleccionadoCommand;

    public Comando UpdateCommand
    {
        get { return _ActualizarServidorSeleccionadoCommand; }
        set { _ActualizarServidorSeleccionadoCommand = value; }
    }

    /// <summary>
    /// Also false while a refresh is running, so the command cannot overlap itself.
    /// </summary>
    bool IsUpdateEnabled() => Server is not null && !IsUpdating;

    /// <summary>
    /// Runs UpdateCommand directly, so it follows the same IsUpdating guard as a user-started
    /// refresh.
    /// </summary>
    private void UpdateCurrenServerIfNeeded()
    {
        if (NeedToBeUpdated)
            UpdateCommand.Execute();
    }

    /// <summary>
    /// Copies the tree's selected value into SelectedItem; OnSelectedItemPropertyChanged then sees
    /// the values match and leaves the nodes as they are.
    /// </summary>
    private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        if (TreeView != null)
            SelectedItem = (IFileDefinition)TreeView.SelectedValue;
    }

    /// <summary>
    /// Opens whatever SelectedItem holds, which may be null if nothing is selected.
    /// </summary>
    private void Contents_MouseDoubleClick(object sender, MouseButtonEventArgs e) =>
        RaiseOpen(SelectedItem);

    internal void RaiseOpen(IFileDefinition report)
        => Open?.Invoke(report);

    /// <summary>
    /// Deletes only after the user confirms. The server items for the current kind are then
    /// refreshed and saved synchronously before the success message, which shows the item's full
    /// path. Any failure in these steps is shown to the user and does not reach the caller.
    /// </summary>
    public void DeleteItem(ServerFileDefinition item)
    {
        try
        {
            if (UserInteraction.Question(string.Format(Literals.AskDeleteParameterBetweenQuotes, item.NameWithoutOrderString)))
            {
                item.Delete();
                Server.RefreshServerItemsAndSave(ItemKind);
                UserInteraction.Box(string.Format(Literals.ParameterBetweenQuotesDeletesSuccessfully, item.FullPath));
            }
        }
        catch (Exception exc)
        {
            UserInteraction.Box(exc);
        }
    }

    /// <summary>
    /// Deletion is offered only for report items that allow it; catalogs can never be deleted here.
    /// </summary>
    private bool IsDeleteEnabled(ServerFileDefinition item) => item is not null && ItemKind == RegisteredServerItemKind.Report && item.AllowDelete;

    private void OnIsVisibleChanged()
    {
        UpdateCurrenServerIfNeeded();
    }

    /// <summary>
    /// Queued at Render priority rather than run inside the Loaded handler, so the nodes present at
    /// that point are marked selected or not by reference equality with the current SelectedItem.
    /// </summary>
    private void TreeViewExtendido_Loaded(object sender, RoutedEventArgs e) => 
        this.Dispatcher.BeginInvoke(() =>
        {
            if (TreeView != null)
                foreach (NodoServerItemBase nodo in TreeView.TodosLosSubNodos<NodoServerItemBase>(true))
                    nodo.IsSelected = SelectedItem == nodo.ServerItem;
        }, System.Windows.Threading.DispatcherPriority.Render);
}
