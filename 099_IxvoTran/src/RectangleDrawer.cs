using System.Drawing;
using IxvoTran.Drawing;
#if !MAUI
using Pen = System.Drawing.Pen;
#endif

static class RectangleDrawer
{
	/// <summary>
	/// Draws a rectangle on the specified Graphics object.
	/// </summary>
	/// <param name="gr"></param>
	/// <param name="pen"></param>
	/// <param name="rect"></param>
	public static void DrawRectangle(IGraphics gr, Pen pen, RectangleF rect)
	{
		// Unpacks the rectangle because IGraphics takes separate coordinates here.
		gr.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}
}
