namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// How the names of the days of the week are shown.
    /// </summary>
    public enum DayOfWeekFormat
    {
        SingleLetter,
        Abbreviated,
        Full
    }
}
