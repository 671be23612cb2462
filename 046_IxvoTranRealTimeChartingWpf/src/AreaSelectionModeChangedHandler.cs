/*
 * Declares the delegate signature for handlers of area-selection mode change events.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	public delegate void AreaSelectionModeChangedHandler(object sender, AreaSelectionModeChangedEventArgs e);
}
