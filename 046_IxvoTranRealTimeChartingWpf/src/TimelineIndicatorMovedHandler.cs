/*
 * Declares the delegate signature for timeline indicator moved events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  public delegate void TimelineIndicatorMovedHandler(object sender, TimelineIndicatorMovedEventArgs args);
}
