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
	/// The style of links; the brush fills the arrowheads. Written from its callers (Diagram's style registration, Theme), in the form of the
	/// styles of Styles.cs.
	/// </summary>
	public class DiagramLinkStyle : DiagramItemStyle
	{
		static DiagramLinkStyle()
		{
			DefaultLinkStyle = new DiagramLinkStyle();
			DefaultLinkStyle.FontFamily = GdiFontFamily.GenericSansSerif.Name;
			DefaultLinkStyle.FontSize = 9;
			DefaultLinkStyle.FontStyle = FontStyle.Regular;
			DefaultLinkStyle.FontUnit = GraphicsUnit.Point;
			DefaultLinkStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultLinkStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultLinkStyle.StrokeThickness = 0;
			DefaultLinkStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultLinkStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultLinkStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		public DiagramLinkStyle() {}

		internal static readonly DiagramLinkStyle DefaultLinkStyle;
	}
}
