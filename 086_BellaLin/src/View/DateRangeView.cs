using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using DorsaVel.Controls;
using DorsaVel.Reports;
using ValmeZo;

namespace BellaLin.View
{
    /// <summary>
    /// The date selector panel: a year of months to pick from. The rows selected are those whose
    /// first date dimension falls in a picked month.
    /// </summary>
    public class DateRangeView : PanelDataView, IControlConSeleccion
    {
        private readonly DateNavigatorYearView Navigator = new DateNavigatorYearView();

        public DateRangeView()
        {
            DependencyPropertyDescriptor.FromProperty(DateNavigatorYearView.SelectedValuesProperty, typeof(DateNavigatorYearView))
                .AddValueChanged(Navigator, (s, e) => SelectedRangeChanged?.Invoke(this, EventArgs.Empty));
            Content = Navigator;
        }

        public event EventHandler SelectedRangeChanged;

        private IEnumerable<DateTime> SelectedMonths => Navigator.SelectedValues?.OfType<DateTime>() ?? Enumerable.Empty<DateTime>();

        private QueryColumn DateColumn => ColumnsSource?.DimensionsOfType<DateTime>().FirstOrDefault();

        private IEnumerable<(DataRow row, DateTime date)> DatedRows =>
            DataSource is null || DateColumn is null || !DataSource.Columns.Contains(DateColumn.AliasInterno)
                ? Enumerable.Empty<(DataRow, DateTime)>()
                : DataSource.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r[DateColumn.AliasInterno] is DateTime).Select(r => (r, (DateTime)r[DateColumn.AliasInterno]));

        /// <summary>
        /// Shows the year of the first date of the result.
        /// </summary>
        public override void Actualizar()
        {
            var first = DatedRows.Select(d => d.date).DefaultIfEmpty(DateTime.Today).Min();
            Navigator.FocusedDate = first;
        }

        public IEnumerable<DataRow> FilasSeleccionadas =>
            DatedRows.Where(d => SelectedMonths.Any(m => m.Year == d.date.Year && m.Month == d.date.Month)).Select(d => d.row).ToList();

        public void ClearSelection()
        {
            Navigator.SelectedValues = null;
        }

        /// <summary>
        /// Picks the months of the rows.
        /// </summary>
        public void SetSeleccion(IEnumerable<DataRowView> rowViews)
        {
            if (DateColumn is null)
                return;
            Navigator.SelectedValues = rowViews.Select(v => v.Row[DateColumn.AliasInterno]).OfType<DateTime>()
                .Select(d => new DateTime(d.Year, d.Month, 1)).Distinct().Cast<object>().ToList();
        }
    }
}
