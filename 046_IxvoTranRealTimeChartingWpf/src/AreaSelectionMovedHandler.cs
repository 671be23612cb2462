/*
 * Declares the delegate signature for handlers of area-selection moved events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  public delegate void AreaSelectionMovedHandler(object sender, AreaSelectionMovedEventArgs e);
}
