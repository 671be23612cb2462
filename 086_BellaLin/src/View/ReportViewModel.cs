using System.Linq;
using BellaLin.Models;
using ValmeZo;
using ValmeZo.Language;
using ValmeZo.Model;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;

namespace BellaLin.View
{
    /// <summary>
    /// The view model of an open report: its sheets (shown by its ReportDisposition, one tab a
    /// sheet), the selected sheet and panel, and the sheet commands of the report explorer.
    /// </summary>
    public class ReportViewModel : NotifyPropertyChanged
    {
        private readonly Report _Report;
        private readonly WindowContent _WindowContent;
        private readonly Comando _PropertiesCommand;

        public ReportViewModel(Report report, WindowContent windowContent)
        {
            _Report = report;
            _WindowContent = windowContent;
            _PropertiesCommand = new Comando(Literals.Properties, _ => Properties(), _ => !IsReadOnly);
        }

        public Report Report => _Report;

        public WindowContent WindowContent => _WindowContent;

        public string Name
        {
            get => Report.Name;
            set
            {
                Report.Name = value;
                RaisePropertyChanged();
            }
        }

        public bool IsVisible
        {
            get => Report.IsVisible;
            set
            {
                if (Report.IsVisible == value)
                    return;
                Report.IsVisible = value;
                RaisePropertyChanged();
            }
        }

        public bool IsReadOnly => Report.Dashboard?.IsReadOnly ?? false;

        public MultiPredicate Predicates => Report.Predicados;

        /// <summary>
        /// Built once, by the window's report template, the first time the report is shown.
        /// </summary>
        public ReportDisposition ReportDisposition { get; set; }

        public SheetView SelectedSheetView => ReportDisposition?.SelectedSheetView;

        public PanelView SelectedPanelView => SelectedSheetView?.PanelViewSeleccionado;

        public PanelViewModel SelectedPanelViewModel => SelectedPanelView?.DataContext as PanelViewModel;

        public Comando PropertiesCommand => _PropertiesCommand;

        private void Properties()
        {
            if (PanelReportProperties.Show(Report))
                RaisePropertyChanged(nameof(Name));
        }

        public void SaveLayout()
        {
            ReportDisposition?.SaveLayouts();
        }

        /// <summary>
        /// Tells every sheet's panels that the report is updated, then runs every panel's query.
        /// </summary>
        public void ExecuteAll()
        {
            foreach (var sheetView in ReportDisposition?.SheetViews ?? Enumerable.Empty<SheetView>())
                sheetView.NotifyReportUpdateRequested();
            foreach (var panel in Report.Sheets.SelectMany(s => s.Paneles).ToList())
                _ = panel.ExcuteAsync();
        }

        public void RaisePropertyChangedHierarchically()
        {
            RaisePropertyChanged(null);
            foreach (var sheetView in ReportDisposition?.SheetViews ?? Enumerable.Empty<SheetView>())
                sheetView.NotifyPropertiesLinkedToReportMayHaveChanged();
        }

        #region Sheets

        public void AddSheet(Sheet sheet) => InsertSheetAt(sheet, Report.Sheets.Count);

        /// <summary>
        /// Puts the sheet before the other one (moved in the report explorer).
        /// </summary>
        public void InsertSheet(Sheet sheet, Sheet before) => InsertSheetAt(sheet, System.Math.Max(0, Report.Sheets.IndexOf(before)));

        /// <summary>
        /// A new empty sheet after the given one, shown at once.
        /// </summary>
        public void InsertNewSheet(Sheet after)
        {
            var sheet = new Sheet { Nombre = Literals.NewSheet };
            InsertSheetAt(sheet, Report.Sheets.IndexOf(after) + 1);
            sheet.SetSelected();
        }

        /// <summary>
        /// A copy of the sheet, with its current layout and a new identifier, after it.
        /// </summary>
        public void DuplicateSheet(Sheet sheet)
        {
            SaveLayout();
            var copy = sheet.SydadexClone();
            copy.Guid = System.Guid.NewGuid().ToString();
            copy.EsVisible = false;
            InsertSheetAt(copy, Report.Sheets.IndexOf(sheet) + 1);
        }

        public void SheetProperties(Sheet sheet)
        {
            VentanaBase.MostrarVentana(new PanelPropiedadesHoja(sheet));
        }

        public void RemoveSheet(Sheet sheet)
        {
            if (UserInteraction.Question(string.Format(Literals.AskWantDeleteTheSheetParameterBetweenQuotes, sheet.Nombre)))
                RemoveSheetWithoutConfirmation(sheet);
        }

        public void RemoveSheetWithoutConfirmation(Sheet sheet)
        {
            ReportDisposition?.RemoveSheetView(sheet);
            Report.RemoveSheet(sheet);
        }

        private void InsertSheetAt(Sheet sheet, int index)
        {
            Report.InsertSheet(sheet, index);
            ReportDisposition?.InsertSheetView(sheet, index);
        }

        #endregion
    }
}
