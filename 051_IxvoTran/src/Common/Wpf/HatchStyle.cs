namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Hatch pattern of a fill choice (<see cref="IxvoTran.Common.Wpf.BoxFillItem"/>); no caller names a pattern.
    /// </summary>
    internal enum HatchStyle
    {
    }
}
