using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Paneles;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// Picks a catalog: one of the recent ones or a catalog file; accepting loads it (Catalog)
    /// and puts it first among the recent ones. A cube file picked instead is read as the Cube.
    /// </summary>
    public class PanelSeleccionCatalogo : PanelBase
    {
        readonly ListBox Recientes = new ListBox();
        readonly TextBlock Ruta = new TextBlock { Margin = new Thickness(3), VerticalAlignment = VerticalAlignment.Center };

        public IReadableFileLocation SelectedCatalogLocation { get; private set; }
        public string CatalogGuid { get; private set; }
        public ICommonCatalog Catalog { get; private set; }
        public Cube Cube { get; private set; }

        /// <summary>
        /// The chosen catalog as a document names it.
        /// </summary>
        public CatalogDefinition CatalogDefinitionSeleccionado => SelectedCatalogLocation == null ? null
            : new CatalogDefinition { Location = SelectedCatalogLocation, Name = SelectedCatalogLocation.FileNameWithoutExtension(), Guid = CatalogGuid };

        public PanelSeleccionCatalogo() : base(Common.Language.Literals.Catalog)
        {
            Recientes.ItemsSource = RecentCatalog.Items();
            Recientes.SelectionChanged += (s, e) =>
            {
                if (Recientes.SelectedItem is RecentCatalog r) Seleccionar(r.Location, r.CatalogGuid);
            };
            var buscar = new Button { Content = "...", Margin = new Thickness(3), Command = new Comando(_ => Buscar()) };
            var barra = new DockPanel();
            DockPanel.SetDock(buscar, Dock.Right);
            barra.Children.Add(buscar);
            barra.Children.Add(Ruta);
            var panel = new DockPanel();
            DockPanel.SetDock(barra, Dock.Top);
            panel.Children.Add(barra);
            panel.Children.Add(Recientes);
            Content = panel;
            StartSize = new Size(500, 350);
        }

        /// <summary>
        /// Starts from the catalog a document uses (to pick it again or another).
        /// </summary>
        public PanelSeleccionCatalogo(IReadableFileLocation location, string catalogGuid) : this() => Seleccionar(location, catalogGuid);

        public PanelSeleccionCatalogo(CatalogDefinition definition, string catalogGuid)
            : this(definition?.Location == null ? null : definition.Location as IReadableFileLocation ?? new ReadableFileLocation(definition.Location.Localizator), catalogGuid) { }

        void Seleccionar(IReadableFileLocation location, string catalogGuid)
        {
            SelectedCatalogLocation = location;
            CatalogGuid = catalogGuid;
            Cube = null;
            Ruta.Text = location?.Localizator;
        }

        void Buscar()
        {
            var file = OpenFileDialog.SelectFile(new OpenFileDialogOptions { Extensions = new[] { FileExtensions.metadata, FileExtensions.cube } });
            if (file == null) return;
            Seleccionar(new ReadableFileLocation(file.FullName), null);
            if (file.Extension == "." + FileExtensions.cube) Cube = new Cube(new FileLocation(file));
        }

        public override bool GuardarCambios()
        {
            if (Cube != null) return base.GuardarCambios();
            if (SelectedCatalogLocation == null)
            {
                UserInteraction.Box(Common.Language.Literals.YouMustSelectACatalog);
                return false;
            }
            Catalog = SelectedCatalogLocation.ReadAllText().SydadexDeserialize<ICommonCatalog>();
            CatalogGuid = Catalog.Guid ?? CatalogGuid;
            RecentCatalog.UpdateRecentCatalog(SelectedCatalogLocation, CatalogGuid);
            return base.GuardarCambios();
        }
    }
}
