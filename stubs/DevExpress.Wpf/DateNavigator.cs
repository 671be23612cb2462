// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors.DateNavigator
{
    public enum DateNavigatorCalendarView { Month, Year, Years, YearsRange }

    public class DateNavigatorStyleSettings : DependencyObject { }

    /// <summary>
    /// A calendar of ColumnCount × RowCount months from which dates are selected.
    /// </summary>
    public class DateNavigator : Control
    {
        public static readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register(nameof(ColumnCount), typeof(int), typeof(DateNavigator), new FrameworkPropertyMetadata(1));
        public static readonly DependencyProperty RowCountProperty = DependencyProperty.Register(nameof(RowCount), typeof(int), typeof(DateNavigator), new FrameworkPropertyMetadata(1));
        public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register(nameof(StyleSettings), typeof(DateNavigatorStyleSettings), typeof(DateNavigator));
        public static readonly DependencyProperty CalendarViewProperty = DependencyProperty.Register(nameof(CalendarView), typeof(DateNavigatorCalendarView), typeof(DateNavigator),
            new FrameworkPropertyMetadata(DateNavigatorCalendarView.Month, (d, e) => ((DateNavigator)d).CalendarViewChanged((DateNavigatorCalendarView)e.OldValue, (DateNavigatorCalendarView)e.NewValue)));
        public static readonly DependencyProperty FocusedDateProperty = DependencyProperty.Register(nameof(FocusedDate), typeof(DateTime), typeof(DateNavigator), new FrameworkPropertyMetadata(DateTime.Today));

        public int ColumnCount { get => (int)GetValue(ColumnCountProperty); set => SetValue(ColumnCountProperty, value); }
        public int RowCount { get => (int)GetValue(RowCountProperty); set => SetValue(RowCountProperty, value); }
        public DateNavigatorStyleSettings StyleSettings { get => (DateNavigatorStyleSettings)GetValue(StyleSettingsProperty); set => SetValue(StyleSettingsProperty, value); }
        public DateNavigatorCalendarView CalendarView { get => (DateNavigatorCalendarView)GetValue(CalendarViewProperty); set => SetValue(CalendarViewProperty, value); }
        public DateTime FocusedDate { get => (DateTime)GetValue(FocusedDateProperty); set => SetValue(FocusedDateProperty, value); }
        public IList<DateTime> SelectedDates { get; set; } = new List<DateTime>();
        /// <summary>
        /// The calendar content shown (an IDateNavigatorContent once templated).
        /// </summary>
        public object ActiveContent { get; protected set; }

        protected virtual void CalendarViewChanged(DateNavigatorCalendarView oldState, DateNavigatorCalendarView newState) { }
        protected virtual void RaiseSelectedDatesChanged() { }
        protected virtual void OnArrowLeftClick(object sender, RoutedEventArgs e) { }
        protected virtual void OnArrowRightClick(object sender, RoutedEventArgs e) { }
    }
}

namespace DevExpress.Xpf.Editors.DateNavigator.Controls
{
    public interface IDateNavigatorContent
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
    }

    public class DateNavigatorCalendarControl : Control
    {
        public static readonly DependencyProperty CellSizeProperty = DependencyProperty.Register(nameof(CellSize), typeof(Size), typeof(DateNavigatorCalendarControl));
        public Size CellSize { get => (Size)GetValue(CellSizeProperty); set => SetValue(CellSizeProperty, value); }
    }

    public class DateNavigatorCalendarContentControl : ContentControl { }
}
