namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The side of a Y axis its labels are on.
    /// </summary>
    public enum AxisLabelAlignment
    {
        LEFT = 0,
        RIGHT = 1,
    }
}
