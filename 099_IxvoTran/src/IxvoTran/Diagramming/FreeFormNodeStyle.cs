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
			DefaultFreeFormNodeStyle.FontFamily = System.Drawing.FontFamily.GenericSansSerif.Name;
			DefaultFreeFormNodeStyle.FontSize = 9;
			DefaultFreeFormNodeStyle.FontStyle = System.Drawing.FontStyle.Regular;
			DefaultFreeFormNodeStyle.FontUnit = System.Drawing.GraphicsUnit.Point;
			DefaultFreeFormNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(120, 220, 255));
			DefaultFreeFormNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
			DefaultFreeFormNodeStyle.StrokeThickness = 0;
			DefaultFreeFormNodeStyle.StrokeDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			DefaultFreeFormNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(150, System.Drawing.Color.DarkGray));
			DefaultFreeFormNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
		}

		public FreeFormNodeStyle() {}

		internal static readonly FreeFormNodeStyle DefaultFreeFormNodeStyle;
	}
}
