using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Represents the calendar cell that shows the ten years of a decade.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class DecadeCell : Cell
{
    /// <summary>
    /// Constructs DecadeCell.
    /// </summary>
    public DecadeCell()
    {
    }

    /// <summary>
    /// The years one item of the cell stands for.
    /// </summary>
    internal virtual int YearsPerItem => 1;

    internal virtual CalendarView View => CalendarView.Decade;

    /// <inheritdoc/>	
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // 4 columns by 3 rows; the ten items fill them row by row.
        for (int i = 0; i < 4; i++)
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
        for (int i = 0; i < 3; i++)
            MainGrid.RowDefinitions.Add(new RowDefinition());
        BuildItems();
    }

    internal override void ApplyPropertyChange(DependencyPropertyChangedEventArgs e)
    {
        base.ApplyPropertyChange(e);

        if (CurrentView == View)
            BuildItems();
    }

    /// <summary>
    /// Drops all but the first year of the item, so dates compare equal to the entries in Dates.
    /// </summary>
    internal override DateTime NormalizeDate(DateTime date) =>
        new(date.Year - date.Year % YearsPerItem, 1, 1);

    internal override DateTime MoveDate(NavigationDirection direction, DateTime date)
    {
        DateTime result = NormalizeDate(date);
        if (direction == NavigationDirection.Left)
            result = result.AddYears(-YearsPerItem);
        else if (direction == NavigationDirection.Up)
            result = result.AddYears(-4 * YearsPerItem);
        else if (direction == NavigationDirection.Right)
            result = result.AddYears(YearsPerItem);
        else if (direction == NavigationDirection.Down)
            result = result.AddYears(4 * YearsPerItem);

        // Navigation stays within the shown items.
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

            // The calendar keeps the date of a decade view at year 10 or later, of a century
            // view at year 100 or later, so the first item is a valid date.
            int span = 10 * YearsPerItem;
            int first = Date.Year - Date.Year % span;
            Dates = new List<DateTime>();
            for (int i = 0; i < 10; i++)
                Dates.Add(new DateTime(first + i * YearsPerItem, 1, 1));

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
