/*
 * Declares the delegate signature for zoom mini-window change events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  public delegate void ZoomMiniWindowChangedHandler(object sender, ZoomMiniWindowChangedEventArgs e);
}
