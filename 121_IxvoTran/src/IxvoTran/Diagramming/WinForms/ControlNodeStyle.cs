/*
 * Sets up one shared default look for control nodes. The static constructor fills it with 9-point
 * regular Arial text, a white fill, black stroke and text brushes, a solid dash style and a
 * semi-transparent dark gray shadow.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Describes styling information for a <see cref="ControlNode"/>.
	/// </summary>
	public class ControlNodeStyle : DiagramNodeStyle
	{
		/// <summary>
		/// The static constructor builds this once, before the class is first used. Every holder of
		/// this reference sees the same instance, so any change made to it reaches all of them.
		/// </summary>
		internal static readonly ControlNodeStyle SharedStyle;

		static ControlNodeStyle()
		{
			SharedStyle = new ControlNodeStyle();
			SharedStyle.FontFamily = "Arial";
			SharedStyle.FontSize = 9;
			SharedStyle.FontStyle = FontStyle.Regular;
			SharedStyle.FontUnit = GraphicsUnit.Point;
			SharedStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			SharedStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			SharedStyle.StrokeThickness = 0;
			SharedStyle.StrokeDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			SharedStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			SharedStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
	}
}
