namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The symbol drawn at each point of a series.
    /// </summary>
    public enum ScatterType
    {
        None,
        Circle,
        Diamond,
        Square,
        Triangle,
    }
}
