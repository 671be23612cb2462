using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BellaLin.View;
using DevExpress.Xpf.Core;
using ValmeZo;

namespace BellaLin.Models
{
    /// <summary>
    /// How an open report is laid out: one tab a sheet (SheetView), the tab shown being the
    /// sheet the report shows. Its DataContext is the report's ReportViewModel; a sheet's panels
    /// are loaded when its tab is first shown.
    /// </summary>
    public class ReportDisposition : DXTabControl
    {
        public ReportDisposition()
        {
            DataContextChanged += (s, e) => Load(e.NewValue as ReportViewModel);
            SelectionChanged += OnSelectionChanged;
        }

        public ReportViewModel ReportViewModel => DataContext as ReportViewModel;

        public IEnumerable<SheetView> SheetViews => Items.OfType<SheetView>();

        public SheetView SelectedSheetView => SelectedItem as SheetView;

        private void Load(ReportViewModel reportViewModel)
        {
            foreach (var sheetView in SheetViews.ToList())
                sheetView.Dispose();
            Items.Clear();
            if (reportViewModel is null)
                return;

            foreach (var sheet in reportViewModel.Report.Sheets)
                Items.Add(new SheetView(sheet));
            SelectedItem = SheetViews.FirstOrDefault(v => v.Sheet.EsVisible) ?? SheetViews.FirstOrDefault();
        }

        /// <summary>
        /// The sheet left keeps its layout; the one shown becomes its report's visible sheet and
        /// loads its panels.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!ReferenceEquals(e.OriginalSource, this))
                return;
            foreach (var left in e.RemovedItems.OfType<SheetView>())
            {
                left.GuardarLayout();
                left.Sheet.EsVisible = false;
            }
            if (SelectedSheetView is not null)
            {
                SelectedSheetView.Sheet.EsVisible = true;
                SelectedSheetView.CargarContenidoSiDebe();
            }
        }

        public void SaveLayouts()
        {
            foreach (var sheetView in SheetViews)
                sheetView.GuardarLayout();
        }

        internal void InsertSheetView(Sheet sheet, int index)
        {
            Items.Insert(System.Math.Min(index, Items.Count), new SheetView(sheet));
        }

        internal void RemoveSheetView(Sheet sheet)
        {
            var sheetView = SheetViews.FirstOrDefault(v => v.Sheet == sheet);
            if (sheetView is null)
                return;
            sheetView.Dispose();
            Items.Remove(sheetView);
        }
    }
}
