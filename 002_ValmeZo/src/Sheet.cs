using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A sheet of a report: its panels, laid out as Layout says, and how a selection in one panel
    /// filters the others (PropagationMode).
    /// </summary>
    [SDL("SHEET")]
    public class Sheet : ISheet, IDocumentableTreeItem
    {
        public delegate void IsVisibleChangedEventHandler();
        public delegate void NameChangedEventHandler();

        public event IsVisibleChangedEventHandler IsVisibleChanged;
        public event NameChangedEventHandler NameChanged;

        public string Guid { get; set; } = System.Guid.NewGuid().ToString();

        string _Nombre;
        public string Nombre
        {
            get => _Nombre;
            set
            {
                if (_Nombre == value) return;
                _Nombre = value;
                NameChanged?.Invoke();
            }
        }

        bool _EsVisible;
        /// <summary>
        /// Whether the sheet is the one its report shows.
        /// </summary>
        public bool EsVisible
        {
            get => _EsVisible;
            set
            {
                if (_EsVisible == value) return;
                _EsVisible = value;
                IsVisibleChanged?.Invoke();
            }
        }

        public PropagationMode PropagationMode { get; set; }
        public IImageBytes Image { get; set; }
        public List<DataPanel> Paneles { get; set; } = new List<DataPanel>();
        public Layout Layout { get; set; } = new Layout();

        Report _Report;
        public Report Report => _Report;
        IReport ISheet.Report => _Report;
        public Dashboard Dashboard => _Report?.Dashboard;

        /// <summary>
        /// Sets the links to the report and from the panels (they are not stored).
        /// </summary>
        internal void Link(Report report)
        {
            _Report = report;
            foreach (var p in Paneles) p.SetSheet(this);
            Layout?.Link(Paneles);
        }

        public DataPanel NuevoPanel()
        {
            var panel = new DataPanel();
            panel.SetSheet(this);
            Paneles.Add(panel);
            return panel;
        }

        /// <summary>
        /// Makes this the sheet its report shows.
        /// </summary>
        public void SetSelected()
        {
            foreach (var s in _Report?.Sheets ?? new List<Sheet> { this }) s.EsVisible = s == this;
        }

        /// <summary>
        /// Forgets the rows selected in each panel.
        /// </summary>
        public void ClearSelection()
        {
            foreach (var p in Paneles)
            {
                p.RowsSeleccionadas = null;
                p.ValoresSeleccionados = null;
            }
        }

        /// <summary>
        /// Puts the panels in the order the layout shows them (after a panel was moved in it);
        /// those it doesn't show follow.
        /// </summary>
        public void UpdatePanelsFromLayout()
        {
            var shown = Terminals(Layout).Select(l => l.DataPanel).Where(p => p != null).Distinct().ToList();
            Paneles = shown.Concat(Paneles.Except(shown)).ToList();
        }

        static IEnumerable<Layout> Terminals(Layout layout) =>
            layout == null ? Enumerable.Empty<Layout>()
            : layout.Orientation == LayoutOrientation.Terminal ? new[] { layout }
            : layout.Items.EmptyIfNull().OfType<Layout>().SelectMany(Terminals);

        public override string ToString() => Nombre;
    }
}
