/*
 * Declares the delegate signature for trigger symbol moved events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using System.Windows;
  
  public delegate void TriggerSymbolMovedHandler(object sender, TriggerSymbolMovedEventArgs e);
}
