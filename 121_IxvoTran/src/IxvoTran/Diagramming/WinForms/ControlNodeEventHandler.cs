/*
 * Declares the signature for handlers receiving a sender object and ControlNodeEventArgs.
 */
namespace IxvoTran.Diagramming.WinForms
{
	public delegate void ControlNodeEventHandler(object sender, ControlNodeEventArgs e);
}
