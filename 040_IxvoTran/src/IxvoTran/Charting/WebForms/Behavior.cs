namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Defines various types of chart client behaviors.
    /// </summary> 
    public enum Behavior
    {
        // <summary>
        // No specific behavior.
        // </summary>
        DoNothing,

        // <summary>
        // Allows zoom in and zoom out of a chart.
        // In AxesChart allows zooming and panning of a chart.
        // <summary>
        ZoomChart
    }
}
