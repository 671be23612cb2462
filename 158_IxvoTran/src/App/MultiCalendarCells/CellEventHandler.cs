/*
 * Declares the delegate type for cell events that carry ResourceEventArgs data.
 */
namespace App.MultiCalendarCells
{
	internal delegate void CellEventHandler(object sender, ResourceEventArgs e);
}
