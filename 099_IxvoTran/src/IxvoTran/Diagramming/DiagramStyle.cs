namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The style of a diagram: the brush paints its background. Written from its callers (Diagram's style registration, Theme), in the form of the
	/// styles of Styles.cs.
	/// </summary>
	public class DiagramStyle : DiagramItemStyle
	{
		static DiagramStyle()
		{
			DefaultDiagramStyle = new DiagramStyle();
			DefaultDiagramStyle.FontFamily = System.Drawing.FontFamily.GenericSansSerif.Name;
			DefaultDiagramStyle.FontSize = 9;
			DefaultDiagramStyle.FontStyle = System.Drawing.FontStyle.Regular;
			DefaultDiagramStyle.FontUnit = System.Drawing.GraphicsUnit.Point;
			DefaultDiagramStyle.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.White);
			DefaultDiagramStyle.Stroke = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
			DefaultDiagramStyle.StrokeThickness = 0;
			DefaultDiagramStyle.StrokeDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			DefaultDiagramStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(150, System.Drawing.Color.DarkGray));
			DefaultDiagramStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
		}

		public DiagramStyle() {}

		internal static readonly DiagramStyle DefaultDiagramStyle;
	}
}
