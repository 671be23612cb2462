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
			DefaultShapeNodeStyle.FontFamily = System.Drawing.FontFamily.GenericSansSerif.Name;
			DefaultShapeNodeStyle.FontSize = 9;
			DefaultShapeNodeStyle.FontStyle = System.Drawing.FontStyle.Regular;
			DefaultShapeNodeStyle.FontUnit = System.Drawing.GraphicsUnit.Point;
			DefaultShapeNodeStyle.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(120, 220, 255));
			DefaultShapeNodeStyle.Stroke = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
			DefaultShapeNodeStyle.StrokeThickness = 0;
			DefaultShapeNodeStyle.StrokeDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			DefaultShapeNodeStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(150, System.Drawing.Color.DarkGray));
			DefaultShapeNodeStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Black);
		}

		public ShapeNodeStyle() {}

		internal static readonly ShapeNodeStyle DefaultShapeNodeStyle;
	}
}
