using System.Drawing;

namespace IxvoTran.Text
{
	/// <summary>
	/// Draws one segment of a laid-out text in its destination rectangle.
	/// </summary>
	public delegate void RenderTextCallback(string text, RectangleF dest, DrawTextHint hint);
}
