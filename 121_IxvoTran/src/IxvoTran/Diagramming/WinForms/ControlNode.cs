using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	// Written from its callers (DrawControlsBehavior and the view's node factories create it
	// with the view; ItemListView reads Control) after the Silverlight copy in 139
	// (Diagramming/ControlNode.cs), which hosts a XAML element: here the node holds a WinForms
	// control and draws its image within the node's bounds.
	/// <summary>
	/// A diagram node that hosts a Windows Forms control.
	/// </summary>
	public class ControlNode : DiagramNode
	{
		/// <summary>
		/// Initializes a new node in the diagram of the specified view.
		/// </summary>
		public ControlNode(DiagramView view)
			: base(view != null ? view.Diagram : null)
		{
			this.view = view;
		}

		/// <summary>
		/// Gets or sets the hosted control.
		/// </summary>
		public Control Control
		{
			get { return control; }
			set
			{
				control = value;
				Repaint();
			}
		}

		/// <summary>
		/// Gets the view the node was created for.
		/// </summary>
		public DiagramView DiagramView
		{
			get { return view; }
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			if (options.EnableInterior)
			{
				IxvoTran.Drawing.Brush fill = EffectiveBrush;
				if (fill != null)
					using (System.Drawing.Brush brush = fill.CreateGdiBrush(bounds))
						graphics.FillRectangle(brush, bounds);
			}

			if (control != null && control.Width > 0 && control.Height > 0)
			{
				PaintControlEventArgs e = new PaintControlEventArgs(graphics, control, bounds);
				if (view != null)
					view.RaisePaintControl(e);
				if (!e.Handled)
				{
					using (Bitmap image = new Bitmap(control.Width, control.Height))
					{
						control.DrawToBitmap(image, new Rectangle(0, 0, control.Width, control.Height));
						graphics.DrawImage(image, bounds);
					}
				}
			}

			using (System.Drawing.Pen pen = EffectivePen.CreateGdiPen(graphics))
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (!options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;
			RectangleF bounds = Bounds;
			bounds.Offset(ShadowOffsetX, ShadowOffsetY);
			using (System.Drawing.Brush brush = EffectiveShadowBrush.CreateGdiBrush(bounds))
				graphics.FillRectangle(brush, bounds);
		}

		internal override int GetClassId()
		{
			return 24;
		}

		private DiagramView view;
		private Control control;
	}
}
