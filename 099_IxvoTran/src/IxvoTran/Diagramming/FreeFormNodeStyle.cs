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
	/// The style of free-form nodes. Written from its callers (Diagram's style registration, Theme), in the form of the
	/// styles of Styles.cs.
	/// </summary>
	public class FreeFormNodeStyle : DiagramNodeStyle
	{
		static FreeFormNodeStyle()
		{
			DefaultFreeFormNodeStyle = new FreeFormNodeStyle();
			DefaultFreeFormNodeStyle.FontFamily = GdiFontFamily.GenericSansSerif.Name;
			DefaultFreeFormNodeStyle.FontSize = 9;
			DefaultFreeFormNodeStyle.FontStyle = FontStyle.Regular;
			DefaultFreeFormNodeStyle.FontUnit = GraphicsUnit.Point;
			DefaultFreeFormNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(120, 220, 255));
			DefaultFreeFormNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultFreeFormNodeStyle.StrokeThickness = 0;
			DefaultFreeFormNodeStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultFreeFormNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultFreeFormNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		public FreeFormNodeStyle() {}

		internal static readonly FreeFormNodeStyle DefaultFreeFormNodeStyle;
	}
}
