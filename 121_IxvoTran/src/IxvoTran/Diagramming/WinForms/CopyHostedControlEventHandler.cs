/*
 * Declares the signature for handlers receiving a sender object and CopyHostedControlEventArgs.
 */
namespace IxvoTran.Diagramming.WinForms
{
	public delegate void CopyHostedControlEventHandler(object sender, CopyHostedControlEventArgs e);
}
