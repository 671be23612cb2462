#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// How much of the Calendar an update redoes (Calendar.UpdateView): All rebuilds the view,
    /// lays it out and repaints it; Layout lays out and repaints; Redraw only repaints; Reset
    /// does what All does and also passes during BeginInit/EndInit.
    /// </summary>
    internal enum ViewUpdate
    {
        All,
        Layout,
        Redraw,
        Reset
    }
}
#endif
