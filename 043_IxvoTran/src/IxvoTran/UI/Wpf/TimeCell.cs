/*
 * Builds an hour picker for one day: once the template is applied, it lays out a 4-column, 6-row
 * grid and fills it with 24 items, one for each hour of Date's day. Property changes in Day view
 * rebuild the items, and navigation moves by one or four hours within that day.
 */
namespace IxvoTran.UI.Wpf;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Represents a calendar header item that displays hour information.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class TimeCell : Cell
{
    /// <summary>
    /// Initializes a new instance of the TimeCell class.
    /// </summary>
    public TimeCell()
    {
    }
    
    /// <summary>
    /// This method is invoked when the Template property changes.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // Four columns by six rows gives exactly 24 slots, one per hour.
        for (int i = 0; i < 4; i++)
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition());

        for (int i = 0; i < 6; i++)
            MainGrid.RowDefinitions.Add(new RowDefinition());

        OnDateChanged();            
    }

    /// <summary>
    /// Handles a change of a dependency property of the cell.
    /// </summary>
    /// <param name="e">Event arguments for the property change.</param>
    internal override void ApplyPropertyChange(DependencyPropertyChangedEventArgs e)
    {
        base.ApplyPropertyChange(e);

        if (CurrentView == CalendarView.Day)
            OnDateChanged();
    }

    internal override DateTime NormalizeDate(DateTime date)
    {
        return date;
    }

    internal override DateTime MoveDate(NavigationDirection direction, DateTime dateTime)
    {
        DateTime dt = dateTime;

        // The fast directions jump a full grid row of four hours, and any other direction leaves
        // the time unchanged.
        if (direction == NavigationDirection.Left)
            dt = dt.AddHours(-1);
        else if (direction == NavigationDirection.FastLeft)
            dt = dt.AddHours(-4);
        else if (direction == NavigationDirection.Right)
            dt = dt.AddHours(1);
        else if (direction == NavigationDirection.FastRight)
            dt = dt.AddHours(4);

        // Clamps the result to 00:00–23:00 of the built day. For example, 01:00 with FastLeft
        // gives 21:00 of the previous day, which becomes 00:00.
        if (dt < Dates[0])
            dt = Dates[0];

        if (dt > Dates[Dates.Count - 1])
            dt = Dates[Dates.Count - 1];
        
        return dt;
    }

    private void OnDateChanged()
    {
        // MainGrid is null until the template is applied, so the rebuild is skipped until then.
        if (MainGrid != null)
        {
            MainGrid.Children.Clear();
            DateTime dt = Date;

            Dates = new List<DateTime>();

            DateTime start = new DateTime(dt.Year, dt.Month, dt.Day);

            for (int i = 0; i < 24; i++)
                Dates.Add(start + TimeSpan.FromHours(i));

            for (int i = 0; i < Dates.Count; i++)
            {
                CellItem item = new CellItem();
                item.Content = Dates[i].ToString(DateFormat, LanguageCulture.DateTimeFormat);
                item.ItemDate = Dates[i];
                item.ContentTemplate = DefaultItemTemplate;
                // Hours fill the grid row by row, so hour 13 lands in row 3, column 1.
                Grid.SetRow(item, i / 4);
                Grid.SetColumn(item, i % 4);
                MainGrid.Children.Add(item);
            }

            // Selection and focus state are re-applied to the newly created items.
            RefreshSelectionItems();
            RefreshFocusItems();
        }
    }
}
