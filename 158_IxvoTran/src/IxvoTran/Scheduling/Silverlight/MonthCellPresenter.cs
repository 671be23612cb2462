/*
 * Presents one month of a calendar as a templated Silverlight control: a title, a row of
 * day-of-week headers, a column of week headers, a grid of child day presenters and the calendar
 * items laid over them. OnApplyTemplate looks up the template parts, wires mouse and navigation
 * handlers and then calls ApplyUpdate with UpdateAll. ApplyUpdate does nothing until the template
 * parts exist and a cell is set. It keeps one CellPresenter per child cell, matched by index,
 * placed either in a 7-column week grid or in a single 37-column row, and then hands item work to
 * an ItemLayouter. The last formats applied are cached so ApplyFormatChanges redraws only the
 * headers whose format changed.
 */
namespace IxvoTran.Scheduling.Silverlight
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using App.MultiCalendarCells;

    /// <summary>
    /// A control that presents a CalendarCell containing a month.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MonthCellPresenter : Control
    {
        /// <summary>
        /// Used as DefaultStyleKey so the control picks up the default style keyed by this type.
        /// </summary>
        private static readonly Type ThisType;

        /// <summary>
        /// Identifies the Calendar dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarProperty;

        /// <summary>
        /// Identifies the HeaderText dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty;

        /// <summary>
        /// CellPresenters for the child cells, kept in the same index order as Cell.Children so
        /// ApplyUpdate can reuse them by position.
        /// </summary>
        private List<FrameworkElement> childrenElements;
        private Grid childrenGrid;
        private Grid hContentGrid;
        private Grid vContentGrid;
        private Border headerCell;
        private Grid subHeaderGrid;
        /// <summary>
        /// Formats last applied to the headers. ApplyFormatChanges compares the current settings to
        /// these. oldTitleFormat is not set in the constructor, so it stays null until
        /// RefreshFormats or ApplyFormatChanges runs.
        /// </summary>
        private string oldTitleFormat;
        private DayOfWeekFormat oldDayOfWeekFormat;
        private string oldWeekHeaderFormat;
        private Button leftMonthButton;
        private Button rightMonthButton;
        private Button leftYearButton;
        private Button rightYearButton;
        /// <summary>
        /// Day-of-week TextBlocks, appended in column order by BindMonthHeaders. SetMonthHeaders
        /// indexes them by column, so they must stay in step with the sub-header grid's children.
        /// </summary>
        private List<TextBlock> textBlockHeaders;
        /// <summary>
        /// Item elements shown in this month. SetCell detaches their items and empties both lists
        /// when the cell changes.
        /// </summary>
        private List<FrameworkElement> itemCollection;
        private List<FrameworkElement> hiddenItemCollection;
        /// <summary>
        /// Places, reselects and removes item elements for this month on behalf of ApplyUpdate.
        /// </summary>
        private ItemLayouter itemPresenter;

        /// <summary>
        /// Both properties are registered with null metadata, so they have no default value and no
        /// change callback. Their names come from StringResources.
        /// </summary>
        static MonthCellPresenter()
        {
            ThisType = typeof(MonthCellPresenter);
            
            CalendarProperty = DependencyProperty.Register(
                StringResources.Calendar, typeof(Calendar), 
                typeof(MonthCellPresenter), null);
            
            HeaderTextProperty = DependencyProperty.Register(
                StringResources.HeaderText, typeof(string), 
                typeof(MonthCellPresenter), null);
        }

        /// <summary>
        /// Sets the style key and the back-references, then computes the title text from the cell's
        /// first date so HeaderText has a value before any template is applied.
        /// </summary>
        internal MonthCellPresenter(Calendar calendar, MonthCell cell)
        {
            this.DefaultStyleKey = ThisType;
            this.Calendar = calendar;
            this.Cell = cell;

            textBlockHeaders = new List<TextBlock>();
            childrenElements = new List<FrameworkElement>();
            itemPresenter = new ItemLayouter();
            itemCollection = new List<FrameworkElement>();
            hiddenItemCollection = new List<FrameworkElement>();

            DateTime firstDate = this.Cell.GetFirstDate();             
            HeaderText = firstDate.ToString(
                Calendar.MonthSettings.TitleFormat,
                Calendar.DateTimeFormat());

            oldDayOfWeekFormat = Calendar.MonthSettings.DayOfWeekFormat;
            oldWeekHeaderFormat = Calendar.MonthSettings.WeekHeaderFormat;
        }

        /// <summary>
        /// Method is invoked whenever application code or internal processes
        /// (such as a rebuilding layout pass) call ApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // Each part is fetched with "as", so a missing or differently typed part is null.
            // Later code checks each of these for null before use.
            childrenGrid = GetTemplateChild(StringResources.MonthChildrenGrid) as Grid;
            hContentGrid = GetTemplateChild(StringResources.HorizontalContentGrid) as Grid;
            vContentGrid = GetTemplateChild(StringResources.VerticalContentGrid) as Grid;
            headerCell = GetTemplateChild(StringResources.HeaderPresenter) as Border;
            leftMonthButton = GetTemplateChild(StringResources.MonthBack) as Button;
            rightMonthButton = GetTemplateChild(StringResources.MonthForward) as Button;
            leftYearButton = GetTemplateChild(StringResources.YearBack) as Button;
            rightYearButton = GetTemplateChild(StringResources.YearForward) as Button;
            subHeaderGrid = GetTemplateChild(StringResources.SubHeaderGrid) as Grid;

            // The content grids and the children grid get the handlers themselves as sender.
            // WeekHeaderMouseDown acts only on a sender whose Tag is a DateTime, as the row
            // Borders built in BindWeekHeaders have.
            if (headerCell != null)
                headerCell.MouseLeftButtonDown += this.HeaderMouseDown;
            if (hContentGrid != null) 
                hContentGrid.MouseLeftButtonDown += this.WeekHeaderMouseDown;
            if (vContentGrid != null) 
                vContentGrid.MouseLeftButtonDown += this.WeekHeaderMouseDown;
            if (childrenGrid != null)
                childrenGrid.MouseLeftButtonDown += this.MonthGridMouseDown;

            if (leftMonthButton != null)
                leftMonthButton.Click += new RoutedEventHandler(leftMonthButton_Click);
            if (rightMonthButton != null)
                rightMonthButton.Click += new RoutedEventHandler(rightMonthButton_Click);
            if (leftYearButton != null)
                leftYearButton.Click += new RoutedEventHandler(leftYearButton_Click);
            if (rightYearButton != null)
                rightYearButton.Click += new RoutedEventHandler(rightYearButton_Click);

            // An image is loaded for each button even when that button is missing from the
            // template. SetButtonImage assigns it only to a non-null button.
            SetButtonImage(leftMonthButton, StringResources.EnabledLeftButton);
            SetButtonImage(rightMonthButton, StringResources.EnabledRightButton);
            SetButtonImage(leftYearButton, StringResources.EnabledLeftButton);
            SetButtonImage(rightYearButton, StringResources.EnabledRightButton);

            // Must follow the part lookup, because ApplyUpdate returns at once while childrenGrid
            // is null.
            ApplyUpdate(UpdateType.UpdateAll, null);

            // The rebuilt notification is raised from here only in the single-month view.
            if (Calendar.CurrentView == CalendarView.SingleMonth)
            {
                Calendar.RaiseRebuilt(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Points this presenter at another cell and rebuilds it. Items are detached from their
        /// presenters and both item lists are emptied before the switch. A cell that is not a
        /// MonthCell leaves Cell null, so the ApplyUpdate call at the end returns without doing
        /// anything.
        /// </summary>
        internal void SetCell(IViewElement newCell)
        {
            foreach (ItemPresenter itemPresenter in itemCollection)
            {
                itemPresenter.Item = null;
            }
            foreach (ItemPresenter itemPresenter in hiddenItemCollection)
            {
                itemPresenter.Item = null;
            }

            itemCollection.Clear();
            hiddenItemCollection.Clear();

            MonthCell currentCell = newCell as MonthCell;
            this.Cell = currentCell;
            // The cell is kept in Tag, and the cell is given a back-reference to this presenter.
            this.Tag = currentCell;

            if (currentCell != null)
                currentCell.presenter = this;

            ApplyUpdate(UpdateType.UpdateAll, null);
        }

        /// <summary>
        /// Builds a centered Image sized to the bitmap's own width and height, as returned by
        /// ElementExtensions, and sets it as the button's content.
        /// </summary>
        private void SetButtonImage(Button button, string imageName)
        {
            BitmapImage imageSource = ImageLoader.Get(imageName);

            Image image = new Image();
            image.Source = imageSource;
            image.HorizontalAlignment = HorizontalAlignment.Center;
            image.VerticalAlignment = VerticalAlignment.Center;
            image.Width = ElementExtensions.GetImageWidth(imageSource);
            image.Height = ElementExtensions.GetImageHeight(imageSource);

            if (button != null)
                button.Content = image;
        }

        /// <summary>
        /// The update type selects the work. UpdateAll rebuilds the child presenters, the headers
        /// and the formats, and because it is also in the item list below it then repositions the
        /// items too. The state value is only passed on to the item layouter. Nothing happens
        /// before the template is applied or while Cell is null.
        /// </summary>
        internal void ApplyUpdate(UpdateType updateEvent, object state)
        {
            if (childrenGrid == null || Cell == null)
                return;

            MonthSettings settings = Calendar.MonthSettings;

            if (updateEvent == UpdateType.UpdateAll)
            {
                // The child cells are regenerated first so the presenter sync below sees the
                // current list. startColumn is the column of the first child within its week.
                Cell.BuildChildren();
                int startColumn = Cell.CalculateFirstColumn();
                if (settings.CellLayout == MonthCellLayout.Grid)
                {
                    // Six rows cover any month: with 31 days starting in column 6, the last day
                    // sits at index 36, which is row 5. Padding weeks add rows, each count clamped
                    // to the range 0 to 1000. For example, LeadingWeekCount 1 and
                    // TrailingWeekCount 2 give 9 rows.
                    int requiredRows = 6;
                    if (settings.ShowPaddingDays == true)
                    {
                        int leadingWeeks = CalendarSettings.ForceRange(settings.LeadingWeekCount, 0, 1000);
                        int trailingWeeks = CalendarSettings.ForceRange(settings.TrailingWeekCount, 0, 1000);
                        requiredRows = 6 + leadingWeeks + trailingWeeks;
                    }

                    // create 7 columns
                    if (childrenGrid.ColumnDefinitions.Count != 7)
                    {
                        childrenGrid.ColumnDefinitions.Clear();
                        for (int i = 0; i < 7; ++i)
                            childrenGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    }

                    // create the required rows
                    if (childrenGrid.RowDefinitions.Count != requiredRows)
                    {
                        childrenGrid.RowDefinitions.Clear();
                        for (int row = 0; row < requiredRows; row++)
                            childrenGrid.RowDefinitions.Add(new RowDefinition());
                    }

                    // create CellPresenter for each child cell
                    if (Cell.Children.Count > childrenElements.Count)
                    {
                        int i = 0;
                        while (i < Cell.Children.Count)
                        {
                            CellPresenter childPresenter = null;

                            if (i < childrenElements.Count)
                            {
                                childPresenter = childrenElements[i] as CellPresenter;
                                childPresenter.SetCell(Cell.Children[i]);
                            }
                            else
                            {
                                childPresenter = Cell.Children[i].Render() as CellPresenter;
                                childPresenter.Tag = Cell.Children[i];
                                childrenGrid.Children.Add(childPresenter);
                                childrenElements.Add(childPresenter);
                            }

                            // With padding days shown but no PaddingDay in slot 0, the month's
                            // days are pushed down by LeadingWeekCount rows to leave room for the
                            // leading weeks. For example, startColumn 3, i 10 and LeadingWeekCount
                            // 1 give row 13 / 7 + 1 = 2 and column 13 % 7 = 6. When slot 0 is a
                            // PaddingDay, the plain row and column are used.
                            if (settings.ShowPaddingDays == true && (Cell.Children[0] is PaddingDay) == false)
                            {
                                childPresenter.SetGridRow(
                                    (i + startColumn) / 7
                                    + CalendarSettings.ForceRange(settings.LeadingWeekCount, 0, 1000));
                                childPresenter.SetGridColumn((i + startColumn) % 7);
                            }
                            else
                            {
                                childPresenter.SetGridRow((i + startColumn) / 7);
                                childPresenter.SetGridColumn((i + startColumn) % 7);
                            }

                            // Visibility follows ShowPaddingDays through PaddingVisibleConverter.
                            // The parameter tells the converter whether this child is a padding
                            // day.
                            childPresenter.SetBinding(CellPresenter.VisibilityProperty, 
                                new Binding("ShowPaddingDays") {
                                    Source = settings, 
                                    Converter = new PaddingVisibleConverter(),
                                    ConverterParameter = Cell.Children[i] is PaddingDay});

                            i++;
                        }
                    }
                    // remove unnecessary presenters
                    else if (Cell.Children.Count <= childrenElements.Count)
                    {
                        for (int i = childrenElements.Count - 1; i >= 0; i--)
                        {
                            if (i < Cell.Children.Count)
                            {
                                CellPresenter ci = childrenElements[i] as CellPresenter;
                                (childrenElements[i] as CellPresenter).SetCell(Cell.Children[i]);

                                if (settings.ShowPaddingDays == true && (Cell.Children[0] is PaddingDay) == false)
                                {
                                    ci.SetGridRow((i + startColumn) / 7
                                        + CalendarSettings.ForceRange(settings.LeadingWeekCount, 0, 1000));
                                    ci.SetGridColumn((i + startColumn) % 7);
                                }
                                else
                                {
                                    ci.SetGridRow((i + startColumn) / 7);
                                    ci.SetGridColumn((i + startColumn) % 7);
                                }

                                ci.SetBinding(CellPresenter.VisibilityProperty,
                                    new Binding("ShowPaddingDays") {
                                        Source = settings,
                                        Converter = new PaddingVisibleConverter(),
                                        ConverterParameter = Cell.Children[i] is PaddingDay});
                            }
                            else
                            {
                                childrenGrid.Children.Remove(childrenElements[i]);
                                childrenElements.Remove(childrenElements[i]);
                            }
                        }
                    }
                }
                else
                {
                    // The text layout is a single row of 37 columns, enough for a 31-day month
                    // that starts in column 6 (6 + 30 = 36). Each child goes in column i +
                    // startColumn. For example, startColumn 4 puts day index 30 in column 34. No
                    // Visibility binding is set in this layout.
                    int requiredColumns = 1 + 6 * 6;
                    // create 37 columns
                    if (childrenGrid.ColumnDefinitions.Count != requiredColumns)
                    {
                        childrenGrid.ColumnDefinitions.Clear();
                        for (int i = 0; i < requiredColumns; ++i)
                            childrenGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    }

                    // create one row
                    if (childrenGrid.RowDefinitions.Count != 1)
                    {
                        childrenGrid.RowDefinitions.Clear();
                        childrenGrid.RowDefinitions.Add(new RowDefinition());
                    }

                    // create CellPresenter for each child cell
                    if (Cell.Children.Count > childrenElements.Count)
                    {
                        int i = 0;
                        while (i < Cell.Children.Count)
                        {
                            CellPresenter childPresenter = null;

                            if (i < childrenElements.Count)
                            {
                                childPresenter = childrenElements[i] as CellPresenter;
                                childPresenter.SetCell(Cell.Children[i]);
                            }
                            else
                            {
                                childPresenter = Cell.Children[i].Render() as CellPresenter;
                                childPresenter.Tag = Cell.Children[i];
                                childrenGrid.Children.Add(childPresenter);
                                childrenElements.Add(childPresenter);
                            }

                            childPresenter.SetGridColumn(i + startColumn);
                            childPresenter.SetGridRow(0);

                            i++;
                        }
                    }
                    // remove unnecessary presenters
                    else if (Cell.Children.Count <= childrenElements.Count)
                    {
                        for (int i = childrenElements.Count - 1; i >= 0; i--)
                        {
                            if (i < Cell.Children.Count)
                            {
                                CellPresenter ci = childrenElements[i] as CellPresenter;
                                (childrenElements[i] as CellPresenter).SetCell(Cell.Children[i]);
                                ci.SetGridColumn(i + startColumn);
                                ci.SetGridRow(0);
                            }
                            else
                            {
                                childrenGrid.Children.Remove(childrenElements[i]);
                                childrenElements.Remove(childrenElements[i]);
                            }
                        }
                    }
                }

                #region weekheaders
                // Must run after the children grid's rows are set, because BindWeekHeaders copies
                // that row count.
                if (vContentGrid != null)
                    BindWeekHeaders(vContentGrid);
                if (hContentGrid != null)
                    BindWeekHeaders(hContentGrid);
                #endregion

                #region month headers
                if (subHeaderGrid != null)
                    BindMonthHeaders(subHeaderGrid);
                #endregion

                // Recomputes the title and all header texts and records the formats used.
                // UpdateLayout then forces a layout pass before the item code below runs.
                this.RefreshFormats();
                this.UpdateLayout();
            }

            // UpdateAll falls through to this block as well. With items hidden, their elements are
            // removed from the children grid instead of being positioned.
            if (updateEvent == UpdateType.RebuildItems
                || updateEvent == UpdateType.UpdateItems
                || updateEvent == UpdateType.ScrollView
                || updateEvent == UpdateType.UpdateAll)
            {
                if (Calendar.ItemSettings.ItemsVisible == true)
                {
                    // update items (invoked by a grid scroll)
                    itemPresenter.UpdateItemPosition(
                        Calendar, Cell, state, false, updateEvent);
                }
                else
                {
                    itemPresenter.RemoveItemElements(
                        itemCollection, ChildrenGrid, Calendar);
                }
            }

            // The collection is passed by ref, so the layouter may replace the list that
            // itemCollection refers to.
            if (updateEvent == UpdateType.UpdateItemSelection)
            {
                // update item selection
                itemPresenter.UpdateItemSelection(
                    Calendar, ref itemCollection);
            }
            // Lanes are computed across every row of the children grid, from 0 to the last row
            // index.
            if (updateEvent == UpdateType.UpdateItemPosition)
            {
                // update item position - placement in rows
                itemPresenter.UpdateItemLanes(
                    Calendar, itemCollection, ChildrenGrid, state,
                    0, ChildrenGrid.RowDefinitions.Count - 1, updateEvent);
            }
        }

        /// <summary>
        /// Keeps one header column per day column: 7 for the grid layout and 37 for the text
        /// layout. Each column holds a Grid that stacks a Border bound to SubHeaderStyle, to
        /// SubHeaderHeight and, through MonthHeaderVisibilityConverter, to HeadersVisible with the
        /// parameter "Day", with a styled TextBlock on top.
        /// </summary>
        private void BindMonthHeaders(Grid grid)
        {
            MonthSettings settings = Calendar.MonthSettings;
            CalendarStyle style = settings.SubHeaderStyle;

            int grw = 7;
            if (settings.CellLayout == MonthCellLayout.Text)
                grw = 37;

            // create a column for each subheader cell
            if (grid.ColumnDefinitions.Count != grw)
            {
                grid.ColumnDefinitions.Clear();
                for (int i = 0; i < grw; ++i)
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // create one row
            if (grid.RowDefinitions.Count != 1)
            {
                grid.RowDefinitions.Clear();
                grid.RowDefinitions.Add(new RowDefinition());
            }

            // Child elements are added only once. Assuming the user 
            // does not add or remove elements manually, we have to
            // add the missing elements or remove extra ones
            if (grw > grid.Children.Count)
            {
                for (int i = grid.Children.Count; i < grw; i++)
                {
                    Border cell = new Border();
                    cell.SetBinding(Border.BorderBrushProperty,
                        new Binding("BorderBrush") { Source = style });
                    cell.SetBinding(Border.BorderThicknessProperty,
                        new Binding("BorderThickness") { Source = style });
                    cell.SetBinding(Border.BackgroundProperty,
                        new Binding("Background") { Source = style });
                    cell.SetBinding(Border.HeightProperty,
                        new Binding("SubHeaderHeight") { Source = this.Calendar.MonthSettings });
                    cell.SetBinding(Border.MarginProperty,
                        new Binding("Margin") { Source = style });
                    cell.SetBinding(Border.VisibilityProperty, 
                        new Binding("HeadersVisible")
                            {
                                Source = this.Calendar.MonthSettings, 
                                Converter = new MonthHeaderVisibilityConverter(),
                                ConverterParameter = "Day"
                            });

                    TextBlock header = new TextBlock();
                    header.BindTextBlock(style);
                    header.SetBinding(TextBlock.MarginProperty,
                        new Binding("Margin") { Source = style });
                    // Each TextBlock is appended as its column is created, so textBlockHeaders[i]
                    // is the text of column i.
                    textBlockHeaders.Add(header);

                    Grid contentBlock = new Grid();
                    
                    contentBlock.Children.Add(cell);
                    contentBlock.Children.Add(header);
                    contentBlock.SetGridColumn(i);
                    
                    grid.Children.Add(contentBlock);
                }
            }
            else
            {
                // Surplus columns are removed from the end, together with the TextBlock at the
                // same index. This relies on both lists having the same length and order.
                for (int i = grid.Children.Count - 1; i >= grw; i--)
                {
                    grid.Children.Remove(grid.Children[i]);
                    textBlockHeaders.Remove(textBlockHeaders[i]);
                }
            }

            // Texts are filled in only after the elements for every column exist.
            SetMonthHeaders();
        }

        /// <summary>
        /// Keeps one header row for each row of the children grid, in a single column. Each row is
        /// a transparent Border that raises WeekHeaderMouseDown and whose Tag is set below to the
        /// start date of that row's week.
        /// </summary>
        private void BindWeekHeaders(Grid grid)
        {
            MonthSettings settings = Calendar.MonthSettings;
            CalendarStyle style = settings.SubHeaderStyle;

            int requiredRows = childrenGrid.RowDefinitions.Count;

            // create same number of rows as the children grid
            if (grid.RowDefinitions.Count != requiredRows)
            {
                grid.RowDefinitions.Clear();
                for (int i = 0; i < requiredRows; ++i)
                    grid.RowDefinitions.Add(new RowDefinition());
            }

            // create one column
            if (grid.ColumnDefinitions.Count != 1)
            {
                grid.ColumnDefinitions.Clear();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // Child elements are added only once. Assuming the user 
            // does not add or remove elements manually, we have to
            // add new requiredRows elements or remove extra ones
            if (requiredRows > grid.Children.Count)
            {
                for (int i = grid.Children.Count; i < requiredRows; i++)
                {
                    TextBlock text = new TextBlock();
                    text.BindTextBlock(style);
                    text.SetBinding(TextBlock.MarginProperty,
                        new Binding("Margin") { Source = style });

                    Border subHeader = new Border();
                    subHeader.Child = text;
                    subHeader.Background = ColorBrushes.Transparent;
                    subHeader.MouseLeftButtonDown += this.WeekHeaderMouseDown;
                    subHeader.SetGridColumn(0);
                    subHeader.SetGridRow(i);

                    grid.Children.Add(subHeader);
                }
            }
            else
            {
                for (int i = grid.Children.Count - 1; i >= requiredRows; i--)
                {
                    grid.Children.Remove(grid.Children[i]);
                }
            }

            // For each row, works out the week's start date and its header text. A row whose dates
            // fall outside the DateTime range keeps an empty text.
            for (int i = 0; i < requiredRows; ++i)
            {
                string numeral = "";
                bool isWrongPeriod = false;
                DateTime date = DateTime.MinValue;
                DateTime firstDate = Cell.GetFirstDate();
                // The row's date is the cell's first date shifted by whole weeks, with the leading
                // weeks counted as negative while padding days show. With LeadingWeekCount 1, row 0
                // starts 7 days before the first date and row 1 starts at it. The ticks are checked
                // against DateTime.MaxValue before a DateTime is built, so rows past the end of the
                // range get no header instead of throwing.
                long ticks = firstDate.Ticks + TimeSpan.FromDays((i - (settings.ShowPaddingDays == true ? settings.LeadingWeekCount : 0)) * 7).Ticks;
                if (ticks <= DateTime.MaxValue.Ticks)
                {
                    date = new DateTime(ticks);
                    // The date steps back one day at a time until it reaches the culture's first
                    // day of the week. If a step would go below DateTime.MinValue, the row is
                    // marked out of range and keeps an empty text.
                    while (date.DayOfWeek != Calendar.DateTimeFormat().FirstDayOfWeek)
                    {
                        if (date.Ticks - TimeSpan.TicksPerDay >= DateTime.MinValue.Ticks)
                        {
                            date = date.Subtract(TimeSpan.FromDays(1));
                        }
                        else
                        {
                            isWrongPeriod = true;
                            break;
                        }
                    }

                    if (isWrongPeriod == false)
                    {
                        // The week's last day (start plus 6 days) must also fit before
                        // DateTime.MaxValue. The numeral is built from the week number and the
                        // week's first and last dates, and then passed through GetHeaderText.
                        if (date.Ticks + TimeSpan.FromDays(6).Ticks <= DateTime.MaxValue.Ticks)
                        {
                            int weekNumber = Calendar.CalculateWeekNumber(date);
                            numeral = Calendar.CalculateNumeral(
                                settings.WeekHeaderFormat, weekNumber, date,
                                date + TimeSpan.FromDays(6));
                            numeral = Calendar.GetHeaderText(date, numeral);
                        }
                    }
                }

                // The Tag is written even for rows without text. It stays DateTime.MinValue when
                // the start ticks were out of range.
                Border subHeader = (grid.Children[i] as Border);
                subHeader.Tag = date;
                (subHeader.Child as TextBlock).Text = numeral;
            }
        }

        /// <summary>
        /// Column i shows weekday (i + FirstDayOfWeek) % 7 in DayOfWeek numbering, where Sunday is
        /// 0. With Monday first (1), column 0 shows Monday and column 6 shows Sunday. This needs
        /// textBlockHeaders to hold 7 or 37 entries, as BindMonthHeaders builds them.
        /// </summary>
        private void SetMonthHeaders()
        {
            MonthSettings settings = Calendar.MonthSettings;
            DateTimeFormatInfo formatInfo = Calendar.DateTimeFormat();

            if (settings.CellLayout == MonthCellLayout.Grid)
            {
                for (int i = 0; i < 7; ++i)
                {
                    textBlockHeaders[i].Text = GetMonthHeader((i + (int)formatInfo.FirstDayOfWeek) % 7);
                }
            }
            if (settings.CellLayout == MonthCellLayout.Text)
            {
                // In the text layout, column i shows weekday i % 7, counted from the culture's
                // first day of the week, for all 37 columns.
                for (int i = 0; i < 1 + 6 * 6; ++i)
                {
                    textBlockHeaders[i].Text = GetMonthHeader((i + (int)formatInfo.FirstDayOfWeek) % 7);
                }
            }
        }

        /// <summary>
        /// The index is a DayOfWeek value used to index DayNames or AbbreviatedDayNames, both of
        /// which start at Sunday. SingleLetter takes the first character of the full name, and any
        /// other format value gives an empty string.
        /// </summary>
        private string GetMonthHeader(int index)
        {
            MonthSettings settings = Calendar.MonthSettings;
            DateTimeFormatInfo formatInfo = Calendar.DateTimeFormat();
            switch (settings.DayOfWeekFormat)
            {
                case DayOfWeekFormat.SingleLetter:
                    return formatInfo.DayNames[index][0].ToString();
                case DayOfWeekFormat.Abbreviated:
                    return formatInfo.AbbreviatedDayNames[index];
                case DayOfWeekFormat.Full:
                    return formatInfo.DayNames[index];
                default:
                    return "";
            }
        }

        /// <summary>
        /// Reports a click on a week header with the row's week start date from Tag and the
        /// sender's bounds relative to the Calendar.
        /// </summary>
        private void WeekHeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element.Tag == null || element.Tag is DateTime == false)
                return;

            Rect childRect = (sender as FrameworkElement).GetRelativeBounds(Calendar);
            DateTime date = (DateTime)(sender as FrameworkElement).Tag;

            // The last argument is 0 in the single-month view. Otherwise it is this cell's
            // position among its parent's children.
            if (Calendar.CurrentView == CalendarView.SingleMonth)
            {
                Calendar.RaiseMonthWeekHeaderClick(date, childRect, 0);
            }
            else
            {
                Calendar.RaiseMonthWeekHeaderClick(date, childRect,
                    Cell.Parent.Children.IndexOf(Cell));
            }
        }

        /// <summary>
        /// Reports a click on the title with the month's first date, using the same bounds and
        /// index rules as WeekHeaderMouseDown.
        /// </summary>
        private void HeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            Rect childRect = (sender as FrameworkElement).GetRelativeBounds(Calendar);
            
            if (Calendar.CurrentView == CalendarView.SingleMonth)
            {
                Calendar.RaiseMonthHeaderClick(Cell.GetFirstDate(), childRect, 0);
            }
            else
            {
                Calendar.RaiseMonthHeaderClick(Cell.GetFirstDate(), childRect,
                    Cell.Parent.Children.IndexOf(Cell));
            }
        }

        /// <summary>
        /// Forwards a click on the day grid to the calendar with the month's first date, the grid's
        /// bounds and the cell index as above.
        /// </summary>
        private void MonthGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            Rect childRect = (sender as FrameworkElement).GetRelativeBounds(Calendar);
            
            if (Calendar.CurrentView == CalendarView.SingleMonth)
            {
                Calendar.GridMouseDown(Cell.GetFirstDate(), childRect, 0);
            }
            else
            {
                Calendar.GridMouseDown(Cell.GetFirstDate(), childRect,
                    Cell.Parent.Children.IndexOf(Cell));
            }
        }

        /// <summary>
        /// Recomputes the title, the day names and the week headers without comparing formats, and
        /// records the formats used so a later ApplyFormatChanges skips those that are unchanged.
        /// </summary>
        internal void RefreshFormats()
        {
            string titleFormat = Calendar.MonthSettings.TitleFormat;
            DateTime firstDate = Cell.GetFirstDate();
            HeaderText = firstDate.ToString(titleFormat,
                Calendar.DateTimeFormat());
            oldTitleFormat = titleFormat;

            DayOfWeekFormat dayOfWeekFormat = Calendar.MonthSettings.DayOfWeekFormat;
            if (subHeaderGrid != null)
                SetMonthHeaders();
            oldDayOfWeekFormat = dayOfWeekFormat;

            string weekHeaderFormat = Calendar.MonthSettings.WeekHeaderFormat;
            if (hContentGrid != null)
                BindWeekHeaders(hContentGrid);
            if (vContentGrid != null)
                BindWeekHeaders(vContentGrid);
            oldWeekHeaderFormat = weekHeaderFormat;
        }

        #region navigation
        /// <summary>
        /// Each navigation handler follows the same order: save the old date, call
        /// ValidateChanging, shift Date and EndDate only when the move stays within the DateTime
        /// range, rebuild the cell at the new Date with its current interval and view, refresh the
        /// calendar and this presenter, and raise the navigation event. At the range limit the
        /// dates stay the same, but the rebuild and the event still happen, with old and new dates
        /// equal.
        /// </summary>
        private void rightYearButton_Click(object sender, RoutedEventArgs e)
        {
            DateTime oldDate = Calendar.Date;
            Calendar.ValidateChanging();

            // For example, a Date in year 9999 fails this check, so a year-forward click leaves
            // Date and EndDate unchanged.
            if (Calendar.Date <= DateTime.MaxValue.AddYears(-1))
            {
                Calendar.Date = Calendar.Date.AddYears(1);
                Calendar.EndDate = Calendar.EndDate.AddYears(1);
            }

            Cell.Build(Calendar.Date,
                Cell.Interval, Cell.CurrentView);
            Calendar.UpdateView();
            ApplyUpdate(UpdateType.UpdateAll, null);

            Calendar.RaiseNavigation(oldDate, Calendar.Date);
        }

        private void leftYearButton_Click(object sender, RoutedEventArgs e)
        {
            DateTime oldDate = Calendar.Date;
            Calendar.ValidateChanging();

            // For example, a Date in year 1 fails this check, so a year-back click leaves Date and
            // EndDate unchanged.
            if (Calendar.Date >= DateTime.MinValue.AddYears(1))
            {
                Calendar.Date = Calendar.Date.AddYears(-1);
                Calendar.EndDate = Calendar.EndDate.AddYears(-1);
            }

            Cell.Build(Calendar.Date,
                Cell.Interval, Cell.CurrentView);
            Calendar.UpdateView();
            ApplyUpdate(UpdateType.UpdateAll, null);

            Calendar.RaiseNavigation(oldDate, Calendar.Date);
        }

        private void rightMonthButton_Click(object sender, RoutedEventArgs e)
        {
            DateTime oldDate = Calendar.Date;
            Calendar.ValidateChanging();

            // A Date in December 9999 fails this check, so a month-forward click leaves the dates
            // unchanged.
            if (Calendar.Date <= DateTime.MaxValue.AddMonths(-1))
            {
                Calendar.Date = Calendar.Date.AddMonths(1);
                Calendar.EndDate = Calendar.EndDate.AddMonths(1);
            }

            Cell.Build(Calendar.Date,
                Cell.Interval, Cell.CurrentView);
            Calendar.UpdateView();
            ApplyUpdate(UpdateType.UpdateAll, null);

            Calendar.RaiseNavigation(oldDate, Calendar.Date);
        }

        private void leftMonthButton_Click(object sender, RoutedEventArgs e)
        {
            DateTime oldDate = Calendar.Date;
            Calendar.ValidateChanging();

            // A Date in January of year 1 fails this check, so a month-back click leaves the dates
            // unchanged.
            if (Calendar.Date >= DateTime.MinValue.AddMonths(1))
            {
                Calendar.Date = Calendar.Date.AddMonths(-1);
                Calendar.EndDate = Calendar.EndDate.AddMonths(-1);
            }

            Cell.Build(Calendar.Date,
                Cell.Interval, Cell.CurrentView);
            Calendar.UpdateView();
            ApplyUpdate(UpdateType.UpdateAll, null);

            Calendar.RaiseNavigation(oldDate, Calendar.Date);
        }
        #endregion

        #region ApplyFormatChanges
        /// <summary>
        /// A partial refresh. Each of the three formats is compared with its cached value, only the
        /// affected headers are rebuilt, and the cache is updated. A missing template part skips
        /// the rebuild, but the cache is still updated.
        /// </summary>
        internal void ApplyFormatChanges()
        {
            MonthSettings settings = Calendar.MonthSettings;

            string titleFormat = settings.TitleFormat;
            // oldTitleFormat is null until the first RefreshFormats call, so a call before that
            // always recomputes HeaderText.
            if (titleFormat != oldTitleFormat)
            {
                DateTime firstDate = Cell.GetFirstDate();
                HeaderText = firstDate.ToString(titleFormat,
                    Calendar.DateTimeFormat());

                oldTitleFormat = titleFormat;
            }

            DayOfWeekFormat dayOfWeekFormat = settings.DayOfWeekFormat;
            if (dayOfWeekFormat != oldDayOfWeekFormat)
            {
                if (subHeaderGrid != null)
                {
                    BindMonthHeaders(subHeaderGrid);
                    SetMonthHeaders();
                }

                oldDayOfWeekFormat = dayOfWeekFormat;
            }

            string weekHeaderFormat = settings.WeekHeaderFormat;
            if (weekHeaderFormat != oldWeekHeaderFormat)
            {
                if (hContentGrid != null)
                    BindWeekHeaders(hContentGrid);
                if (vContentGrid != null)
                    BindWeekHeaders(vContentGrid);

                oldWeekHeaderFormat = weekHeaderFormat;
            }
        }
      #endregion

        /// <summary>
        /// Gets a Calendar instance that this cell belongs to. Read-only
        /// </summary>
        public Calendar Calendar
        {
            // Backed by CalendarProperty. The private setter is used only by the constructor.
            get
            {
                return (Calendar)GetValue(CalendarProperty);
            }
            private set
            {
                SetValue(CalendarProperty, value);
            }
        }

        /// <summary>
        /// Gets the header text of this cell. Read-only
        /// </summary>
        public string HeaderText
        {
            get
            {
                return (string)GetValue(HeaderTextProperty);
            }
            private set
            {
                SetValue(HeaderTextProperty, value);
            }
        }

        /// <summary>
        /// Replaced by SetCell. Most methods read it without a null check, so they assume a cell is
        /// set.
        /// </summary>
        internal MonthCell Cell { get; set; }
        /// <summary>
        /// These return the same grid and list instances the presenter uses, not copies, so changes
        /// made through them affect this presenter.
        /// </summary>
        internal Grid ChildrenGrid { get { return childrenGrid; } }
        internal List<FrameworkElement> ChildrenElements { get { return childrenElements; } }
        internal List<FrameworkElement> ItemCollection { get { return itemCollection; } }
        internal List<FrameworkElement> HiddenItemCollection { get { return hiddenItemCollection; } }
    }
}
