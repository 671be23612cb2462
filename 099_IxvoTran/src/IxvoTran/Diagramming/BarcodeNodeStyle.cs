/*
 * Supplies a shared default style for barcode nodes, built once by the static constructor before
 * first use: regular 9-point text in black on a white fill, with a light gray solid stroke and a
 * transparent shadow.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// A DiagramNodeStyle that styles barcode nodes.
    /// </summary>
    public class BarcodeNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// Shared by every user, so changing any of its properties changes the default for all of
		/// them.
		/// </summary>
		internal static readonly BarcodeNodeStyle DefaultStyle;

		static BarcodeNodeStyle()
		{
			DefaultStyle = new BarcodeNodeStyle();
			DefaultStyle.FontFamily = StringDecoder.Lookup(34666);
			DefaultStyle.FontSize = 9;
			DefaultStyle.FontStyle = FontStyle.Regular; 
			DefaultStyle.FontUnit = GraphicsUnit.Point;
			DefaultStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.LightGray);
			DefaultStyle.StrokeThickness = 0;
			DefaultStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.Transparent);
			DefaultStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}			
	}
}
