/*
 * A month-view calendar cell that lays out one month's days in a 7×6 grid. OnApplyTemplate creates
 * the grid rows and columns and calls BuildItems. Property changes rebuild the items while the
 * current view is Month. BuildItems fills the shared Dates list, optionally with padding days from
 * the neighbouring months, and adds one CellItem per date. MoveDate then relies on that list to
 * keep keyboard focus inside the visible range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf;

[EditorBrowsable(EditorBrowsableState.Never)]
public class MonthCell : Cell
{
    /// <summary>
    /// Constructs MonthCell.
    /// </summary>
    public MonthCell()
    {
    }

    /// <inheritdoc/>	
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // 7 columns by 6 rows gives 42 cells, which covers the largest case: 31 days plus up to 6
        // leading cells is 37.
        for (int i = 0; i < 7; i++)
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
        for (int i = 0; i < 6; i++)
            MainGrid.RowDefinitions.Add(new RowDefinition());
        BuildItems();
    }

    internal override void ApplyPropertyChange(DependencyPropertyChangedEventArgs e)
    {
        base.ApplyPropertyChange(e);

        if (CurrentView == CalendarView.Month)
            BuildItems();
    }

    internal override DateTime NormalizeDate(DateTime date) =>
        new(date.Year, date.Month, date.Day);

    /// <summary>
    /// Left and right move by one day, and up and down move by seven days, which is one grid row.
    /// Any other direction leaves the date unchanged.
    /// </summary>
    internal override DateTime MoveDate(NavigationDirection direction, DateTime date)
    {
        DateTime result = date;
        if (direction == NavigationDirection.Left)
            result = result.AddDays(-1);
        else if (direction == NavigationDirection.Up)
            result = result.AddDays(-7);
        else if (direction == NavigationDirection.Right)
            result = result.AddDays(1);
        else if (direction == NavigationDirection.Down)
            result = result.AddDays(7);

        // The result is clamped to the first and last built dates, so Dates must be non-empty,
        // which BuildItems ensures once it has run.
        if (result < Dates[0])
            result = Dates[0];

        if (result > Dates[Dates.Count - 1])
            result = Dates[Dates.Count - 1];

        return result;
    }

    private void BuildItems()
    {
        // Nothing is built until the template has supplied MainGrid.
        if (MainGrid != null)    
        {
            MainGrid.Children.Clear();

            _ = Language;
            DayOfWeek fdw = LanguageCulture.DateTimeFormat.FirstDayOfWeek;
            DateTime date = Date;

            Dates = new List<DateTime>();

            int fdwd = (int)fdw % 7;
            DateTime first = new(date.Year, date.Month, 1);
            // This is the number of cells before day 1. For example, if the week starts on Monday
            // (1) and the month begins on Wednesday (3), the offset is 2. If the month begins on
            // Sunday (0), the result is -1, which wraps to 6.
            int firstDayOffset = ((int)first.DayOfWeek % 7) - fdwd;
            if (firstDayOffset < 0) firstDayOffset += 7;

            // Leading padding is added only when a previous month exists, meaning the date is at
            // least one month after DateTime.MinValue.
            if (ShowPaddingDays && date >= DateTime.MinValue.AddMonths(1))
            {
                // Stepping back offset + 1 days from the 1st lands inside the previous month, and
                // the loop then adds that month's last offset days in ascending order. For
                // example, with offset 2 and a 30-day previous month, it adds days 29 and 30.
                DateTime pm = new DateTime(date.Year, date.Month, 1).AddDays(-(firstDayOffset + 1));
                for (int i = 0; i < firstDayOffset; i++)
                {
                    Dates.Add(new DateTime(pm.Year, pm.Month,
                        DateTime.DaysInMonth(pm.Year, pm.Month) - (firstDayOffset - 1 - i)));
                }
            }

            for (int i = 0; i < DateTime.DaysInMonth(date.Year, date.Month); i++)
            {
                Dates.Add(new DateTime(date.Year, date.Month, i + 1));
            }

            if (ShowPaddingDays && date <= DateTime.MaxValue.AddMonths(-1))
            {
                DateTime nm = new DateTime(date.Year, date.Month, 1).AddMonths(1);
                // Trailing padding fills the grid to 42 cells. For example, a 31-day month with
                // offset 2 gets 42 − 33 = 9 days from the next month.
                int pdays = 6 * 7 - (DateTime.DaysInMonth(date.Year, date.Month) + firstDayOffset);
                for (int i = 0; i < pdays; i++)
                {
                    Dates.Add(new DateTime(nm.Year, nm.Month, i + 1));
                }
            }

            for (int i = 0; i < Dates.Count; i++)
            {
                CellItem item = new();
                item.Content = Dates[i].ToString(DateFormat, LanguageCulture.DateTimeFormat);
                item.ItemDate = Dates[i];
                int dim = DateTime.DaysInMonth(date.Year, date.Month);

                // Templates are chosen in order of precedence: today, holiday, padding, weekend,
                // default. The weekend test is fixed to Saturday and Sunday whatever the culture.
                if (Dates[i] == DateTime.Today && ShowToday)
                    item.ContentTemplate = TodayItemTemplate;
                else if (HolidaysDateSelection != null && HolidaysDateSelection.Contains(Dates[i]))
                    item.ContentTemplate = HolidayItemTemplate;
                else if (Dates[i] < new DateTime(date.Year, date.Month, 1) ||
                    Dates[i] > new DateTime(date.Year, date.Month, dim))
                    item.ContentTemplate = PaddingItemTemplate;
                else if (Dates[i].DayOfWeek == DayOfWeek.Sunday || Dates[i].DayOfWeek == DayOfWeek.Saturday)
                    item.ContentTemplate = WeekendItemTemplate;
                else
                    item.ContentTemplate = DefaultItemTemplate;

                // When leading padding was added, those dates already occupy the first cells, so
                // the offset is reset to 0 and index i alone sets the position. Otherwise day 1 is
                // shifted right by the offset. For example, with offset 2 and no padding, i = 0
                // goes to row 0, column 2.
                if (ShowPaddingDays && date >= DateTime.MinValue.AddMonths(1))
                    firstDayOffset = 0;

                Grid.SetRow(item, (firstDayOffset + i) / 7);
                Grid.SetColumn(item, (firstDayOffset + i) % 7);

                MainGrid.Children.Add(item);
            }

            // Selection and focus visuals are refreshed because the previous items were cleared.
            RefreshSelectionItems();
            RefreshFocusItems();
        }
    }
}
