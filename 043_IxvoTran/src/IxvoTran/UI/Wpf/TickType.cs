namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// What a slider draws at its ticks: a line, a label, or both.
    /// </summary>
    public enum TickType
    {
        Line,
        NumberAndText,
        NumberAndLine
    }
}
