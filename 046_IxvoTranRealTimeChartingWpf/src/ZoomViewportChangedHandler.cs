/*
 * Declares the delegate signature for zoom viewport change events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  public delegate void ZoomViewportChangedHandler(object sender, ZoomPlotViewportChangedEventArgs e);
}
