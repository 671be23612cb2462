using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents your methods that will be executed for each series
	/// point (such as the points in the background).
	/// </summary>
	public delegate bool PathOperator(GraphicsPath path, Brush brush, Pen pen);
}
