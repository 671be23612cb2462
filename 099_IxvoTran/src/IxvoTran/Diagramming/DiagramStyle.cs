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
	/// The style of a diagram: the back brush (or else the brush) paints its background, and its
	/// node effects are drawn over every node. Written from its callers (Diagram's style registration, Theme), in the form of the
	/// styles of Styles.cs.
	/// </summary>
	public class DiagramStyle : DiagramItemStyle
	{
		static DiagramStyle()
		{
			DefaultDiagramStyle = new DiagramStyle();
			DefaultDiagramStyle.FontFamily = GdiFontFamily.GenericSansSerif.Name;
			DefaultDiagramStyle.FontSize = 9;
			DefaultDiagramStyle.FontStyle = FontStyle.Regular;
			DefaultDiagramStyle.FontUnit = GraphicsUnit.Point;
			DefaultDiagramStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
			DefaultDiagramStyle.Stroke = new IxvoTran.Drawing.SolidBrush(Color.Black);
			DefaultDiagramStyle.StrokeThickness = 0;
			DefaultDiagramStyle.StrokeDashStyle = DashStyle.Solid;
			DefaultDiagramStyle.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, Color.DarkGray));
			DefaultDiagramStyle.TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		public DiagramStyle()
		{
			backBrushProperty = RegisterProperty("BackBrush");
			nodeEffects = new System.Collections.ObjectModel.ObservableCollection<NodeEffect>();
		}

		/// <summary>
		/// Gets or sets the brush that paints the diagram's background; when it holds none the
		/// background takes Brush (the web views set both).
		/// </summary>
		public IxvoTran.Drawing.Brush BackBrush
		{
			get { return (IxvoTran.Drawing.Brush)GetValue(backBrushProperty); }
			set { SetValue(backBrushProperty, value); }
		}

		/// <summary>
		/// Gets the effects drawn over every node of a diagram with this style.
		/// </summary>
		public System.Collections.Generic.IList<NodeEffect> NodeEffects
		{
			get { return nodeEffects; }
		}

		private object backBrushProperty;
		private System.Collections.ObjectModel.ObservableCollection<NodeEffect> nodeEffects;

		internal static readonly DiagramStyle DefaultDiagramStyle;
	}
}
