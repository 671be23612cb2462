namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Side of the month view on which the week numbers are shown.
    /// </summary>
    public enum WeekHeaderAlignment
    {
        Left,
        Right
    }
}
