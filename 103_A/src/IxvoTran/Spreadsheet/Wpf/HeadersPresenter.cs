/*
 * Lays out a worksheet view's row headers, column headers and corner header on a canvas. Update
 * collapses every existing header and reuses them from stacks before creating new ones. It places
 * rows below the column-header band and columns from x = 0, then stores the final RowHeaderWidth.
 * That property's change callback shifts every column header right by that width and sizes the
 * other children to it. UpdateState and UpdateHeader swap templates and z-order to match the
 * current selection, reading each header's index from its Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf;

internal class HeadersPresenter : Canvas
{
    /// <summary>
    /// Defaults to NaN, and the change callback ignores NaN, so Update can clear the value without
    /// moving anything and the next set is measured from 0.
    /// </summary>
    public static readonly DependencyProperty RowHeaderWidthProperty =
        DependencyProperty.Register(nameof(RowHeaderWidth), typeof(double), typeof(HeadersPresenter),
            new PropertyMetadata(double.NaN, OnRowHeaderWidthChanged));

    /// <summary>
    /// Holds the column-header band height computed by the last Update; with no change callback,
    /// setting it only publishes the value.
    /// </summary>
    public static readonly DependencyProperty ColumnHeaderHeightProperty =
        DependencyProperty.Register(nameof(ColumnHeaderHeight), typeof(double), typeof(HeadersPresenter),
            new PropertyMetadata(double.NaN));

    public static readonly DependencyProperty ContentTemplateProperty =
        DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(HeadersPresenter));

    public static readonly DependencyProperty SelectedContentTemplateProperty =
        DependencyProperty.Register(nameof(SelectedContentTemplate), typeof(DataTemplate), typeof(HeadersPresenter));

    static HeadersPresenter()
    {
        // Lets a theme style keyed on this type apply to the presenter.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HeadersPresenter), new FrameworkPropertyMetadata(typeof(HeadersPresenter)));
    }

    public HeadersPresenter()
    {
    }

    public void Update(WorksheetView parent, double availableWidth, double availableHeight)
    {
        // Every current child is collapsed and its explicit size cleared; headers are then popped
        // from these stacks for reuse, so only headers still needed become visible again and new
        // ones are created only when the stacks run out.
        var oldRowHeaders = new Stack<RowHeader>();
        var oldColumnHeaders = new Stack<ColumnHeader>();
        foreach (FrameworkElement child in Children)
        {
            child.Visibility = Visibility.Collapsed;
            child.ClearValue(WidthProperty);
            child.ClearValue(HeightProperty);
            if (child is RowHeader)
            {
                oldRowHeaders.Push((RowHeader)child);
            }
            else if (child is ColumnHeader)
            {
                oldColumnHeaders.Push((ColumnHeader)child);
            }
        }

        Worksheet worksheet = parent.Worksheet;
        int firstColumn = parent.FirstColumn;
        int firstRow = parent.FirstRow;

        // Resetting to the NaN default means the final assignments below always fire the change
        // callback with an old value of NaN, read as 0, so column headers shift by the full new
        // row-header width rather than by a difference.
        this.ClearValue(RowHeaderWidthProperty);
        this.ClearValue(ColumnHeaderHeightProperty);

        // Minimum sizes are 40 wide for the row-header column and 20 high for the column-header
        // band, or 0 when that kind of header is turned off.
        double rowHeaderWidth = parent.ShowHeaders && parent.ShowRowHeaders ? 40 : 0;
        double columnHeaderHeight = parent.ShowHeaders && parent.ShowColumnHeaders ? 20 : 0;

        if (parent.ShowRowHeaders && parent.ShowHeaders)
        {
            var rowHeadersDic = new Dictionary<int, RowHeader>();

            int y = 0;

            // Rows are walked from the index GetNext returns for firstRow - 1, and each next index
            // comes from GetNext(i, false).
            int i = worksheet.Rows.GetNext(firstRow - 1);

            while (i < worksheet.Rows.Count)
            {
                Row row = worksheet.Rows[i];

                var height = (int)Utilities.GetRowHeight(worksheet, i);

                RowHeader rowHeader;

                if (oldRowHeaders.Count > 0)
                {
                    rowHeader = oldRowHeaders.Pop();
                    rowHeader.Visibility = Visibility.Visible;
                }
                else
                {
                    rowHeader = new RowHeader();
                    Children.Add(rowHeader);
                }

                SetLeft(rowHeader, 0);
                // Rows stack beneath the column-header band: with a 20-high band and rows 25 high,
                // the third row sits at top 70.
                SetTop(rowHeader, columnHeaderHeight + y);
                rowHeader.Content = row.Title;
                rowHeader.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                rowHeader.Tag = i;

                // Measuring with infinite size gives the title's natural width; the column widens
                // to the widest title, rounded up, so a title 52.3 wide makes it 53.
                rowHeader.Measure(InfiniteSize);
                rowHeaderWidth = Math.Ceiling(Math.Max(rowHeader.DesiredSize.Width, rowHeaderWidth));
                rowHeader.Height = height;

                // Hidden indicators look at the neighbouring rows' IsHidden flags; the index
                // guards keep the first and last rows from reading outside the collection.
                rowHeader.HasHiddenBefore = i > 0 && worksheet.Rows[i - 1].IsHidden && parent.ShowHiddenHeaderIndicators;
                rowHeader.HasHiddenAfter = i < worksheet.Rows.Count - 1 && worksheet.Rows[i + 1].IsHidden && parent.ShowHiddenHeaderIndicators;

                // Tag is set above, before this call, because UpdateHeader reads the row index
                // from it.
                UpdateHeader(parent, rowHeader);

                y += height;
                i = worksheet.Rows.GetNext(i, false);

                rowHeadersDic.Add(i, rowHeader);

                // hide partial rows
                if (!(y <= availableHeight - columnHeaderHeight || parent.DrawPartialCells))
                {
                    // With availableHeight 100, a 20-high band and 30-high rows, the third row
                    // ends at y = 90, beyond 80, and is dropped unless DrawPartialCells is set;
                    // the loop still continues because 90 is not above 100.
                    Children.Remove(rowHeader);
                }

                // With LastRow set, the walk stops once the next index passes it; otherwise it
                // stops after the first row whose bottom goes past availableHeight.
                if (parent.LastRow != null)
                {
                    if (i > parent.LastRow)
                        break;
                }
                else if (y > availableHeight)
                    break;
            }
        }

        if (parent.ShowColumnHeaders && parent.ShowHeaders)
        {
            var columnHeadersDic = new Dictionary<int, ColumnHeader>();

            int x = 0;

            // Columns are laid out from x = 0; the row-header width is added afterwards by the
            // RowHeaderWidth change callback.
            int i = worksheet.Columns.GetNext(firstColumn - 1);

            while (i < worksheet.Columns.Count)
            {
                Column column = worksheet.Columns[i];

                var width = (int)Utilities.GetColumnWidth(worksheet, i);

                ColumnHeader columnHeader;

                if (oldColumnHeaders.Count > 0)
                {
                    columnHeader = oldColumnHeaders.Pop();
                    columnHeader.Visibility = Visibility.Visible;
                }
                else
                {
                    columnHeader = new ColumnHeader();
                    Children.Add(columnHeader);
                }

                SetLeft(columnHeader, x);
                SetTop(columnHeader, 0);
                columnHeader.Content = column.Title;
                columnHeader.Tag = i;
                columnHeader.Width = width;
                columnHeader.Height = columnHeaderHeight;

                columnHeader.HasHiddenBefore = i > 0 && worksheet.Columns[i - 1].IsHidden && parent.ShowHiddenHeaderIndicators;
                columnHeader.HasHiddenAfter = i < worksheet.Columns.Count - 1 && worksheet.Columns[i + 1].IsHidden && parent.ShowHiddenHeaderIndicators;

                UpdateHeader(parent, columnHeader);

                x += width;
                i = worksheet.Columns.GetNext(i, false);

                columnHeadersDic.Add(i, columnHeader);

                // hide partial columns
                if (!(x <= availableWidth - rowHeaderWidth || parent.DrawPartialCells))
                {
                    // The check is against the width left beside the row headers; rowHeaderWidth
                    // is already final here because rows are processed first.
                    Children.Remove(columnHeader);
                }

                if (parent.LastColumn != null)
                {
                    if (i > parent.LastColumn)
                        break;
                }
                else if (x > availableWidth)
                    break;
            }
        }

        // After its first Update, the corner header is collapsed with the other children at the
        // top of each call and becomes visible again only when row headers, column headers and
        // headers overall are all shown.
        if (_cornerHeader == null)
        {
            _cornerHeader = new CornerHeader();
            Children.Add(_cornerHeader);
        }
        else if (parent.ShowRowHeaders && parent.ShowColumnHeaders && parent.ShowHeaders)
        {
            _cornerHeader.Visibility = Visibility.Visible;
        }

        // Its width comes from the RowHeaderWidth callback, which sizes every child that is not a
        // column header.
        _cornerHeader.Height = columnHeaderHeight;


        // Assigned last so the callback sees every placed header: it shifts each column header
        // right by this width and gives row headers and the corner header the same width.
        RowHeaderWidth = rowHeaderWidth;
        ColumnHeaderHeight = columnHeaderHeight;
    }

    /// <summary>
    /// Refreshes the selection look without laying anything out again; collapsed headers are
    /// skipped, and nothing happens when headers are hidden.
    /// </summary>
    public void UpdateState(WorksheetView parent)
    {
        if (!parent.ShowHeaders)
            return;

        foreach (FrameworkElement child in Children)
        {
            if (child.Visibility != Visibility.Visible)
                continue;

            UpdateHeader(parent, child);
        }
    }

    /// <summary>
    /// Applies the selected or unselected template to a row or column header whose Tag holds its
    /// index; other elements, such as the corner header, are left as they are.
    /// </summary>
    void UpdateHeader(WorksheetView view, FrameworkElement element)
    {
        Selection selection = view.Selection;

        if (element is RowHeader)
        {
            var rowIndex = (int)element.Tag;
            var rowHeader = (RowHeader)element;
            // A null selection counts as nothing selected.
            var selected = selection != null && selection.InRow(rowIndex);

            // Template and z-order change when selection state flips or the unselected template
            // is not yet applied; z-index 1 raises selected headers above neighbours.
            if (rowHeader.IsSelected != selected ||
                (!selected && rowHeader.ContentTemplate != ContentTemplate))
            {
                rowHeader.IsSelected = selected;
                if (rowHeader.IsSelected)
                {
                    rowHeader.ContentTemplate = SelectedContentTemplate;
                    Panel.SetZIndex(rowHeader, 1);
                }
                else
                {
                    rowHeader.ContentTemplate = ContentTemplate;
                    Panel.SetZIndex(rowHeader, 0);
                }
            }
        }
        else if (element is ColumnHeader)
        {
            var columnIndex = (int)element.Tag;
            var columnHeader = (ColumnHeader)element;
            var selected = selection != null && selection.InColumn(columnIndex);

            if (columnHeader.IsSelected != selected ||
                (!selected && columnHeader.ContentTemplate != ContentTemplate))
            {
                columnHeader.IsSelected = selected;
                if (columnHeader.IsSelected)
                {
                    columnHeader.ContentTemplate = SelectedContentTemplate;
                    Panel.SetZIndex(columnHeader, 1);
                }
                else
                {
                    columnHeader.ContentTemplate = ContentTemplate;
                    Panel.SetZIndex(columnHeader, 0);
                }
            }
        }
    }

    public double RowHeaderWidth
    {
        get { return (double)GetValue(RowHeaderWidthProperty); }
        set { SetValue(RowHeaderWidthProperty, value); }
    }

    static void OnRowHeaderWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((HeadersPresenter)d).OnRowHeaderWidthChanged((double)e.OldValue, (double)e.NewValue);
    }

    /// <summary>
    /// For example, going from NaN (read as 0) to 40 moves a column header at left 64 to 104, and
    /// every other child gets Width 40.
    /// </summary>
    void OnRowHeaderWidthChanged(double oldValue, double newValue)
    {
        if (double.IsNaN(newValue))
            return;

        if (double.IsNaN(oldValue))
            oldValue = 0;

        foreach (var child in Children)
        {
            if (child is ColumnHeader)
            {
                ColumnHeader header = (ColumnHeader)child;
                double x = GetLeft(header);
                SetLeft(header, x + (newValue - oldValue));
            }
            else
            {
                ((FrameworkElement)child).Width = newValue;
            }
        }
    }

    public double ColumnHeaderHeight
    {
        get { return (double)GetValue(ColumnHeaderHeightProperty); }
        set { SetValue(ColumnHeaderHeightProperty, value); }
    }

    public DataTemplate ContentTemplate
    {
        get { return (DataTemplate)GetValue(ContentTemplateProperty); }
        set { SetValue(ContentTemplateProperty, value); }
    }

    public DataTemplate SelectedContentTemplate
    {
        get { return (DataTemplate)GetValue(SelectedContentTemplateProperty); }
        set { SetValue(SelectedContentTemplateProperty, value); }
    }

    /// <summary>
    /// Used only to measure row headers for their natural width.
    /// </summary>
    static Size InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

    CornerHeader _cornerHeader;
}
