/*
 * Declares the signature for handlers receiving a sender object and InPlaceEditEventArgs.
 */
namespace IxvoTran.Diagramming.WinForms
{
	public delegate void InPlaceEditEventHandler(object sender, InPlaceEditEventArgs e);
}
