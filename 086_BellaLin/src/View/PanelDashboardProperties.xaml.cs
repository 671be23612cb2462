/*
 * Edits a dashboard's document properties, including the catalog, connection mode, encryption,
 * parameters, fonts and custom actions. Properties marked ModelProperty go through the
 * ViewModelClon built over the dashboard. Parameters, custom actions and font properties are
 * edited as cloned copies held by this panel. The dashboard therefore keeps its originals until
 * GuardarCambios assigns the edited copies back, which happens only when a catalog definition is
 * set. The catalog wizard and the password checkbox change the bound properties directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;
using DorsaVel.Reports;

namespace BellaLin.View;

public partial class PanelDashboardProperties : PanelBase
{

    public PanelDashboardPropertiesViews SelectedView { get; set; }

    [ModelProperty] public CatalogDefinition CatalogDefinition { get; set; }
    [ModelProperty] public ICommonCatalog Catalogo { get; set; }
    [ModelProperty] public ChartPalette DefaultChartPalete { get; set; }
    [ModelProperty] public bool AdmiteDataInput { get; set; }
    [ModelProperty] public bool IsReadOnly { get; set; }
    [ModelProperty] public string CatalogGuid { get; set; }
    [ModelProperty] public ConnectionMode ConnectionMode { get; set; }
    [ModelProperty] public IDataSource CustomConnection { get; set; }
    [ModelProperty] public bool ExecuteQueriesAutomatically { get; set; }
    [ModelProperty] public string EncryptionPassword { get; set; }
    public bool IsEncrypted
    {
        get
        {
            // Any non-null password, including an empty string, counts as encrypted.
            return EncryptionPassword != null;
        }
    }
    public IEnumerable<Report> Reports { get; set; }
    public ObservableCollection<Parameter> Parameters { get; set; }
    public FontProperties FontProperties { get; set; }
    public ObservableCollection<CustomDashboardAction> CustomActions { get; set; }

    private readonly Dashboard _Dashboard;

    public Dashboard Dashboard
    {
        get
        {
            return _Dashboard;
        }
    }

    public bool IsServerCatalog
    {
        get
        {
            // A null catalog gives false.
            return Catalogo?.ServerEndpoints != null;
        }
    }

    public string CatalogDisplayString
    {
        get
        {
            // Null parts format as empty text, so catalog name Ventas with no definition shows as
            // "Ventas ()".
            return string.Format("{0} ({1})", Catalogo?.Name, CatalogDefinition?.Localizator());
        }
    }

    public WindowContent WindowContent { get; }

    public PanelDashboardProperties(Dashboard i, WindowContent wc) : base(Literals.DocumentProperties, "document-properties")
    {

        AsistenteCatalogoCommand = new Comando(o => AsistenteCatalogo());

        WindowContent = wc;
        _Dashboard = i;
        InitializeComponent();

        // Clones are edited so that cancelling leaves the dashboard's lists untouched. EmptyIfNull
        // makes a missing list an empty collection.
        Parameters = new ObservableCollection<Parameter>(_Dashboard.Parameters.EmptyIfNull().SydadexClone());
        CustomActions = new ObservableCollection<CustomDashboardAction>(_Dashboard.CustomActions.EmptyIfNull().SydadexClone());

        // A missing font setting becomes a fresh FontProperties so the editor always has an object
        // to bind to.
        if (i.FontProperties == null)
        {
            FontProperties = new FontProperties();
        }
        else
        {
            FontProperties = (FontProperties)i.FontProperties.SydadexClone();
        }

        IsHeightSizable = false;
        AcceptIconVisible = false;

        ViewModelClon = new ViewModelClon<object>(i, this);
        DataContext = ViewModelClon;

    }

    public Comando AsistenteCatalogoCommand { get; set; }

    private void AsistenteCatalogo()
    {

        var Panel = new PanelSeleccionCatalogo(CatalogDefinition, CatalogGuid);

        // Catalog definition and catalog change together and only when the wizard is accepted;
        // otherwise both keep their previous values.
        if (VentanaBase.MostrarVentana(Panel))
        {
            CatalogDefinition = Panel.CatalogDefinitionSeleccionado;
            Catalogo = Panel.Catalog;
        }

    }

    public override bool GuardarCambios()
    {

        // A catalog definition is required; without one nothing is written back to the dashboard.
        if (CatalogDefinition == null)
        {
            UserInteraction.Box(Literals.TheCatalogPathCannotBeLeftBlank);
            return false;
        }
        else
        {
            Dashboard.Parameters = Parameters;
            // Empty font settings are stored as null, the reverse of the constructor, which
            // creates an empty FontProperties for null.
            if (FontProperties.IsEmpty())
            {
                Dashboard.FontProperties = null;
            }
            else
            {
                Dashboard.FontProperties = FontProperties;
            }
            // An empty action list is stored as null, matching EmptyIfNull on load.
            Dashboard.CustomActions = CustomActions.NullIfEmpty();
            return base.GuardarCambios();
        }

    }

    private void CheckBoxPassword_Click(object sender, RoutedEventArgs e)
    {
        // The checkbox acts as a toggle. With no password the user is asked for one, which is kept
        // only if accepted; with a password, removal needs confirmation. Either way IsEncrypted is
        // re-announced, because it is derived and does not raise its own change.
        if (EncryptionPassword == null)
        {
            var Password = PanelSetPassword.Show();
            if (Password.IsAccepted)
            {
                EncryptionPassword = Password.Value;
            }
        }
        else if (UserInteraction.Question(Literals.AskEnsureWantUnprotectTheDocument))
        {
            EncryptionPassword = null;
        }

        ((ViewModelClon<object>)ViewModelClon).NotifyPropertyChanged(nameof(IsEncrypted));
    }
}
