/*
 * Defines a sealed theme dictionary whose instances each carry their own set of Style fields for
 * scheduling visuals such as track controls, agenda, Gantt, month, week, page, resource-track,
 * day-header and time-ruler parts. Eight static fields hold Generic instances named for the theme,
 * the scheduling control and six view kinds. The static constructor runs eight initialization
 * calls in a fixed order, once, before the type is first used. The constructor is private, so only
 * code inside the class can create instances.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Themes
{
    internal sealed partial class Generic : ThemeDictionary
    {
        /// <summary>
        /// These static fields are shared by the whole type, while the Style fields below are
        /// instance fields, so each Generic stored here carries its own separate set of styles; all
        /// eight start out null.
        /// </summary>
        private static Generic _Theme;
        private static Generic _SchedulingControl;
        private static Generic _DayView;
        private static Generic _WeekView;
        private static Generic _MultiWeekView;
        private static Generic _MonthView;
        private static Generic _TimelineView;
        private static Generic _AgendaView;
        
        #region Generated Resources Fields

        /// <summary>
        /// Each Style field begins as null, the value the runtime would give it by default anyway,
        /// and stays null on a given instance until something assigns it, so reading a field before
        /// assignment yields null.
        /// </summary>
        private System.Windows.Style _TrackControlStyle = null;

        private System.Windows.Style _TrackControlButtonStyle = null;

        private System.Windows.Style _nullItemStyle = null;

        private System.Windows.Style _headerTemplateStyle = null;

        private System.Windows.Style _headerItemStyle = null;

        private System.Windows.Style _agendaHeaderTemplateStyle = null;

        private System.Windows.Style _agendaHeaderItemStyle = null;

        private System.Windows.Style _agendaToolTipStyle = null;

        private System.Windows.Style _agendaItemStyle = null;

        private System.Windows.Style _agendaItemRepeatExceptionStyle = null;

        private System.Windows.Style _agendaDocumentStyle = null;

        private System.Windows.Style _ganttHeaderTemplateStyle = null;

        private System.Windows.Style _ganttHeaderItemStyle = null;

        private System.Windows.Style _ganttItemStyle = null;

        private System.Windows.Style _ganttToolTipStyle = null;

        private System.Windows.Style _ganttCellStyle = null;

        private System.Windows.Style _monthCellHeaderStyle = null;

        private System.Windows.Style _monthCellBackgroundStyle = null;

        private System.Windows.Style _monthHeaderTemplateStyle = null;

        private System.Windows.Style _monthHeaderItemStyle = null;

        private System.Windows.Style _monthCellTemplateStyle = null;

        private System.Windows.Style _monthCellItemStyle = null;

        private System.Windows.Style _monthCellSelectorStyle = null;

        private System.Windows.Style _monthGridlineBorderStyle = null;

        private System.Windows.Style _monthItemStyle = null;

        private System.Windows.Style _monthToolTipStyle = null;

        private System.Windows.Style _monthNavBorderStyle = null;

        private System.Windows.Style _monthBtSimpleStyle = null;

        private System.Windows.Style _monthButtonStyle = null;

        private System.Windows.Style _monthBtPrevStyle = null;

        private System.Windows.Style _monthBtNextStyle = null;

        private System.Windows.Style _monthItemRepeatExceptionStyle = null;

        private System.Windows.Style _weekCellTemplateStyle = null;

        private System.Windows.Style _weekCellItemStyle = null;

        private System.Windows.Style _weekCellSelectorStyle = null;

        private System.Windows.Style _weekGridlineBorderStyle = null;

        private System.Windows.Style _weekItemStyle = null;

        private System.Windows.Style _weekToolTipStyle = null;

        private System.Windows.Style _weekItemRepeatExceptionStyle = null;

        private System.Windows.Style _pageCellTemplateStyle = null;

        private System.Windows.Style _pageCellItemStyle = null;

        private System.Windows.Style _pageCellSelectorStyle = null;

        private System.Windows.Style _pageGridlineBorderStyle = null;

        private System.Windows.Style _pageItemStyle = null;

        private System.Windows.Style _pageToolTipStyle = null;

        private System.Windows.Style _pageItemRepeatExceptionStyle = null;

        private System.Windows.Style _resourceTrackHeaderTemplateStyle = null;

        private System.Windows.Style _resourceTrackHeaderItemStyle = null;

        private System.Windows.Style _timelineTrackControlButtonStyle = null;

        private System.Windows.Style _resourceTrackRowTemplateStyle = null;

        private System.Windows.Style _resourceTrackRowItemStyle = null;

        private System.Windows.Style _resourceTrackToolTipStyle = null;

        private System.Windows.Style _trackHeaderTemplateStyle = null;

        private System.Windows.Style _trackHeaderItemStyle = null;

        private System.Windows.Style _trackControlButtonAutoSortStyle = null;

        private System.Windows.Style _sortToggleButtonContentStyle = null;

        private System.Windows.Style _dayHeaderTemplateStyle = null;

        private System.Windows.Style _dayHeaderItemStyle = null;

        private System.Windows.Style _timeRulerTicksTemplateStyle = null;

        #endregion

        /// <summary>
        /// Being private and empty, this constructor does no setup of its own; it leaves the Style
        /// fields null and limits instance creation to code within Generic.
        /// </summary>
        private Generic() 
        {
        }

        /// <summary>
        /// The runtime runs this static constructor once per application domain, before the first
        /// static member access or instance creation. If any of the calls throws, the type fails to
        /// initialize and later uses of Generic raise TypeInitializationException instead of
        /// retrying.
        /// </summary>
        static Generic()
        {
            // The calls run one after another in this order, theme first and agenda view last, so
            // any static field set by an earlier call is already in place when a later call reads
            // it.
            InitializeTheme();
            InitializeSchedulingControl();
            InitializeDayView();
            InitializeWeekView();
            InitializeMultiWeekView();
            InitializeMonthView();
            InitializeTimelineView();
            InitializeAgendaView();
        }
    }
}
