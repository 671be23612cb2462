using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Draws an icon of a node in place of the default icon of an icon renderer
	/// (<see cref="FoldIconRenderer"/>, <see cref="ExpandIconRenderer"/>,
	/// <see cref="ScrollIconRenderer"/>, <see cref="PageIconRenderer"/>).
	/// </summary>
	/// <typeparam name="T">The type of node whose icon is drawn.</typeparam>
	/// <param name="node">The node whose icon is drawn.</param>
	/// <param name="graphics">The surface to draw on.</param>
	/// <param name="bounds">The bounds of the icon.</param>
	/// <returns><b>true</b> if the callback drew the icon; <b>false</b> to let the caller
	/// fall back to its default drawing.</returns>
	public delegate bool RenderCallback<T>(T node, IGraphics graphics, RectangleF bounds);
}
