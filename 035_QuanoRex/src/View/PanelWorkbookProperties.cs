/*
 * Shows and edits a workbook's QuanoRex configuration in a panel. The private constructor reads
 * the configuration from the workbook, puts its loads into an observable collection, and takes a
 * one-time list of the workbook's query tables. It then hands the configuration to the base panel
 * as the view model. One command opens the selected query's editor. The other writes the current
 * configuration as XML to a temporary file and opens it. The static Show method is the only way to
 * build the panel, and GuardarCambios writes the configuration back to the workbook.
 */
namespace QuanoRex.View
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using QuanoRex.Model;
    using System.ComponentModel;
    using System.Xml;
    using ValmeZo;
    using Sydadex.Sql;
    using DorsaVel;
    using Excel = Microsoft.Office.Interop.Excel;

    public partial class PanelWorkbookProperties : DorsaVel.Paneles.PanelBase
    {
        /// <summary>
        /// Wraps one Excel list object so the query list can show it; it holds only the reference
        /// given to the constructor.
        /// </summary>
        public class ListObjectViewModel : ValmeZo.Model.NotifyPropertyChanged
        {
            private Excel.ListObject _ListObject;

            public string DisplayName
            {
                get
                {
                    // Built on every read and never cached. For a table named Sales this yields
                    // "Sales (" followed by the address from FullAddressWithoutWorkbookName and
                    // ")".
                    return string.Format("{0} ({1})", ListObject.DisplayName, ExtensionesDeListObject.FullAddressWithoutWorkbookName(ListObject));
                }
            }

            public Excel.ListObject ListObject
            {
                get
                {
                    return _ListObject;
                }
            }

            public ListObjectViewModel(Excel.ListObject lo)
            {
                _ListObject = lo;
            }
        }

        private ValmeZo.IReadableFileLocation _DefaultCatalog;
        private Sydadex.Sql.IDataSource _DefaultDataSource;
        private bool _ShowLoadsButton;

        private PanelWorkbookPropertiesViews _SelectedView;
        private IEnumerable<ListObjectViewModel> _Queries;
        private Excel.Workbook _Workbook;
        private QuanoRexConfiguration _Configuration;

        public PanelWorkbookPropertiesViews SelectedView
        {
            get
            {
                return _SelectedView;
            }
            set
            {
                _SelectedView = value;
            }
        }

        public IEnumerable<ListObjectViewModel> Queries
        {
            get
            {
                return _Queries;
            }
        }

        [ModelProperty]
        public ValmeZo.IReadableFileLocation DefaultCatalog
        {
            get
            {
                return _DefaultCatalog;
            }
            set
            {
                _DefaultCatalog = value;
            }
        }

        [ModelProperty]
        public Sydadex.Sql.IDataSource DefaultDataSource
        {
            get
            {
                return _DefaultDataSource;
            }
            set
            {
                _DefaultDataSource = value;
            }
        }

        [ModelProperty]
        public bool ShowLoadsButton
        {
            get
            {
                return _ShowLoadsButton;
            }
            set
            {
                _ShowLoadsButton = value;
            }
        }

        public Excel.Workbook Workbook
        {
            get
            {
                return _Workbook;
            }
        }

        public QuanoRexConfiguration Configuration
        {
            get
            {
                return _Configuration;
            }
        }

        private PanelWorkbookProperties(Excel.Workbook wb) : base(ValmeZo.Language.Literals.WorkbookProperties)
        {
            _ShowXmlCommand = new Comando(a => ShowXml());
            _EditQueryCommand = new Comando(a => EditQuery());

            InitializeComponent();
            _Workbook = wb;

            _Configuration = wb.ExcelConfiguration();
            // Replaces Loads with an ObservableCollection copied from the current sequence after
            // EmptyIfNull, so controls bound to it are told about added and removed loads.
            Configuration.Loads = new ObservableCollection<Load>(Configuration.Loads.EmptyIfNull());

            // Only list objects that pass EsSydadexConsulta are offered for editing. ToList takes
            // the snapshot once, so tables added or removed while the panel is open do not appear.
            _Queries = (from ro in wb.ListObjects() where ro.EsSydadexConsulta() select new ListObjectViewModel(ro)).ToList();

            // Binds the same configuration object that ShowXml and GuardarCambios later use, so
            // edits made in the panel reach both of them.
            EstablecerViewModel(Configuration, true);
            MostrarBtnCancelar = false;
        }

        private Comando _ShowXmlCommand;
        public Comando ShowXmlCommand
        {
            get
            {
                return _ShowXmlCommand;
            }
        }

        private Comando _EditQueryCommand;
        public Comando EditQueryCommand
        {
            get
            {
                return _EditQueryCommand;
            }
        }

        private void EditQuery()
        {
            // SelectedItem is null when no row is selected, and then the method does nothing.
            ListObjectViewModel selected = (ListObjectViewModel)listViewQueries.SelectedItem;
            if (selected != null)
            {
                selected.ListObject.EditQuery();
                // DisplayName raises no change notification, so the list is re-read to show a name
                // or address that the edit may have changed.
                listViewQueries.Items.Refresh();
            }
        }

        private void ShowXml()
        {
            // Serializes the in-memory configuration, including edits not yet saved, not the copy
            // stored in the workbook.
            string str = Workbook.GenerateQuanoRexConfigurationCustomXml(Configuration);
            System.IO.FileInfo fi = ValmeZo.TempDirectory.GetTempFile(ValmeZo.FileExtensions.xml);
            fi.WriteText(str.ToString());
            // Opens the temporary .xml file with the program the system associates with that type.
            fi.Start();
        }

        public override bool GuardarCambios()
        {
            // Returns true only once the save call finishes; an exception from the save passes to
            // the caller.
            Workbook.SaveConfiguration(_Configuration);
            return true;
        }

        public static bool Show(Excel.Workbook wb)
        {
            // The constructor is private, so every panel comes from here, and the caller gets back
            // whatever MostrarVentana returns.
            return DorsaVel.Paneles.VentanaBase.MostrarVentana(new PanelWorkbookProperties(wb));
        }
    }
}
