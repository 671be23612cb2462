/*
 * Declares the delegate signature for reference waveform moved events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using SharpDX;
  
  public delegate void ReferenceWaveformMovedHandler(object sender, ReferenceWaveformMovedEventArgs e);
}
