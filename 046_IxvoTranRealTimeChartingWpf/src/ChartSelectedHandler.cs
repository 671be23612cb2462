/*
 * Declares the delegate signature for chart-selected notifications carrying plain EventArgs.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using System;

  public delegate void ChartSelectedHandler(object sender, EventArgs args);
}
