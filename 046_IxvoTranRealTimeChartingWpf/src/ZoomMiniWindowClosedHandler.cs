/*
 * Declares the delegate signature for zoom mini-window closed notifications, which carry plain
 * EventArgs.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using System;

  public delegate void ZoomMiniWindowClosedHandler(object sender, EventArgs args);
}
