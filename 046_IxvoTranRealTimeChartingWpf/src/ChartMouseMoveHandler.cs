/*
 * Declares the delegate signature for chart mouse-move notifications carrying plain EventArgs.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using System;

  public delegate void ChartMouseMoveHandler(object sender, EventArgs args);
}
