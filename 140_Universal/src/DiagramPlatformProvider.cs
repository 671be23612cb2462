/*
 * Registers the diagram platform services for the Universal platform and builds the menu items
 * diagrams show on this platform, using the shared Universal platform provider as the base.
 */
using IxvoTran.Diagramming.Universal;
using Xamarin.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Common.Universal;

class DiagramPlatformProvider : IxvoTran.Common.Universal.UniversalPlatformProvider, IDiagramPlatformProvider
{
	#region IDiagramPlatformProvider Members

	public IMenuItem CreateMenuItem(ImageSource source, Size itemSize, IxvoTran.Drawing.Pen strokeColor, IxvoTran.Drawing.Brush fillBrush, Size imageSize)
	{
		// MenuItem's constructor takes the image size before the item size, so the two sizes are
		// passed in the reverse order from this method's parameters.
		return new MenuItem(source, imageSize, itemSize, strokeColor, fillBrush);
	}

	#endregion
}
