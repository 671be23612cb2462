using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Represents the calendar cell that shows the twelve months of a year.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class YearCell : Cell
{
    /// <summary>
    /// Constructs YearCell.
    /// </summary>
    public YearCell()
    {
    }

    /// <inheritdoc/>	
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // 4 columns by 3 rows, one slot for each month.
        for (int i = 0; i < 4; i++)
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
        for (int i = 0; i < 3; i++)
            MainGrid.RowDefinitions.Add(new RowDefinition());
        BuildItems();
    }

    internal override void ApplyPropertyChange(DependencyPropertyChangedEventArgs e)
    {
        base.ApplyPropertyChange(e);

        if (CurrentView == CalendarView.Year)
            BuildItems();
    }

    /// <summary>
    /// Drops the day and the time of day so dates compare equal to the month entries in Dates.
    /// </summary>
    internal override DateTime NormalizeDate(DateTime date) =>
        new(date.Year, date.Month, 1);

    internal override DateTime MoveDate(NavigationDirection direction, DateTime date)
    {
        DateTime result = NormalizeDate(date);
        if (direction == NavigationDirection.Left)
            result = result.AddMonths(-1);
        else if (direction == NavigationDirection.Up)
            result = result.AddMonths(-4);
        else if (direction == NavigationDirection.Right)
            result = result.AddMonths(1);
        else if (direction == NavigationDirection.Down)
            result = result.AddMonths(4);

        // Navigation stays within the shown year.
        if (result < Dates[0])
            result = Dates[0];

        if (result > Dates[Dates.Count - 1])
            result = Dates[Dates.Count - 1];

        return result;
    }

    private void BuildItems()
    {
        if (MainGrid != null)
        {
            MainGrid.Children.Clear();

            DateTime date = Date;
            Dates = new List<DateTime>();
            for (int i = 0; i < 12; i++)
                Dates.Add(new DateTime(date.Year, i + 1, 1));

            for (int i = 0; i < Dates.Count; i++)
            {
                CellItem item = new();
                item.Content = Dates[i].ToString(DateFormat, LanguageCulture.DateTimeFormat);
                item.ItemDate = Dates[i];
                item.ContentTemplate = DefaultItemTemplate;
                Grid.SetRow(item, i / 4);
                Grid.SetColumn(item, i % 4);
                MainGrid.Children.Add(item);
            }

            RefreshSelectionItems();
            RefreshFocusItems();
        }
    }
}
