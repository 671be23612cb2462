using System.Drawing;
using System.Drawing.Drawing2D;
#if MAUI
using GdiFontFamily = IxvoTran.Drawing.FontFamily;
#else
using GdiFontFamily = System.Drawing.FontFamily;
#endif
namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The style of shape nodes. Written from its callers (Diagram's style registration, Theme), in the form of the
	/// styles of Styles.cs.
	/// </summary>
	public class ShapeNodeStyle : DiagramNodeStyle
	{
		static ShapeNodeStyle()
		{
			DefaultShapeNodeStyle = new ShapeNodeStyle();
			DefaultShapeNodeStyle.FontFamily = GdiFontFamily.GenericSansSerif.Name;
			DefaultShapeNodeStyle.FontSize = 9;
			DefaultShapeNodeStyle.FontStyle = FontStyle.Regular;
			DefaultShapeNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultShapeNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(120, 220, 255));
			DefaultShapeNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultShapeNodeStyle.StrokeThickness = 0;
			DefaultShapeNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultShapeNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultShapeNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		public ShapeNodeStyle() {}

		internal static readonly ShapeNodeStyle DefaultShapeNodeStyle;
	}
}
