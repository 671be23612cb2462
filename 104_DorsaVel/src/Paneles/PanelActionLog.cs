/*
 * Shows the log of one EngineAction, with commands to refresh the log tree, save the serialized
 * log messages to an HTML file, open a text log in a temporary HTML file and list the stack traces
 * of its exceptions. The constructor is private, so callers go through Show, which opens the panel
 * in a window.
 */
using System.Linq;
using System.Windows;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    public partial class PanelActionLog : PanelBase
    {
        private PanelActionLogViews _SelectedView;
        private Common.EngineAction _Action;

        public PanelActionLogViews SelectedView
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
        public Common.EngineAction Action
        {
            get
            {
                return _Action;
            }
            set
            {
                _Action = value;
            }
        }
        private PanelActionLog(Common.EngineAction action) : base(Common.Language.Literals.Log)
        {
            // The commands are created before InitializeComponent and before the DataContext is
            // set, so their properties are never null when the view reads them; ShowErrorCommand
            // uses ExistenErrores as its can-execute check.
            _ShowErrorCommand = new Comando(a => ShowError(), a => ExistenErrores());
            _UpdateCommand = new Comando(a => Actualizar());
            _SaveCommand = new Comando(a => Guardar());
            _ViewHtmlCommand = new Comando(a => ViewHtml());
            InitializeComponent();
            this.Action = action;
            StartSize = new Size(900, 500);
            DataContext = new Clon(this);
            AcceptIconVisible = false;
        }
        private Comando _ShowErrorCommand;
        public Comando ShowErrorCommand
        {
            get
            {
                return _ShowErrorCommand;
            }
        }
        private Comando _UpdateCommand;
        public Comando UpdateCommand
        {
            get
            {
                return _UpdateCommand;
            }
        }
        private Comando _SaveCommand;
        public Comando SaveCommand
        {
            get
            {
                return _SaveCommand;
            }
        }

        private void Guardar()
        {
            System.IO.FileInfo file;
            file = SaveFileDialog.SelectFile(new SaveFileDialogOptions
            {
                DefaultFileName = Action.ToString(),
                Extensions = new[] { Common.FileExtensions.html }
            });
            // A null result from the dialog means no file was chosen, and nothing is written.
            if (file != null)
            {
                file.WriteText(Action.AllLogMessages.SydadexSerialize());
            }
        }

        private void ShowError()
        {
            // The full stack traces are joined with three line breaks, so two exceptions give the
            // first trace, two empty lines, then the second trace.
            string separator = "\r\n\r\n\r\n";
            PanelTexto.Show(string.Join(separator, Action.AllExceptions().Select(ex => ex.FullStackTrace())), true);
        }

        private Comando _ViewHtmlCommand;
        public Comando ViewHtmlCommand
        {
            get
            {
                return _ViewHtmlCommand;
            }
        }

        private void ViewHtml()
        {
            System.IO.FileInfo file = Common.TempDirectory.GetTempFile(Common.FileExtensions.html);
            file.WriteText(Action.TextLog(Common.EngineContext.Default(), true));
            file.Start();
        }

        private void Actualizar()
        {
            // The refresh runs only when the tree has a parent node; with none, the command does
            // nothing.
            if (treeViewLogs.NodoPadre != null) treeViewLogs.NodoPadre.Actualizar();
        }

        public static void Show(Common.EngineAction action)
        {
            VentanaBase.MostrarVentana(new PanelActionLog(action));
        }

        private bool ExistenErrores()
        {
            // A missing action counts as having no errors.
            return Action != null && Action.AllExceptions().Count() > 0;
        }
    }
}
