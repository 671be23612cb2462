/*
 * Declares the delegate signature for handlers of channel cursor change events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  public delegate void ChannelCursorChangedHandler(object sender, ChannelCursorChangedEventArgs e);
}
