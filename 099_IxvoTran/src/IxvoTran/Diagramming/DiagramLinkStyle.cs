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
			DefaultLinkStyle.FontFamily = System.Drawing.FontFamily.GenericSansSerif.Name;
			DefaultLinkStyle.FontSize = 9;
			DefaultLinkStyle.FontStyle = System.Drawing.FontStyle.Regular;
			DefaultLinkStyle.FontUnit = System.Drawing.GraphicsUnit.Point;
			DefaultLinkStyle.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
			DefaultLinkStyle.Stroke = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
			DefaultLinkStyle.StrokeThickness = 0;
			DefaultLinkStyle.StrokeDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			DefaultLinkStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(150, System.Drawing.Color.DarkGray));
			DefaultLinkStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
		}

		public DiagramLinkStyle() {}

		internal static readonly DiagramLinkStyle DefaultLinkStyle;
	}
}
