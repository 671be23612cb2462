using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Used to setup time scale in calendar in horizontal view orientation.
    /// </summary>
    public class TimelineHeader : Control
    {
        private static readonly Type ThisType;

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="Calendar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarProperty;

        /// <summary>
        /// Identifies the <see cref="Settings"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty;

        #endregion

        static TimelineHeader()
        {
            // Must be assigned before the registrations below, which pass it as the owner type.
            ThisType = typeof(TimelineHeader);

            // Both properties default to null until the owning calendar assigns them.
            CalendarProperty = DependencyProperty.Register("Calendar", typeof(Calendar), ThisType,
                new PropertyMetadata(null));
            SettingsProperty = DependencyProperty.Register("Settings", typeof(TimelineSettings), ThisType,
                new PropertyMetadata(null));
            // Points the default style key at this type so WPF looks up the style keyed by
            // TimelineHeader. Without it the control keeps the base Control style and gets no
            // template of its own.
            DefaultStyleKeyProperty.OverrideMetadata(ThisType, new FrameworkPropertyMetadata(ThisType));
        }

        /// <summary>
        /// Initializes a new instance of the TimelineHeader class.
        /// </summary>
        public TimelineHeader()
        {
        }


        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass)
        /// call <c>ApplyTemplate</c>. In simplest terms, this means the method is called just before
        /// a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }


        /// <summary>
        /// Gets the calendar, in which this time header is used.
        /// </summary>
        public Calendar Calendar
        {
            get { return (Calendar)GetValue(CalendarProperty); }
            // The setter is internal, so outside the assembly the property reads as get-only.
            internal set { SetValue(CalendarProperty, value); }
        }


        /// <summary>
        /// Gets the general settings of the calendar, in which the time header is used.
        /// </summary>
        public TimelineSettings Settings
        {
            get { return (TimelineSettings)GetValue(SettingsProperty); }
            internal set { SetValue(SettingsProperty, value); }
        }
    }
}
