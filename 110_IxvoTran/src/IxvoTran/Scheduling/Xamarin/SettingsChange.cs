#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What a timetable setting change touches (TimetableSettings.OnNotification).
    /// </summary>
    internal enum SettingsChange
    {
        Appearance,
        Behavior,
        Layout,
        Arrangement
    }
}
#endif
