/*
 * Declares the signature for handlers receiving a sender object and PaintControlEventArgs.
 */
namespace IxvoTran.Diagramming.WinForms
{
	public delegate void PaintControlEventHandler(object sender, PaintControlEventArgs e);
}
