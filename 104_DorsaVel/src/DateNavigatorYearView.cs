/*
 * Turns a DevExpress date navigator into a one-year view: twelve calendars laid out four across
 * and three down, with the arrows stepping a whole year in month view. A SelectedValues dependency
 * property mirrors the base SelectedDates in both directions, and the shared _IsChangingValues
 * flag stops each side from writing back to the other. Switching away from month view saves the
 * grid counts and zeroes them. Switching back restores them and reshows the focused year. On
 * Loaded and after every view change, each calendar's cell size, padding and week-number margins
 * are reset.
 */
using DevExpress.Xpf.Editors.DateNavigator;using DevExpress.Xpf.Editors.DateNavigator.Controls;using Sydadex.Sql;using Microsoft.VisualBasic.CompilerServices;using System;using System.Collections.Generic;using System.Linq;using System.Windows;namespace DorsaVel.Controls
{
    public class DateNavigatorYearView : DevExpress.Xpf.Editors.DateNavigator.DateNavigator
    {
        public static readonly DependencyProperty SelectedValuesProperty;
        /// <summary>
        /// Re-entry guard shared by OnSelectedValuesChanged and RaiseSelectedDatesChanged; it is
        /// true only while one of them is copying the selection to the other side.
        /// </summary>
        private bool _IsChangingValues;
        /// <summary>
        /// Column and row counts saved by AutoSize before it zeroes them, and restored when the
        /// view returns to month view; both stay 0 until AutoSize has run once.
        /// </summary>
        private int _ColumnCount;
        private int _RowCount;
        static DateNavigatorYearView()
        {
            DateNavigatorYearView.SelectedValuesProperty = DependencyProperty.Register(nameof(SelectedValues), typeof(IEnumerable<object>), typeof(DateNavigatorYearView), new FrameworkPropertyMetadata(new PropertyChangedCallback((a, b) => OnSelectedValuesChanged((DateNavigatorYearView)a, b))));
            // A default of 4 columns by 3 rows gives 12 calendars.
            DevExpress.Xpf.Editors.DateNavigator.DateNavigator.ColumnCountProperty.OverrideMetadata(typeof(DateNavigatorYearView), new FrameworkPropertyMetadata(4));
            DevExpress.Xpf.Editors.DateNavigator.DateNavigator.RowCountProperty.OverrideMetadata(typeof(DateNavigatorYearView), new FrameworkPropertyMetadata(3));
        }
        public IEnumerable<object> SelectedValues
        {
            get
            {
                return (IEnumerable<object>)this.GetValue(DateNavigatorYearView.SelectedValuesProperty);
            }
            set
            {
                this.SetValue(DateNavigatorYearView.SelectedValuesProperty, value);
            }
        }
        private static void OnSelectedValuesChanged(DateNavigatorYearView dnyv, DependencyPropertyChangedEventArgs e)
        {
            if (!dnyv._IsChangingValues)
            {
                dnyv._IsChangingValues = true;
                IEnumerable<object> values = dnyv.SelectedValues;
                // A single value that is the SelectAll.Value object itself, compared by reference,
                // is replaced by today's date.
                if (values.IsNullOrEmpty() == false && values.Count() == 1 && values.Single() == (object)SelectAll.Value)
                {
                    values = new object[] { DateTime.Today };
                }
                if (values == null)
                {
                    dnyv.SelectedDates = null;
                }
                else
                {
                    // Only DateTime entries are kept and other objects are dropped, so a list with
                    // no dates gives an empty selection, not null.
                    dnyv.SelectedDates = values.Where(value => value is DateTime).Select(value => Conversions.ToDate(value)).ToList();
                }
                // Before the control is loaded, the view jumps to the year of the first selected
                // date; once it is loaded, the shown year is left as it is.
                if (dnyv.IsLoaded == false && dnyv.SelectedDates.IsNullOrEmpty() == false)
                {
                    dnyv.ShowYear(dnyv.SelectedDates.First().Year);
                }
                dnyv._IsChangingValues = false;
            }
        }
        public double VisibleYear
        {
            get
            {
                return this.StartDate.Year;
            }
        }
        public double FocusedYear
        {
            get
            {
                return this.FocusedDate.Year;
            }
        }
        public DateTime StartDate
        {
            get
            {
                // Requires ActiveContent: when it is null, the null-conditional yields a null
                // DateTime? and .Value throws InvalidOperationException, which VisibleYear passes
                // on.
                return (((IDateNavigatorContent)this.ActiveContent)?.StartDate).Value;
            }
        }
        public DateTime EndDate
        {
            get
            {
                return (((IDateNavigatorContent)this.ActiveContent)?.EndDate).Value;
            }
        }
        protected override void OnArrowLeftClick(object sender, RoutedEventArgs e)
        {
            if (this.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
            {
                // In month view each arrow moves by a whole year through ShowYear instead of the
                // base step; VisibleYear is a whole number held in a double, so Math.Round only
                // converts it.
                this.ShowYear((int)Math.Round(this.VisibleYear - 1));
            }
            else
            {
                base.OnArrowLeftClick(sender, e);
            }
        }
        protected override void OnArrowRightClick(object sender, RoutedEventArgs e)
        {
            if (this.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
            {
                this.ShowYear((int)Math.Round(this.VisibleYear + 1));
            }
            else
            {
                base.OnArrowRightClick(sender, e);
            }
        }
        protected override void CalendarViewChanged(DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView oldState, DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView newState)
        {
            // The base handler runs first; the branch below acts only when the view really
            // changed.
            base.CalendarViewChanged(oldState, newState);
            if (newState != oldState)
            {
                if (this.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                {
                    // Restores the grid saved by AutoSize and shows the focused year, so returning
                    // to month view brings back the year grid.
                    this.RowCount = this._RowCount;
                    this.ColumnCount = this._ColumnCount;
                    this.ShowYear((int)Math.Round(this.FocusedYear));
                }
                else if (oldState == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                {
                    // On leaving month view, AutoSize is queued on the dispatcher at Render
                    // priority rather than run inside this handler.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.AutoSize();
                    }), System.Windows.Threading.DispatcherPriority.Render);
                }
            }
            // This runs on every call, even when the view did not change.
            this.CorrectCalendarsSize();
        }
        private void AutoSize()
        {
            // The focused year is captured now, before the counts change, and is later passed to
            // the deferred ShowYear.
            var year = this.FocusedYear;
            // The ColumnCount > 0 check stops a second call from overwriting the saved counts with
            // zeros.
            if (this.ColumnCount > 0)
            {
                this._ColumnCount = this.ColumnCount;
                this._RowCount = this.RowCount;
                this.ColumnCount = 0;
                this.RowCount = 0;
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.ShowYear((int)Math.Round(year));
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        protected void ShowYear(int year)
        {
            // The selection is read before the focus moves and written back after, so moving
            // FocusedDate leaves SelectedDates as it was on entry.
            var selectedValues = this.SelectedDates;
            // ShowYear(n) focuses 1 December of n and then 1 January of n, ending on January;
            // DateTime throws ArgumentOutOfRangeException for n outside 1 to 9999.
            this.FocusedDate = new DateTime(year, 12, 1);
            this.FocusedDate = new DateTime(year, 1, 1);
            this.SelectedDates = selectedValues;
        }
        protected override void RaiseSelectedDatesChanged()
        {
            base.RaiseSelectedDatesChanged();
            // Copies the new SelectedDates into SelectedValues as a list of objects, or null; the
            // flag keeps OnSelectedValuesChanged from filtering them and writing them straight
            // back.
            if (this._IsChangingValues == false)
            {
                this._IsChangingValues = true;
                this.SelectedValues = this.SelectedDates?.Cast<object>().ToList();
                this._IsChangingValues = false;
            }
        }
        public DateNavigatorYearView()
        {
            this.Loaded += (a, b) => this.CorrectCalendarsSize();
            // The current year is shown at construction, and the sizes are corrected again each
            // time the control loads.
            this.ShowYear(DateTime.Today.Year);
            this.SetValue(DevExpress.Xpf.Editors.DateNavigator.DateNavigator.StyleSettingsProperty, new DateNavigatorStyleSettings());
        }
        private void CorrectCalendarsSize()
        {
            var size = new Size(20, 17);
            var padding = new Thickness(0);
            var headerMargin = new Thickness(0, 0, 0, 0);
            // Every calendar in the visual tree gets 20 by 17 cells, no padding and no header
            // margin.
            foreach (var calendar in this.VisualTreeDescendants<DateNavigatorCalendarControl>())
            {
                calendar.CellSize = size;
                calendar.Padding = padding;
                calendar.FindTemplateElement<System.Windows.Controls.Border>("PART_HeaderBorder").Margin = headerMargin;
                var element = calendar.FindTemplateElement<DateNavigatorCalendarContentControl>("PART_CalendarContent").FindTemplateElement<System.Windows.Controls.ItemsControl>("PART_WeekNumbersItemsControl");
                // Removing the handler before adding it keeps one subscription per generator
                // however often this runs; the direct call covers containers that may already be
                // generated.
                element.ItemContainerGenerator.StatusChanged -= this.OnWeekNumberGeneratorStatusChanged;
                element.ItemContainerGenerator.StatusChanged += this.OnWeekNumberGeneratorStatusChanged;
                this.OnWeekNumberGeneratorStatusChanged(element.ItemContainerGenerator, EventArgs.Empty);
            }
        }
        private void OnWeekNumberGeneratorStatusChanged(object sender, EventArgs e)
        {
            var generator = (System.Windows.Controls.ItemContainerGenerator)sender;
            if (generator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // Each week-number container is adjusted on Loaded, or at once if it is already
                // loaded. Both handlers detach themselves after running.
                foreach (var item in generator.Items)
                {
                    var container = (System.Windows.Controls.ContentPresenter)generator.ContainerFromItem(item);
                    container.Loaded -= this.OnWeekNumberLoaded;
                    container.Loaded += this.OnWeekNumberLoaded;
                    if (container.IsLoaded)
                        this.OnWeekNumberLoaded(container, null);
                }
                generator.StatusChanged -= this.OnWeekNumberGeneratorStatusChanged;
            }
        }
        private void OnWeekNumberLoaded(object sender, RoutedEventArgs e)
        {
            var container = (System.Windows.Controls.ContentPresenter)sender;
            // Takes the first TextBlock inside the container; First throws
            // InvalidOperationException if there is none.
            var textBlock = container.VisualTreeDescendants<System.Windows.Controls.TextBlock>().First();
            textBlock.BaselineOffset = 0;
            textBlock.Margin = new Thickness(6, 0, 6, 0);
            // The handler removes itself, so each container is adjusted once per subscription.
            container.Loaded -= this.OnWeekNumberLoaded;
        }
    }
}
